/*
 * Central audio hub: it owns pools of AcAudioPlayer children for SE, BGM, jingle and voice, loads
 * clips from asset bundles, and plays them by name. Pack loads (LoadSE, LoadVoice, LoadCommon)
 * fill a name-to-clip cache and are reference counted per pack path, so each Load must be matched
 * by a Release before that pack's clips are dropped; only one pack loads at a time. SE, voice and
 * jingle plays look up an already cached clip, then start a coroutine that waits out any delay and
 * takes the first idle player from the matching pool. BGM instead goes through _crtnLoadAndPlay,
 * which loads its clips on each call. Pools are found by filtering registered players on their
 * mixer group, and every static entry point does nothing, or returns false, 0 or an error
 * observable, until the instance exists.
 */
using UnityEngine;
using UnityEngine.Audio;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UniRx;

/// <summary>
/// オーディオにアクセスするための仲介クラス
/// </summary>
public class AcAudioManager : Singleton<AcAudioManager>
{
	/// <summary>
	/// 再生の種類。
	/// </summary>
	enum EAudioType
	{
		/// <summary>
		/// Selects the resource folder in _getResourcePath and the playback coroutine in _play;
		/// Jingle shares the SE folder, and SystemVoice shares the Voice folder.
		/// </summary>
		Bgm,
		Se,
		Jingle,
		Voice,
		SystemVoice,
	}

	/// <summary>
	/// Bgmプレイヤーのインデックス
	/// </summary>
	enum EBgmIndex
	{
		/// <summary>イントロ</summary>
		Intro,

		/// <summary>本編</summary>
		Main,

		/// <summary>最大数</summary>
		SIZE_OF,
	}

	/// <summary>
	/// How a clip is spatialized. In the SE, voice and jingle paths, None and TwoD set spatialBlend
	/// to 0. ThreeD and ThreeDGlobal set it to 1 and differ only in which distance pair is applied.
	/// </summary>
	enum EPlaySpace
	{
		None,

		TwoD,

		ThreeD,

		ThreeDGlobal,
	}

	/// <summary>
	/// BGMのイントロ部分の終了を通知する時間。
	/// </summary>
	const float INTRO_END_MARGINE = 0.03f;

	/// <summary>
	/// 3D距離 最小値 Voice用
	/// </summary>
	[SerializeField]
	private float m_minDistanceVoice = 1.0f;

	/// <summary>
	/// 3D距離 最大値 Voice用
	/// </summary>
	[SerializeField]
	private float m_maxDistanceVoice = 300.0f;

	/// <summary>
	/// 3D距離 最小値 SE用
	/// </summary>
	[SerializeField]
	private float m_minDistanceSe = 1.0f;

	/// <summary>
	/// 3D距離　最大値 SE用
	/// </summary>
	[SerializeField]
	private float m_maxDistanceSe = 300.0f;

	/// <summary>
	/// 3D距離 最小値 SE用 Global再生
	/// </summary>
	[SerializeField]
	private float m_minDistanceSeGlobal = 1.0f;

	/// <summary>
	/// 3D距離　最大値 SE用 Global再生
	/// </summary>
	[SerializeField]
	private float m_maxDistanceSeGlobal = 300.0f;

	/// <summary>
	/// BGMのフリップ カセットテープ 通常は二つで交代利用
	/// </summary>
	[SerializeField]
	private int m_BgmFlip = 2;

	/// <summary>
	/// SE用プレイヤーの数
	/// </summary>
	[SerializeField]
	private int m_SeAudioSourceCount = 16;

	/// <summary>
	/// VOICE用プレイヤーの数
	/// </summary>
	[SerializeField]
	private int m_VoiceAudioSourceCount = 8;

	/// <summary>
	/// ジングル用プレイヤーの数
	/// </summary>
	[SerializeField]
	private int m_JingleAudioSourceCount = 1;

	/// <summary>
	/// AudioMixer
	/// </summary>
	public AudioMixer Mixer;

	/// <summary>
	/// MasterGroup
	/// </summary>
	public AudioMixerGroup MixerMasterGroup;

	/// <summary>
	/// BGMGroup
	/// </summary>
	public AudioMixerGroup MixerBgmGroup;

	/// <summary>
	/// SEGroup
	/// </summary>
	public AudioMixerGroup MixerSeGroup;

	/// <summary>
	/// VOICEGroup
	/// </summary>
	public AudioMixerGroup MixerVoiceGroup;

	/// <summary>
	/// JingleGroup
	/// </summary>
	public AudioMixerGroup MixerJingleGroup;

	/// <summary>
	/// 全部入り
	/// </summary>
	List<AcAudioPlayer> m_AudioPlayers = new List<AcAudioPlayer>(64);

	/// <summary>
	/// AudioMaster
	/// </summary>
	private Predicate<AcAudioPlayer> m_PredicateMatchMaster;

	/// <summary>
	/// マスター
	/// </summary>
	List<AcAudioPlayer> m_TempAudioMasterPlayers = new List<AcAudioPlayer>(32);
	/// <summary>
	/// Returns the registered players whose AudioSource routes to MixerMasterGroup. The same list
	/// instance is cleared and refilled on every get, so a list held from an earlier get has its
	/// contents replaced; copy it if it must survive another access.
	/// </summary>
	public List<AcAudioPlayer> AudioMasterPlayers {
		get {
			m_TempAudioMasterPlayers.Clear();
			if (m_PredicateMatchMaster == null) {
				// Built once and kept in the field; it reads MixerMasterGroup when invoked, so a
				// later change to that field still takes effect.
				m_PredicateMatchMaster = (AcAudioPlayer ap) => ap.Source.outputAudioMixerGroup == MixerMasterGroup;
			}

			// Filters m_AudioPlayers, which holds only players passed to RegistPlayer and not
			// since removed by UnregistPlayer.
			m_AudioPlayers.FindAllNonAlloc(m_TempAudioMasterPlayers, ref m_PredicateMatchMaster);

			return m_TempAudioMasterPlayers;
		}
	}

	/// <summary>
	/// AudioBgm
	/// </summary>
	private Predicate<AcAudioPlayer> m_PredicateMatchBgm;

	/// <summary>
	/// 音楽だけ入り BGM。
	/// </summary>
	List<AcAudioPlayer> m_TempAudioBgmPlayers = new List<AcAudioPlayer>(32);
	/// <summary>
	/// Same pattern for MixerBgmGroup. The BGM pair players route here, but playback addresses them
	/// directly through m_apBgmList.
	/// </summary>
	public List<AcAudioPlayer> AudioBgmPlayers {
		get {
			m_TempAudioBgmPlayers.Clear();
			if (m_PredicateMatchBgm == null) {
				m_PredicateMatchBgm = (AcAudioPlayer ap) => ap.Source.outputAudioMixerGroup == MixerBgmGroup;
			}

			m_AudioPlayers.FindAllNonAlloc(m_TempAudioBgmPlayers, ref m_PredicateMatchBgm);

			return m_TempAudioBgmPlayers;
		}
	}

	/// <summary>
	/// AudioSe
	/// </summary>
	private Predicate<AcAudioPlayer> m_PredicateMatchSe;

	/// <summary>
	/// SEだけ
	/// </summary>
	List<AcAudioPlayer> m_TempAudioSePlayers = new List<AcAudioPlayer>(32);
	/// <summary>
	/// SE pool used by _crtnPlaySe and _stopSe; its size caps how many SEs can sound at once.
	/// </summary>
	public List<AcAudioPlayer> AudioSePlayers {
		get {
			m_TempAudioSePlayers.Clear();
			if (m_PredicateMatchSe == null) {
				m_PredicateMatchSe = (AcAudioPlayer ap) => ap.Source.outputAudioMixerGroup == MixerSeGroup;
			}

			m_AudioPlayers.FindAllNonAlloc(m_TempAudioSePlayers, ref m_PredicateMatchSe);

			return m_TempAudioSePlayers;
		}
	}

