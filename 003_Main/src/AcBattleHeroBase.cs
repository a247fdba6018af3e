/*
 * Gives the battle code fixed integer keys for the hero's animator controller, and a null-checked
 * way to drive that controller. All keys are computed once, when the type is first used, and every
 * hero instance shares them. Each accessor hands its key to the animator of the instance it is
 * called on. Writes go straight to the animator, and the controller's transitions read them on the
 * animator's next update. Triggers stay pending until a transition consumes them or a matching
 * Resettrg_ method clears them.
 */
using UnityEngine;

/// <summary>
/// Base of AcBattleHero: the hero's animator vocabulary. The *Hash constants are the hashes of the
/// animator controller's state names and tags (Animator.StringToHash of the name without "Hash");
/// the bool_/int_/param_/dir_ properties and trg_ methods set the controller's parameters of the
/// same name on the hero's animator (found by AcGameBehaviour.Start or the hero's Init), and
/// Resettrg_ clears a trigger. Without an animator they do nothing and read as unset.
/// </summary>
public class AcBattleHeroBase : AcBattleObject
{
	// State names and tags
	public static readonly int AirHash = Animator.StringToHash("Air");
	/// <summary>
	/// Each hash is static readonly rather than const because StringToHash runs at type
	/// initialization. If a state is renamed in the controller, the string here must change with
	/// it: an old hash simply never matches, and nothing reports the mismatch.
	/// </summary>
	public static readonly int AttackHash = Animator.StringToHash("Attack");
	public static readonly int CaptureHash = Animator.StringToHash("Capture");
	/// <summary>
	/// Hashes of different strings are unrelated, so Capture_FailHash shares nothing with
	/// CaptureHash. A check against CaptureHash does not match the Capture_Fail state by its name.
	/// </summary>
	public static readonly int Capture_FailHash = Animator.StringToHash("Capture_Fail");
	public static readonly int Capture_LoopHash = Animator.StringToHash("Capture_Loop");
	public static readonly int Capture_LoopStartHash = Animator.StringToHash("Capture_LoopStart");
	public static readonly int Capture_Loop_FastHash = Animator.StringToHash("Capture_Loop_Fast");
	public static readonly int Capture_StartHash = Animator.StringToHash("Capture_Start");
	public static readonly int Capture_SuccessHash = Animator.StringToHash("Capture_Success");
	public static readonly int DashAttackHash = Animator.StringToHash("DashAttack");
	public static readonly int DashDamageHash = Animator.StringToHash("DashDamage");
	public static readonly int DashHash = Animator.StringToHash("Dash");
	public static readonly int DashJumpHash = Animator.StringToHash("DashJump");
	public static readonly int DashSkillJumpHash = Animator.StringToHash("DashSkillJump");
	public static readonly int DeadHash = Animator.StringToHash("Dead");
	public static readonly int DeadWaitingHash = Animator.StringToHash("DeadWaiting");
	public static readonly int DownHash = Animator.StringToHash("Down");
	/// <summary>
	/// StringToHash takes the string exactly and is case sensitive, so "GameStart_Event" and
	/// "GameStart_Event_Back" are distinct keys. A stray space or capital in the controller's name
	/// gives a key that none of these constants matches.
	/// </summary>
	public static readonly int GameStartHash = Animator.StringToHash("GameStart");
	public static readonly int GameStart_EventHash = Animator.StringToHash("GameStart_Event");
	public static readonly int GameStart_Event_BackHash = Animator.StringToHash("GameStart_Event_Back");
	public static readonly int GameWin1stHash = Animator.StringToHash("GameWin1st");
	public static readonly int HeroActionAfterHash = Animator.StringToHash("HeroActionAfter");
	public static readonly int HeroActionHash = Animator.StringToHash("HeroAction");
	public static readonly int IdleHash = Animator.StringToHash("Idle");
	public static readonly int JumpHash = Animator.StringToHash("Jump");
	public static readonly int LandingHash = Animator.StringToHash("Landing");
	public static readonly int LargeDamageHash = Animator.StringToHash("LargeDamage");
	public static readonly int MidDamageHash = Animator.StringToHash("MidDamage");
	public static readonly int MoveHash = Animator.StringToHash("Move");
	public static readonly int RespawnHash = Animator.StringToHash("Respawn");
	public static readonly int SkillHash = Animator.StringToHash("Skill");
	public static readonly int Skill_AreaAttackHash = Animator.StringToHash("Skill_AreaAttack");
	public static readonly int Skill_FrontAttack00Hash = Animator.StringToHash("Skill_FrontAttack00");
	public static readonly int Skill_FrontAttack01Hash = Animator.StringToHash("Skill_FrontAttack01");
	public static readonly int Skill_GuardHash = Animator.StringToHash("Skill_Guard");
	public static readonly int Skill_LongAttackHash = Animator.StringToHash("Skill_LongAttack");
	public static readonly int Skill_SetHash = Animator.StringToHash("Skill_Set");
	public static readonly int Skill_SupportHash = Animator.StringToHash("Skill_Support");
	public static readonly int Skill_TeleportAttackHash = Animator.StringToHash("Skill_TeleportAttack");
	public static readonly int Skill_TeleportHash = Animator.StringToHash("Skill_Teleport");
	public static readonly int SpecialSkillHash = Animator.StringToHash("SpecialSkill");
	public static readonly int SpecialSkill_EndHash = Animator.StringToHash("SpecialSkill_End");
	public static readonly int StanHash = Animator.StringToHash("Stan");
	public static readonly int TauntHash = Animator.StringToHash("Taunt");
	public static readonly int UpperDamageHash = Animator.StringToHash("UpperDamage");
	/// <summary>
	/// The move_* names are hashed the same way as the capitalised names above. Their lowercase
	/// spelling must match the controller exactly, because "move_front" and "Move_front" give
	/// different hashes.
	/// </summary>
	public static readonly int move_frontHash = Animator.StringToHash("move_front");
	public static readonly int move_sideHash = Animator.StringToHash("move_side");
	public static readonly int move_speedHash = Animator.StringToHash("move_speed");
	public static readonly int move_turnHash = Animator.StringToHash("move_turn");

