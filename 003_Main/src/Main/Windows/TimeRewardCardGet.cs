/*
 * Unity UI windows for the time reward flow, plus two other dialogs. TimeRewardWindow fills one
 * TimeRewardComponent per cached time reward. TimeRewardOpen shows the live countdown and cost for
 * one reward, checks the user's money, sends ReqOpenTimeReward, writes the response into the user
 * cache and passes it on through DoSubmitDelegate. TimeRewardCardGet takes such a response and
 * animates the gained card and experience. TrackingNumber shows the user's inquiry code with copy
 * and mail buttons, and TweetInput composes a personal or guild tweet with optional hash tags;
 * each window registers with WindowsManager in Start and then deactivates its GameObject.
 */
using System.Linq;
using Main.Sns;
using Main.Sns.Follow;
using UniRx;
using UniRx.Triggers;
using uTools;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

namespace Main.Windows
{
  /// <summary>
  /// Result window for an opened time reward; it takes the server response and submits a bool
  /// telling whether the user left for the shop or card info screen.
  /// </summary>
  public class TimeRewardCardGet : BaseWindowCallback<message.ResOpenTimeReward, bool>
  {
    [SerializeField]
    private Text txtCardName;
    [SerializeField]
    private Text txtCardSubText;
    [SerializeField]
    private Image imgCard;
    [SerializeField]
    private Image imgRarity;
    [SerializeField]
    private Text txtLimitBreak;
    [SerializeField]
    private Text txtCardLevel;
    [SerializeField]
    private GameObject imgLimitBreakable;
    [SerializeField]
    private Main.Common.PlayTweeners isNew;

    //SNS-295 上限解放条件
    [SerializeField] private Text txtAquiredCount;
    [SerializeField] private Text txtRequireCount;
    [SerializeField] private Text txtLimitBreakable;
    [SerializeField] private Text txtPar;

    [SerializeField] private uTweenText txtBattleExp;
    [SerializeField] private uTweenText txtBattleExpPrime;
    [SerializeField] private uTweenText txtBattleExpTotal;
    [SerializeField] private uTweenText txtPlayerExp;
    [SerializeField] private uTweenAlpha twnInfo00;
    [SerializeField] private Button btnPrime;
    [SerializeField] private GameObject txtReccomentPrime;
    [SerializeField] private Button btnCardInfo;

    /// <summary>
    /// Reset to false on every open and set to true only by the prime and card info buttons, so
    /// Close can report which way the window was left.
    /// </summary>
    private bool m_IsOpenOtherWindow;

    /// <summary>
    /// 開始時
    /// </summary>
    protected override void Start()
    {
      base.Start();
      WindowsManager.Instance.Add<TimeRewardCardGet>(this);
      gameObject.SetActive(false);

      btnPrime.OnClickAsObservable()
        .Subscribe(_ =>
        {
          // The flag must be set before Close, because Close passes it to DoSubmitDelegate.
          m_IsOpenOtherWindow = true;
          Close();
          MainControl.Instance.ViewShop.Show();
        });
      btnCardInfo.OnClickAsObservable()
        .Subscribe(_ =>
        {
          m_IsOpenOtherWindow = true;
          Close();
          MainControl.Instance.ViewCardInfo.Show();
        });
    }

