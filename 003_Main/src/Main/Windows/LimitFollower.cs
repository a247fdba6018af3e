/*
 * Shows a follower-limit popup whose message depends on a count worked out from the previous and
 * current values in the pair passed on open; the window registers itself and stays hidden until
 * shown.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Main.Windows
{
    /// <summary>
    /// フォロワー制限ポップアップ
    /// </summary>
    public class LimitFollower : BaseWindow<UniRx.Pair<int>>
    {
        [SerializeField] Text txtSlotText01;    // msg1

        protected override void Start()
        {
            base.Start();

            Singleton<WindowsManager>.Instance.Add<LimitFollower>(this);

            gameObject.SetActive(false);
        }

        /// <summary>
        /// A nonzero count picks the BODY02 text and zero picks BODY03; either one is formatted
        /// with the count as its argument, so 5 is passed in as 5.
        /// </summary>
        protected override void BeforeOpen(UniRx.Pair<int> item)
        {
            // 表示切り替え
            var num = AcMasterDataAll.Instance.CalcNextLevelFollowerNum(item.Previous, item.Current); // 必要なフォロワー数を取得する
            // msg
            string text;

            // 残りのフォロワーを追加できる or 残りのフォロワー分を増やしても制限に掛りそうな場合
            if (num != 0)
            {
                // 決められた残りのフォロワー追加で上限付近
                text = AcMasterDataText.GetText(TEXT_ID_MAIN.TX_FOLLOW_LIMIT_BODY02);
            }
            else
            {
                // 制限最大に到達した場合
                text = AcMasterDataText.GetText(TEXT_ID_MAIN.TX_FOLLOW_LIMIT_BODY03);
            }

            // msg呼び出し
            txtSlotText01.text = string.Format(text, num);
        }
    }
}