	/// <summary>
	/// AudioVoice
	/// </summary>
	private Predicate<AcAudioPlayer> m_PredicateMatchVoice;

	/// <summary>
	/// Voiceだけ
	/// </summary>
	List<AcAudioPlayer> m_TempAudioVoicePlayers = new List<AcAudioPlayer>(32);
	/// <summary>
	/// Voice pool, searched by _crtnPlayVoice for an idle player.
	/// </summary>
	public List<AcAudioPlayer> AudioVoicePlayers {
		get {
			m_TempAudioVoicePlayers.Clear();
			if (m_PredicateMatchVoice == null) {
				m_PredicateMatchVoice = (AcAudioPlayer ap) => ap.Source.outputAudioMixerGroup == MixerVoiceGroup;
			}

			m_AudioPlayers.FindAllNonAlloc(m_TempAudioVoicePlayers, ref m_PredicateMatchVoice);

			return m_TempAudioVoicePlayers;
		}
	}

	/// <summary>
	/// AudioJingle
	/// </summary>
	private Predicate<AcAudioPlayer> m_PredicateMatchJingle;

	/// <summary>
	/// Jingleだけ
	/// </summary>
	List<AcAudioPlayer> m_TempAudioJinglePlayers = new List<AcAudioPlayer>(32);
	/// <summary>
	/// Jingle pool, shared by _crtnPlayJingle and _crtnPlaySystemVoice, so jingles and system
	/// voices compete for the same players.
	/// </summary>
	public List<AcAudioPlayer> AudioJinglePlayers {
		get {
			m_TempAudioJinglePlayers.Clear();
			if (m_PredicateMatchJingle == null) {
				m_PredicateMatchJingle = (AcAudioPlayer ap) => ap.Source.outputAudioMixerGroup == MixerJingleGroup;
			}

			m_AudioPlayers.FindAllNonAlloc(m_TempAudioJinglePlayers, ref m_PredicateMatchJingle);

			return m_TempAudioJinglePlayers;
		}
	}

	/// <summary>
	/// BGMのプレイヤー
	/// </summary>
	AcAudioPlayer[,] m_apBgmList;

	/// <summary>
	/// audioClip
	/// </summary>
	Dictionary<string, AudioClip> m_audioClipList;
	/// <summary>
	/// Maps a pack path to the clip names that pack put into m_audioClipList. A key being present
	/// is what _isLoadComplete reports, and the key is added even when the pack load failed, with
	/// an empty list.
	/// </summary>
	Dictionary<string, List<string>> m_loadedAudioList;
	/// <summary>
	/// True while _crtnLoadClips is loading a pack; together with m_loadingClipsPath it makes pack
	/// loads run one after another.
	/// </summary>
	bool m_isLoadingClips;
	/// <summary>
	/// Pack path being loaded, or String.Empty when idle; lets a second request for the same pack
	/// wait for that load instead of starting another.
	/// </summary>
	string m_loadingClipsPath;

	/// <summary>
	/// audioClip
	/// </summary>
	Dictionary<string, int> m_audioClipLoadRequestList;

	/// <summary>
	/// 音声クリップの読み込み回数
	/// </summary>
	Dictionary<string, int> m_audioClipsReferences;

	/// <summary>
	/// 切り替えインデックス
	/// </summary>
	int m_currentBgmFlipIndex;


	/// <summary>
	/// ロック用
	/// </summary>
	object m_lockObject;

	/// <summary>
	/// オブジェクト生成時に呼ばれる
	/// </summary>
	protected override void Awake()
	{
		// The Singleton base runs its Awake before the pools and dictionaries are created.
		base.Awake();

		_initializeMember();
	}

	public void RegistPlayer(AcAudioPlayer player)
	{
		// No duplicate check is made here.
		m_AudioPlayers.Add(player);
	}

	public void UnregistPlayer(AcAudioPlayer player)
	{
		// After removal the player is no longer returned by any pool property.
		m_AudioPlayers.Remove(player);
	}

	/// <summary>
	/// These fixed-name SE shortcuts play only if the named clip is already cached by a pack load
	/// and the SE level is above zero.
	/// </summary>
	public static void ScriptOnlyPlayLast60Last30CountDown()
	{
		PlaySe("se_game_cutin_countdown00");
	}

	public static void ScriptOnlyPlayEndGame()
	{
		PlaySe("se_game_cutin_gamefinish00");
	}

	public static void ScriptOnlyPlayShowScoreWindow()
	{
		PlaySe("se_game_result_gamescore00");
	}

	public static void ScriptOnlyPlayGetRewardBronze()
	{
		PlaySe("se_game_result_getreward00");
	}

	public static void ScriptOnlyPlayGetRewardSilver()
	{
		PlaySe("se_game_result_getreward01");
	}

	public static void ScriptOnlyPlayGetRewardGold()
	{
		PlaySe("se_game_result_getreward02");
	}

	public static void ScriptOnlyPlayGetRewardPlatinum()
	{
		PlaySe("se_game_result_getreward03");
	}

	public static void ScriptOnlyPlayGetRewardEvent()
	{
		PlaySe("se_game_result_getreward04");
	}

	public static void ScriptOnlyPlayLoopIncreaseBattlePoint()
	{
		// Loops until ScriptOnlyStopLoopIncreaseBattlePoint stops it. _stopSe finds the player by
		// comparing the clip's name with this same string, so the two names must stay equal.
		PlaySe("se_game_result_battlepoint_add00", isLoop : true);
	}

	public static void ScriptOnlyStopLoopIncreaseBattlePoint()
	{
		// Fades out, over 0.1 seconds, every playing SE whose clip has this name.
		StopSe("se_game_result_battlepoint_add00", 0.1);
	}

	public static void ScriptOnlyPlayLoopDecreaseBattlePoint()
	{
		PlaySe("se_game_result_battlepoint_subtract00", isLoop : true);
	}

	public static void ScriptOnlyStopLoopDecreaseBattlePoint()
	{
		StopSe("se_game_result_battlepoint_subtract00", 0.1);
	}

	public static void ScriptOnlyPlayBattleRankUp()
	{
		PlaySe("se_game_result_battlerank_up00");
	}

	public static void ScriptOnlyPlayBattleRankDown()
	{
		PlaySe("se_game_result_battlerank_down00");
	}

	public static void ScriptOnlyPlayMissionClear()
	{
		PlaySe("se_game_result_mission_clear00");
	}

	public static void ScriptOnlyPlayChallengeClear()
	{
		PlaySe("se_game_result_challenge_clear00");
	}

	public static void ScriptOnlyPlayChallengeFailed()
	{
		PlaySe("se_game_result_challenge_failure00");
	}

	public static void ScriptOnlyStopHeroGachaIdleWithFadeTime(double fade)
	{
		// Fades out every playing SE with this clip name over the given number of seconds.
		StopSe("se_ui_herogacha_loop00", fade);
	}

	/// <summary>
	/// 共通音声クリップの読み込みが完了したか取得する。
	/// </summary>
	public static bool IsLoadCommonComplete()
	{
		if (!IsValid) return false;
		// Both packs must be recorded. After LoadCommon this stays false until each of the two
		// load coroutines has added its path to m_loadedAudioList.
		return Instance._isLoadComplete("SE/se_common_pack") && Instance._isLoadComplete("Voice/vo_common_pack");
	}

	/// <summary>
	/// 共通音声をロードする。
	/// </summary>
	public static bool LoadCommon()
	{
		// Each call adds one reference to each pack; release with ReleaseSE("common") and
		// ReleaseVoice("common"), which build the same two paths.
		if (!IsValid) return false;
		bool isLoadSe = Instance._loadClips("SE/se_common_pack");
		bool isLoadVoice = Instance._loadClips("Voice/vo_common_pack");
		// _loadClips always returns true, so this is true whenever the instance exists. It does
		// not mean the packs are loaded; poll IsLoadCommonComplete for that.
		return (isLoadSe && isLoadVoice);
	}