    protected override void BeforeOpen(message.ResOpenTimeReward item)
    {
      m_IsOpenOtherWindow = false;

      // Card master data, the CARD and MAIN text groups and the user's cards must all be loaded
      // before the Singleton records below are read; if any load fails, the window just closes.
      Observable.WhenAll(
          CacheData.ObservableMasterData.Load<AcMasterDataCard>(),
          CacheData.ObservableMasterData.LoadText(TEXT_GROUP_INDEX.CARD),
          CacheData.ObservableMasterData.LoadText(TEXT_GROUP_INDEX.MAIN),
          CacheData.ObservableUserData.GetCard()
        )
        .Subscribe(
          _ =>
          {
            var addinfo = item.cardInfo;
            int cardId = addinfo.cardId;
            // Count before this reward, e.g. count 3 with addCnt 1 gives 2; a value of 0 means the
            // card was just obtained, so the isNew tween is shown and played.
            int prevCnt = addinfo.count - item.addCnt;
            int afterCnt = addinfo.count;
            var record = Singleton<AcMasterDataCard>.Instance.GetRecordById(cardId);
            // Level, limit break state and acquired/required counts are derived from the card's
            // current count, exp and limitBreak.
            var level = Singleton<AcMasterDataCardExp>.Instance.GetLevelInfoByExp(record.id, addinfo.count, addinfo.exp, addinfo.limitBreak);


            // Both sprites load asynchronously, so the images may appear after the texts below are
            // already set.
            record.DeckImage().LoadAssetAsObservable<Sprite>(true)
              .Subscribe(
                        obj =>
                        {
                          imgCard.sprite = obj;
                        }
                      );
            record.ImageRarity().LoadAssetAsObservable<Sprite>(true)
              .Subscribe(
                        obj =>
                        {
                          imgRarity.sprite = obj;
                        }
                      );

            if (prevCnt == 0)
            {
              isNew.gameObject.SetActive(true);
              isNew.Play();
            }
            else
            {
              isNew.gameObject.SetActive(false);
            }

            txtCardName.text = record.Name();

            // Breakable when the reached level allows more breaks than the card has, e.g.
            // limitBreak 1 with level.limitBreak 2; at or above maxLimitBreak no further count is
            // required, so "-" is shown.
            bool isLimitBreakable = addinfo.limitBreak < level.limitBreak;
            bool isMaxLimitBreak = addinfo.limitBreak >= level.maxLimitBreak;

            imgLimitBreakable.SetActive(isLimitBreakable);
            txtLimitBreak.text = StringBufferTemporary.Sbt.ToString(addinfo.limitBreak);
            // The limit break badge, through its parent object, is hidden while limitBreak is 0.
            txtLimitBreak.transform.parent.gameObject.SetActive(addinfo.limitBreak > 0);
            txtCardLevel.text = StringBufferTemporary.Sbt.ToString(level.level);
            //SNS-295 変更
            if (isMaxLimitBreak)
            {
              txtAquiredCount.text = StringBufferTemporary.Sbt.ToString(level.acquiredCount);
              txtRequireCount.text = "-";
            }
            else
            {
              txtAquiredCount.text = StringBufferTemporary.Sbt.ToString(level.acquiredCount);
              txtRequireCount.text = StringBufferTemporary.Sbt.ToString(level.requireCount);
            }
            //上限突破不可能
            txtLimitBreakable.color = !isLimitBreakable ? AcMasterDataUtility.LIMIT_BREAK_COLOR01 : AcMasterDataUtility.LIMIT_BREAK_COLOR02;
            txtLimitBreakable.text = !isLimitBreakable ? AcMasterDataUtility.LIMIT_BREAK_TEXT01 : AcMasterDataUtility.LIMIT_BREAK_TEXT02;
            //次のレベルまでの取得回数
            txtAquiredCount.color = !isLimitBreakable ? AcMasterDataUtility.LIMIT_BREAK_COLOR01 : AcMasterDataUtility.LIMIT_BREAK_COLOR02;
            txtPar.color = !isLimitBreakable ? AcMasterDataUtility.LIMIT_BREAK_COLOR01 : AcMasterDataUtility.LIMIT_BREAK_COLOR02;
            //次のレベルに必要な取得回数
            txtRequireCount.color = !isLimitBreakable ? AcMasterDataUtility.LIMIT_BREAK_COLOR01 : AcMasterDataUtility.LIMIT_BREAK_COLOR02;



            // AP
            txtBattleExp.cacheText.text = "0";
            // Each experience text is reset to "0" and tweened from 0 up to the gained amount.
            txtBattleExp.from = 0f;
            txtBattleExp.to = item.addBattleExp;
            txtBattleExp.RePlayCustom(PlayDirection.Forward);


            // 主計課
            txtBattleExpPrime.cacheText.text = "0";
            txtBattleExpPrime.from = 0f;
            txtBattleExpPrime.to = item.addBattleExpPrime;
            txtBattleExpPrime.RePlayCustom(PlayDirection.Forward);

            txtBattleExpTotal.cacheText.text = "0";
            txtBattleExpTotal.from = 0f;
            // The total tween counts to the sum of both parts, e.g. 100 AP plus 50 prime gives
            // 150.
            txtBattleExpTotal.to = (item.addBattleExp + item.addBattleExpPrime);
            txtBattleExpTotal.RePlayCustom(PlayDirection.Forward);

            // ユーザー
            txtPlayerExp.cacheText.text = "0";
            txtPlayerExp.from = 0f;
            txtPlayerExp.to = item.addUserExp;
            txtPlayerExp.RePlayCustom(PlayDirection.Forward);
            
            // プライム非表示
            btnPrime.gameObject.SetActive(this.item.levels.Count == 0 && !Main.CacheData.ObservableUserData.User.IsPrime());
            btnCardInfo.interactable = this.item.levels.Count == 0;
            txtCardSubText.gameObject.SetActive(this.item.levels.Count == 0);
            txtReccomentPrime.SetActive(this.btnPrime.gameObject.activeSelf);

            twnInfo00.alpha = 0;
            twnInfo00.RePlayCustom(PlayDirection.Forward);

            // Refreshes the player info display.
            MainControl.Instance.PlayerInfo().UpdateView();
          },
          e =>
          {
            Close();
          });

    }