	// Parameter hashes
	private static readonly int s_bool_air = Animator.StringToHash("bool_air");
	/// <summary>
	/// Being private, these parameter keys are reached only through the null-checked accessors
	/// below, so code outside this class never passes them to the animator directly.
	/// </summary>
	private static readonly int s_bool_attack = Animator.StringToHash("bool_attack");
	private static readonly int s_bool_capture_fast = Animator.StringToHash("bool_capture_fast");
	private static readonly int s_bool_damage_down = Animator.StringToHash("bool_damage_down");
	private static readonly int s_bool_damage_up = Animator.StringToHash("bool_damage_up");
	private static readonly int s_bool_dash = Animator.StringToHash("bool_dash");
	private static readonly int s_bool_dead = Animator.StringToHash("bool_dead");
	private static readonly int s_bool_down = Animator.StringToHash("bool_down");
	private static readonly int s_bool_gamestart = Animator.StringToHash("bool_gamestart");
	private static readonly int s_bool_hero_action = Animator.StringToHash("bool_hero_action");
	private static readonly int s_bool_hero_action_after_end = Animator.StringToHash("bool_hero_action_after_end");
	private static readonly int s_bool_heroskill_jd = Animator.StringToHash("bool_heroskill_jd");
	private static readonly int s_bool_move = Animator.StringToHash("bool_move");
	private static readonly int s_bool_stan = Animator.StringToHash("bool_stan");
	private static readonly int s_bool_touch_wall = Animator.StringToHash("bool_touch_wall");
	/// <summary>
	/// Setting a parameter under a name or type the controller does not declare leaves the
	/// controller unchanged; Unity reports this as a warning, not an exception.
	/// </summary>
	private static readonly int s_int_sp_skill_param = Animator.StringToHash("int_sp_skill_param");
	private static readonly int s_param_attack_type = Animator.StringToHash("param_attack_type");
	private static readonly int s_param_skill_event_type = Animator.StringToHash("param_skill_event_type");
	private static readonly int s_param_skill_type = Animator.StringToHash("param_skill_type");
	private static readonly int s_dir_damage = Animator.StringToHash("dir_damage");
	private static readonly int s_trg_back_step = Animator.StringToHash("trg_back_step");
	private static readonly int s_trg_capture = Animator.StringToHash("trg_capture");
	private static readonly int s_trg_capture_fail = Animator.StringToHash("trg_capture_fail");
	private static readonly int s_trg_capture_success = Animator.StringToHash("trg_capture_success");
	private static readonly int s_trg_damage = Animator.StringToHash("trg_damage");
	private static readonly int s_trg_dash_attack = Animator.StringToHash("trg_dash_attack");
	private static readonly int s_trg_dash_damage = Animator.StringToHash("trg_dash_damage");
	private static readonly int s_trg_dash_skilljump = Animator.StringToHash("trg_dash_skilljump");
	private static readonly int s_trg_gamestart_event_back = Animator.StringToHash("trg_gamestart_event_back");
	private static readonly int s_trg_gamewin1st = Animator.StringToHash("trg_gamewin1st");
	private static readonly int s_trg_gamewin2nd = Animator.StringToHash("trg_gamewin2nd");
	private static readonly int s_trg_gamewin3rd = Animator.StringToHash("trg_gamewin3rd");
	/// <summary>
	/// This string must match the controller's parameter name character for character, so the key
	/// and its method keep the spelling shown. Renaming only one side would make the trigger do
	/// nothing.
	/// </summary>
	private static readonly int s_trg_ganestart_event = Animator.StringToHash("trg_ganestart_event");
	private static readonly int s_trg_hero_action_after = Animator.StringToHash("trg_hero_action_after");
	private static readonly int s_trg_hero_action_after_end = Animator.StringToHash("trg_hero_action_after_end");
	private static readonly int s_trg_jump = Animator.StringToHash("trg_jump");
	private static readonly int s_trg_large_damage = Animator.StringToHash("trg_large_damage");
	private static readonly int s_trg_mid_damage = Animator.StringToHash("trg_mid_damage");
	private static readonly int s_trg_respawn = Animator.StringToHash("trg_respawn");
	private static readonly int s_trg_skill = Animator.StringToHash("trg_skill");
	private static readonly int s_trg_sp_skill = Animator.StringToHash("trg_sp_skill");
	private static readonly int s_trg_sp_skill_end = Animator.StringToHash("trg_sp_skill_end");
	private static readonly int s_trg_taunt = Animator.StringToHash("trg_taunt");
	private static readonly int s_trg_upper_damage = Animator.StringToHash("trg_upper_damage");

