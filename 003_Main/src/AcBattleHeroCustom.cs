/*
 * Runs named custom commands on a hero by dispatching a command string to a handler that reads
 * parallel string, int and float arrays. Awake builds the name-to-handler table, Start caches
 * child transforms by name and finds the mesh selector and color changer, and SendCustom looks the
 * command up and ignores names it does not know. LazyInitialize fills the two components if they
 * are needed before Start has run. Bone hiding relies on the transform cache, so it finds no bones
 * before Start.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AcBattleHeroCustom : MonoBehaviour
{
	/// <summary>
	/// Every handler receives the same four arguments; each one reads only the arrays it needs.
	/// </summary>
	private delegate void DgCustomFunc(AcBattleHeroControl aBattleHeroControl, string[] aStringParams, int[] aIntParams, float[] aFloatParams);

	private AcHeroMeshSelector meshSelector;

	private AcHeroColorChange colorChanger;

	public AcHeroColorChange HeroColorChange => colorChanger;

	private Dictionary<string, DgCustomFunc> m_funcDict;

	/// <summary>
	/// Keyed by GameObject name and filled in Start; used by the bone-hiding handler.
	/// </summary>
	private Dictionary<string, Transform> m_transDic = new Dictionary<string, Transform>();

	/// <summary>
	/// Missing string or float parameters, or an unknown bone, make this a no-op.
	/// </summary>
	private void _invisibleBone(AcBattleHeroControl aBattleHeroControl, string[] aStringParams, int[] aIntParams, float[] aFloatParams)
	{
		if (LcUtility.IsNullOrEmptyArray(aStringParams))
		{
			return;
		}
		if (LcUtility.IsNullOrEmptyArray(aFloatParams))
		{
			return;
		}
		string boneName = aStringParams[0];
		if (!m_transDic.ContainsKey(boneName))
		{
			return;
		}
		Transform target = m_transDic[boneName];
		Vector3 defaultScale = target.localScale;
		target.localScale = Vector3.zero;
		// The bone is scaled to zero and restored after aFloatParams[0]/30 seconds, so a value of
		// 15 restores it after 0.5 seconds.
		this.CallAfterTime(aFloatParams[0] / 30f, delegate
		{
			target.localScale = defaultScale;
		});
	}

	private void _lookAtBaseNearest(AcBattleHeroControl aBattleHeroControl, string[] aStringParams, int[] aIntParams, float[] aFloatParams)
	{
		if (!(aBattleHeroControl == null))
		{
			AcStageLand stageLandNearest = AcBattleUtility.GetStageLandNearest(aBattleHeroControl.Hero, EGroupId.None);
			if (!(stageLandNearest == null))
			{
				// For the manual player the camera animation is stopped and reverted, and the
				// look-at waits one frame and is skipped if HP has reached zero. Other heroes turn
				// their body instead.
				if (AcBattleController.IsManualPlayer(aBattleHeroControl))
				{
					AcBattleController.StopPlayerCameraAnimation();
					AcBattleController.RevertPreCameraParamPlayerCamera();
					this.CallAfterOneFrame(delegate
					{
						if (!aBattleHeroControl.Hero.IsHpZero())
						{
							AcBattleController.LookAtTargetPlayerCameraImmediate(stageLandNearest.trans);
						}
					});
				}
				else
				{
					// The target keeps the hero's own height, so the hero turns only around the
					// vertical axis.
					aBattleHeroControl.Hero.trans.LookAt(new Vector3(stageLandNearest.trans.position.x, aBattleHeroControl.Hero.trans.position.y, stageLandNearest.trans.position.z));
				}
			}
		}
	}

	private void _endFreezeTime(AcBattleHeroControl aBattleHeroControl, string[] aStringParams, int[] aIntParams, float[] aFloatParams)
	{
		AcBattleController.NotifyEndFreezeTime();
	}

	private void _clearFreezeTimeBuf(AcBattleHeroControl aBattleHeroControl, string[] aStringParams, int[] aIntParams, float[] aFloatParams)
	{
		List<AcBattleObjectBuffDebuff> buffDebuffList = aBattleHeroControl.Hero.GetBuffDebuffList();
		int count = buffDebuffList.Count;
		// Iterating backwards keeps RemoveAt from shifting unvisited entries, so adjacent matches
		// are all removed.
		for (int num = count - 1; num >= 0; num--)
		{
			if (buffDebuffList[num].EffectId == 10050 || buffDebuffList[num].EffectId == 10052 || buffDebuffList[num].EffectId == 10051)
			{
				buffDebuffList.RemoveAt(num);
			}
		}
	}

	private void _enablePassiveSkill(AcBattleHeroControl aBattleHeroControl, string[] aStringParams, int[] aIntParams, float[] aFloatParams)
	{
		int num = 0;
		if (aIntParams.Length > 0)
		{
			num = aIntParams[0];
		}
		// A missing or zero ID is ignored. The passive is enabled only if the ID matches, and this
		// handler never disables it.
		if (num != 0 && aBattleHeroControl.PassiveSkillId == num)
		{
			aBattleHeroControl.SetEnablePassiveSkill(flag: true);
		}
	}

	private void _enableUniqueBuffEffect(AcBattleHeroControl aBattleHeroControl, string[] aStringParams, int[] aIntParams, float[] aFloatParams)
	{
		AcBattleBuffDebuffEffectManager.EnableUniqueEffect(aBattleHeroControl.BattlePlayer, aStringParams[0], aIsEnable: true);
	}

	private void _disableUniqueBuffEffect(AcBattleHeroControl aBattleHeroControl, string[] aStringParams, int[] aIntParams, float[] aFloatParams)
	{
		AcBattleBuffDebuffEffectManager.EnableUniqueEffect(aBattleHeroControl.BattlePlayer, aStringParams[0], aIsEnable: false);
	}

	private void _hideSuperNeetBuffEffect(AcBattleHeroControl aBattleHeroControl, string[] aStringParams, int[] aIntParams, float[] aFloatParams)
	{
		AcBattleSkillSuperNeet component = aBattleHeroControl.GetComponent<AcBattleSkillSuperNeet>();
		if (component != null)
		{
			component.HideEffect();
		}
	}

	private void _changeMesh(AcBattleHeroControl aBattleHeroControl, string[] aStringParams, int[] aIntParams, float[] aFloatParams)
	{
		if (meshSelector != null)
		{
			meshSelector.ChangeMesh(aStringParams[0]);
		}
	}

	private void _changeColor(AcBattleHeroControl aBattleHeroControl, string[] aStringParams, int[] aIntParams, float[] aFloatParams)
	{
		if (colorChanger != null)
		{
			// Four floats set RGBA. Five floats pass the fifth as an extra argument, and any other
			// count changes nothing.
			if (aFloatParams.Length == 4)
			{
				colorChanger.SetColor(new Color(aFloatParams[0], aFloatParams[1], aFloatParams[2], aFloatParams[3]));
			}
			else if (aFloatParams.Length == 5)
			{
				colorChanger.SetColor(new Color(aFloatParams[0], aFloatParams[1], aFloatParams[2], aFloatParams[3]), aFloatParams[4]);
			}
		}
	}

	private void _flashOthers(AcBattleHeroControl aBattleHeroControl, string[] aStringParams, int[] aIntParams, float[] aFloatParams)
	{
		if (aStringParams != null && aStringParams.Length > 0)
		{
			string aTargetString = aStringParams[0];
			for (int i = 0; i < AcBattlePlayerManager.BattlePlayerList.Count; i++)
			{
				AcBattlePlayer acBattlePlayer = AcBattlePlayerManager.BattlePlayerList[i];
				// Exec receives only the string, so it runs once for each other player that is
				// manually controlled.
				if (acBattlePlayer.Id != aBattleHeroControl.BattlePlayer.Id && AcBattleController.IsManualPlayer(acBattlePlayer.HeroControlLink))
				{
					AcBattleSkillFlashManager.Exec(aTargetString);
				}
			}
		}
	}

	private void _setActive(AcBattleHeroControl aBattleHeroControl, string[] aStringParams, int[] aIntParams, float[] aFloatParams)
	{
		if (!(aBattleHeroControl == null) && aStringParams != null && aIntParams != null)
		{
			GameObject[] children = aBattleHeroControl.gameObject.GetChildren(true);
			for (int i = 0; i < aStringParams.Length; i++)
			{
				string childName = aStringParams[i];
				// Strings and ints are paired by index, and a missing int means inactive. Every
				// child whose name matches is changed, not just the first.
				bool flag = aIntParams.Length > i && aIntParams[i] != 0;
				for (int j = 0; j < children.Length; j++)
				{
					GameObject gameObject = children[j];
					if (gameObject.name == childName)
					{
						gameObject.SetActive(flag);
					}
				}
			}
		}
	}

	private void _setAnimatorParameter(AcBattleHeroControl aBattleHeroControl, string[] aStringParams, int[] aIntParams, float[] aFloatParams)
	{
		if (!(aBattleHeroControl == null) && aStringParams != null)
		{
			Animator animatorLink = aBattleHeroControl.Hero.HeroAnimation.AnimatorLink;
			// Ints are used when their count matches the strings. The name prefix picks the call:
			// for example, names "trg_a", "bool_b" and "c" with [1,0,2] set trigger a, set b to
			// false and set integer c to 2.
			if (!Arrays.IsNullOrEmpty(aIntParams) && aStringParams.Length == aIntParams.Length)
			{
				for (int i = 0; i < aStringParams.Length; i++)
				{
					string aTargetString = aStringParams[i];
					if (aTargetString.StartsWith("trg_"))
					{
						bool aIsSet = aIntParams[i] != 0;
						if (aIsSet)
						{
							animatorLink.SetTrigger(aTargetString);
						}
						else
						{
							animatorLink.ResetTrigger(aTargetString);
						}
					}
					else if (aTargetString.StartsWith("bool_"))
					{
						bool aValue = aIntParams[i] != 0;
						animatorLink.SetBool(aTargetString, aValue);
					}
					else
					{
						int aValue2 = aIntParams[i];
						animatorLink.SetInteger(aTargetString, aValue2);
					}
				}
			}
			else
			{
				// The float path is used only when the int path did not apply and the float count
				// matches the strings; otherwise nothing is set.
				if (Arrays.IsNullOrEmpty(aFloatParams) || aStringParams.Length != aFloatParams.Length)
				{
					return;
				}
				for (int j = 0; j < aStringParams.Length; j++)
				{
					string name = aStringParams[j];
					float value = aFloatParams[j];
					animatorLink.SetFloat(name, value);
				}
			}
		}
	}

	private void Awake()
	{
		// Keys are the exact command strings SendCustom matches. Dictionary.Add throws on a
		// duplicate key, so each name must be unique.
		Dictionary<string, DgCustomFunc> dictionary = new Dictionary<string, DgCustomFunc>();
		dictionary.Add("InvisibleBone", _invisibleBone);
		dictionary.Add("LookAtBaseNearest", _lookAtBaseNearest);
		dictionary.Add("EndFreezeTime", _endFreezeTime);
		dictionary.Add("ClearFreezeTimeBuf", _clearFreezeTimeBuf);
		dictionary.Add("EnablePassiveSkill", _enablePassiveSkill);
		dictionary.Add("EnableUniqueBuffEffect", _enableUniqueBuffEffect);
		dictionary.Add("DisableUniqueBuffEffect", _disableUniqueBuffEffect);
		dictionary.Add("HideSuperNeetBuffEffect", _hideSuperNeetBuffEffect);
		dictionary.Add("ChangeMesh", _changeMesh);
		dictionary.Add("ChangeColor", _changeColor);
		dictionary.Add("FlashOthers", _flashOthers);
		dictionary.Add("SetActive", _setActive);
		dictionary.Add("SetAnimatorParameter", _setAnimatorParameter);
		m_funcDict = dictionary;
	}

	private void Start()
	{
		Transform[] componentsInChildren = GetComponentsInChildren<Transform>();
		int num = componentsInChildren.Length;
		for (int i = 0; i < num; i++)
		{
			// The first child transform with a given name is kept; later ones with the same name
			// are skipped.
			if (!m_transDic.ContainsKey(componentsInChildren[i].name))
			{
				m_transDic.Add(componentsInChildren[i].name, componentsInChildren[i]);
			}
		}
		// These may be null if the hero has no such child, and every handler that uses them checks
		// for null.
		meshSelector = GetComponentInChildren<AcHeroMeshSelector>();
		colorChanger = GetComponentInChildren<AcHeroColorChange>();
	}

	public void LazyInitialize()
	{
		if (meshSelector == null)
		{
			meshSelector = GetComponentInChildren<AcHeroMeshSelector>();
		}
		if (colorChanger == null)
		{
			colorChanger = GetComponentInChildren<AcHeroColorChange>();
		}
	}

	public void SendCustom(AcBattleHeroControl aBattleHeroControl, string aCommand, string[] aStringParams, int[] aIntParams, float[] aFloatParams)
	{
		// Unknown commands do nothing. The arrays are passed through unchanged, so each handler
		// does its own length checks.
		if (m_funcDict.ContainsKey(aCommand))
		{
			m_funcDict[aCommand](aBattleHeroControl, aStringParams, aIntParams, aFloatParams);
		}
	}
}