    /// <summary>
    /// Every close path, including the buttons and the load error, submits m_IsOpenOtherWindow
    /// before the base close runs.
    /// </summary>
    public override void Close()
    {
      DoSubmitDelegate(m_IsOpenOtherWindow);
      base.Close();
    }
  }

  /// <summary>
  /// Confirmation window for opening one time reward slot; on success it submits the server's
  /// ResOpenTimeReward.
  /// </summary>
  public class TimeRewardOpen : BaseWindowCallback<TimeRewardItem, message.ResOpenTimeReward>
  {
    [SerializeField]
    private Button btnOpen;
    [SerializeField]
    private Image imgIcon;
    [SerializeField]
    private Text txtCountDown;
    [SerializeField]
    private Text txtCost;

    /// <summary>
    /// Cost in money for opening now; MakeWaiting recomputes it each second, and the open button
    /// compares it with the user's money and sends it as useMoney.
    /// </summary>
    int currentCost = 0;

    /// <summary>
    /// 開始時
    /// </summary>
    protected override void Start()
    {
      base.Start();
      WindowsManager.Instance.Add<TimeRewardOpen>(this);

      // 1秒ごとに生成情報を出す
      Observable.Interval(System.TimeSpan.FromSeconds(1))
        .Subscribe(_ =>
        {
          // Ticks every second for the component's lifetime (AddTo disposes it with this object);
          // MakeWaiting returns early while no item has been set.
          MakeWaiting();
        })
        .AddTo(this);

      // 開けるボタン
      btnOpen.OnClickAsObservable()
        .Subscribe(_ =>
        {
          int holdMoney = CacheData.ObservableUserData.User.Money();
          // If the current cost exceeds the held money, a dialog offers the shop instead of
          // sending a request; choosing the shop shows it and closes this window.
          if (currentCost > holdMoney)
          {
            string text = AcMasterDataText.GetText(TEXT_ID_MAIN.TX_TIME_REWARD_MSG_01);

            MainControl.Instance.ShowConfirmDialog(
                        AcMasterDataText.GetText(TEXT_ID_MAIN.TX_HOME_COMMON_CONFIRM),
                        text,
                        () =>
                        {
                          MainControl.Instance.ViewShop.Show();
                          Close();
                        },
                        "ショップに行く",
                        "閉じる");
          }
          else
          {
            var req = new message.ReqOpenTimeReward();
            // The slot index comes from the TimeRewardItem built by TimeRewardWindow.
            req.index = item.index;
            req.useMoney = currentCost;

            Network.WebSocket.ObservableSocket.Request(req)
              .Subscribe(
                res =>
                {
                  // あたりを引いたので、カード情報を更新する
                  var cardInfo = res.cardInfo;
                  var timeReward = res.timeReward;

                  // Server totals overwrite the cached user experience and money before the result
                  // is passed on.
                  CacheData.ObservableUserData.User.battleExp = res.totalBattleExp;
                  CacheData.ObservableUserData.User.exp = res.totalUserExp;
                  CacheData.ObservableUserData.User.moneyCharge = res.moneyCharge;
                  CacheData.ObservableUserData.User.moneyFree = res.moneyFree;

                  CacheData.ObservableUserData.TimeReward.Put(timeReward);
                  // Put returns the card held before; null means it is new, so its id is added to
                  // the new card list and the list is saved.
                  var prevCard = CacheData.ObservableUserData.Card.Put(cardInfo);
                  if (prevCard == null)
                  {
                    CacheData.ObservableUserData.DeckNewCardIdList.Add(cardInfo.cardId);
                    AcSave.SaveHomeNewCardId(CacheData.ObservableUserData.DeckNewCardIdList);
                  }

                  FooterMenu.Instance.SetRedrawFlgViewCard();
                  // The response is submitted before Close so the caller receives it; the error
                  // handler does nothing, leaving this window open.
                  DoSubmitDelegate(res);
                  Close();

                },
                e =>
                {
                });
          }
        });

      gameObject.SetActive(false);
    }