	/// <summary>
	/// 共通音声をロードするObservableを取得する。
	/// </summary>
	/// <returns>Observableを返します。</returns>
	public static UniRx.IObservable<UniRx.Unit> LoadCommonAsObservable()
	{
		// Fails through an error observable rather than returning null when no instance exists.
		if (!IsValid) return Observable.Throw<UniRx.Unit>(new Exception("not instanced."));
		// WhenAll completes once both coroutines end. The coroutines start on subscription, and
		// _crtnLoadClips lets only one pack load at a time, so the second pack waits for the
		// first. Each subscription adds one reference per pack.
		return Observable
			.WhenAll(
				Observable.FromCoroutine(() => Instance._crtnLoadClips("SE/se_common_pack")),
				Observable.FromCoroutine(() => Instance._crtnLoadClips("Voice/vo_common_pack"))
			)
		;
	}

	/// <summary>
	/// SEの読み込み状況を渡す。
	///
	/// 現時点では 2 つ目以降のものを渡すと、読み込み完了直後以外は
	/// 足りない音声クリップの読み込み開始を要求することになる。
	///
	/// 今、指定のファイルが読み込みが完了しているかどうか取得する。
	/// </summary>
	/// <param name="aPath">指定のファイルへのパス。</param>
	/// <returns>読み込み完了していれば true。</returns>
	public static bool IsLoadSEComplete(string aShortName)
	{
		if (!IsValid) return false;
		// Builds the pack path from the short name: "battle" gives "SE/se_battle_pack". LoadSE and
		// ReleaseSE use the same form, so their counts line up.
		return Instance._isLoadComplete("SE/se_" + aShortName + "_pack");
	}

	/// <summary>
	/// SEの読み込みを行う。
	///
	/// 現時点では 2 つ目以降のものを渡すと、読み込み完了直後以外は
	/// 足りない音声クリップの読み込み開始を要求することになる。
	///
	/// 今、指定のファイルが読み込みが完了しているかどうか取得する。
	/// </summary>
	/// <param name="aPath">指定のファイルへのパス。</param>
	/// <returns>読み込み要求が通ったら true。</returns>
	public static bool LoadSE(string aShortName)
	{
		if (!IsValid) return false;
		// Returns true once the request is started; the load finishes in a later frame.
		return Instance._loadClips("SE/se_" + aShortName + "_pack");
	}

	/// <summary>
	/// SEの読み込みを行うObservableを取得する。
	///
	/// 現時点では 2 つ目以降のものを渡すと、読み込み完了直後以外は
	/// 足りない音声クリップの読み込み開始を要求することになる。
	///
	/// 今、指定のファイルが読み込みが完了しているかどうか取得する。
	/// </summary>
	/// <param name="aPath">指定のファイルへのパス。</param>
	/// <returns>読み込み要求が通ったら true。</returns>
	public static UniRx.IObservable<UniRx.Unit> LoadSEAsObservable(string aShortName)
	{
		if (!IsValid) return Observable.Throw<UniRx.Unit>(new Exception("not instanced."));
		// Completes when this reference's coroutine ends, whether it loaded the pack, waited for
		// another load of it, or found it already loaded.
		return Observable.FromCoroutine(() => Instance._crtnLoadClips("SE/se_" + aShortName + "_pack"));
	}

	/// <summary>
	/// ボイスの読み込み状況を渡す。
	///
	/// 現時点では 2 つ目以降のものを渡すと、読み込み完了直後以外は
	/// 足りない音声クリップの読み込み開始を要求することになる。
	///
	/// 今、指定のファイルが読み込みが完了しているかどうか取得する。
	/// </summary>
	/// <param name="aPath">指定のファイルへのパス。</param>
	/// <returns>読み込み完了していれば true。</returns>
	public static bool IsLoadVoiceComplete(string aShortName)
	{
		if (!IsValid) return false;
		// Voice packs follow the same scheme: "battle" gives "Voice/vo_battle_pack".
		return Instance._isLoadComplete("Voice/vo_" + aShortName + "_pack");
	}

	/// <summary>
	/// ボイスの読み込みを行う。
	///
	/// 現時点では 2 つ目以降のものを渡すと、読み込み完了直後以外は
	/// 足りない音声クリップの読み込み開始を要求することになる。
	///
	/// 今、指定のファイルが読み込みが完了しているかどうか取得する。
	/// </summary>
	/// <param name="aPath">指定のファイルへのパス。</param>
	/// <returns>読み込み要求が通ったら true。</returns>
	public static bool LoadVoice(string aShortName)
	{
		if (!IsValid) return false;
		return Instance._loadClips("Voice/vo_" + aShortName + "_pack");
	}

	/// <summary>
	/// ボイスの読み込みを行うObservableを取得する。
	///
	/// 現時点では 2 つ目以降のものを渡すと、読み込み完了直後以外は
	/// 足りない音声クリップの読み込み開始を要求することになる。
	///
	/// 今、指定のファイルが読み込みが完了しているかどうか取得する。
	/// </summary>
	/// <param name="aPath">指定のファイルへのパス。</param>
	/// <returns>読み込み要求が通ったら true。</returns>
	public static UniRx.IObservable<UniRx.Unit> LoadVoiceAsObservable(string aShortName)
	{
		if (!IsValid) return Observable.Throw<UniRx.Unit>(new Exception("not instanced."));
		return Observable.FromCoroutine(() => Instance._crtnLoadClips("Voice/vo_" + aShortName + "_pack"));
	}

	/// <summary>
	/// SEのアンロード
	/// LoadSEの呼び出しと数を合わせる
	/// </summary>
	/// <param name="aPath"></param>
	public static void ReleaseSE(string aShortName)
	{
		if (!IsValid) return;
		// Counts down the pack's references. Clips are removed only when the count reaches zero,
		// so a pack loaded by two callers stays until both release it.
		Instance._releaseClips("SE/se_" + aShortName + "_pack");
	}

	/// <summary>
	/// Voiceのアンロード
	/// LoadVoiceの呼び出しと数を合わせる
	/// </summary>
	/// <param name="aPath"></param>
	public static void ReleaseVoice(string aShortName)
	{
		if (!IsValid) return;
		Instance._releaseClips("Voice/vo_" + aShortName + "_pack");
	}

	public static UniRx.IObservable<UniRx.Unit> ReleaseVoiceAsObservable(string aShortName)
	{
		if (!IsValid) return Observable.Throw<UniRx.Unit>(new Exception("not instanced."));
		// Same as ReleaseVoice, but completes when the release coroutine ends, including any wait
		// for an in-progress load of this pack.
		return Observable.FromCoroutine(() => Instance._stateReleaseClips("Voice/vo_" + aShortName + "_pack"));
	}

	/// <summary>
	/// ReleaseSE ReleaseVoice の汎用版
	/// </summary>
	/// <param name="aPath"></param>
	public static void ReleaseClips(string aPath)
	{
		if (!IsValid) return;
		// Takes the full pack path, such as "SE/se_common_pack", matching what the Load methods
		// build.
		Instance._releaseClips(aPath);
	}

	/// <summary>
	/// SEを再生する.
	///
	/// Delay付きでSE再生する場合もSEプレイヤーを1つ占有するので注意する事.
	///
	/// </summary>
	/// <param name="aSe">再生させるSEのパス</param>
	/// <param name="aDelay">再生までの遅延</param>
	/// <returns>再生要求の成否</returns>
	public static bool PlaySe(string aSeName, float aDelay = 0f, float aAddPitch = 0f, bool isLoop = false)
	{
		if (!IsValid) return false;
		// A zero or negative SE level blocks playback before any lookup, and the call reports
		// false.
		if (AcConfigParam.Sound.SE.Level <= 0) return false;

		// 2D playback at the origin. _playSe returns true even when the clip isn't cached and
		// nothing plays, so true only means the name was non-empty.
		return Instance._playSe(aSeName, aDelay, aAddPitch, Vector3.zero, EPlaySpace.TwoD, isLoop);
	}


