/*
 * Hides the force-match button object as soon as it starts, so it is never shown.
 */
using UnityEngine;
using UnityEngine.UI;
using SerializeField = UnityEngine.SerializeField;


namespace Main.Competition
{
    public class CompeTopBtnForceMatching : MonoBehaviour
    {
        // Serialize

        [SerializeField] private Button m_btnForceMatching;     //!< 強制マッチボタン

        /*****************************************************/
        private void Start() {
            // 現在は表示しない
            this.gameObject.SetActive(false);
        }
    }
}
