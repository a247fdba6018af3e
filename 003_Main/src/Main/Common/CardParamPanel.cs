/*
 * Expandable panel that shows a card's name, rarity, stats and skill below a deck row, with an
 * arrow pointing at the chosen slot. Show fills the panel through SetData and UpdateData, then
 * opens it by playing a scale tween forward. The tween's OnUpdateExt factor is copied into the
 * LayoutElement's preferred height, so the surrounding layout grows with it. Close plays the tween
 * in reverse, and Init collapses the panel instantly. m_cardId and m_cardIndex hold the shown card
 * and slot, with 0 and -1 meaning closed.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using uTools;
using structure;
using Main.Common;
using Main.Account.DeckEdit;

namespace Main.Common
{
    /// <summary>
    /// カードパラメータを表示するパネル.
    /// </summary>
    public class CardParamPanel : MonoBehaviour
    {
        #region Serialize Field

        [SerializeField] RectTransform imgArrow = null;

        [SerializeField] Text txtCardName = null;
        [SerializeField] Image imgRarity = null;
		[SerializeField] GameObject txtPlus = null;
        [SerializeField] Text txtLimitBreak = null;

        [SerializeField] Image imgAtkValue = null;
        [SerializeField] Text txtAtkValue = null;
        [SerializeField] Image imgGrdValue = null;
        [SerializeField] Text txtGrdValue = null;
        [SerializeField] Image imgLifValue = null;
        [SerializeField] Text txtLifValue = null;

        [SerializeField] Text txtSkillInfo = null;

        [SerializeField] Text txtSkillCoolDown = null;
        [SerializeField] Text txtSkillCast = null;

        #endregion Serialize Field

        #region Public Events

        [SerializeField]
        UnityEngine.Events.UnityEvent OnOpen;

        [SerializeField]
        UnityEngine.Events.UnityEvent OnClose;

        #endregion Public Events

        uTweenScaleExt tcaleExttScaleExt;
        LayoutElement layoutElement;

        [SerializeField]
        RectTransform cardInfoSize = null;
        /// <summary>
        /// Card id 0 doubles as the closed marker, so IsOpen and Show treat it as nothing shown.
        /// </summary>
        int m_cardId;
        int m_cardIndex;
        /// <summary>
        /// Full open height, read from cardInfoSize a frame after each Show and scaled by the tween
        /// factor.
        /// </summary>
        float m_cardInfoSizeHeight;
        float m_cardInfoSizeWidth;

        void Awake()
        {
            tcaleExttScaleExt = GetComponent<uTweenScaleExt>();
            layoutElement = GetComponent<LayoutElement>();
        }

        void Start()
        {
            m_cardId = 0;
            m_cardIndex = -1;

            tcaleExttScaleExt.onFinished.AsObservable().Subscribe(_x =>
            {
            });

            // Example: a full height of 300 and a factor of 0.5 give a preferred height of 150, so
            // the panel grows and shrinks in the layout as the tween runs.
            tcaleExttScaleExt.OnUpdateExt.AsObservable().Subscribe(factor => { layoutElement.preferredHeight = m_cardInfoSizeHeight * factor; });
            // Starts collapsed until the first Show.
            layoutElement.preferredHeight = 0;
        }

        /// <summary>
        /// 開いてるカードを返す
        /// </summary>
        /// <returns></returns>
        public int GetOpendCardId() { return m_cardId; }

        /// <summary>
        /// パネルにカード情報を設定.カードIDから.
		/// 変数で取得したいのでメンバ渡し
        /// </summary>
        /// <param name="cardInfo">cardInfoインスタンス</param>
        void UpdateData(CardInfo cardInfo)
        {
            m_cardId = cardInfo.cardId;
            AcMasterDataCardRecord card = Singleton<AcMasterDataCard>.Instance.GetRecordById(m_cardId);

            // Without a master record the panel keeps its old text, even though m_cardId already
            // holds the new id.
            if(card == null)
			{
				return;
			}

            AcMasterDataCardSkillRecord skill = Singleton<AcMasterDataCardSkill>.Instance.GetRecordById(card.skill_id);

            // マスタデータ
            bool isData = (cardInfo != null);
            // Defaults of one copy, no experience and no limit break apply when no info is given.
            int count = 1;
            int exp = 0;
            int limitBreak = 0;
            if (isData)
            {
                count = cardInfo.count;
                exp = cardInfo.exp;
                limitBreak = cardInfo.limitBreak;
            }
            AcMasterDataCardExp.LevelData levelData = Singleton<AcMasterDataCardExp>.Instance.GetLevelInfoByExp(m_cardId, count, exp, limitBreak);

            // The table is indexed by level first, and only column 0 is read below.
            AcMasterDataCard.CardParam[,] cardParams = Singleton<AcMasterDataCard>.Instance.GetParamById(m_cardId);

            int level = levelData.level;


            txtCardName.text = card.Name();
            txtLimitBreak.text = StringBufferTemporary.Sbt.ToString(limitBreak);
            txtLimitBreak.gameObject.SetActive(limitBreak > 0);
			txtPlus.SetActive (limitBreak > 0);
            LcAssetBundleLoaderEx.LoadAssetAsObservable<Sprite>(card.ImageRarity(), true).Subscribe(obj => { imgRarity.sprite = obj; });

            // F0 rounds to a whole number, so 1234.6 shows as 1235.
            txtAtkValue.text = string.Format("{0,0:F0}", cardParams[level, 0].Attack);
            txtGrdValue.text = string.Format("{0,0:F0}", cardParams[level, 0].Defence);
            txtLifValue.text = string.Format("{0,0:F0}", cardParams[level, 0].Life);

            // Bar fill is the stat divided by a maximum from the HOME_CARD_PARAM_MAX row: param1
            // for attack, param2 for defence and param3 for life. For example, attack 500 with a
            // maximum of 1000 gives a fill of 0.5.
            imgAtkValue.fillAmount = (float)cardParams[level, 0].Attack / AcMasterDataAll.GetById("HOME_CARD_PARAM_MAX").param1;
            imgGrdValue.fillAmount = (float)cardParams[level, 0].Defence / AcMasterDataAll.GetById("HOME_CARD_PARAM_MAX").param2;
            imgLifValue.fillAmount = (float)cardParams[level, 0].Life / AcMasterDataAll.GetById("HOME_CARD_PARAM_MAX").param3;

            txtSkillInfo.text = skill.Info();

            // The cool-down is cast to int, so any fraction is dropped.
            txtSkillCoolDown.text = StringBufferTemporary.Sbt.ToString((int)card.timer_skill_max);
            txtSkillCast.text = skill.CastTime();
        }

        /// <summary>
        /// パネルにカード情報を設定.
        /// </summary>
        /// <param name="cardInfo">カード情報</param>
        /// <param name="cardIndex">デッキ内に格納されているインデックス情報</param>
        void SetData(CardInfo cardInfo, int cardIndex)
        {
            m_cardId = cardInfo.cardId;
            m_cardIndex = cardIndex;

            UpdateData(cardInfo);

            m_cardInfoSizeWidth = cardInfoSize.sizeDelta.x;
            {
                Vector2 pos = imgArrow.anchoredPosition;
                // Puts the arrow at the centre of slot cardIndex out of four equal slots across
                // the width: a width of 800 and index 2 give 800 / 8 * 5 = 500.
                imgArrow.anchoredPosition = new Vector2(m_cardInfoSizeWidth / 8f * (cardIndex * 2 + 1), pos.y);
            }
        }

        /// <summary>
        /// カード情報を表示.
        /// </summary>
        /// <param name="cardInfo">カード情報</param>
        /// <param name="cardIndex">デッキ内に格納されているインデックス情報</param>
        public void Show(CardInfo cardInfo, int cardIndex)
        {
            if (cardInfo == null)
            {
                return;
            }

            // 表示カードと同じカードを開こうとしているなら閉じるだけ
            if (cardInfo.cardId == m_cardId && cardIndex == m_cardIndex)
            {
                // Choosing the card already shown in the same slot toggles the panel closed.
                Close();
                return;
            }

            // Whether the panel was open is decided here, before SetData overwrites m_cardId.
            bool alreadyOpen = true;

            // 表示カード無し->有りなら表示する
            if (m_cardId == 0)
            {
                alreadyOpen = false;
            }

            SetData(cardInfo, cardIndex);
            OnOpen.Invoke();

            // 次のフレームで実行
            Observable.ReturnUnit().DelayFrame(1).Subscribe(_x =>
            {
                // Reading the height a frame after SetData lets cardInfoSize pick up the new
                // content first.
                m_cardInfoSizeHeight = cardInfoSize.sizeDelta.y;

                // 開いた状態から切り替え
                if (alreadyOpen)
                {
                    // Switching cards while open jumps straight to the new height without
                    // animating.
                    layoutElement.preferredHeight = m_cardInfoSizeHeight;
                }
                else // 閉じた状態から展開
                {
                    // From closed, the forward tween drives the height up from 0 through
                    // OnUpdateExt.
                    tcaleExttScaleExt.RePlayCustom(PlayDirection.Forward);
                }
            });
        }

        /// <summary>
        /// カード情報を閉じる.
        /// </summary>
        public void Close()
        {
            m_cardId = 0;
            m_cardIndex = -1;
            OnClose.Invoke();
            // The reverse tween shrinks the preferred height back through OnUpdateExt.
            tcaleExttScaleExt.RePlayCustom(PlayDirection.Reverse);
        }

        /// <summary>
        /// 初期化.
        /// UIだけ戻してデータとか色々初期化
        /// </summary>
        public void Init()
        {
            m_cardId = 0;
            m_cardIndex = -1;
            layoutElement.preferredHeight = 0;
            // Sets the tween's Y scale to 0 alongside the zero height, with no animation.
            tcaleExttScaleExt.value = new Vector3(1, 0, 1);
        }

        /// <summary>
        /// カード情報が開いているかどうかを返す
        /// </summary>
        /// <returns></returns>
        public bool IsOpen()
        {
            return m_cardId != 0;
        }
    }
}
