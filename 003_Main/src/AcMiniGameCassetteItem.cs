/*
 * Shows one cassette by putting its sprite on the serialized Image.
 */
#pragma warning disable 0219

using UnityEngine;
using UnityEngine.UI;

public class AcMiniGameCassetteItem : MonoBehaviour
{
	[SerializeField]
	Image	m_image	= null;
	
	public void SetImage(Sprite aSpr)
	{
		m_image.sprite	= aSpr;
	}
}
