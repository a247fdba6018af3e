/*
 * Runs the lobby's result presentation for a blue-versus-red competition. Init hides everything.
 * Play fades out, stores the scores and teams, recolours the result graphs to the winner and
 * switches the camera. It then waits for the Animator to initialise and, after two timed delays,
 * sets the winner's trigger. SetPlayed jumps straight to the finished look without animation.
 * Subscriptions made in Awake turn every tweened point value into texts and graph fills, and the
 * close button or the timer started in PlayEffectTextWinLose ends the presentation through
 * _finishResultEffect. Pause and Resume act only once the shared state reports Played.
 */
using System;
using common;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using uTools;

namespace Main.Competition
{
	/// <summary>
	/// コンペの結果表示エフェクトクラス(動的生成ではありません)
	/// ※このスクリプトはロビーシーン上で再生。
	/// </summary>
	public class CompeTopResultEffect : MonoBehaviour
	{
		/// <summary>
		/// 青チームの獲得スコア
		/// </summary>
		[SerializeField]
		private int m_blueTeamPoint;
		
		/// <summary>
		/// 赤チームの獲得スコア
		/// </summary>
		[SerializeField]
		private int m_redTeamPoint;
		
		/// <summary>
		/// 優勝したチーム
		/// </summary>
		[SerializeField]
		private CompetitionTeam m_winTeam;

		/// <summary>
		/// 自分が参加していたチーム
		/// </summary>
		[SerializeField]
		private CompetitionTeam m_myTeam;
		
		/// <summary>
		/// 獲得スコアアニメーション時間(前半)
		/// </summary>
		[SerializeField]
		private float m_increaseDurationFirst;
		
		/// <summary>
		/// 獲得スコアアニメーション時間(後半)
		/// </summary>
		[SerializeField]
		private float m_increaseDurationSecond;
		
		/// <summary>
		/// グラフを非表示にするまでの待ち時間
		/// </summary>
		[SerializeField]
		private float m_waitHideGraph;

		/// <summary>
		/// 自チームへの勝敗演出を再生するまでの待ち時間
		/// </summary>
		[SerializeField]
		private float m_waitDispPrizeWinners;

		/// <summary>
		/// 結果演出を再生しない(見学した)場合の、自チームへの勝敗演出を再生するまでの待ち時間
		/// </summary>
		[SerializeField]
		private float m_waitDispPrizeWinnersNotJoin;

		/// <summary>
		/// 「Y」表示演出の終了後の待ち時間
		/// </summary>
		[SerializeField]
		private float m_waitAfterFadeOut;

		/// <summary>
		/// 「YOU WIN」等のフェードイン前の待ち時間
		/// </summary>
		[SerializeField]
		private float m_waitAfterFadeIn;

		/// <summary>
		/// 青チームのグラフカラー
		/// </summary>
		[SerializeField]
		private Color m_blueTeamColor;
		
		/// <summary>
		/// 赤チームのグラフカラー
		/// </summary>
		[SerializeField]
		private Color m_redTeamColor;
		
		/// <summary>
		/// 演出に含まれるゲームオブジェクト
		/// </summary>
		[SerializeField]
		private GameObject[] m_goContents;
		
		/// <summary>
		/// コンペロビーの、勝敗演出で表示されるゲームオブジェクトなどを管理するクラス。コンペ結果演出が表示される際のコンペ環境を制御するイメージ
		/// </summary>
		[SerializeField]
		private CompeTopEnvironment m_compeEnvironment;
		
		/// <summary>
		/// アニメーション再生用オブジェクト
		/// </summary>
		[SerializeField]
		private Animator m_animator;

		/// <summary>
		/// Play calls Expand(false, true) on this before the presentation content is shown.
		/// </summary>
		[SerializeField]
		private CompeTopBtnExpansion m_btnExpansion;
		
		#region Ref

		/// <summary>
		/// 背景画像
		/// </summary>
		[SerializeField]
		private Image m_imgBg;

