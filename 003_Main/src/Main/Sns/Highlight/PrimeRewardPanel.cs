/*
 * Fills the prime-reward column from a highlight response. The reward comes from the
 * PRIME_LOGIN_REWARD master parameter, and the column is shown only when the current user is prime
 * and that reward record exists. A positive loginRewardNextCnt is read as Unix time and shown as a
 * formatted date. Zero or less shows the fixed texts for tomorrow. The icon loads asynchronously,
 * and the count text comes from the reward record's value.
 */
using System;
using message;
using UnityEngine;
using UnityEngine.UI;
using Network.WebSocket;
using UniRx;
using structure;

namespace Main.Sns.Highlight
{
    /// <summary>
    /// プライム報酬受け取り設定の3カラム目
    /// </summary>
    public class PrimeRewardPanel : MonoBehaviour
    {
        // ----------
        [SerializeField]
        public GameObject m_Root; // 表示オブジェクト
        [SerializeField]
        public Text  m_BodyTitle; // タイトル文字
        [SerializeField]
        public Text  m_BodyDescription; // タイトル下の文字
        [SerializeField]
        public Image m_RewardImage; // 報酬画像
        [SerializeField]
        public Text m_RewardNum; // 報酬数
        [SerializeField]
        public Image m_RewardNumBase; // 報酬数で使われているバー
        // ----------

        /// <summary>
        /// サーバからの受領データからUIを初期化する
        /// </summary>
        /// <param name="res"></param>
        public void SetData(ResGetHighlight res)
        {
            // param2 of the master entry is cast to int and used as the reward id.
            int rewardId = (int)AcMasterDataAll.GetById("PRIME_LOGIN_REWARD").param2;
            AcMasterDataRewardRecord record = Singleton<AcMasterDataReward>.Instance.GetRecordById(rewardId);
            int baseTime = res.loginRewardNextCnt;

            if (UserEx.IsPrime(Main.CacheData.ObservableUserData.User) && record != null)
            {
                m_Root.SetActive(true);

                // A positive value means the next reward is several days away. Otherwise the
                // tomorrow texts are used.
                if (baseTime > 0)
                {
                    // <数日後>
                    m_BodyTitle.text = AcMasterDataText.GetText(TEXT_ID_MAIN.TX_MAIN_SNSVIEW_ROOT_PRIME_BONUS_TITLE00);
                    DateTime date = ServerDateTime.FromUnixTime(res.loginRewardNextCnt);
                    // The master text is passed to DateTime.ToString as a format string, so it has
                    // to be a valid date format pattern.
                    m_BodyDescription.text = date.ToString(AcMasterDataText.GetText(TEXT_ID_MAIN.TX_MAIN_SNSVIEW_ROOT_PRIME_BONUS_BODY00));
                }
                else
                {
                    // <明日>
                    string tommorow_title = AcMasterDataText.GetText(TEXT_ID_MAIN.TX_MAIN_SNSVIEW_ROOT_PRIME_BONUS_TITLE01);
                    m_BodyTitle.text = tommorow_title;
                    string tommorow_body = AcMasterDataText.GetText(TEXT_ID_MAIN.TX_MAIN_SNSVIEW_ROOT_PRIME_BONUS_BODY01);
                    m_BodyDescription.text = tommorow_body;
                }

                // <報酬獲得数・種類>
                string icon = record.Icon();
                // The sprite is assigned whenever the load emits. The count text below is set
                // without waiting for it.
                icon.LoadAssetAsObservable<Sprite>(true)
                .Subscribe(_sprite =>
                {
                    m_RewardImage.sprite = _sprite;
                });
                m_RewardNum.text = record.value.ToString();
            }
            else
            {
                // Hidden for non-prime users and when the reward record is missing.
                m_Root.SetActive(false);
            }
        }
   }
}