	public static void StopSe(string aSeName, double aFadeSec = 0.0)
	{
		if (!IsValid) return;

		Instance._stopSe(aSeName, aFadeSec);
	}

	/// <summary>
	/// 3D 空間上のある位置で SE を再生する.
	///
	/// Delay付きでSE再生する場合もSEプレイヤーを1つ占有するので注意する事.
	/// </summary>
	/// <param name="aSe">再生させるSEのパス</param>
	/// <param name="aPos">再生位置</param>
	/// <param name="aDelay">再生までの遅延</param>
	/// <returns>再生要求の成否</returns>
	public static bool PlaySe3D(string aSeName, Vector3 aPos, float aDelay = 0f, float aPitch = 0f, bool isLoop = false)
	{
		if (!IsValid) return false;
		if (AcConfigParam.Sound.SE.Level <= 0) return false;

		// Plays at aPos with the m_minDistanceSe/m_maxDistanceSe range. aPitch is added to the
		// base pitch of 1, not used as the pitch itself.
		return Instance._playSe(aSeName, aDelay, aPitch, aPos, EPlaySpace.ThreeD, isLoop);
	}

	/// <summary>
	/// SE を再生する。 3D 空間上のある位置で再生。グローバルなスピーカーから再生される。
	///
	/// Delay付きでSE再生する場合もSEプレイヤーを1つ占有するので注意する事.
	/// </summary>
	/// <param name="aSeName"></param>
	/// <param name="aPos"></param>
	/// <param name="aDelay"></param>
	/// <param name="aPitch"></param>
	/// <param name="isLoop"></param>
	/// <returns></returns>
	public static bool PlaySe3DGlobal(string aSeName, UnityEngine.Vector3 aPos, float aDelay = 0, float aPitch = 0, bool isLoop = false)
	{
		if(IsValid == false) { return false; }
		if (AcConfigParam.Sound.SE.Level <= 0) return false;

		// Same as PlaySe3D but applies the Global distance pair.
		return Instance._playSe(aSeName, aDelay, aPitch, aPos, EPlaySpace.ThreeDGlobal, isLoop);
	}

	/// <summary>
	/// ボイスを再生する
	/// </summary>
	/// <param name="aName">再生させるボイスのパス</param>
	/// <param name="aDelay">再生までの遅延</param>
	/// <returns>再生要求の成否</returns>
	public static bool PlayVoice(string aName, float aDelay = 0f, float aAddPitch = 0f)
	{
		if (!IsValid) return false;
		if (AcConfigParam.Sound.Voice.Level <= 0) return false;

		// Gated by the Voice level; the clip must already be in the cache.
		return Instance._playVoice(aName, aDelay, aAddPitch, Vector3.zero, EPlaySpace.TwoD);
	}

	/// <summary>
	/// ボイスを 3D 空間上のある位置で再生する.
	/// </summary>
	/// <param name="aName">再生させるボイスのパス</param>
	/// <param name="aPos">再生位置</param>
	/// <param name="aDelay">再生までの遅延</param>
	/// <returns>再生要求の成否</returns>
	public static bool PlayVoice3D(string aName, Vector3 aPos, float aDelay = 0f, float aAddPitch = 0f)
	{
		if (!IsValid) return false;
		if (AcConfigParam.Sound.Voice.Level <= 0) return false;

		return Instance._playVoice(aName, aDelay, aAddPitch, aPos, EPlaySpace.ThreeD);
	}

	/// <summary>
	/// システムボイスを再生する
	/// </summary>
	/// <param name="aName">再生させるボイスのパス</param>
	/// <param name="aDelay">再生までの遅延</param>
	/// <returns>再生要求の成否</returns>
	public static bool PlaySystemVoice(string aName, float aDelay = 0f, float aAddPitch = 0f)
	{
		if (!IsValid) return false;
		if (AcConfigParam.Sound.SystemVoice.Level <= 0) return false;

		// Gated by the SystemVoice level; the sound plays on a jingle-pool player.
		return Instance._playSystemVoice(aName, aDelay, aAddPitch, Vector3.zero, EPlaySpace.TwoD);
	}

	/// <summary>
	/// Jingleを再生する
	/// BGMが停止か大幅に音量が下がった時を想定しジングル用のプレイヤーを１つだけ保持して使用する的な感じで
	/// </summary>
	/// <param name="aJingleName">再生させるジングルのパス</param>
	/// <param name="aDelay">再生までの遅延</param>
	/// <returns>再生要求の成否</returns>
	public static bool PlayJingle(string aName, float aDelay = 0f, float aAddPitch = 0f)
	{
		if (!IsValid) return false;
		// Jingles are gated by the SE level, not by a separate setting.
		if (AcConfigParam.Sound.SE.Level <= 0) return false;

		return Instance._playJingle(aName, aDelay, aAddPitch, Vector3.zero, EPlaySpace.TwoD);
	}

	/// <summary>
	/// BGMを再生する.
	/// 再生対象のBGMプレイヤーを全て音量0で再生(常時再生)し、
	/// 目的のBGMを再生する場合に音量を戻す.
	///
	/// </summary>
	/// <param name="aBgmName">再生させるBGMのパス</param>
	/// <returns>再生要求の成否</returns>
	public static bool PlayBgm(string aBgmName)
	{
		if (!IsValid) return false;

		// BGM is the one public path that loads on demand: the clips are fetched from the BGM
		// folder on every call rather than taken from the pack cache.
		return Instance._loadAndPlay(aBgmName, 0, 0, EAudioType.Bgm, Vector3.zero, EPlaySpace.TwoD);
	}

	public static void StopBgm()
	{
		if (!IsValid) return;

		// Stops only the intro/main pair at the current flip index; other pairs in m_apBgmList are
		// left as they are.
		Instance.m_apBgmList[Instance.m_currentBgmFlipIndex, (int)EBgmIndex.Intro].Stop();
		Instance.m_apBgmList[Instance.m_currentBgmFlipIndex, (int)EBgmIndex.Main].Stop();
	}

	/// <summary>
	///
	/// </summary>
	/// <param name="aFile"></param>
	/// <returns></returns>
	public static float GetLength(string aFile)
	{
		if (!IsValid) return 0;
		// Looks up the exact key, without the Path.GetFileName trimming the play methods apply, so
		// pass the bare clip name. An unknown name gives 0.
		return !Instance.m_audioClipList.ContainsKey(aFile) ? 0f : Instance.m_audioClipList[aFile].length;
	}