		/// <summary>
		/// 閉じるボタンのCanvasGroup
		/// 最初はフェードインしないで上だけ表示したかったのでRootを分けています
		/// </summary>
		[SerializeField]
		private CanvasGroup m_btnCloseRoot;
		
		/// <summary>
		/// 閉じるボタン
		/// </summary>
		[SerializeField]
		private Button m_btnClose;
		
		/// <summary>
		/// フェードアルファのアニメーション
		/// </summary>
		[SerializeField]
		private uTweenAlpha m_twFadeAlpha;

		/// <summary>
		/// 青チームのポイントテキスト
		/// </summary>
		[SerializeField]
		private Text[] m_txtPointBlue;
		
		/// <summary>
		/// 赤チームのポイントテキスト
		/// </summary>
		[SerializeField]
		private Text[] m_txtPointRed;

		/// <summary>
		/// 青チームのポイント数値アニメーション
		/// </summary>
		[SerializeField]
		private uTweenValue m_twPointBlue;
		
		/// <summary>
		/// 赤チームのポイント数値アニメーション
		/// </summary>
		[SerializeField]
		private uTweenValue m_twPointRed;

		/// <summary>
		/// 青チームのグラフ
		/// </summary>
		[SerializeField]
		private Image m_imgGraphBlue;
		
		/// <summary>
		/// 赤チームのグラフ
		/// </summary>
		[SerializeField]
		private Image m_imgGraphRed;

		/// <summary>
		/// 青チームのグラフのアニメーションなど
		/// </summary>
		[SerializeField]
		private uTweenValue m_twGraphBlue;
		
		/// <summary>
		/// 赤チームのグラフのアニメーションなど
		/// </summary>
		[SerializeField]
		private uTweenValue m_twGraphRed;
		
		/// <summary>
		/// 優勝したチームのカラーリングに変化するグラフのImage配列
		/// </summary>
		[SerializeField]
		private Image[] m_imgResultGraph;

		#endregion

		/// <summary>
		/// Shared state received in Init; Pause and Resume read its ResultEffec, so Init must run
		/// before either of them.
		/// </summary>
		private CompeTopState m_state;

		/// <summary>
		/// プロパティ
		/// </summary>
		public CompetitionTeam MyTeam { get { return m_myTeam; } }

		/// <summary>
		/// 初期化。引数でステートを受け取っています。
		/// </summary>
		public void Init(CompeTopState aState)
		{
			// Init leaves the whole object inactive, so Play or SetPlayed must reactivate it
			// before anything shows.
			m_state = aState;

			// 背景など非表示状態にしておく
			m_imgBg.enabled = false;
			m_btnCloseRoot.alpha = 0.0f;
			m_btnCloseRoot.gameObject.SetActive(false);
			// 表示条件を満たすまで非表示状態にしておく
			m_twPointBlue.value = 0;
			m_twPointRed.value = 0;

			// 本体を非表示に
			gameObject.SetActive(false);
		}
		
