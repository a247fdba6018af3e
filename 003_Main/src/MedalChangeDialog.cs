/*
 * Dialog for changing the medal in one slot of a hero. BeforeOpen fills the equipped-medal panel
 * from the Context when the slot holds a known medal: its name, its frame and icon loaded from
 * asset bundles, and its ability and color bonus values. Otherwise it shows an empty panel, and in
 * both cases it then lists how many hero-specific and free medals the user owns. The decide button
 * is enabled only when either count is above zero; pressing it reports true through
 * DoSubmitDelegate and closes the window. The dialog registers itself with WindowsManager in Start
 * and starts hidden.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UniRx;
using UniRx.Triggers;
using Main.Common;
using Main.Windows;
using Main.CacheData;
using masterdata;
using AppDefines;
using structure;
using System.Linq;

/// <summary>
/// メダル装着変更ウィンドウ
/// </summary>
public class MedalChangeDialog : BaseWindowCallback<MedalChangeDialog.Context, bool> {

    /// <summary>
    /// Input for BeforeOpen. heroMedalIndex picks the slot within heroMedalInfos, heroId is matched
    /// against medalType in userMedalInfos, and heroRecord names the hero-specific medal. Both
    /// lists are searched with LINQ, so neither may be null.
    /// </summary>
    public class Context {
        public int heroId;
        public int heroCostumeNo;
        public int heroMedalIndex;
        public List<HeroMedalInfo> heroMedalInfos;
        public List<UserMedalInfo> userMedalInfos;
        public AcMasterDataHeroRecord heroRecord;
    }

    /// <summary>
    /// 装備中メダルのデータ定義
    /// </summary>
    [System.Serializable]
    public struct Equipment {

        /// <summary>メダル名</summary>
        public Text m_TitleName;

        /// <summary>メダル装着数テキスト</summary>
        public Text m_TitleLevel;

        /// <summary>メダル背景</summary>
        public Image m_ImageBG;

        /// <summary>メダル画像</summary>
        public Image m_ImageIcon;

        /// <summary>レベル表記の背景</summary>
        public Image m_ImageLevelBase;

        /// <summary>レベル表記</summary>
        public Text m_ImageLevel;

        /// <summary>未装着時のテキスト</summary>
        public Text m_ImageEmptyText;

        /// <summary>入手スキル、メダルカラーボーナス</summary>
        public List<Ability> m_Abilitys;

        /// <summary>スキル合計値</summary>
        public Text m_AbilityValueTotal;

        /// <summary>
        /// 能力情報
        /// </summary>
        [System.Serializable]
        public struct Ability {

            /// <summary>能力名</summary>
            public Text m_Ability;

            /// <summary>値</summary>
            public Text m_Value;
        }
    }

    /// <summary>
    /// 所持メダルのデータ定義
    /// </summary>
    [System.Serializable]
    public struct Possession {

        /// <summary>
        /// Rows of owned medal counts: index 0 is hero-specific medals, index 1 is free medals, and
        /// any further rows are blanked.
        /// </summary>
        public List<Medal> m_Medals;

        [System.Serializable]
        /// <summary>
        /// メダル情報
        /// </summary>
        public struct Medal {

            /// <summary>メダル名</summary>
            public Text m_Name;

            /// <summary>所持数</summary>
            public Text m_Value;
        }
    }

    /// <summary>
    /// データ参照
    /// </summary>
    [System.Serializable]
    public struct Reference {

        /// <summary>メダル未装備時に表示する画像</summary>
        public Sprite m_EmptyMedalBG;
    }

    /// <summary>ルートGameObject</summary>
    [SerializeField]
    private GameObject m_Root;

    /// <summary>装備中情報</summary>
    [SerializeField]
    private MedalChangeDialog.Equipment m_Equipment;

    /// <summary>所持数</summary>
    [SerializeField]
    private MedalChangeDialog.Possession m_Possession;

    /// <summary>決定ボタン</summary>
    [SerializeField]
    private Button m_ButtonDecide;

    /// <summary>キャンセルボタン</summary>
    [SerializeField]
    private Button m_ButtonCancel;

    /// <summary>メダル足りている時に表示</summary>
    [SerializeField]
    private GameObject m_MedalEnough;

    /// <summary>メダル足りていない時に表示</summary>
    [SerializeField]
    private GameObject m_MedalNotEnough;

    /// <summary>参照データ</summary>
    [SerializeField]
    private MedalChangeDialog.Reference m_Reference;

    /// <summary>Start メソッド</summary>
    protected override void Start() {
        base.Start();

        // ダイアログ
        Singleton<WindowsManager>.Instance.Add(this);
        // Dialogをデフォルトで非表示に設定
        // Awakeのタイミングだと、ScrollViewでリストを割り当てる際にInactiveだとバグるので、Startで
        gameObject.SetActive(false);

        // Decide reports true to the caller and then closes the current window; no cancel handling
        // is attached here.
        m_ButtonDecide.OnClickAsObservable().Subscribe(_ => {
            // メダル装着変更
            DoSubmitDelegate(true);
            Singleton<WindowsManager>.Instance.CloseWindow();
		});
    }

    protected override void BeforeOpen(Context context) {
        base.BeforeOpen(context);

        // 装備中メダル
        HeroMedalInfo heroMedalInfo = context.heroMedalInfos.FirstOrDefault(m => m.medalIndex == context.heroMedalIndex);
        // An empty slot gives a null info, and id 0 is then looked up instead. The filled panel
        // needs both the slot info and its master record, otherwise the empty panel is shown.
        AcMasterDataHeroMedalRecord medalRecord = Singleton<AcMasterDataHeroMedal>.Instance.GetRecord(heroMedalInfo != null ? heroMedalInfo.medalId : 0);

        // The color bonus count covers every medal on the hero with this medal's color, itself
        // included. Three blue medals give 3, which is cast to COLOR_BONUS for the text and value
        // methods.
        if (heroMedalInfo != null && medalRecord != null) {
            // メダルカラーボーナス数
            AcMasterDataHeroMedalRecord.COLOR_BONUS iColorBonusCount = (AcMasterDataHeroMedalRecord.COLOR_BONUS)context.heroMedalInfos.Count(i => i.medalColor == heroMedalInfo.medalColor);

            /* 装備中情報 */
            // タイトル
            m_Equipment.m_TitleName.text = medalRecord.TextName;
            // The level title stays hidden whether or not a medal is equipped.
            m_Equipment.m_TitleLevel.gameObject.SetActive(false);

            // 枠画像，メダル画像をロードして表示
            System.Action<int, int, string, string> ldAct_image = (int costumeNo, int index, string bgPath, string iconPath) => {
                // ロード待機中に変わることを考慮したローカル変数宣言
                int costumeNo_temp = costumeNo;
                // The values are captured when loading starts. Each callback applies its sprite
                // only if context.heroMedalIndex still equals the captured index, so a load that
                // finishes after the slot changed leaves the image alone.
                int index_temp = index;

                // The image stays hidden until its sprite arrives, so the old sprite is not shown
                // in the meantime.
                m_Equipment.m_ImageBG.enabled = false;
                // ロード
                LcAssetBundleLoaderEx.LoadAssetAsObservable<Sprite>(bgPath, isCache:true).Subscribe(_sprite => {
                    if(costumeNo_temp == costumeNo && index_temp == context.heroMedalIndex) {
                        m_Equipment.m_ImageBG.enabled = true;
                        m_Equipment.m_ImageBG.sprite = _sprite;
                    }
                });

                m_Equipment.m_ImageIcon.enabled = false;
                // ロード
                LcAssetBundleLoaderEx.LoadAssetAsObservable<Sprite>(iconPath, isCache:true).Subscribe(_sprite => {
                    if(costumeNo_temp == costumeNo && index_temp == context.heroMedalIndex) {
                        m_Equipment.m_ImageIcon.enabled = true;
                        m_Equipment.m_ImageIcon.sprite = _sprite;
                    }
                });
            };

            // The frame comes from the medal's color and the icon from the medal record.
            ldAct_image(context.heroCostumeNo, context.heroMedalIndex, AcMasterDataHeroMedalRecord.GetFilePathColor(heroMedalInfo.medalColor), medalRecord.FilePathIcon);

            // 装着数
            m_Equipment.m_ImageLevelBase.enabled = true;
            m_Equipment.m_ImageLevel.text = medalRecord.TextLevel;

            // テキスト
            m_Equipment.m_ImageEmptyText.enabled = false;

            // ステータス群
            {
                // スキル名                
                MedalChangeDialog.Equipment.Ability abilityA = m_Equipment.m_Abilitys[0];
                // Ability is a struct, so these locals are copies, but they hold the same Text
                // references, so setting text updates the labels on screen. Row 0 shows the skill
                // and row 1 the color bonus, so the list needs at least two rows.
                abilityA.m_Ability.text = medalRecord.TextAbilityInfo;

                // スキル数値
                MedalChangeDialog.Equipment.Ability abilityB = m_Equipment.m_Abilitys[0];
                abilityB.m_Value.text = medalRecord.TextAbilityBasicValue();

                // スキルカラーボーナス名
                MedalChangeDialog.Equipment.Ability abilityColorA = m_Equipment.m_Abilitys[1];
                // Only blue, purple, yellow and green have names; any other color shows a dash.
                abilityColorA.m_Ability.text = string.Format(
                    AcMasterDataText.GetText(TEXT_ID_MAIN.TX_MEDAL_COLOR_BONUS),
                    heroMedalInfo.medalColor == HeroMedalInfo.Color.BLUE ? AcMasterDataText.GetText(TEXT_ID_MAIN.TX_MEDAL_COLOR_BLUE) :
                    heroMedalInfo.medalColor == HeroMedalInfo.Color.PURPLE ? AcMasterDataText.GetText(TEXT_ID_MAIN.TX_MEDAL_COLOR_PURPLE) :
                    heroMedalInfo.medalColor == HeroMedalInfo.Color.YELLOW ? AcMasterDataText.GetText(TEXT_ID_MAIN.TX_MEDAL_COLOR_YELLOW) :
                    heroMedalInfo.medalColor == HeroMedalInfo.Color.GREEN ? AcMasterDataText.GetText(TEXT_ID_MAIN.TX_MEDAL_COLOR_GREEN)
                    : "ー");

                // スキルカラーボーナス数値
                MedalChangeDialog.Equipment.Ability abilityColorB = m_Equipment.m_Abilitys[1];
                // The bonus value and the team total both depend on the same color count.
                abilityColorB.m_Value.text = medalRecord.TextAbilityColorBonusValue(iColorBonusCount);

                // チームステータス合計値
                m_Equipment.m_AbilityValueTotal.text = medalRecord.TextAbilityValue(iColorBonusCount);
            }
        } else {
            // タイトル
            m_Equipment.m_TitleName.text = "ー";
            // The rest of the empty panel uses the empty-medal frame, hides the icon and level,
            // shows the empty text, and formats zero into every ability row and the total.
            m_Equipment.m_TitleLevel.gameObject.SetActive(false);

            // 枠背景
            m_Equipment.m_ImageBG.sprite = m_Reference.m_EmptyMedalBG;

			// メダル画像
			m_Equipment.m_ImageIcon.enabled = false;

            // 装着数
            m_Equipment.m_ImageLevelBase.enabled = false;
            m_Equipment.m_ImageLevel.text = string.Empty;

            // メダル未装着時のテキスト
            m_Equipment.m_ImageEmptyText.enabled = true;

            // ステータス群
            m_Equipment.m_Abilitys.ForEachIdx((item, k) => {
                // スキル名
                item.m_Ability.text = "ー";

                // スキル数値
                item.m_Value.text = string.Format(AcMasterDataText.GetText(TEXT_ID_MAIN.TX_MEDAL_ABILITY_VALUE_FORMAT), 0);
            });

			// チームステータス合計値
            m_Equipment.m_AbilityValueTotal.text = string.Format(AcMasterDataText.GetText(TEXT_ID_MAIN.TX_MEDAL_ABILITY_VALUE_FORMAT), 0);
        }

        // 所持メダル数
        UserMedalInfo userMedalInfos = context.userMedalInfos.FirstOrDefault(i => i.medalType == context.heroId);
        // Hero-specific medals are the entry whose medalType equals heroId, and free medals are
        // the FREE type. A missing entry counts as zero.
        UserMedalInfo userMedalFreeInfos = context.userMedalInfos.FirstOrDefault(i => i.medalType == (int)masterdata.UserMedalType.FREE);
        int userHeroMedalNum = userMedalInfos != null ? userMedalInfos.count : 0;
        int userFreeMedalNum = userMedalFreeInfos != null ? userMedalFreeInfos.count : 0;

        // 所持メダルタイトル
        m_Possession.m_Medals.ForEachIdx((item, index) => {
            // Rows past the second get empty text.
            switch (index) {
                // 個別
                case 0:
                    // メダルタイトル
                    item.m_Name.text = AcMasterDataUtility.GetUserMedalName(context.heroRecord);

                    // 個別メダル数
                    item.m_Value.text = string.Format(AcMasterDataText.GetText(TEXT_ID_MAIN.TX_MEDAL_USER_MEDAL_REMAINING), userHeroMedalNum);
                    break;
                // フリー
                case 1:
                    // メダルタイトル
                    item.m_Name.text = AcMasterDataUtility.GetUserMedalName((int)UserMedalType.FREE);

                    // フリーメダル数
                    item.m_Value.text = string.Format(AcMasterDataText.GetText(TEXT_ID_MAIN.TX_MEDAL_USER_MEDAL_REMAINING), userFreeMedalNum);
                    break;
                // 見切れ調整用ダミー
                default:
                    // メダルタイトル
                    item.m_Name.text = string.Empty;

                    // ダミー
                    item.m_Value.text = string.Empty;
                    break;
            }
        });

        // Owning either kind of medal shows the enough panel and enables the decide button. With
        // neither, the not-enough panel shows and the button is disabled.
        bool isOwnMedal = userHeroMedalNum > 0 || userFreeMedalNum > 0;
        m_MedalEnough.SetActive(isOwnMedal);
        m_MedalNotEnough.SetActive(!isOwnMedal);

        // 決定ボタンのタップ判定切り替え
        m_ButtonDecide.interactable = isOwnMedal;
    }
}
