using UnityEngine;

/// <summary>
/// Receives the hero animation's events (AcBattleHeroAnimation): attacks, skills, effects,
/// sounds, voices and triggers. The battle hero control, the home timeline handler and the stage
/// land's receiver implement it.
/// </summary>
public interface AiBattleHeroAnimationEventReceiver
{
	void SendAttack(float aAtkRate, int aAttr);

	void SendSkill(int aIndex, float aAtkRate, int aAttr);

	void SendEffect(string aName);

	void SendEffect(Transform aBase, string aName, ref Vector3 aOffset, ref Vector3 aOffrot, ref Vector3 aOffscale, float aParticleScale, bool aIsAttach, HeroAttachType aAttachType, uint aFlag, int overrideId);

	void SendSkillEffect(Transform aBase, string aName, ref Vector3 aOffset, ref Vector3 aOffrot, ref Vector3 aOffscale, float aParticleScale, bool aIsAttach, HeroAttachType aAttachType, uint aFlag, int overrideId);

	void SendSE(string aName);

	void SendSE(Transform aBase, string aName, float aPitch, int aGroupId, ref Vector3 aOffset, bool aIsAttach, uint aFlag);

	void SendFootStepSE(Transform aBase, ref Vector3 aOffset);

	void SendVoice(string aName, int aGroupId, uint aFlag);

	void SendTrg(HeroTrgEvent aTrg);

	void SetEmitterPos(string aName);
}