		/// <summary>
		/// 結果演出を再生(通常再生)
		/// </summary>
		public void Play(int aBlueTeamPoint, int aRedTeamPoint, CompetitionTeam aWinTeam, CompetitionTeam aMyTeam, bool aIsSkipFade)
		{
			// Kept inactive until the fade has covered the screen, so old content does not flash
			// before the new values are set.
			gameObject.SetActive(false);

			// コンペロビーの表示を隠す
			Singleton<Main.Windows.WindowsManager>.Instance.CloseWindow();

			if (aIsSkipFade == false)
			{
				m_twFadeAlpha.RePlayForward();
			}
			// With the fade skipped the delay is zero and the body runs on the next timer tick;
			// otherwise it waits exactly one fade duration.
			Observable.Timer(TimeSpan.FromSeconds(aIsSkipFade ? 0.0f : m_twFadeAlpha.duration)).Subscribe(_ =>
			{
				gameObject.SetActive(true);

				// 引数で受け取った情報を記憶
				m_blueTeamPoint = aBlueTeamPoint;
				m_redTeamPoint = aRedTeamPoint;
				m_winTeam = aWinTeam;
				m_myTeam = aMyTeam;

				m_btnExpansion.Expand(false, true);

				m_imgBg.enabled = true;
				// The background is enabled but fully transparent, leaving its colour to be
				// changed later.
				m_imgBg.color = Color.clear;

				// 見た目を初期化しておく
				m_twPointBlue.value = 0;
				m_twPointRed.value = 0;
				// Both tweens start at zero and disabled, so the bars stay empty until
				// IncreasePoint restarts them.
				m_twPointBlue.enabled = false;
				m_twPointRed.enabled = false;

				foreach (GameObject go in m_goContents)
				{
					go.SetActive(true);
				}

				// 優勝チームのカラーに変更
				foreach (Image img in m_imgResultGraph)
				{
					// Red fills clockwise and every other value fills the other way; the colour is
					// blue only for BLUE, so NONE also gets the red colour.
					img.fillClockwise = (m_winTeam == CompetitionTeam.RED);
					img.color = (m_winTeam == CompetitionTeam.BLUE) ? m_blueTeamColor : m_redTeamColor;
				}

				// コンペ環境の表示を切り替える
				if (m_winTeam == CompetitionTeam.BLUE)
				{
					m_compeEnvironment.PlayCameraWinBlue();
				}
				else
				{
					// Any winner other than BLUE, including NONE, takes the red camera.
					m_compeEnvironment.PlayCameraWinRed();
				}

				// Re-enabled here because SetPlayed disables the Animator.
				m_animator.enabled = true;

				// スクリプトからトリガーを引くのはAnimatorが初期化完了を通知してから
				Observable.FromCoroutine(() =>
				{
					// WaitUntil polls once per frame, so the triggers below are never set before
					// the Animator is ready.
					return new WaitUntil(() =>
					{
						return m_animator.isInitialized;
					});
				}).Subscribe(_2 =>
				{
					// Timeline after initialisation: wait m_waitAfterFadeOut, reverse the fade
					// unless it was skipped, then wait m_waitAfterFadeIn before the trigger; with
					// 0.5 and 0.3 the trigger fires 0.8 s later.
					Observable.Timer(TimeSpan.FromSeconds(m_waitAfterFadeOut)).Subscribe(_3 =>
					{
						if (aIsSkipFade == false)
						{
							m_twFadeAlpha.RePlayReverse();
						}
						Observable.Timer(TimeSpan.FromSeconds(m_waitAfterFadeIn)).Subscribe(_4 =>
						{
							// アニメーションで黒帯等の演出を再生させる
							if (m_winTeam == CompetitionTeam.BLUE)
							{
								m_animator.SetTrigger("BlueTeamWin");
							}
							else if (m_winTeam == CompetitionTeam.RED)
							{
								m_animator.SetTrigger("RedTeamWin");
							}
						});
					});
				});
			});
		}
		
