/*
 * Holds the scene references for one tweet tag entry (root, button, label and colour image),
 * together with the tag record it shows and an enabled flag.
 */
namespace Main.Sns.Follow
{
    using Logic;
    using Main.Common;
    using UniRx;
    using UnityEngine;
    using UnityEngine.UI;

    public class SNSTweetTagComponent : MonoBehaviour
    {
        [SerializeField]
        public GameObject m_Root;
        [SerializeField]
        public Button m_Button;
        [SerializeField]
        public Text m_Text;
        [SerializeField]
        public Image m_ImageColor;

        public AcMasterDataExItemTweetTagRecord Data { get; set; }

        public bool Enable { get; set; }
    }
}
