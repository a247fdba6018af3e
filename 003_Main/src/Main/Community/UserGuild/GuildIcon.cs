/*
 * Component that holds the base, main and frame Image references of a guild icon and exposes calls
 * to set it by icon id or to a default.
 */
using Main.CacheData;
using UnityEngine;
using UnityEngine.UI;
namespace Main.Community.UserGuild
{
    /// <summary>
    /// ギルド アイコン
    /// </summary>
    public class GuildIcon : MonoBehaviour
    {
        [SerializeField] private Image m_imgBase;
        [SerializeField] private Image m_imgMain;
        [SerializeField] private Image m_imgFrame;

        public void SetData(int aIconId)
        {
        }

        public void SetDefault()
        {
        }
    }
}