		/// <summary>
		/// 結果演出を再生済み状態にする
		/// </summary>
		public void SetPlayed(int aBlueTeamPoint, int aRedTeamPoint, CompetitionTeam aWinTeam, CompetitionTeam aMyTeam)
		{
			gameObject.SetActive(true);

			// Disabled so no animation overrides the final values written below.
			m_animator.enabled = false;

			// 引数で受け取った情報を記憶
			m_blueTeamPoint = aBlueTeamPoint;
			m_redTeamPoint = aRedTeamPoint;
			m_winTeam = aWinTeam;
			m_myTeam = aMyTeam;

			m_twPointBlue.value = 0;
			m_twPointRed.value = 0;
			// Each assignment goes through the Awake subscriptions, so texts and fills jump to
			// their final values; blue 30 and red 70 give fills of 0.3 and 0.7, and the result
			// graphs copy the winner's fill.
			m_twPointBlue.value = aBlueTeamPoint;
			m_twPointRed.value = aRedTeamPoint;

			foreach (GameObject go in m_goContents)
			{
				go.SetActive(true);
			}

			// 優勝チームのカラーに変更
			foreach (Image img in m_imgResultGraph)
			{
				img.fillClockwise = (m_winTeam == CompetitionTeam.RED);
				img.color = (m_winTeam == CompetitionTeam.BLUE) ? m_blueTeamColor : m_redTeamColor;
			}

			// ループで再生してるエフェクトも再生状態にしておく
			PlayEffectSnowstorm();
			PlayEffectKeyWinLosePlayed();
			// Spectators, whose team is neither BLUE nor RED, get no win or lose text loop.
			if (m_myTeam == CompetitionTeam.BLUE || m_myTeam == CompetitionTeam.RED)
			{
				if (m_winTeam == m_myTeam)
				{
					// NOTE: ウィンロービューの場合エフェクトマネージャーが持つエフェクトをいじっていないので不要だが
					// 念のためここで再生を行っている(再生しても重ねて消す)
					Singleton<CompeEffectManager>.Instance.PlayEffectTextWinLoop();
				}
				else
				{
					Singleton<CompeEffectManager>.Instance.PlayEffectTextLoseLoop();
				}
			}

			// コンペ環境の表示を切り替える
			// 結果発表済みはループで再生しておく
			m_compeEnvironment.PlayCameraLoop(CompetitionTeam.NONE);
		}

		[ContextMenu("DebugPlay")]
		public void DebugPlay()
		{
		}

		[ContextMenu("DebugSetPlayed")]
		public void DebugSetPlayed()
		{
		}

		/// <summary>
		/// 演出の一時停止
		/// </summary>
		public void Pause()
		{
			// Pause stops the same loop that Resume restarts, chosen by the same team comparison,
			// so the two calls stay paired.
			if (m_state.ResultEffec == ECompeTopResultEffect.Played)
			{
				// 再生済みの時だけ処理する

				// 勝った・負けたのエフェクトを停止する
				if (m_myTeam == CompetitionTeam.BLUE || m_myTeam == CompetitionTeam.RED)
				{
					if (m_winTeam == m_myTeam)
					{
						Singleton<CompeEffectManager>.Instance.StopEffectTextWinLoop();
					}
					else
					{
						Singleton<CompeEffectManager>.Instance.StopEffectTextLoseLoop();
					}
				}
			}
		}
		
		/// <summary>
		/// 演出の再開
		/// ※再開(Play)ではない
		/// </summary>
		public void Resume()
		{
			if (m_state.ResultEffec == ECompeTopResultEffect.Played)
			{
                // 再生済みの時だけ処理する

                // 勝った・負けたのエフェクトを再開する
				if (m_myTeam == CompetitionTeam.BLUE || m_myTeam == CompetitionTeam.RED)
				{
					if (m_winTeam == m_myTeam)
					{
						Singleton<CompeEffectManager>.Instance.PlayEffectTextWinLoop();
					}
					else
					{
						Singleton<CompeEffectManager>.Instance.PlayEffectTextLoseLoop();
					}
				}
			}
		}

		/// <summary>
		/// 演出で使用する共通エフェクト(KEY)を再生(コンペロビーで結果発表演出を再生する際に使用)
		/// </summary>
		public void PlayEffectKeyWinLose()
		{
			// Any winner other than BLUE takes the red-win branch; the losing-side call also
			// receives m_myTeam.
			if (m_winTeam == CompetitionTeam.BLUE)
			{
				Singleton<CompeEffectManager>.Instance.PlayEffectKeyBlueWin();
				Singleton<CompeEffectManager>.Instance.PlayEffectKeyRedLose(m_myTeam);
			}
			else
			{
				Singleton<CompeEffectManager>.Instance.PlayEffectKeyRedWin();
				Singleton<CompeEffectManager>.Instance.PlayEffectKeyBlueLose(m_myTeam);
			}
		}

