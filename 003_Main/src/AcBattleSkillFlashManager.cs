/*
 * Plays a one-shot flash effect through the singleton instance: the static Exec forwards to _exec,
 * which spawns the named effect under this object's transform.
 */
using UnityEngine;


/// <summary>
/// スキル:フラッシュ
/// </summary>
public class AcBattleSkillFlashManager : Singleton<AcBattleSkillFlashManager>
{


	static public void Exec(string effectName=null)
	{
		Instance._exec(effectName);
	}

	void Start()
	{
	}

	void Update()
	{
	}

	protected override void Awake()
	{
	}

	private void _exec(string effectName = null)
	{
		// A null or empty name falls back to the default flash effect.
		effectName = !string.IsNullOrEmpty(effectName) ? effectName : "fx_skill_flash";
		AcBattleFactory.Instance.CreateEffect(effectName, Vector3.zero, Quaternion.identity, Vector3.one, 1.0f, transform, true, false);
	}

	private void _onTweenCloseEnd()
	{
	}
}
