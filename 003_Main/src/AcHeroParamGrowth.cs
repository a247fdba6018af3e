/// <summary>
/// Holds a hero's level and the stats derived from it. SetParamAndCalcGrowth stores the master
/// record and the level, then computes each stat with CalcGrowthParamFloat. It uses the record's
/// min and max for that stat and a ratio the level master data gives for the stat's growth type at
/// this level. Values are kept in AcPairIntString/AcPairFloatString holders and read back through
/// TrueValue, and every exposed stat reads 0 until a record is set.
/// </summary>
public class AcHeroParamGrowth : LcDisposable {
	/// <summary>
	/// <para>基礎パラメータリンク</para>
	/// </summary>
	private AcMasterDataHeroRecord m_heroParamLink;

	private AcPairIntString m_level;
	public int Level { get { return m_level.TrueValue(); } }

	private AcPairIntString m_life;
	public int Life { get { return m_life.TrueValue(); } }

	private AcPairIntString m_defence;
	public int Defence { get { return m_defence.TrueValue(); } }

	private AcPairIntString m_attack;
	public int Attack { get { return m_attack.TrueValue(); } }

	private AcPairFloatString m_attackSpeedRatio;
	public float AttackSpeedRatio { get { return m_attackSpeedRatio.TrueValue(); } }

	private AcPairFloatString m_attackRangeRatio;
	public float AttackRangeRatio { get { return m_attackRangeRatio.TrueValue(); } }

	private AcPairFloatString m_push;

	private AcPairFloatString m_speedRatio;

	public float SpeedRatio { get { return m_speedRatio.TrueValue(); } }

	public AcHeroParamGrowth()
	{
		this._instantiateMember();
	}

	/// <summary>
	/// 参照中のパラメーターリンク取得
	/// </summary>
	public AcMasterDataHeroRecord HeroParamLink { get { return m_heroParamLink; } }

	public void SetParamAndCalcGrowth(AcMasterDataHeroRecord aHeroParamLink, int aLevel)
	{
		m_heroParamLink = aHeroParamLink;
		// The level is stored even when the record is null. In that case _calcGrowth stops early,
		// so the stats keep their previous values.
		m_level.Set(aLevel);

		_calcGrowth();
	}

	/// <summary>
	/// 変数初期化
	/// </summary>
	private void _instantiateMember()
	{
		m_heroParamLink = null;

		m_level = new AcPairIntString(0);
		m_life = new AcPairIntString(0);
		m_defence = new AcPairIntString(0);
		m_attack = new AcPairIntString(0);
		m_attackSpeedRatio = new AcPairFloatString(0.0f);
		m_attackRangeRatio = new AcPairFloatString(0.0f);
		m_speedRatio = new AcPairFloatString(0.0f);
	}

	/// <summary>
	/// 破棄時に行う処理
	/// </summary>
	protected override void _onDisposeManaged()
	{
		// Only the link to the master record is cleared; the stat holders are left as they are.
		m_heroParamLink = null;

		base._onDisposeManaged();
	}

	private bool _calcGrowth()
	{
		// 基礎パラメータが登録されていないならば計算中止
		if (null == m_heroParamLink) {
			return false;
		}

		// The level is read back from its holder, not taken from the argument.
		int aLevel = this.m_level.TrueValue();
		AcMasterDataHeroRecord record = this.m_heroParamLink;
		
		// The int cast truncates toward zero, so a computed 123.9 is stored as 123; the ratio
		// stats at the end keep their fractions.
		this.m_life.Set ((int)AcGameUtility.CalcGrowthParamFloat(record.LifeMin, record.LifeMax, Singleton<AcMasterDataHeroLevel>.Instance.GetRatioByIdLevel(record.GrowthTypeLife, aLevel)));
		this.m_defence.Set ((int)AcGameUtility.CalcGrowthParamFloat(record.DefenceMin, record.DefenceMax, Singleton<AcMasterDataHeroLevel>.Instance.GetRatioByIdLevel(record.GrowthTypeDefence, aLevel)));
		this.m_attack.Set ((int)AcGameUtility.CalcGrowthParamFloat(record.AttackMin, record.AttackMax, Singleton<AcMasterDataHeroLevel>.Instance.GetRatioByIdLevel(record.GrowthTypeAttack, aLevel)));
		this.m_attackSpeedRatio.Set (AcGameUtility.CalcGrowthParamFloat(record.AttackSpeedRatioMin, record.AttackSpeedRatioMax, Singleton<AcMasterDataHeroLevel>.Instance.GetRatioByIdLevel(record.GrowthTypeAttackSpeedRatio, aLevel)));
		this.m_attackRangeRatio.Set (AcGameUtility.CalcGrowthParamFloat(record.AttackRangeMin, record.AttackRangeMax, Singleton<AcMasterDataHeroLevel>.Instance.GetRatioByIdLevel(record.GrowthTypeAttackRange, aLevel)));
		this.m_speedRatio.Set (AcGameUtility.CalcGrowthParamFloat(record.SpeedRatioMin, record.SpeedRatioMax, Singleton<AcMasterDataHeroLevel>.Instance.GetRatioByIdLevel(record.GrowthTypeSpeedRatio, aLevel)));

		return true;
	}
}