    /// <summary>
    /// 開くとき
    /// </summary>
    /// <param name="item">選んだやつ</param>
    protected override void BeforeOpen(TimeRewardItem item)
    {
      // Loads the slot icon asynchronously.
      item.imagePath.LoadAssetAsObservable<Sprite>(true)
        .Subscribe(
        obj =>
        {
          imgIcon.sprite = obj;
        });

      // Fills the countdown and cost at once, so the window does not wait for the next one-second
      // tick.
      MakeWaiting();
    }

    void MakeWaiting()
    {
      if (item == null) return;
      // Remaining time until openDate by server clock; {0,2} pads to width 2, e.g. 1h 5m 30s shows
      // " 1h  5m", 2m 10s shows " 2m 10s" and 45s shows "    45s".
      var diff = item.openDate - Network.WebSocket.ServerDateTime.Now();
      var ms = diff.TotalMilliseconds;
      if (ms > 0)
      {
        // Hours, Minutes and Seconds are the TimeSpan components, not totals.
        var h = diff.Hours;
        var m = diff.Minutes;
        var s = diff.Seconds;

        if (h > 0)
        {
          txtCountDown.text = string.Format("{0,2}h {1,2}m", h, m);
        }
        else if (m > 0)
        {
          txtCountDown.text = string.Format("{0,2}m {1,2}s", m, s);
        }
        else
        {
          txtCountDown.text = string.Format("    {0,2}s", s);
        }
        // The cost is looked up from whole remaining seconds; the cast truncates, e.g. 90.7 s
        // becomes 90.
        currentCost = AcMasterDataAll.GetTimeRewardCost((int)diff.TotalSeconds);
        txtCost.text = StringBufferTemporary.Sbt.i + currentCost + " BM";
      }
      else
      {
        // Once openDate has passed, opening costs 0, so the money check passes for any
        // non-negative balance.
        txtCountDown.text = "     0s";
        txtCost.text = "0 BM";
        currentCost = 0;
      }
    }
  }