		/// <summary>
		/// 演出で使用する共通エフェクト(KEY)を再生(コンペロビーで結果発表「再生済み」状態にする際、ループで再生しているものを再開することに使用)
		/// </summary>
		public void PlayEffectKeyWinLosePlayed()
		{
			if (m_winTeam == CompetitionTeam.BLUE)
			{
				Singleton<CompeEffectManager>.Instance.PlayEffectKeyBlueWinPlayed();
				Singleton<CompeEffectManager>.Instance.PlayEffectKeyRedLosePlayed(m_myTeam);
			}
			else
			{
				Singleton<CompeEffectManager>.Instance.PlayEffectKeyRedWinPlayed();
				Singleton<CompeEffectManager>.Instance.PlayEffectKeyBlueLosePlayed(m_myTeam);
			}
		}

		/// <summary>
		/// スコアを増やす演出
		/// </summary>
		public void IncreasePoint()
		{
			// とりあえず小さい数を再生
			// Mathf.Minは演出中も更新できるようにあえて使用
			var minPoint = Mathf.Min(m_blueTeamPoint, m_redTeamPoint);

			m_twPointBlue.from = 0.0f;
			m_twPointBlue.to = minPoint;
			m_twPointBlue.duration = m_increaseDurationFirst;
			m_twPointBlue.RePlayForward();

			m_twPointRed.from = 0.0f;
			m_twPointRed.to = minPoint;
			m_twPointRed.duration = m_increaseDurationFirst;
			m_twPointRed.RePlayForward();

			// SE
			Singleton<MainControl>.Instance.HomeUtil.PlaySe(Main.Util.SoundSeMain.SE_UI_COMP_GRAPH00);

			// 少し間をおいて、多い数を再生
			Observable.Timer(TimeSpan.FromSeconds(m_increaseDurationFirst)).Subscribe(_ =>
			{
				if (m_winTeam == CompetitionTeam.BLUE)
				{
					m_twPointBlue.from = minPoint;
					m_twPointBlue.to = m_blueTeamPoint;
					m_twPointBlue.duration = m_increaseDurationSecond;
					m_twPointBlue.RePlayForward();
				}
				else if (m_winTeam == CompetitionTeam.RED)
				{
					m_twPointRed.from = minPoint;
					m_twPointRed.to = m_redTeamPoint;
					m_twPointRed.duration = m_increaseDurationSecond;
					m_twPointRed.RePlayForward();
				}
				
				// SE
				Singleton<MainControl>.Instance.HomeUtil.PlaySe(Main.Util.SoundSeMain.SE_UI_COMP_GRAPH01);
			});
		}

		/// <summary>
		/// エフェクト(吹雪)を再生(スコア増加演出を終了させる際、エフェクトを終了させるかを調整する必要があるので、専用関数を作りました)
		/// ※「再生済み」状態にする際に使用
		/// </summary>
		public void PlayEffectSnowstorm()
		{
			// Spectators get no snowstorm, and a participant whose team lost gets none either.
			if (m_myTeam != CompetitionTeam.BLUE && m_myTeam != CompetitionTeam.RED)
			{
				// 参加していないなら再生しない
				return;
			}

			// 優勝チームのエフェクトを再生
			if (m_winTeam == m_myTeam)
			{
				if (m_winTeam == CompetitionTeam.BLUE)
				{
					Singleton<CompeEffectManager>.Instance.PlayEffectSnowstormBlue();
				}
				else if (m_winTeam == CompetitionTeam.RED)
				{
					Singleton<CompeEffectManager>.Instance.PlayEffectSnowstormRed();
                }
			}
		}