	/// <summary>
	/// The getter short-circuits: with no animator it returns false without calling GetBool, so
	/// false can mean either unset or no animator. The setter drops the value in that case rather
	/// than storing it. A value written before the animator is found is therefore lost and must be
	/// written again afterwards.
	/// </summary>
	public bool bool_air
	{
		get { return animator != null && animator.GetBool(s_bool_air); }
		set { if (animator != null) { animator.SetBool(s_bool_air, value); } }
	}

	public bool bool_attack
	{
		get { return animator != null && animator.GetBool(s_bool_attack); }
		set { if (animator != null) { animator.SetBool(s_bool_attack, value); } }
	}

	public bool bool_capture_fast
	{
		get { return animator != null && animator.GetBool(s_bool_capture_fast); }
		set { if (animator != null) { animator.SetBool(s_bool_capture_fast, value); } }
	}

	public bool bool_damage_down
	{
		get { return animator != null && animator.GetBool(s_bool_damage_down); }
		set { if (animator != null) { animator.SetBool(s_bool_damage_down, value); } }
	}

	public bool bool_damage_up
	{
		get { return animator != null && animator.GetBool(s_bool_damage_up); }
		set { if (animator != null) { animator.SetBool(s_bool_damage_up, value); } }
	}

	public bool bool_dash
	{
		get { return animator != null && animator.GetBool(s_bool_dash); }
		set { if (animator != null) { animator.SetBool(s_bool_dash, value); } }
	}

	public bool bool_dead
	{
		get { return animator != null && animator.GetBool(s_bool_dead); }
		set { if (animator != null) { animator.SetBool(s_bool_dead, value); } }
	}

	public bool bool_down
	{
		get { return animator != null && animator.GetBool(s_bool_down); }
		set { if (animator != null) { animator.SetBool(s_bool_down, value); } }
	}

	public bool bool_gamestart
	{
		get { return animator != null && animator.GetBool(s_bool_gamestart); }
		set { if (animator != null) { animator.SetBool(s_bool_gamestart, value); } }
	}

	public bool bool_hero_action
	{
		get { return animator != null && animator.GetBool(s_bool_hero_action); }
		set { if (animator != null) { animator.SetBool(s_bool_hero_action, value); } }
	}