	/// <summary>
	/// メンバ変数を初期化する.
	/// </summary>
	private void _initializeMember()
	{
		// Guards m_audioClipLoadRequestList in _loadAndPlay.
		m_lockObject = new object();

		// 最初は空
		m_audioClipList = new Dictionary<string, AudioClip>();
		m_loadedAudioList = new Dictionary<string, List<string>>();
		m_isLoadingClips = false;
		m_loadingClipsPath = String.Empty;
		m_audioClipLoadRequestList = new Dictionary<string, int>();
		m_audioClipsReferences = new Dictionary<string, int>();

		Transform thisTransform = this.transform;

		// SE再生用プレイヤーを生成する.
		for (int i = 0; i < m_SeAudioSourceCount; ++i) {
			// Each pool entry is a child GameObject carrying an AudioSource and an AcAudioPlayer,
			// and HideFlags.DontSave keeps it out of saved scenes. Nothing here adds it to
			// m_AudioPlayers; within this class that happens only through RegistPlayer.
			var child = new GameObject("se" + i);
			child.hideFlags = HideFlags.DontSave;
			child.transform.parent = thisTransform;
			AudioSource audioSource = child.AddComponent<AudioSource>();
			AcAudioPlayer audioPlayer = child.AddComponent<AcAudioPlayer>();

			// ミキサー設定
			audioSource.outputAudioMixerGroup = MixerSeGroup;

			// Routing to MixerSeGroup is what places this player in AudioSePlayers. If the group
			// fields are unassigned, every filter compares against null and the pools cannot be
			// told apart.
			audioPlayer.Source = audioSource;
		}

		// BGM用再生プレイヤー
		m_apBgmList = new AcAudioPlayer[m_BgmFlip, (int)EBgmIndex.SIZE_OF];
		for (int flip = 0; flip < m_apBgmList.GetLength(0); ++flip) {
			for (int player = 0; player < m_apBgmList.GetLength(1); ++player) {
				var child = new GameObject("bgm" + flip + player);
				child.hideFlags = HideFlags.DontSave;
				child.transform.parent = thisTransform;
				AudioSource audioSource = child.AddComponent<AudioSource>();
				AcAudioPlayer audioPlayer = child.AddComponent<AcAudioPlayer>();

				// ミキサー設定
				audioSource.outputAudioMixerGroup = MixerBgmGroup;

				audioPlayer.Source = audioSource;
				// Kept in the grid so _crtnPlayBgm and StopBgm can address a player by slot and
				// role instead of searching a pool.
				m_apBgmList[flip, player] = audioPlayer;
			}
		}
		// Playback and StopBgm both use the pair at this index.
		m_currentBgmFlipIndex = 0;

		// ジングル再生用プレイヤーを生成する.
		for (int i = 0; i < m_JingleAudioSourceCount; ++i) {
			var child = new GameObject("jingle" + i);
			child.hideFlags = HideFlags.DontSave;
			child.transform.parent = thisTransform;
			AudioSource audioSource = child.AddComponent<AudioSource>();
			AcAudioPlayer audioPlayer = child.AddComponent<AcAudioPlayer>();

			// ミキサー設定
			audioSource.outputAudioMixerGroup = MixerJingleGroup;

			audioPlayer.Source = audioSource;
		}

		// Voice再生用プレイヤーを生成する.
		for (int i = 0; i < m_VoiceAudioSourceCount; ++i) {
			var child = new GameObject("voice" + i);
			child.hideFlags = HideFlags.DontSave;
			child.transform.parent = thisTransform;
			AudioSource audioSource = child.AddComponent<AudioSource>();
			AcAudioPlayer audioPlayer = child.AddComponent<AcAudioPlayer>();

			// ミキサー設定
			audioSource.outputAudioMixerGroup = MixerVoiceGroup;

			// 3D距離
			audioSource.minDistance = m_minDistanceVoice;
			// Only the voice pool gets a distance range at creation; SE and jingle players keep
			// the AudioSource defaults until a 3D play sets one.
			audioSource.maxDistance = m_maxDistanceVoice;

			audioPlayer.Source = audioSource;
		}
	}

	/// <summary>
	/// 指定のファイルが読み込みが完了しているかどうか取得する。
	/// </summary>
	/// <param name="aPath"></param>
	/// <returns></returns>
	private bool _isLoadComplete(string aPath)
	{
		// True once a pack's load attempt has finished, even if it produced no clips; it says
		// nothing about the reference count.
		return m_loadedAudioList.ContainsKey(aPath);
	}

	/// <summary>
	/// AudioClipの読み込みを開始する.
	/// </summary>
	/// <param name="file">音声ファイルへのパス</param>
	/// <returns>読み込み開始の成否</returns>
	private bool _loadClips(string aPath)
	{
		// The coroutine runs on this MonoBehaviour, so it stops if this GameObject is deactivated
		// or destroyed.
		StartCoroutine(_crtnLoadClips(aPath));

		// Always true; a failed asset load is not reported here.
		return true;
	}

	private IEnumerator _crtnLoadClips(string aPath)
	{
		// The reference is counted before any early exit, so every call, including ones that find
		// the pack loaded or already loading, needs a matching release.
		if (m_audioClipsReferences.ContainsKey(aPath)) {
			m_audioClipsReferences[aPath] += 1;
		} else {
			m_audioClipsReferences[aPath] = 1;
		}

		// 読み込み完了してたら終了
		if (m_loadedAudioList.ContainsKey(aPath)) {
			yield break;
		}

		// 重複して読み込まない
		if (m_isLoadingClips && m_loadingClipsPath == aPath) {
			// Another coroutine is loading this same pack: wait for it and end without loading
			// again, since the pack is then in m_loadedAudioList.
			while (m_isLoadingClips && m_loadingClipsPath == aPath) {
				yield return null;
			}
			yield break;
		}

		// 終わるまで待機
		while (m_isLoadingClips) {
			// A different pack is loading, so wait. When the flag clears, the first waiter to
			// resume sets it again, and the others keep waiting here.
			yield return null;
		}

		// 読み込み完了してたら終了
		if (m_loadedAudioList.ContainsKey(aPath)) {
			// Another coroutine may have loaded this pack during the wait.
			yield break;
		}

		// Path and flag are both set before the first yield below, so later callers see this load
		// in progress.
		m_loadingClipsPath = aPath;

		// 読み込み開始
		m_isLoadingClips = true;
		AudioClip[] prefabs = null;

		{
			var load_files = new List<string>();

			LcAssetBundleLoaderEx.LoadAssetPackageAsObservable<AudioClip>(assetBundlePath: aPath)
				.Subscribe(
					objs => {
						// A null result becomes an empty array, so the wait below ends and the
						// pack counts as loaded with no clips.
						prefabs = (objs != null) ? objs : new AudioClip[0];
					},
					error => {
						// On error the pack is likewise recorded as loaded but empty.
						prefabs = new AudioClip[0];
					}
				)
			;

			// Polls once per frame until one of the two callbacks runs.
			while (prefabs == null) {
				yield return null;
			}

			// リストに保存
			int size = prefabs.Length;
			for (int i = 0; i < size; ++i) {
				// Clips are keyed by asset name alone, so a clip with the same name from another
				// pack replaces the earlier entry.
				m_audioClipList[prefabs[i].name] = prefabs[i];
				load_files.Add(prefabs[i].name);
			}

			// Recorded only after all clips are in the cache, with no yield in between, so
			// _isLoadComplete never reports a half-filled pack.
			m_loadedAudioList.Add(aPath, load_files);
		}

		// Clears the lock so the next waiting pack load can start.
		m_isLoadingClips = false;
		m_loadingClipsPath = String.Empty;
	}

	/// <summary>
	/// AudioClipの解放
	/// </summary>
	/// <param name="file">音声ファイルへのパス</param>
	private void _releaseClips(string aPath)
	{
		// Release runs as a coroutine because it may have to wait for a load of the same pack to
		// finish.
		StartCoroutine(_stateReleaseClips(aPath));
	}

	private IEnumerator _stateReleaseClips(string aPath)
	{
		// A path with no reference entry skips counting and goes straight to unloading whatever is
		// recorded for it.
		if (m_audioClipsReferences.ContainsKey(aPath)) {
			// Worked example: two LoadSE calls leave the count at 2. The first release drops it to
			// 1 and stops; the second drops it to 0, removes the entry and goes on to unload.
			m_audioClipsReferences[aPath] -= 1;

			if (0 < m_audioClipsReferences[aPath]) {
				yield break;
			} else {
				m_audioClipsReferences.Remove(aPath);
			}
		}

		if (m_isLoadingClips && m_loadingClipsPath == aPath) {
			// If this pack is mid-load, wait until it is recorded, so its clips are removed rather
			// than appearing after the release.
			while (!_isLoadComplete(aPath)) {
				yield return null;
			}
		}

		List<string> load_files;

		// Nothing recorded for the path means there is nothing to unload.
		if (!m_loadedAudioList.TryGetValue(aPath, out load_files)) {
			yield break;
		}

		int size = load_files.Count;
		for (int i = 0; i < size; ++i) {
			// Only dictionary entries are removed here; this method does not unload the assets
			// themselves.
			m_audioClipList.Remove(load_files[i]);
		}

		// Removing the record makes _isLoadComplete false again, so a later Load reloads the pack.
		m_loadedAudioList.Remove(aPath);
	}

