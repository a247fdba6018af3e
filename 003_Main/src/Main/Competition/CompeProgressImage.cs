/*
 * Shows at most one of three competition-state images (joining, aggregating, finished), and hides
 * all of them for BEFORE_START or any other state.
 */
using UnityEngine;
using UnityEngine.UI;
using SerializeField = UnityEngine.SerializeField;
using UniRx;
using common;
using message;

namespace Main.Competition
{
    public class CompeProgressImage : MonoBehaviour
    {
        [SerializeField] private Image m_imgJoin;      //!< 参加中画像
        [SerializeField] private Image m_imgAggregate; //!< 集計画像
        [SerializeField] private Image m_imgFinish;    //!< 終話

        /*****************************************************/
        public virtual void SetState(common.CompetitionState aState) {
            // All three images are cleared first, so each call leaves at most one image enabled
            // whatever the previous state was.
            m_imgJoin.enabled      = false;
            m_imgAggregate.enabled = false;
            m_imgFinish.enabled    = false;
            switch (aState){
                case CompetitionState.JOINING   : { m_imgJoin.enabled      = true; } break;
                case CompetitionState.AGGREGATE : { m_imgAggregate.enabled = true; } break;
                case CompetitionState.FINISH    : { m_imgFinish.enabled    = true; } break;
                // BEFORE_START and any unlisted state fall through here and leave every image
                // hidden.
                default: case CompetitionState.BEFORE_START: { } break;
            }
        }

        /*****************************************************/
        private void Awake() {
            // Hides every image until the first SetState call.
            m_imgJoin.enabled      = false;
            m_imgAggregate.enabled = false;
            m_imgFinish.enabled    = false;
        }
    }
}
