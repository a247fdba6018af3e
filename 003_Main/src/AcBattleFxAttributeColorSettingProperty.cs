using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sets a colour property of the effect's materials by the card attribute (fire, water, tree),
/// like AcBattleFxTeamColorSettingProperty does by team.
/// </summary>
public class AcBattleFxAttributeColorSettingProperty : MonoBehaviour
{
	public string PropertyName = "_TintColor";
	public Color DefaultColor = Color.white;
	public Color FireColor = Color.red;
	public Color WaterColor = Color.blue;
	public Color TreeColor = Color.green;

	public void AdaptProperty(EAttributeType aAttributeType)
	{
		Color color;
		switch (aAttributeType)
		{
			case EAttributeType.Fire: color = FireColor; break;
			case EAttributeType.Water: color = WaterColor; break;
			case EAttributeType.Tree: color = TreeColor; break;
			default: color = DefaultColor; break;
		}
		int id = Shader.PropertyToID(PropertyName);
		Renderer[] renderers = GetComponentsInChildren<Renderer>(true);
		for (int i = 0; i < renderers.Length; i++)
		{
			Material material = renderers[i].material;
			if (material != null && material.HasProperty(id))
			{
				material.SetColor(id, color);
			}
		}
	}
}
