using UnityEngine;

/// <summary>A tutorial guide mark (finger, arrow) shown over the battle GUI.</summary>
public class AcTutorialGuide : MonoBehaviour
{
	public void SetIsShowGuide(bool aIsShow)
	{
		gameObject.SetActive(aIsShow);
	}
}