  /// <summary>
  /// Slot list window; it builds one TimeRewardItem per cached time reward and hands it to the
  /// matching component.
  /// </summary>
  public class TimeRewardWindow
      : BaseWindow<Main.Common.VoidItem>
  {
    [System.Serializable]
    public struct Content
    {
      [SerializeField]
      public TimeRewardComponent m_TimeRewardComponent;
    }
    [SerializeField]
    public Content[] m_Contents;
    /// <summary>
    /// 開始時
    /// </summary>
    protected override void Start()
    {
      base.Start();
      WindowsManager.Instance.Add<TimeRewardWindow>(this);
      gameObject.SetActive(false);
    }

    /// <summary>
    /// 開くとき
    /// </summary>
    protected override void BeforeOpen(Main.Common.VoidItem item)
    {
      // Number of unlocked slots for this user, taken from the account master data.
      int slotNum = AcMasterDataAccount.Instance.TimeRewardSlot(Main.CacheData.ObservableUserData.User);
      Main.CacheData.ObservableUserData.TimeReward.List().ForEachIdx(
        (tr, i) =>
        {
          // Rewards beyond the number of configured components are ignored.
          if (i >= m_Contents.Length)
          {
            return;
          }
          var content = new TimeRewardItem();
          content.index = i;
          content.state = tr.state;
          // Open and Take slots are never locked; any other slot is locked when its index is at or
          // past slotNum, e.g. with slotNum 3, indexes 3 and up.
          if (content.state == structure.TimeReward.State.Open || content.state == structure.TimeReward.State.Take)
          {
            content.isLocked = false;
          }
          else
          {
            content.isLocked = (i >= slotNum);
          }
          content.startDate = tr.StartDate();
          content.openDate = tr.EndDate();
          content.type = tr.type;
          content.attType = tr.attr;
          content.obtainBy = tr.obtainBy;
          // The icon path is derived from the reward record and later loaded by TimeRewardOpen.
          content.imagePath = EnumeExt.ImagePath(tr);
          m_Contents[i].m_TimeRewardComponent.SetData(content);
        });
    }
  }

  /// <summary>
  /// Shows the user's inquiry code, with buttons to copy it or open the inquiry flow.
  /// </summary>
  public class TrackingNumber
      : BaseWindow<Main.Common.VoidItem>
  {
    [SerializeField]
    private Text txtTrackingNo;
    [SerializeField]
    private Button btnCopy;
    [SerializeField]
    private Button btnMailTo;

    /// <summary>
    /// 開始時
    /// </summary>
    protected override void Start()
    {
      base.Start();
      WindowsManager.Instance.Add<TrackingNumber>(this);

      btnCopy.OnClickAsObservable().Subscribe(_ =>
      {
        // Copies the text currently displayed, which BeforeOpen set from the cached inquiryCode.
        UniClipboard.SetText(txtTrackingNo.text);
      });

      btnMailTo.OnClickAsObservable().Subscribe(_ =>
      {
        MainUtility.OpenInquiry();
        Close();
      });

      gameObject.SetActive(false);
    }

    protected override void BeforeOpen()
    {
      txtTrackingNo.text = CacheData.ObservableUserData.User.inquiryCode;
    }
  }