	/// <summary>
	/// 音楽ファイルの再生を行う。
	/// </summary>
	/// <param name="aKey">リソースマネージャに登録された名前</param>
	/// <param name="aDelay">再生開始までの遅延時間</param>
	/// <param name="aAddPitch">基準値からの加算ピッチ(絶対値)</param>
	/// <param name="aAudioType">オーディオの種類</param>
	/// <param name="aPos">オーディオの再生位置(AudioTypeがThreeDの場合に使用)</param>
	/// <returns></returns>
	private bool _loadAndPlay(string aKey, float aDelay, float aAddPitch, EAudioType aAudioType, Vector3 aPos, EPlaySpace aPlaySpace, bool isLoop = false)
	{
		// Counts in-flight requests per file name. For example, PlayBgm("BGM/title") and
		// PlayBgm("title") both count under "title".
		lock (m_lockObject) {
			string key = Path.GetFileName(aKey);
			if (!m_audioClipLoadRequestList.ContainsKey(key))
				m_audioClipLoadRequestList.Add(key, 0);
			m_audioClipLoadRequestList[key]++;
		}
		// The coroutine runs up to its first yield inside this call, so it reads the count just
		// incremented.
		StartCoroutine(_crtnLoadAndPlay(aKey, aDelay, aAddPitch, aAudioType, aPos, aPlaySpace, isLoop));
		// Always true: a missing clip is only discovered later, inside the coroutine.
		return true;
	}

	/// <summary>
	/// 音楽ファイルのロードと再生を行う.
	/// </summary>
	/// <param name="aKey">リソースマネージャに登録された名前</param>
	/// <param name="aDelay">再生開始までの遅延時間</param>
	/// <param name="aAddPitch">基準値からの加算ピッチ(絶対値)</param>
	/// <param name="aAudioType">オーディオの種類</param>
	/// <param name="aPos">オーディオの再生位置(AudioTypeがThreeDの場合に使用)</param>
	/// <returns>コルーチン</returns>
	private IEnumerator _crtnLoadAndPlay(string aKey, float aDelay, float aAddPitch, EAudioType aAudioType, Vector3 aPos, EPlaySpace aPlaySpace, bool isLoop = false)
	{
		string key = Path.GetFileName(aKey);
		// Snapshot of the requests for this key, including this one; a value of 1 means this
		// request does the load.
		int request_count = m_audioClipLoadRequestList[key];

		// 並行して呼ぶと read-only address alignment エラーが出るので手動で詰める
		if (1 < request_count) {
			// Duplicate BGM requests are dropped outright while the first is loading; other types
			// wait for the first load to cache the clip.
			if (aAudioType != EAudioType.Bgm) {
				// Waits until the clip is cached or an earlier request finishes and lowers the
				// count below the snapshot. Example: two SE requests in one frame see counts 1 and
				// 2; when the first caches the clip and decrements to 1, the second finds the
				// clip, plays it and decrements to 0.
				while (!m_audioClipList.ContainsKey(key) && m_audioClipLoadRequestList[key] >= request_count) {
					yield return 0;
				}

				if (m_audioClipList.ContainsKey(key)) {
					_play(m_audioClipList[key], null, aDelay, aAddPitch,
						aAudioType, aPos, aPlaySpace);
				}
			}

			// Every exit path decrements, keeping the count equal to the requests still running.
			m_audioClipLoadRequestList[key]--;
			yield break;
		}

		AudioClip clip = null;
		AudioClip clipIntro = null;

		{
			// Folder prefix taken from the audio type, e.g. "SE/" for Jingle.
			string filePath = this._getResourcePath(aAudioType);
			if (aAudioType != EAudioType.Bgm) {
				bool isLoading = true;
				// Finally clears the flag on completion or error, so the wait ends even when the
				// load fails and clip stays null.
				LcAssetBundleLoaderEx.LoadAssetAsObservable(filePath + aKey)
					.Finally(() => { isLoading = false; })
					.Subscribe((UnityEngine.Object obj) => { clip = obj as AudioClip; } )
				;
				while (isLoading) { yield return 0; }
			} else {
				// BGM looks for a split track first: PlayBgm("title") tries "BGM/title_intro" and
				// then "BGM/title_loop", one after the other.
				string keyIntro = aKey + "_intro";
				string keyMain = aKey + "_loop";

				bool isLoadingIntro = true;
				bool isLoadingMain = true;
				LcAssetBundleLoaderEx.LoadAssetAsObservable(filePath + keyIntro)
					.Finally(() => { isLoadingIntro = false; })
					.Subscribe((UnityEngine.Object obj) => { clipIntro = obj as AudioClip; } )
				;
				while (isLoadingIntro) { yield return 0; }
				LcAssetBundleLoaderEx.LoadAssetAsObservable(filePath + keyMain)
					.Finally(() => { isLoadingMain = false; })
					.Subscribe((UnityEngine.Object obj) => { clip = obj as AudioClip; } )
				;
				while (isLoadingMain) { yield return 0; }

				// If either half is missing, fall back to a single looping clip at "BGM/title".
				// The intro is cleared so _crtnPlayBgm starts the main clip at once.
				if (clip == null || clipIntro == null) {
					clipIntro = null;
					isLoadingMain = true;
					LcAssetBundleLoaderEx.LoadAssetAsObservable(filePath + aKey)
						.Finally(() => { isLoadingMain = false; })
						.Subscribe((UnityEngine.Object obj) => { clip = obj as AudioClip; } )
					;
					while (isLoadingMain) { yield return 0; }
				}
			}
		}

		// リソースマネージャ側でロードしていたオブジェクトをリストに保存する
		if (clip == null) {
			// A failed load just decrements and ends: nothing plays, nothing is cached, and a
			// waiting duplicate exits once the count drops.
			m_audioClipLoadRequestList[key]--;
			yield break;
		}

		// BGMはキャッシュしない
		if (aAudioType != EAudioType.Bgm) {
			// リストに保存
			m_audioClipList.Add(key, clip);
		}

		// Decrement before playing, so a waiting duplicate's loop can exit on its next check.
		m_audioClipLoadRequestList[key]--;

		// isLoop reaches only the SE branch of _play; the other types ignore it.
		_play(clip, clipIntro, aDelay, aAddPitch, aAudioType, aPos, aPlaySpace, isLoop);
	}

	/// <summary>
	/// AudioClipの再生.
	///
	/// type が 再生対象のタイプと合わない場合は無視する.
	/// </summary>
	/// <param name="clip">クリップ</param>
	/// <param name="aDelay">再生までの遅延</param>
	/// <param name="aAddPitch">加算ピッチ</param>
	/// <param name="aType">オーディオの種類</param>
	/// <param name="aPos">再生位置</param>
	private void _play(AudioClip aClip, AudioClip aClipIntro, float aDelay, float aAddPitch, EAudioType aAudioType, Vector3 aPos, EPlaySpace aPlaySpace, bool isLoop = false)
	{
		// Each type plays through its own coroutine and pool; only BGM passes the intro clip, and
		// it takes no pitch or position.
		switch (aAudioType) {
			case EAudioType.Voice:
				StartCoroutine(_crtnPlayVoice(aClip, aDelay, -1f, aAddPitch, aPos, aPlaySpace));
				break;

			case EAudioType.Se:
				StartCoroutine(_crtnPlaySe(aClip, aDelay, -1f, aAddPitch, aPos, aPlaySpace, isLoop));
				break;

			case EAudioType.Jingle:
				StartCoroutine(_crtnPlayJingle(aClip, aDelay, -1f, aAddPitch, aPos, aPlaySpace));
				break;

			case EAudioType.Bgm:
				StartCoroutine(_crtnPlayBgm(aClip, aClipIntro, aDelay));
				break;

			case EAudioType.SystemVoice:
				StartCoroutine(_crtnPlaySystemVoice(aClip, aDelay, -1f, aAddPitch, aPos, aPlaySpace));
				break;
		}
	}

