/*
 * Persists user settings, suspended-battle state, spectator state, home data, a mini-game ranking,
 * login choices and a monthly charge total through the ES2 key-value store. Most keys are the name
 * of an ESaveId member. The private generic Save, Load and Exists helpers instead build keys from
 * an enum's type name, "?tag=", the member name and sometimes an extra key. Each loader checks
 * existence first and returns a fixed default when the key is absent, and most also delete the key
 * when loading throws, so the next call gets the default again. Charge checks combine
 * GetChargeLimit with the month-stamped total that SaveCurrentCharge writes and
 * GetCurrentMonthTotalCharge reads.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using UnityEngine;

public static class AcSave
{
	// 画質レベルの保存
	public static void SaveGraphicLevel (int aLevel)
	{
		// Stored as a plain int under the ESaveId member name, which is the same key
		// LoadGraphicLevel reads.
		ES2.Save (aLevel, ESaveId.QuarityLevel.ToString ());
	}

	// 画質レベルの読み込み＋リダイレクト
	public static int LoadGraphicLevel ()
	{
		try {
			// A missing key yields 2; any exception while checking or loading deletes the key and
			// also yields 2, so a corrupt entry is reset to the default instead of failing on
			// every call.
			if (!ES2.Exists (ESaveId.QuarityLevel.ToString ()))
				return 2;

			return ES2.Load<int> (ESaveId.QuarityLevel.ToString ());
		} catch (Exception) {
			ES2.Delete (ESaveId.QuarityLevel.ToString ());
			return 2;
		}
	}
	
	// サウンド設定の保存
	public static void SaveSoundSetting (AcConfigParam.SoundSetting sound)
	{
		// The setting is stored as a JsonUtility string rather than as an object, so
		// LoadSoundSetting must parse it back with FromJson.
		var saveData = JsonUtility.ToJson (sound);
		ES2.Save (saveData, ESaveId.SoundSetting.ToString ());
	}
	
	// サウンド設定の読み込み
	public static AcConfigParam.SoundSetting LoadSoundSetting ()
	{
		try {
			// An absent key or a failed read or parse both give a new SoundSetting with its
			// default field values; only the failure path deletes the stored string.
			if (ES2.Exists (ESaveId.SoundSetting.ToString ())) {
				var to_read = ES2.Load<string> (ESaveId.SoundSetting.ToString ());
				return JsonUtility.FromJson<AcConfigParam.SoundSetting> (to_read);
			}
			return new AcConfigParam.SoundSetting ();
		} catch (Exception) {
			ES2.Delete (ESaveId.SoundSetting.ToString ());
			return new AcConfigParam.SoundSetting ();
		}
	}

	// カメラの回転速度の保存
	public static void SaveTurnAroundSpeed (int aValue)
	{
		ES2.Save (aValue, ESaveId.TurnAroundSpeed.ToString ());
	}

	// カメラの回転速度の読み込み＋リダイレクト
	public static int LoadTurnAroundSpeed ()
	{
		try {
			// Defaults to 5 when absent or unreadable.
			if (!ES2.Exists (ESaveId.TurnAroundSpeed.ToString ()))
				return 5;

			return ES2.Load<int> (ESaveId.TurnAroundSpeed.ToString ());
		} catch (Exception) {
			ES2.Delete (ESaveId.TurnAroundSpeed.ToString ());
			return 5;
		}
	}

	// カメラの回転時の左右の入替の保存
	public static void SaveIsCameraReverseLR (bool aValue)
	{
		ES2.Save (aValue, ESaveId.IsCameraReverseLR.ToString ());
	}

	// カメラの回転時の左右の入替の読み込み＋リダイレクト
	public static bool LoadIsCameraReverseLR ()
	{
		try {
			if (!ES2.Exists (ESaveId.IsCameraReverseLR.ToString ()))
				return false;

			return ES2.Load<bool> (ESaveId.IsCameraReverseLR.ToString ());
		} catch (Exception) {
			ES2.Delete (ESaveId.IsCameraReverseLR.ToString ());
			return false;
		}
	}

	// カメラの自動補正の保存
	public static void SaveIsCameraAutoReset (bool aValue)
	{
		ES2.Save (aValue, ESaveId.IsCameraAutoReset.ToString ());
	}

	// カメラの自動補正の読み込み＋リダイレクト
	public static bool LoadIsCameraAutoReset ()
	{
		try {
			// Unlike the other camera flag, auto reset defaults to true when nothing is stored or
			// the load fails.
			if (!ES2.Exists (ESaveId.IsCameraAutoReset.ToString ()))
				return true;

			return ES2.Load<bool> (ESaveId.IsCameraAutoReset.ToString ());
		} catch (Exception) {
			ES2.Delete (ESaveId.IsCameraAutoReset.ToString ());
			return true;
		}
	}
	
	// ミニマップの回転回転の保存
	public static void SaveIsMinimapRotate (bool aValue)
	{
		ES2.Save (aValue, ESaveId.IsMinimapRotate.ToString ());
	}

	// ミニマップの回転回転の読み込み＋リダイレクト
	public static bool LoadIsMinimapRotate ()
	{
		try {
			if (!ES2.Exists (ESaveId.IsMinimapRotate.ToString ()))
				return false;

			return ES2.Load<bool> (ESaveId.IsMinimapRotate.ToString ());
		} catch (Exception) {
			ES2.Delete (ESaveId.IsMinimapRotate.ToString ());
			return false;
		}
	}

	// ミニマップにおけるフレンドの表示の保存
	public static void SaveIsVisibleFriend (bool aValue)
	{
		ES2.Save (aValue, ESaveId.IsVisibleFriend.ToString ());
	}

	// ミニマップにおけるフレンドの表示の読み込み＋リダイレクト
	public static bool LoadIsVisibleFriend ()
	{
		try {
			if (!ES2.Exists (ESaveId.IsVisibleFriend.ToString ()))
				return false;

			return ES2.Load<bool> (ESaveId.IsVisibleFriend.ToString ());
		} catch (Exception) {
			ES2.Delete (ESaveId.IsVisibleFriend.ToString ());
			return false;
		}
	}
	
	// コンパスのずれ量の保存
	public static void SaveCompassOffset (int aValue)
	{
		ES2.Save (aValue, ESaveId.CompassOffset.ToString ());
	}
	
	// コンパスのずれ量の読み込み＋リダイレクト
	public static int LoadCompassOffset ()
	{
		try {
			// The compass, top-menu and bottom-menu offsets all default to 0 when absent or
			// unreadable.
			if (!ES2.Exists (ESaveId.CompassOffset.ToString ()))
				return 0;
			
			return ES2.Load<int> (ESaveId.CompassOffset.ToString ());
		} catch (Exception) {
			ES2.Delete (ESaveId.CompassOffset.ToString ());
			return 0;
		}
	}


	// トップメニューのずれ量の保存
	public static void SaveTopMenuOffset (int aValue)
	{
		ES2.Save (aValue, ESaveId.TopMenuOffset.ToString ());
	}

	// トップメニューのずれ量の読み込み＋リダイレクト
	public static int LoadTopMenuOffset ()
	{
		try {
			if (!ES2.Exists (ESaveId.TopMenuOffset.ToString ()))
				return 0;

			return ES2.Load<int> (ESaveId.TopMenuOffset.ToString ());
		} catch (Exception) {
			ES2.Delete (ESaveId.TopMenuOffset.ToString ());
			return 0;
		}
	}


	// ボトムメニューのずれ量の保存
	public static void SaveBottomMenuOffset (int aValue)
	{
		ES2.Save (aValue, ESaveId.BottomMenuOffset.ToString ());
	}

	// ボトムメニューのずれ量の読み込み＋リダイレクト
	public static int LoadBottomMenuOffset ()
	{
		try {
			if (!ES2.Exists (ESaveId.BottomMenuOffset.ToString ()))
				return 0;

			return ES2.Load<int> (ESaveId.BottomMenuOffset.ToString ());
		} catch (Exception) {
			ES2.Delete (ESaveId.BottomMenuOffset.ToString ());
			return 0;
		}
	}

	// 城へ戦での最高記録を更新したか
	public static void SaveBattleIsMostRankUp (bool aIsUp)
	{
		// Goes through the generic Save helper, so the key is built from the ESaveBattleResult
		// type name and member rather than from an ESaveId name.
		Save (ESaveBattleResult.IsMostRankUp, aIsUp);
	}

	// 城へ戦での最高記録を更新したか
	public static bool LoadBattleIsMostRankUp ()
	{
		// A failed load returns false without deleting the key, unlike the ESaveId loaders above.
		try {
			if (!Exists (ESaveBattleResult.IsMostRankUp))
				return false;

			return Load<bool> (ESaveBattleResult.IsMostRankUp);
		} catch (Exception) {
			return false;
		}
	}
	
	// 戦闘中断で敗北にするかどうかを保存します
	public static void SaveSuspendBattleAndLost (bool aIsSuspend)
	{
		// Stored under IsSuspendBattleKill, the key LoadSuspendBattleAndLost reads.
		ES2.Save (aIsSuspend, ESaveId.IsSuspendBattleKill.ToString ());
	}

	// 中断した戦闘種別を保存します
	public static void SaveSuspendBattleType (common.BattleType aBattleType)
	{
		// The enum is stored as its int value; LoadSuspendBattleType casts it back, and a C# cast
		// does not check that the number names a defined BattleType member.
		ES2.Save ((int)aBattleType, ESaveId.SuspendBattleType.ToString ());
	}

	// 戦闘中断で敗北にするかどうかを読み込みます
	public static bool LoadSuspendBattleAndLost ()
	{
		try {
			if (!ES2.Exists (ESaveId.IsSuspendBattleKill.ToString ()))
				return false;

			return ES2.Load<bool> (ESaveId.IsSuspendBattleKill.ToString ());
		} catch {
			ES2.Delete (ESaveId.IsSuspendBattleKill.ToString ());
			return false;
		}
	}

	// 中断した戦闘種別を読み込みます
	public static common.BattleType LoadSuspendBattleType ()
	{
		try {
			// NORMAL is the fallback both when nothing is stored and after a failed load deletes
			// the key.
			if (!ES2.Exists (ESaveId.SuspendBattleType.ToString ()))
				return common.BattleType.NORMAL;

			return (common.BattleType)ES2.Load<int> (ESaveId.SuspendBattleType.ToString ());
		} catch {
			ES2.Delete (ESaveId.SuspendBattleType.ToString ());
			return common.BattleType.NORMAL;
		}
	}
	
	// 観戦時の戦闘状態
	public static void SaveBattleWatchUiState (int aMode)
	{
		Save (ESaveBattleWatch.UiState, aMode);
	}

	// 観戦時の戦闘状態
	public static int LoadBattleWatchUiState ()
	{
		try {
			// -1 is returned when nothing is stored or the load fails; a failure leaves the key in
			// place.
			if (!Exists (ESaveBattleWatch.UiState))
				return -1 ;

			return Load<int> (ESaveBattleWatch.UiState);
		} catch (Exception) {
			return -1;
		}
	}

	// 観戦時のカメラモード
	public static void SaveBattleWatchCameraMode (int aMode)
	{
		Save (ESaveBattleWatch.CameraMode, aMode);
	}

	// 観戦時のカメラモード
	public static int LoadBattleWatchCameraMode ()
	{
		try {
			if (!Exists (ESaveBattleWatch.CameraMode))
				return -1 ;

			return Load<int> (ESaveBattleWatch.CameraMode);
		} catch (Exception) {
			return -1 ;
		}
	}
	
	// 観戦時のグループ
	public static void SaveBattleWatchGroupId (int aGroupId)
	{
		Save (ESaveBattleWatch.GroupId, aGroupId);
	}

	// 観戦時のグループ
	public static int LoadBattleWatchGroupId ()
	{
		try {
			// The group id falls back to 1, not -1 like the other spectator values.
			if (!Exists (ESaveBattleWatch.GroupId))
				return 1 ;

			return Load<int> (ESaveBattleWatch.GroupId);
		} catch (Exception) {
			return 1 ;
		}
	}
	
	// ホームで開いたカードの保存
	public static void SaveHomeNewCardId (List<int> aCardIds)
	{
		ES2.Save (aCardIds, ESaveId.HomeNewCardId.ToString ());
	}

	// ホームで開いたカードの読み込み＋リダイレクト
	public static List<int> LoadHomeNewCardId ()
	{
		try {
			// Each call returns a new empty list when the key is absent, and deletes the key
			// before returning an empty list when loading fails.
			if (!ES2.Exists (ESaveId.HomeNewCardId.ToString ()))
				return new List<int> ();

			return ES2.LoadList<int> (ESaveId.HomeNewCardId.ToString ());
		} catch (Exception) {
			ES2.Delete (ESaveId.HomeNewCardId.ToString ());
			return new List<int> ();
		}
	}



	// 実験　汎用的に永続保持する

	// 指定したキーを持つデータの有無
	public static bool ExistsHome (ESaveId aId)
	{
		// These Home helpers use the ESaveId member name directly as the key, so they share
		// entries with the dedicated methods above; for example
		// LoadHomeValue(ESaveId.TurnAroundSpeed, 0) reads the entry LoadTurnAroundSpeed reads.
		return ES2.Exists (aId.ToString ());
	}

	// 指定したキーを持つデータの保存
	public static void SaveHomeValue<T> (ESaveId aId, T aValue)
	{
		ES2.Save<T> (aValue, aId.ToString ());
	}

	// 指定したキーを持つデータの読み込み＋リダイレクト
	public static T LoadHomeValue<T> ( ESaveId aId, T defaultValue )
	{
		// defaultValue is returned both when the key is missing and, after deleting the key, when
		// loading it as T throws.
		try {
			if (!ES2.Exists (aId.ToString ()))
				return defaultValue;

			return ES2.Load<T> (aId.ToString ());
		} catch (Exception) {
			ES2.Delete (aId.ToString ());
			return defaultValue;
		}
	}

	public static T LoadHomeValue<T> ( ESaveId aId )
	{
		// Same as the overload above but falls back to default(T): 0, false or null depending on
		// T.
		try {
			if (!ES2.Exists (aId.ToString ()))
				return default(T);

			return ES2.Load<T> (aId.ToString ());
		} catch (Exception) {
			ES2.Delete (aId.ToString ());
			return default(T);
		}
	}

	// 指定したキーを持つリストデータの保存
	public static void SaveHomeValues<T> (ESaveId aId, List<T> aValues)
	{
		ES2.Save (aValues, aId.ToString ());
	}

	public static List<T> LoadHomeValues<T> ( ESaveId aId )
	{
		try {
			if (!ES2.Exists (aId.ToString ()))
				return new List<T> ();

			return ES2.LoadList<T> (aId.ToString ());
		} catch (Exception) {
			ES2.Delete (aId.ToString ());
			return new List<T> ();
		}
	}

	// 指定したキーを持つ連想配列データの保存
	public static void SaveHomeMap<K,V> (ESaveId aId, Dictionary<K,V> aValues)
	{
		ES2.Save (aValues, aId.ToString ());
	}

	public static Dictionary<K, V> LoadHomeMap<K, V> ( ESaveId aId )
	{
		try {
			// A missing or unreadable map yields a new empty dictionary, and the unreadable one is
			// deleted.
			if (!ES2.Exists (aId.ToString ()))
				return new Dictionary<K, V> ();

			return ES2.LoadDictionary<K, V> (aId.ToString ());
		} catch (Exception) {
			ES2.Delete (aId.ToString ());
			return new Dictionary<K, V> ();
		}
	}






	// ギルド氏族拠点のタイムライン取得日時
	public static void SaveHomeLastCheckDateGuildTimeLine (int aGuildId, int aDate)
	{
		// Read-modify-write of the whole guild-to-date map: the stored map is loaded, pruned,
		// updated for one guild and saved back in full.
		var savedGuildTimeLine = LoadHomeLastCheckDateGuildTimeLineAll ();

		// 自分の所属していないギルドの情報を削除する
		var newDict = (from saveData in savedGuildTimeLine where Main.CacheData.ObservableUserData.User.guildList.Any(x => x.guildId == saveData.Key && x.joinStatus == structure.Guild.JoinStatus.JOIN) select saveData).ToDictionary(dict => dict.Key, dict => dict.Value);
		if (newDict == null)
		{
			newDict = new Dictionary<int, int>();
		}
		// 現在見ているギルドのタイムラインの情報を更新する
		newDict[aGuildId] = aDate;

		// aGuildId is written after the filter, so it is kept even if it is not in the joined
		// list; calling with guild 30 on the example above saves {10:a, 30:aDate}.
		ES2.Save (newDict, ESaveId.HomeLastCheckDateGuildTimeLine.ToString ());
	}


	public static int LoadHomeLastCheckDateGuildTimeLine (int aGuildId)
	{
		var guildTimeLinesDict = LoadHomeLastCheckDateGuildTimeLineAll ();
		// Gives 0 when the guild has no stored date, including when the whole map is missing or
		// unreadable.
		return guildTimeLinesDict.ContainsKey (aGuildId) ? guildTimeLinesDict [aGuildId] : 0;

	}

	// ギルド氏族拠点のタイムライン取得日時
	public static Dictionary<int, int> LoadHomeLastCheckDateGuildTimeLineAll ()
	{
		try {
			if (!ES2.Exists (ESaveId.HomeLastCheckDateGuildTimeLine.ToString ()))
				return new Dictionary<int, int> ();

			return ES2.LoadDictionary<int, int> (ESaveId.HomeLastCheckDateGuildTimeLine.ToString ());

		} catch (Exception) {
			ES2.Delete (ESaveId.HomeLastCheckDateGuildTimeLine.ToString ());
			return new Dictionary<int, int> ();
		}
	}








	// 未達成簡易城塞戦のランキング情報を保存
	public static void SaveArchCastleRanking (List<AcMiniGameArchCastle.ScoreWork> aScore)
	{
		// The count is written first under RankingCount, then each score under RankingScore
		// followed by its index, so the third entry's key ends in RankingScore2; only the score
		// field of each ScoreWork is stored.
		Save (ESaveMGArchCastle.RankingCount, aScore.Count);

		for (int i = 0; i < aScore.Count; i++) {
			var aScoreData = aScore [i];
			Save (ESaveMGArchCastle.RankingScore, i, aScoreData.score);
		}
	}

	// 未達成簡易城塞戦のランキング情報を読み込み
	public static List<AcMiniGameArchCastle.ScoreWork> LoadArchCastleRanking ()
	{
		var aScore = new List<AcMiniGameArchCastle.ScoreWork> ();

		try {

			if (!ES2.Exists (typeof(ESaveMGArchCastle).Name))
				return aScore;

			// The stored count sets how many indexed scores are read; if any read throws, the
			// empty catch keeps the entries already added, so the list can be shorter than the
			// count.
			var rankingCount = Load<int> (ESaveMGArchCastle.RankingCount);

			for (int i = 0; i < rankingCount; i++) {
				var newData = new AcMiniGameArchCastle.ScoreWork ();
				newData.score = Load<int, int> (ESaveMGArchCastle.RankingScore, i);

				aScore.Add (newData);
			}

		} catch (Exception) {
		}

		return aScore;
	}


	// ログインタイプを保存します
	public static void SaveHspLoginType (int aValue)
	{
		ES2.Save (aValue, ESaveId.HspLoginType.ToString ());
	}

	// ログインタイプの取得
	public static int LoadHspLoginType ()
	{
		try {
			// Defaults to 0 when unset or unreadable.
			if (!IsExistsHspLoginType ()) {
				return 0;
			}
			return ES2.Load<int> (ESaveId.HspLoginType.ToString ());
		} catch (Exception) {
			ES2.Delete (ESaveId.HspLoginType.ToString ());
			return 0;
		}
	}

	// ログインタイプが保存されているか
	public static bool IsExistsHspLoginType ()
	{
		return ES2.Exists (ESaveId.HspLoginType.ToString ());
	}

	// ログインタイプのリセット
	public static void ResetspLoginType ()
	{
		// After this IsExistsHspLoginType returns false and LoadHspLoginType returns 0.
		ES2.Delete (ESaveId.HspLoginType.ToString ());
	}

	// 課金金額と年月の記録
	private static void SaveChargeTotal (string value)
	{
		// The string holds the month and the running total separated by ':'; SaveCurrentCharge is
		// its only writer here.
		ES2.Save (value, ESaveId.HomeChargeTotal.ToString ());
	}

	// 課金額と月の取得
	public static string GetChargeTotal (
		                
	)
	{
		// null means no total is stored or it could not be loaded, and in the second case the key
		// is also deleted.
		try {
			if (!IsExistsChargeTotal ()) {
				return null;
			}
			return ES2.Load<string> (ESaveId.HomeChargeTotal.ToString ());
		} catch (Exception) {
			ES2.Delete (ESaveId.HomeChargeTotal.ToString ());
			return null;
		}
	}

	// 課金額があるか確認
	private static bool IsExistsChargeTotal ()
	{
		return ES2.Exists (ESaveId.HomeChargeTotal.ToString ());
	}

	// FOXを体験したことがあるかを確認
	public static bool IsExistsFox ()
	{
		return ES2.Exists (ESaveId.FOX.ToString ());
	}

	// FOX押下時に押したことを記録
	public static void SaveFox ()
	{
		// The stored string is only a marker; IsExistsFox checks its presence and never reads the
		// value.
		ES2.Save ("FOX", ESaveId.FOX.ToString ());
	}

	// 今月の課金額を取得する
	public static int GetCurrentMonthTotalCharge ()
	{
		string totalStr = GetChargeTotal ();
		if (totalStr == null) {
			return 0;
		}
		// Exactly one ':' is expected, and any other number of parts gives 0. int.Parse is not
		// guarded here, so a non-numeric part throws FormatException to the caller.
		string[] strs = totalStr.Split (':');
		if (strs.Length != 2) {
			return 0;
		}
		int month = int.Parse (strs [0]);
		int totalValue = int.Parse (strs [1]);
		// Only the month number is compared with the current one; for example stored "4:3000" read
		// in April returns 3000, and read in May returns 0.
		if (month == System.DateTime.Now.Month) {
			return totalValue;
		} else {
			return 0;
		}
	}

	public static void SaveCurrentCharge (int chargeMoney)
	{		
		// A total from another month counts as 0, so a new month starts a fresh total: with
		// "4:3000" stored, charging 500 in May saves month 5 with total 500, while in April it
		// saves 3500.
		var newTotalValue = GetCurrentMonthTotalCharge () + chargeMoney;
				
		var newChargeTotal = StringBufferTemporary.Sbt.i + System.DateTime.Now.Month + ":" + newTotalValue;
		SaveChargeTotal (newChargeTotal);
	}

	public static int GetChargeLimit ()
	{
		// The age index defaults to 2 when unset, which falls into the unlimited branch: 0 gives
		// 5000, 1 gives 20000 and anything else gives 0.
		int userAgeIndex = AcSave.LoadHomeValue (ESaveId.HomeChargeAgeIdx, 2);
		if (userAgeIndex == 0) {
			return 5000;
		} else if (userAgeIndex == 1) {
			return 20000;
		} else {
			return 0;	//0の場合、上納に制限がない
		}
	}

	public static bool CanUserCharge (int chargeMoney)
	{
		int chargeLimit = GetChargeLimit ();
		int currentCharge = GetCurrentMonthTotalCharge ();	
		bool LimitNoKonsent = AcSave.LoadHomeValue (ESaveId.HomeChargeLimitNoCheck, false);
		// A limit of 0 never blocks. Otherwise the charge is refused only when the month total
		// would pass the limit: with limit 5000 and 4800 charged, 200 reaches 5000 and is allowed,
		// while 300 gives 5100 and is refused.
		if (chargeLimit != 0 && (currentCharge + chargeMoney) > chargeLimit) {
			return false;
		}
		return true;

	}



	// 保存(汎用)
	static void Save<V> (Enum aEnum, V aValue)
	{
		// The key is StringBufferTemporary.Sbt.i, then the enum type name, "?tag=" and the member
		// name, so ESaveBattleWatch.UiState gives a key ending in "ESaveBattleWatch?tag=UiState";
		// Load and Exists must build it the same way.
		string clsName = aEnum.GetType ().Name;
		ES2.Save (aValue, StringBufferTemporary.Sbt.i + clsName + "?tag=" + aEnum.ToString ());
	}

	// 保存(汎用)
	static void Save<K, V> (Enum aEnum, K aKey, V aValue)
	{
		string clsName = aEnum.GetType ().Name;
		// The extra key is appended right after the member name, with no separator.
		ES2.Save (aValue, StringBufferTemporary.Sbt.i + clsName + "?tag=" + aEnum.ToString () + aKey.ToString ());
	}

	// 読み込み(汎用)
	static V Load<V> (Enum aEnum)
	{
		string clsName = aEnum.GetType ().Name;
		return ES2.Load<V> (StringBufferTemporary.Sbt.i + clsName + "?tag=" + aEnum.ToString ());
	}

	// 有無判定(汎用)
	static bool Exists (Enum aEnum)
	{
		string clsName = aEnum.GetType ().Name;
		return ES2.Exists (StringBufferTemporary.Sbt.i + clsName + "?tag=" + aEnum.ToString ());
	}

	// 読み込み(汎用)
	static V Load<V, K> (Enum aEnum, K aKey)
	{
		string clsName = aEnum.GetType ().Name;
		// The type parameters here are ordered <V, K>, but <K, V> in the two-key Save, so callers
		// give the value type first when loading.
		return ES2.Load<V> (StringBufferTemporary.Sbt.i + clsName + "?tag=" + aEnum.ToString () + aKey.ToString ());
	}



	// GameCenter,GooglePlayログイン選択を保存
	public static void SaveIsShowGameCenterLogin (bool isShow)
	{
		ES2.Save (isShow, ESaveId.GoogleLogin.ToString ());
	}

	// GameCenter,GooglePlayログイン選択を読み込む
	public static bool LoadIsShowGameCenterLogin ()
	{
		// Returns false when unset or unreadable; unlike most loaders here, the key is not deleted
		// on failure.
		try {
			if (IsExistsShowGameCenterLogin ()) {
				return ES2.Load<bool> (ESaveId.GoogleLogin.ToString ());
			} else {
				return false;
			}
		} catch (Exception) {
			return false;
		}
	}

	//ログイン設定を保存　済みかどうかを判定する
	private static bool IsExistsShowGameCenterLogin ()
	{
		return ES2.Exists (ESaveId.GoogleLogin.ToString ());
	}

    // パフォーマンス計測結果の保存
    public static void SavePerformanceScore(float value)
    {
        ES2.Save(value, ESaveId.PerformanceScore.ToString());
    }
    // パフォーマンス計測結果の読み込み
    public static float LoadPerformanceScore()
    {
        try
        {
            // Returns -1f when nothing is stored or the load fails, and the failure path deletes
            // the key.
            if (!ES2.Exists(ESaveId.PerformanceScore.ToString()))
                return -1f;

            return ES2.Load<float>(ESaveId.PerformanceScore.ToString());
        }
        catch (Exception)
        {
            ES2.Delete(ESaveId.PerformanceScore.ToString());
            return -1f;
        }
    }
}