  /// <summary>
  /// Tweet compose window; the item selects a personal or guild timeline, and the submitted bool is
  /// only sent on guild errors.
  /// </summary>
  public class TweetInput
      : BaseWindowCallback<ETimeLineType, bool>
  {
    [SerializeField]
    private Button btnTweet;

    [SerializeField]
    private Text txtTweetBtn;

    [SerializeField]
    private InputField inputTweet;

    [SerializeField]
    private UnityEngine.UI.VerticalLayoutGroup m_Window;

    [SerializeField]
    private Text txtTag;

    [System.Serializable]
    public class Tag
    {
      [SerializeField]
      public GameObject m_Parent;
      [SerializeField]
      public GameObject m_DefaultItem;
      public System.Collections.Generic.List<SNSTweetTagComponent> m_Items = new System.Collections.Generic.List<SNSTweetTagComponent>();
    }
    [SerializeField]
    private Tag m_Tag;

    /// <summary>
    /// 0 means a new tweet with selectable hash tags; non-zero makes it a reply to that tweet id.
    /// It is reset after a successful send and on close.
    /// </summary>
    [HideInInspector]
    public long PrentTweetId = 0;

    /// <summary>
    /// Text placed in the input when the window opens; cleared on close.
    /// </summary>
    [HideInInspector]
    public string InitialText = string.Empty;

    /// <summary>
    /// Guild id sent only with guild tweets.
    /// </summary>
    [HideInInspector]
    public int GuildId = 0;

    private Main.Sns.Follow.FollowPanel followPanel;
    /// <summary>
    /// Resolved lazily from the SNS view control on first use and cached afterwards.
    /// </summary>
    public Main.Sns.Follow.FollowPanel FollowPanel
    {
      get
      {
        if (followPanel == null)
        {
          followPanel = MainControl.Instance.SNSViewControl.TimeLine;
        }
        return followPanel;
      }
    }

    private Main.Sns.Follow.GuildTimeLinePanel guildTimeLinePanel;
    public Main.Sns.Follow.GuildTimeLinePanel GuildTimeLinePanel
    {
      get
      {
        if (guildTimeLinePanel == null)
        {
          guildTimeLinePanel = MainControl.Instance.SNSViewControl.GuildTimeLine;
        }
        return guildTimeLinePanel;
      }
    }

    protected override void Start()
    {
      base.Start();
      WindowsManager.Instance.Add<TweetInput>(this);

      // The NG word master is loaded before each check, and the input is validated again at click
      // time.
      btnTweet.OnClickAsObservable()
        .SelectMany(_ => Main.CacheData.ObservableMasterData.Load<AcMasterDataNgword>())
        .Subscribe(_ =>
        {
          if (Validate())
          {
            var tweet = inputTweet.text;
            // CheckWord returns false when the text is rejected; the text passed by ref is written
            // back to the input and an information dialog is shown.
            if (!Singleton<AcMasterDataNgword>.Instance.CheckWord(ref tweet))
            {
              inputTweet.text = tweet;
              MainControl.Instance.ShowInfomationDialog(AcMasterDataText.GetText(TEXT_ID_MAIN.TX_HOME_COMMON_INFO), AcMasterDataText.GetText(TEXT_ID_MAIN.TX_TWEET_INPUT_MSG_01));
            }

            // つぶやき
            else if (this.item == ETimeLineType.Personal)
            {
              var req = new message.ReqTweet();
              req.message = inputTweet.text;
              req.tweetId = PrentTweetId;

              if (PrentTweetId == 0)
              {
                // Ids of the enabled tags; when none are enabled, 0 is added so the list is never
                // empty. Tags are sent only for new tweets, not replies.
                var hashTag = m_Tag.m_Items.Where(i => i.Enable).Select(i => i.Data.id).ToList();
                if (hashTag.Count <= 0)
                {
                  hashTag.Add(0);
                }
                req.hashTag.AddRange(hashTag);
              }
              Network.WebSocket.ObservableSocket.Request(req).Subscribe(
                r =>
                {
                  // The second argument tells the panel whether this was a reply; the parent id is
                  // cleared after it has been used.
                  FollowPanel.AddNewTweet(r.tweetInfo, PrentTweetId != 0);
                  PrentTweetId = 0;
                  Close();
                }, e =>
                {
                  Close();
                  MainControl.Instance.ShowInfomationDialog(e, null);
                });
            }
            else // ギルドでのつぶやき
            {
              var req = new message.ReqGuildTweet();
              req.message = inputTweet.text;
              req.tweetId = PrentTweetId;
              req.guildId = GuildId;

              Network.WebSocket.ObservableSocket.Request(req).Subscribe(
                r =>
                {
                  GuildTimeLinePanel.AddNewTweet(r.tweetInfo, PrentTweetId != 0);
                  PrentTweetId = 0;
                  Close();
                }, e =>
                {
                  Close();
                  MainControl.Instance.ShowInfomationDialog(e, () =>
                  {
                    // After the error dialog, false is submitted unless the error is a
                    // ResultException with NOT_JOINED_GUILD.
                    Network.WebSocket.ResultException error = e as Network.WebSocket.ResultException;
                    if (error == null || error.Result() != message.ECommonError.NOT_JOINED_GUILD)
                    {
                      DoSubmitDelegate(false);
                    }
                  });
                });
            }
          }
          else
          {
            // An empty input keeps the window open and focuses the field.
            inputTweet.Select();
          }
        });

      inputTweet.onValueChanged.AddListener(OnTextValueChange);

      // Sets the initial button state, since no text change has fired yet.
      btnTweet.interactable = Validate();

      OnOpen.AddListener(() =>
      {
        // Setting inputTweet.text fires onValueChanged, which runs OnTextValueChange and updates
        // the tweet button.
        if (string.IsNullOrEmpty(InitialText))
        {
          inputTweet.text = string.Empty;
        }
        else
        {
          inputTweet.text = InitialText;
        }

        txtTag.text = string.Empty;
        // All tags start deselected on every open.
        m_Tag.m_Items.ForEachIdx((tag, i) =>
        {
          tag.Enable = false;
        });

        if (PrentTweetId == 0)
        {
          txtTweetBtn.text = AcTextSetter.GetTweet();

          // Tagを再作成する
          foreach (var tag in m_Tag.m_Items)
          {
            // For new tweets the tag objects are destroyed and rebuilt on every open from the
            // selectable master records.
            Destroy(tag.m_Root);
          }
          m_Tag.m_Items.Clear();

          var tags = AcMasterDataExItemTweetTag.Instance.GetSelectableRecords();
          foreach (var tag in tags)
          {
            // Each tag is cloned from the default item under the tag parent and bound to its
            // master record.
            var t = Instantiate<GameObject>(m_Tag.m_DefaultItem, m_Tag.m_Parent.transform);
            var c = t.GetComponent<SNSTweetTagComponent>();
            c.Data = tag;
            c.m_Text.text = tag.ViewText;
            m_Tag.m_Items.Add(c);
          }

          // Rebuilds the tag label from the enabled tags joined by single spaces, e.g. tags A and
          // C enabled give "A C".
          System.Action UpdateTagField = () =>
          {
            txtTag.text = string.Empty;
            m_Tag.m_Items.ForEach(
            tag =>
            {
              if (tag.Enable)
              {
                txtTag.text += (txtTag.text.Length > 0 ? " " : string.Empty) + tag.m_Text.text;
              }
            });
          };

          m_Tag.m_Items.ForEachIdx((tag, i) =>
          {
            // Each tag button toggles its Enable flag, shows or hides the highlight image, then
            // refreshes the label.
            tag.m_Button.onClick.RemoveAllListeners();
            tag.m_Button.onClick.AddListener(() =>
            {
              tag.Enable = !tag.Enable;
              tag.m_ImageColor.enabled = tag.Enable;

              UpdateTagField();
            });
          });

          // Guild tweets never show tags; personal tweets show the area only when at least one tag
          // exists.
          if (item == Main.Sns.Follow.ETimeLineType.Guild)
          {
            m_Tag.m_Parent.SetActive(false);
          }
          else
          {
            m_Tag.m_Parent.SetActive(m_Tag.m_Items.Count > 0);
          }
        }
        else
        {
          // Replies use the comment label and hide the tag area.
          txtTweetBtn.text = AcTextSetter.GetComment();
          m_Tag.m_Parent.SetActive(false);
        }

        // 再表示して、レイアウトの計算が終わるまで１フレーム待つ必要がある
        Observable.NextFrame()
          .Subscribe(_ =>
          {
            // The window's layout group recomputes its vertical size and positions once the waited
            // frame has passed.
            m_Window.CalculateLayoutInputVertical();
            m_Window.SetLayoutVertical();
          })
          .AddTo(this);
      });

      OnClose.AddListener(() =>
      {
        // Clears the reply target and initial text so the next open starts as a fresh tweet.
        PrentTweetId = 0;
        InitialText = string.Empty;
      });

      gameObject.SetActive(false);
    }

    public bool Validate()
    {
      return Validate(inputTweet.text);
    }

    public bool Validate(string text)
    {
      // Valid only if something remains after trimming whitespace, e.g. "   " is rejected.
      bool inputLengthValidate = ((text.Trim().Length) > 0);
      return (inputLengthValidate);
    }

    /// <summary>
    /// Removes every UTF-16 surrogate char, which drops characters outside the Basic Multilingual
    /// Plane (most emoji), e.g. "hi😀" becomes "hi"; writing the result back fires onValueChanged
    /// again, and that second pass finds nothing left to remove.
    /// </summary>
    private void OnTextValueChange(string text)
    {
      // SNS-393 半角絵文字対応
      text =
        new string(text.
                      Where(n => !char.IsSurrogate(n)).
                      ToArray());

      inputTweet.text = text;
      btnTweet.interactable = this.Validate(text);
    }
  }
}