	/// <summary>
	/// 鳴ってないSE用プレイヤーを見つける.
	/// 見つからなければnullを返却する.
	/// </summary>
	/// <param name="aAudioPlayerList"></param>
	/// <returns></returns>
	private AcAudioPlayer _findFreeSeAudioPlayer(List<AcAudioPlayer> aAudioPlayerList)
	{
		// Shared by every pool, not only SE. It returns the first idle player in list order, or
		// null when none is idle, and the caller then skips the sound rather than taking a busy
		// player.
		if (LcUtility.IsNullOrEmptyList(aAudioPlayerList)) return null;
		int length = aAudioPlayerList.Count;
		for (int i = 0; i < length; ++i) {
			AcAudioPlayer ap = aAudioPlayerList[i];
			if (ap.Source.isPlaying == false) {
				return ap;
			}
		}
		return null;
	}

	/// <summary>
	/// 指定の名前のクリップを持つプレイヤーを探し、見つからなければ null を返却する。
	/// </summary>
	/// <param name="aAudioPlayerList"></param>
	/// <param name="aSourceName"></param>
	/// <returns></returns>
	private AcAudioPlayer _findAudioPlayerBySourceName(List<AcAudioPlayer> aAudioPlayerList, string aSourceName)
	{
		if (LcUtility.IsNullOrEmptyList(aAudioPlayerList)) return null;
		int length = aAudioPlayerList.Count;
		for (int i = 0; i < length; ++i) {
			AcAudioPlayer ap = aAudioPlayerList[i];
			// Matches on clip name whether or not the source is still playing; the first match in
			// list order wins.
			if (ap.Source.clip != null && ap.Source.clip.name == aSourceName) {
				return ap;
			}
		}
		return null;
	}

	/// <summary>
	/// 読み込み済みのAudioClipを引数に応じて返却する.
	/// 未読み込みであればnullを返却する.
	/// </summary>
	/// <param name="aSe"></param>
	/// <returns></returns>
	private AudioClip _getAudioClip(string aSe)
	{
		// Strips any folder, so "SE/se_x" and "se_x" find the same entry.
		string key = Path.GetFileName(aSe);
		if (!m_audioClipList.ContainsKey(key)) {
			return null;
		}

		return m_audioClipList[key];
	}

	/// <summary>
	///
	/// </summary>
	/// <param name="aAudioType"></param>
	/// <returns></returns>
	private string _getResourcePath(EAudioType aAudioType)
	{
		switch (aAudioType) {
			case EAudioType.Bgm: return "BGM/";
			case EAudioType.Se: return "SE/";
			case EAudioType.Jingle: return "SE/";
			case EAudioType.Voice: return "Voice/";
			case EAudioType.SystemVoice: return "Voice/";
			// Unknown types get no folder prefix.
			default: return String.Empty;
		}
	}

	/// <summary>
	/// 3Dサウンドのデフォルト距離最大最小
	/// </summary>
	/// <param name="audioSource"></param>
	/// <param name="min"></param>
	/// <param name="max"></param>
	private void _setMinMaxDistance(AudioSource aAudioSource, float aMin, float aMax)
	{
		// A null source is ignored.
		if (aAudioSource == null) return;
		aAudioSource.minDistance = aMin;
		aAudioSource.maxDistance = aMax;
	}

	/// <summary>
	/// SE
	/// </summary>
	/// <param name="aSeName"></param>
	/// <param name="aDelay"></param>
	/// <param name="aPitch"></param>
	/// <param name="aPos"></param>
	/// <param name="aPlaySpace"></param>
	/// <returns></returns>
	private bool _playSe(string aSeName, float aDelay, float aPitch, Vector3 aPos, EPlaySpace aPlaySpace, bool isLoop = false)
	{
		// Only a null or empty name returns false; a name not yet loaded still returns true and
		// plays nothing.
		if (string.IsNullOrEmpty(aSeName)) return false;

		AudioClip clip = _getAudioClip(aSeName);
		if (clip != null) {
			StartCoroutine(_crtnPlaySe(clip, aDelay, -1f, aPitch, aPos, aPlaySpace, isLoop));
		}

		return true;
	}

	private void _stopSe(string aSeName, double fadeSec)
	{
		// Scans every registered SE player, so several players holding the same clip are all
		// faded.
		List<AcAudioPlayer> players = this.AudioSePlayers;
		int length = players.Count;
		for (int i = 0; i < length; ++i) {
			AcAudioPlayer ap = players[i];
			// Compares the clip's own name exactly, without path trimming.
			if (ap.Source.isPlaying && ap.Source.clip != null && ap.Source.clip.name == aSeName) {
				ap.StopFadeOut(fadeSec);
			}
		}
	}

	/// <summary>
	/// SE
	/// </summary>
	/// <param name="aClip"></param>
	/// <param name="aDelay"></param>
	/// <param name="aTime"></param>
	/// <param name="aAddPitch"></param>
	/// <param name="aPos"></param>
	/// <param name="aPlaySpace"></param>
	/// <returns></returns>
	private IEnumerator _crtnPlaySe(AudioClip aClip, float aDelay, float aTime, float aAddPitch, Vector3 aPos, EPlaySpace aPlaySpace, bool isLoop = false)
	{
		// The player is chosen only after the delay, so a delayed SE holds no player while waiting
		// and is skipped if the pool is full when the delay ends.
		if (0 < aDelay) {
			var wait = new WaitForSeconds(aDelay);
			yield return wait;
		}

		AcAudioPlayer ap = _findFreeSeAudioPlayer(this.AudioSePlayers);
		if (ap == null) {
			yield break;
		}

		// The position is set even for 2D plays, where a spatialBlend of 0 makes it have no
		// effect.
		ap.transform.position = aPos;
		ap.Source.clip = aClip;
		// Base pitch 1 plus the offset, clamped to 0..3: an offset of 0.5 gives 1.5, and an offset
		// of -2 gives 0.
		ap.Source.pitch = Mathf.Clamp(1f + aAddPitch, 0f, 3f);
		ap.Source.loop = isLoop;

		// None and TwoD play fully 2D; ThreeD and ThreeDGlobal play fully 3D with the matching
		// distance pair.
		if (aPlaySpace == EPlaySpace.None || aPlaySpace == EPlaySpace.TwoD) {
			ap.Source.spatialBlend = 0f;
		} else {
			ap.Source.spatialBlend = 1f;

			if (aPlaySpace == EPlaySpace.ThreeD) {
				_setMinMaxDistance(ap.Source, m_minDistanceSe, m_maxDistanceSe);
			} else if (aPlaySpace == EPlaySpace.ThreeDGlobal) {
				_setMinMaxDistance(ap.Source, m_minDistanceSeGlobal, m_maxDistanceSeGlobal);
			}
		}

		// Looping SEs start through PlaySeWithFade and can be ended with StopSe; one-shots use
		// PlaySe.
		if (isLoop == false) {
			ap.PlaySe();
		} else {
			ap.PlaySeWithFade();
		}
	}

	/// <summary>
	/// Voice
	/// </summary>
	/// <param name="aName"></param>
	/// <param name="aDelay"></param>
	/// <param name="aPitch"></param>
	/// <param name="aPos"></param>
	/// <param name="aPlaySpace"></param>
	/// <returns></returns>
	private bool _playVoice(string aName, float aDelay, float aPitch, Vector3 aPos, EPlaySpace aPlaySpace)
	{
		if (string.IsNullOrEmpty(aName)) return false;

		AudioClip clip = _getAudioClip(aName);
		if (clip != null) {
			StartCoroutine(_crtnPlayVoice(clip, aDelay, -1f, aPitch, aPos, aPlaySpace));
		}

		return true;
	}