	public bool bool_hero_action_after_end
	{
		get { return animator != null && animator.GetBool(s_bool_hero_action_after_end); }
		set { if (animator != null) { animator.SetBool(s_bool_hero_action_after_end, value); } }
	}

	public bool bool_heroskill_jd
	{
		get { return animator != null && animator.GetBool(s_bool_heroskill_jd); }
		set { if (animator != null) { animator.SetBool(s_bool_heroskill_jd, value); } }
	}

	public bool bool_move
	{
		get { return animator != null && animator.GetBool(s_bool_move); }
		set { if (animator != null) { animator.SetBool(s_bool_move, value); } }
	}

	public bool bool_stan
	{
		get { return animator != null && animator.GetBool(s_bool_stan); }
		set { if (animator != null) { animator.SetBool(s_bool_stan, value); } }
	}

	public bool bool_touch_wall
	{
		get { return animator != null && animator.GetBool(s_bool_touch_wall); }
		set { if (animator != null) { animator.SetBool(s_bool_touch_wall, value); } }
	}

	/// <summary>
	/// Without an animator the getter returns 0, the same as a parameter that was set to 0, so
	/// reading alone cannot tell the two cases apart.
	/// </summary>
	public int int_sp_skill_param
	{
		get { return animator != null ? animator.GetInteger(s_int_sp_skill_param) : 0; }
		set { if (animator != null) { animator.SetInteger(s_int_sp_skill_param, value); } }
	}

	public int param_attack_type
	{
		get { return animator != null ? animator.GetInteger(s_param_attack_type) : 0; }
		set { if (animator != null) { animator.SetInteger(s_param_attack_type, value); } }
	}

	public int param_skill_event_type
	{
		get { return animator != null ? animator.GetInteger(s_param_skill_event_type) : 0; }
		set { if (animator != null) { animator.SetInteger(s_param_skill_event_type, value); } }
	}

	public int param_skill_type
	{
		get { return animator != null ? animator.GetInteger(s_param_skill_type) : 0; }
		set { if (animator != null) { animator.SetInteger(s_param_skill_type, value); } }
	}

	/// <summary>
	/// The float follows the same pattern. The value is passed on unchecked, so the controller's
	/// own conditions or blends decide what a value outside their expected range does.
	/// </summary>
	public float dir_damage
	{
		get { return animator != null ? animator.GetFloat(s_dir_damage) : 0f; }
		set { if (animator != null) { animator.SetFloat(s_dir_damage, value); } }
	}

	/// <summary>
	/// SetTrigger leaves the trigger pending until a transition that tests it is taken. This
	/// trigger has no reset method here, so if no transition can take it, it stays pending and may
	/// fire a later transition once one becomes possible.
	/// </summary>
	public void trg_back_step()
	{
		if (animator != null) { animator.SetTrigger(s_trg_back_step); }
	}

	public void trg_capture()
	{
		if (animator != null) { animator.SetTrigger(s_trg_capture); }
	}

	public void trg_capture_fail()
	{
		if (animator != null) { animator.SetTrigger(s_trg_capture_fail); }
	}

	/// <summary>
	/// Clears a pending capture-fail trigger so that a state entered later does not take a
	/// transition on it straight away. Resetting a trigger that is not set has no effect.
	/// </summary>
	public void Resettrg_capture_fail()
	{
		if (animator != null) { animator.ResetTrigger(s_trg_capture_fail); }
	}

	/// <summary>
	/// Capture success and capture fail are separate triggers, and setting one does not clear the
	/// other. Both can be pending together unless the unwanted one is cleared with its Resettrg_
	/// method.
	/// </summary>
	public void trg_capture_success()
	{
		if (animator != null) { animator.SetTrigger(s_trg_capture_success); }
	}

	public void Resettrg_capture_success()
	{
		if (animator != null) { animator.ResetTrigger(s_trg_capture_success); }
	}

	/// <summary>
	/// Unlike the mid, large and upper damage triggers below, trg_damage has no reset method in
	/// this class.
	/// </summary>
	public void trg_damage()
	{
		if (animator != null) { animator.SetTrigger(s_trg_damage); }
	}

	public void trg_dash_attack()
	{
		if (animator != null) { animator.SetTrigger(s_trg_dash_attack); }
	}