		/// <summary>
		/// エフェクト(YOU WIN等)を再生
		/// </summary>
		public void PlayEffectTextWinLose()
		{
			// 参加している場合は演出に時間を掛ける
			var waitPrizeWinners = 0.0f;
			// A participant sees the win or lose text and waits m_waitDispPrizeWinners; a
			// spectator sees no text and waits m_waitDispPrizeWinnersNotJoin; either way,
			// _finishResultEffect runs afterwards.
			if (m_myTeam == CompetitionTeam.BLUE || m_myTeam == CompetitionTeam.RED)
			{
				// 参加しているので、エフェクトを再生
				if(m_winTeam == m_myTeam)
				{
					Singleton<CompeEffectManager>.Instance.PlayEffectTextWin();
				}
				else
				{
					Singleton<CompeEffectManager>.Instance.PlayEffectTextLose();
				}

				waitPrizeWinners = m_waitDispPrizeWinners;
			}
			else
			{
				waitPrizeWinners = m_waitDispPrizeWinnersNotJoin;
			}

			Observable.Timer(TimeSpan.FromSeconds(waitPrizeWinners)).Subscribe(_ =>
			{
				_finishResultEffect();
			});
		}

		/// <summary>
		/// 合計スコア
		/// </summary>
		private int m_totalPoint { get { return m_blueTeamPoint + m_redTeamPoint; } }

		/// <summary>
		/// 初期化処理
		/// </summary>
		private void Awake()
		{
			// ポイント表示が増加する際にグラフも移動してほしいのでイベントで移動する
			m_twPointBlue.ReactiveValue.Subscribe(aValue =>
			{
				foreach (var txt in m_txtPointBlue)
				{
					// The float value is truncated for display, so 24.7 shows as "24".
					txt.text = ((int)aValue).ToString();
				}
				// The fill is this team's share of the combined total; 25 out of 100 gives 0.25.
				m_imgGraphBlue.fillAmount = (float)aValue / (float)m_totalPoint;

				// The result graphs mirror only the winning team's bar.
				if (m_winTeam == CompetitionTeam.BLUE)
				{
					foreach (var img in m_imgResultGraph)
					{
						img.fillAmount = m_imgGraphBlue.fillAmount;
					}
				}
			});

			// ポイント表示が増加する際にグラフも移動してほしいのでイベントで移動する
			m_twPointRed.ReactiveValue.Subscribe(aValue =>
			{
				foreach (var txt in m_txtPointRed)
				{
					txt.text = ((int)aValue).ToString();
				}
				m_imgGraphRed.fillAmount = (float)aValue / (float)m_totalPoint;

				if (m_winTeam == CompetitionTeam.RED)
				{
					foreach (var img in m_imgResultGraph)
					{
						img.fillAmount = m_imgGraphRed.fillAmount;
					}
				}
			});

			// Lets the player end the presentation early through the same finishing path the timer
			// uses.
			m_btnClose.OnClickAsObservable().Subscribe(_ =>
			{
				_finishResultEffect();
			});
		}

		/// <summary>
		/// Hides the background and close button, stops the one-shot win and lose texts, keeps the
		/// contents active, tells the top view the presentation is over and switches the camera to
		/// its loop.
		/// </summary>
		private void _finishResultEffect()
		{
			// 背景など非表示状態に
			m_imgBg.enabled = false;
			m_btnCloseRoot.gameObject.SetActive(false);

			Singleton<CompeEffectManager>.Instance.StopEffectTextWin();
			Singleton<CompeEffectManager>.Instance.StopEffectTextLose();

			foreach (GameObject go in m_goContents)
			{
				// エフェクト再生が見えるように、あえて非表示にはしない
				go.SetActive(true);
			}
			
			Singleton<CompeMenuManager>.Instance.TopView.OnFinishResultEffect();

			// コンペ環境の表示を切り替える
			// 結果発表即再生はコンペ環境をループで再生しておく
			m_compeEnvironment.PlayCameraLoop(CompetitionTeam.NONE);
		}
	}
}