	/// <summary>
	/// ボイスの再生を行うコルーチン.
	/// </summary>
	/// <param name="aClip"></param>
	/// <param name="aDelay"></param>
	/// <param name="aTime"></param>
	/// <param name="aAddPitch"></param>
	/// <param name="aPos"></param>
	/// <param name="aPlaySpace"></param>
	/// <returns></returns>
	private IEnumerator _crtnPlayVoice(AudioClip aClip, float aDelay, float aTime, float aAddPitch, Vector3 aPos, EPlaySpace aPlaySpace)
	{
		if (0 < aDelay) {
			var wait = new WaitForSeconds(aDelay);
			yield return wait;
		}

		// Voices draw from the voice pool; a voice is dropped when every voice player is busy.
		AcAudioPlayer ap = _findFreeSeAudioPlayer(this.AudioVoicePlayers);
		if (ap == null) {
			yield break;
		}

		ap.transform.position = aPos;
		ap.Source.clip = aClip;
		ap.Source.pitch = Mathf.Clamp(1f + aAddPitch, 0f, 3f);
		ap.Source.loop = false;

		if (aPlaySpace == EPlaySpace.None || aPlaySpace == EPlaySpace.TwoD) {
			ap.Source.spatialBlend = 0f;
		} else {
			ap.Source.spatialBlend = 1f;

			if (aPlaySpace == EPlaySpace.ThreeD) {
				_setMinMaxDistance(ap.Source, m_minDistanceSe, m_maxDistanceSe);
			} else if (aPlaySpace == EPlaySpace.ThreeDGlobal) {
				_setMinMaxDistance(ap.Source, m_minDistanceSeGlobal, m_maxDistanceSeGlobal);
			}
		}

		// Volume comes from the Voice setting on each play, whereas _crtnPlaySe sets no volume.
		ap.Source.volume = AcConfigParam.Sound.Voice.Volume;
		// Plays through the AudioSource directly rather than through an AcAudioPlayer method.
		ap.Source.Play();
	}

	/// <summary>
	/// SystemVoice
	/// </summary>
	/// <param name="aName"></param>
	/// <param name="aDelay"></param>
	/// <param name="aPitch"></param>
	/// <param name="aPos"></param>
	/// <param name="aPlaySpace"></param>
	/// <returns></returns>
	private bool _playSystemVoice(string aName, float aDelay, float aPitch, Vector3 aPos, EPlaySpace aPlaySpace)
	{
		if (string.IsNullOrEmpty(aName)) return false;

		AudioClip clip = _getAudioClip(aName);
		if (clip != null) {
			StartCoroutine(_crtnPlaySystemVoice(clip, aDelay, -1f, aPitch, aPos, aPlaySpace));
		}

		return true;
	}

	/// <summary>
	/// SystemVoice
	/// </summary>
	/// <param name="aClip"></param>
	/// <param name="aDelay"></param>
	/// <param name="aTime"></param>
	/// <param name="aAddPitch"></param>
	/// <param name="aPos"></param>
	/// <param name="aPlaySpace"></param>
	/// <returns></returns>
	private IEnumerator _crtnPlaySystemVoice(AudioClip aClip, float aDelay, float aTime, float aAddPitch, Vector3 aPos, EPlaySpace aPlaySpace)
	{
		if (0 < aDelay) {
			var wait = new WaitForSeconds(aDelay);
			yield return wait;
		}

		// System voices take a jingle player, so they share that pool and its size with jingles.
		AcAudioPlayer ap = _findFreeSeAudioPlayer(this.AudioJinglePlayers);
		if (ap == null) {
			yield break;
		}

		ap.transform.position = aPos;
		ap.Source.clip = aClip;
		// Pitch is not clamped on this path: an offset of -1.5 gives -0.5.
		ap.Source.pitch = 1f + aAddPitch;
		ap.Source.volume = AcConfigParam.Sound.SystemVoice.Volume;
		ap.Source.loop = false;
		ap.Source.Play();
		// Any space other than TwoD, including None, gives a fully 3D blend here, and no distance
		// range is applied.
		ap.Source.spatialBlend = aPlaySpace != EPlaySpace.TwoD ? 1f : 0f;
	}

	/// <summary>
	/// Jingle
	/// </summary>
	/// <param name="aJingleName"></param>
	/// <param name="aDelay"></param>
	/// <param name="aPitch"></param>
	/// <param name="aPos"></param>
	/// <param name="aPlaySpace"></param>
	/// <returns></returns>
	private bool _playJingle(string aJingleName, float aDelay, float aPitch, Vector3 aPos, EPlaySpace aPlaySpace)
	{
		if (string.IsNullOrEmpty(aJingleName)) return false;

		AudioClip clip = _getAudioClip(aJingleName);
		if (clip != null) {
			StartCoroutine(_crtnPlayJingle(clip, aDelay, -1f, aPitch, aPos, aPlaySpace));
		}

		return true;
	}

	/// <summary>
	/// Jingleを再生するコルーチン
	/// </summary>
	/// <param name="aClip"></param>
	/// <param name="aDelay"></param>
	/// <param name="aTime"></param>
	/// <param name="aAddPitch"></param>
	/// <param name="aPos"></param>
	/// <param name="aPlaySpace"></param>
	/// <returns></returns>
	private IEnumerator _crtnPlayJingle(AudioClip aClip, float aDelay, float aTime, float aAddPitch, Vector3 aPos, EPlaySpace aPlaySpace)
	{
		if (0 < aDelay) {
			var wait = new WaitForSeconds(aDelay);
			yield return wait;
		}

		// With the default single jingle player, a second jingle or a system voice is dropped
		// while one is playing.
		AcAudioPlayer ap = _findFreeSeAudioPlayer(this.AudioJinglePlayers);
		if (ap == null) {
			yield break;
		}

		ap.transform.position = aPos;
		ap.Source.clip = aClip;
		ap.Source.pitch = 1f + aAddPitch;
		ap.Source.loop = false;

		if (aPlaySpace == EPlaySpace.None || aPlaySpace == EPlaySpace.TwoD) {
			ap.Source.spatialBlend = 0f;
		} else {
			ap.Source.spatialBlend = 1f;

			if (aPlaySpace == EPlaySpace.ThreeD) {
				_setMinMaxDistance(ap.Source, m_minDistanceSe, m_maxDistanceSe);
			} else if (aPlaySpace == EPlaySpace.ThreeDGlobal) {
				_setMinMaxDistance(ap.Source, m_minDistanceSeGlobal, m_maxDistanceSeGlobal);
			}
		}

		// Jingle volume follows the SE setting.
		ap.Source.volume = AcConfigParam.Sound.SE.Volume;
		ap.Source.Play();
	}

	/// <summary>
	/// BGMを再生するコルーチン.
	/// </summary>
	/// <param name="aClip"></param>
	/// <param name="aDelay"></param>
	/// <returns></returns>
	private IEnumerator _crtnPlayBgm(AudioClip aClip,AudioClip aClipIntro, float aDelay)
	{
		if (aDelay > 0.0f) {
			var wait = new WaitForSeconds(aDelay);
			yield return wait;
		}

		// Reads the current slot once, after any delay.
		int playerIndex = m_currentBgmFlipIndex;

		// Assigning both clips on every call replaces whatever the pair was playing; the intro
		// clip is null when the track has no intro.
		m_apBgmList[playerIndex, (int)EBgmIndex.Intro].Source.clip = aClipIntro;
		m_apBgmList[playerIndex, (int)EBgmIndex.Intro].Source.loop = false;

		m_apBgmList[playerIndex, (int)EBgmIndex.Main].Source.clip = aClip;
		m_apBgmList[playerIndex, (int)EBgmIndex.Main].Source.loop = true;

		if (aClipIntro != null) {
			// The main loop is given a start time 0.03 s before the intro ends; a 12.5 s intro
			// gives 12.47. The clamp keeps an intro shorter than 0.03 s from producing a negative
			// time.
			float mainStartTime = Mathf.Clamp(aClipIntro.length - AcAudioManager.INTRO_END_MARGINE, 0f, float.MaxValue);
			m_apBgmList[playerIndex, (int)EBgmIndex.Intro].Play(0f);
			m_apBgmList[playerIndex, (int)EBgmIndex.Main].Play(mainStartTime);
		} else {
			// Without an intro, the loop starts immediately.
			m_apBgmList[playerIndex, (int)EBgmIndex.Main].Play(0f);
		}
	}
}