	public void trg_dash_damage()
	{
		if (animator != null) { animator.SetTrigger(s_trg_dash_damage); }
	}

	public void trg_dash_skilljump()
	{
		if (animator != null) { animator.SetTrigger(s_trg_dash_skilljump); }
	}

	public void trg_gamestart_event_back()
	{
		if (animator != null) { animator.SetTrigger(s_trg_gamestart_event_back); }
	}

	/// <summary>
	/// Each placing has its own trigger. Firing trg_gamewin1st leaves the 2nd and 3rd triggers
	/// untouched, and none of the three has a reset here.
	/// </summary>
	public void trg_gamewin1st()
	{
		if (animator != null) { animator.SetTrigger(s_trg_gamewin1st); }
	}

	public void trg_gamewin2nd()
	{
		if (animator != null) { animator.SetTrigger(s_trg_gamewin2nd); }
	}

	public void trg_gamewin3rd()
	{
		if (animator != null) { animator.SetTrigger(s_trg_gamewin3rd); }
	}

	public void trg_ganestart_event()
	{
		if (animator != null) { animator.SetTrigger(s_trg_ganestart_event); }
	}

	public void trg_hero_action_after()
	{
		if (animator != null) { animator.SetTrigger(s_trg_hero_action_after); }
	}

	public void trg_hero_action_after_end()
	{
		if (animator != null) { animator.SetTrigger(s_trg_hero_action_after_end); }
	}

	public void Resettrg_hero_action_after_end()
	{
		if (animator != null) { animator.ResetTrigger(s_trg_hero_action_after_end); }
	}

	/// <summary>
	/// If trg_jump is set in a frame where no transition uses it, it remains set. Resettrg_jump
	/// below clears it so that a state entered later does not take a jump transition at once.
	/// </summary>
	public void trg_jump()
	{
		if (animator != null) { animator.SetTrigger(s_trg_jump); }
	}

	public void Resettrg_jump()
	{
		if (animator != null) { animator.ResetTrigger(s_trg_jump); }
	}

	public void trg_large_damage()
	{
		if (animator != null) { animator.SetTrigger(s_trg_large_damage); }
	}

	public void Resettrg_large_damage()
	{
		if (animator != null) { animator.ResetTrigger(s_trg_large_damage); }
	}

	/// <summary>
	/// Calling trg_mid_damage and then trg_large_damage in the same frame leaves both pending.
	/// Which transition fires depends on the controller's transition order. The other trigger stays
	/// set until a transition consumes it or its Resettrg_ method clears it.
	/// </summary>
	public void trg_mid_damage()
	{
		if (animator != null) { animator.SetTrigger(s_trg_mid_damage); }
	}

	public void Resettrg_mid_damage()
	{
		if (animator != null) { animator.ResetTrigger(s_trg_mid_damage); }
	}

	public void trg_respawn()
	{
		if (animator != null) { animator.SetTrigger(s_trg_respawn); }
	}

	/// <summary>
	/// A trigger and any parameters written in the same frame before the animator updates are
	/// evaluated together. So the param_skill_type written just before or just after trg_skill in
	/// that frame is the value the transition conditions see.
	/// </summary>
	public void trg_skill()
	{
		if (animator != null) { animator.SetTrigger(s_trg_skill); }
	}

	public void Resettrg_skill()
	{
		if (animator != null) { animator.ResetTrigger(s_trg_skill); }
	}

	public void trg_sp_skill()
	{
		if (animator != null) { animator.SetTrigger(s_trg_sp_skill); }
	}

	public void trg_sp_skill_end()
	{
		if (animator != null) { animator.SetTrigger(s_trg_sp_skill_end); }
	}

	public void trg_taunt()
	{
		if (animator != null) { animator.SetTrigger(s_trg_taunt); }
	}

	public void Resettrg_taunt()
	{
		if (animator != null) { animator.ResetTrigger(s_trg_taunt); }
	}

	public void trg_upper_damage()
	{
		if (animator != null) { animator.SetTrigger(s_trg_upper_damage); }
	}

	/// <summary>
	/// This resets only the upper-damage trigger; the mid and large damage triggers keep whatever
	/// state they have.
	/// </summary>
	public void Resettrg_upper_damage()
	{
		if (animator != null) { animator.ResetTrigger(s_trg_upper_damage); }
	}
}
