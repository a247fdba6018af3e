/*
 * Bundles a costume icon's button and its face, cursor and arrow images with its costume number,
 * and m_Root returns the button's GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

public class HeroVariationIcon : MonoBehaviour{
    public Button m_Button;
    public Image m_FaceIcon;
    public Image m_Cursor;
    public Image m_Arrow;

    public GameObject m_Root {
        get{ return m_Button.gameObject; }
    }

    public int CostumeNo {
        get; set;
    }
}
