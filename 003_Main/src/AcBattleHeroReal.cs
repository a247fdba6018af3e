/*
 * Holds a hero's battle-time stats and recomputes them from the linked hero, its card deck, its
 * battle level and the active match rule. Every recalculation goes through _setupStatus. That
 * method first overwrites the totals from summed card growth and level coefficients, then
 * multiplies in medal ratios, then applies the rule factors, and finally rebuilds the three skill
 * growth objects. Because the later steps multiply rather than set, they depend on the first step
 * having just reset the values. The setters, equipping, level changes and rematch all end in this
 * same recalculation, and the Total properties only read the stored results.
 */
using UnityEngine;
using AcMasterDataRecord = AcMasterDataAllRecord;

/// <summary>
/// バトルキャラクターリアル.
/// ロジック的にコンポーネントとして実装
/// </summary>
public class AcBattleHeroReal : LcDisposable
{
	/// <summary>
	/// ヒーローリアル.
	/// </summary>
	private AcHeroReal m_heroRealLink;
	/// <summary>
	/// カードデッキリアル.
	/// </summary>
	private AcCardDeck m_cardDeckLink;          // 一応ここが持っておく
	/// <summary>
	/// カードリアル.
	/// </summary>
	private AcCardReal m_equipCardRealLink;        // 現在装備中のカード
	/// <summary>
	/// カードデッキに対するスロット番号.
	/// </summary>
	private int m_equipCardSlotNo;					// カードデッキに対するスロット番号
	/// <summary>
	/// 合計防御力
	/// </summary>
	private AcPairFloatString m_totalDefense;
	/// <summary>
	/// 合計攻撃力
	/// </summary>
	private AcPairFloatString m_totalAttack;
	/// <summary>
	/// 合計攻撃速度比.
	/// </summary>
	private AcPairFloatString m_totalAttackSpeedRatio;
	/// <summary>
	/// 合計移動速度比.
	/// </summary>
	private AcPairFloatString m_totalSpeedRatio;
	/// <summary>
	/// 合計属性比.
	/// </summary>
	private AcPairFloatString m_totalAttributeRatio;
	/// <summary>
	/// 合計ライフ.
	/// </summary>
	private AcPairIntString m_totalLife;
	/// <summary>
	/// 合計応戦範囲.
	/// </summary>
	private AcPairFloatString m_totalAttackRangeRatio;
	/// <summary>
	/// 合計突撃攻撃範囲.
	/// </summary>
	private AcPairFloatString m_totalDashAttackPush;
	/// <summary>
	/// 合計スキルパワー.
	/// </summary>
	private AcPairFloatString m_totalSkillPower;
	/// <summary>
	/// 合計クールタイム.
	/// </summary>
	private AcPairFloatString m_totalCoolTimeRatio;	// スキルゲージチャージですな
	/// <summary>
	/// 合計ヒーロースキルゲージ比.
	/// </summary>
	private AcPairFloatString m_totalHeroSkillGaugeRatio;
	/// <summary>
	/// 合計占領スピード比.
	/// </summary>
	private AcPairFloatString m_totalCaptureSpeedRatio;
	/// <summary>
	/// 合計防御火.
	/// </summary>
	private AcPairFloatString m_totalDefenseFireRatio;
	/// <summary>
	/// 合計防御水.
	/// </summary>
	private AcPairFloatString m_totalDefenseWaterRatio;
	/// <summary>
	/// 合計防御木.
	/// </summary>
	private AcPairFloatString m_totalDefenseWoodRatio;
	/// <summary>
	/// 合計スタン時間比.
	/// </summary>
	private AcPairFloatString m_totalStunTimeRatio;
	/// <summary>
	/// 合計サイレント時間比.
	/// </summary>
	private AcPairFloatString m_totalSilentTimeRatio;
	/// <summary>
	/// 合計毒時間比.
	/// </summary>
	private AcPairFloatString m_totalPoisonTimeRatio;
	/// <summary>
	/// ヒーロースキルパラメータ成長情報.
	/// </summary>
	private AcSkillParamGrowth m_heroSpecialParamGrowth;		// ヒーローのスキルに関するパラメータ
	/// <summary>
	/// パッシブパラメータ成長情報.
	/// </summary>
	private AcSkillParamGrowth m_heroPassiveParamGrowth;		// ヒーローのスキルに関するパラメータ
	/// <summary>
	/// アクションパラメータ成長情報.
	/// </summary>
	private AcSkillParamGrowth m_heroActionParamGrowth;		// ヒーローのスキルに関するパラメータ
	/// <summary>
	/// ヒーローのレベル. int.
	/// </summary>
	private AcPairIntString m_heroLevel;
	/// <summary>
	/// Initializes a new instance of the <see cref="AcBattleHeroReal"/> class.
	/// </summary>
	public AcBattleHeroReal()
	{
		// Leaves both links null, so every total keeps its zero start value and the level stays 1
		// until SetHeroReal supplies a hero.
		this._instantiateMember();
	}
	/// <summary>
	/// Initializes a new instance of the <see cref="AcBattleHeroReal"/> class.
	/// </summary>
	/// <param name="aHeroReal">ヒーローリアル.</param>
	/// <param name="aCardDeck">カードデッキ</param>
	public AcBattleHeroReal( AcHeroReal aHeroReal, AcCardDeck aCardDeck )
	{
		// Members are created before anything else because _setupStatus writes into the pair
		// objects; with a null hero it returns false and the zeros remain.
		this._instantiateMember();
		this.m_heroRealLink = aHeroReal;
		this.m_cardDeckLink = aCardDeck;
		this._setupStatus();
	}

	//-----------------------------------------------------------------------------
	// アクセサー
	/// <summary>
	/// ヒーローリアルを取得する
	/// </summary>
	/// <value>ヒーローリアル</value>
	public AcHeroReal HeroRealLink { get { return this.m_heroRealLink; } }
	/// <summary>
	/// ヒーローレコードを取得する
	/// </summary>
	/// <value>ヒーローレコード</value>
	public AcMasterDataHeroRecord HeroRecordLink { get { return this.m_heroRealLink.HeroRecordLink; } }
	/// <summary>
	/// カードデッキを取得する
	/// </summary>
	/// <value>カードデッキ</value>
	public AcCardDeck CardDeckLink { get { return this.m_cardDeckLink; } }
	/// <summary>
	/// ヒーロースキルパラメータ成長情報を取得する
	/// </summary>
	/// <value>ヒーロースキルパラメータ成長情報</value>
	public AcSkillParamGrowth HeroSpecialParamGrowth { get { return this.m_heroSpecialParamGrowth; } }
	/// <summary>
	/// ヒーローパッシブパラメータ成長情報を取得する
	/// </summary>
	/// <value>ヒーローパッシブパラメータ成長情報</value>
	public AcSkillParamGrowth HeroPassiveParamGrowth { get { return this.m_heroPassiveParamGrowth; } }
	/// <summary>
	/// ヒーローアクションパラメータ成長情報を取得する
	/// </summary>
	/// <value>ヒーローアクションパラメータ成長情報</value>
	public AcSkillParamGrowth HeroActionParamGrowth { get { return this.m_heroActionParamGrowth; } }

	/// <summary>
	/// 装備しているカードリアルを取得する
	/// </summary>
	/// <value>カードリアル</value>
	public AcCardReal EquipCardRealLink { get { return this.m_equipCardRealLink; } }
	/// <summary>
	/// 装備しているスロット番号を取得する.
	/// </summary>
	/// <value>スロットNo</value>
	public int	EquipCardSlotNo		{	get{ return this.m_equipCardSlotNo;	} }
	/// <summary>
	/// 合計防御力を取得する.
	/// </summary>
	/// <value>合計防御力</value>
	public float TotalDefense { get { return this.m_totalDefense.TrueValue(); } }
	/// <summary>
	/// 合計攻撃力を取得する.
	/// </summary>
	/// <value>合計攻撃力</value>
	public float TotalAttack { get { return this.m_totalAttack.TrueValue(); } }
	/// <summary>
	/// 合計攻撃速度比を取得する
	/// </summary>
	/// <value>合計攻撃速度比</value>
	public float TotalAttackSpeedRatio { get { return this.m_totalAttackSpeedRatio.TrueValue(); } }
	/// <summary>
	/// 合計移動速度比を取得する
	/// </summary>
	/// <value>合計移動速度比</value>
	public float TotalSpeedRatio { get { return this.m_totalSpeedRatio.TrueValue(); } }
	/// <summary>
	/// 合計属性比を取得する
	/// </summary>
	/// <value>合計属性比</value>
	public float TotalAttributeRatio { get { return this.m_totalAttributeRatio.TrueValue(); } }
	/// <summary>
	/// 合計ライフを取得する
	/// </summary>
	/// <value>合計ライフ</value>
	public int TotalLife { get { return this.m_totalLife.TrueValue(); } }
	/// <summary>
	/// 合計応戦範囲を取得する
	/// </summary>
	/// <value>合計応戦範囲</value>
	public float TotalAttackRangeRatio { get { return this.m_totalAttackRangeRatio.TrueValue(); } }
	/// <summary>
	/// 合計突撃攻撃範囲を取得する
	/// </summary>
	/// <value>合計突撃攻撃範囲</value>
	public float TotalDashAttackPush { get { return this.m_totalDashAttackPush.TrueValue(); } }
	/// <summary>
	/// スキルパワー合計を取得する
	/// </summary>
	/// <value>スキルパワー合計</value>
	public float TotalSkillPower { get { return this.m_totalSkillPower.TrueValue(); } }
	/// <summary>
	/// 合計クールタイム比を取得する
	/// </summary>
	/// <value>合計クールタイム比</value>
	public float TotalCoolTimeRatio { get{ return this.m_totalCoolTimeRatio.TrueValue(); } }
	/// <summary>
	/// 合計HPスキルゲージ比を取得する
	/// </summary>
	/// <value>合計HPスキルゲージ比</value>
	public float TotalHeroSkillGaugeRatio { get { return this.m_totalHeroSkillGaugeRatio.TrueValue(); } }
	/// <summary>
	/// 合計占領スピード比を取得する
	/// </summary>
	/// <value>合計占領スピード比</value>
	public float TotalCaptureSpeedRatio { get{ return this.m_totalCaptureSpeedRatio.TrueValue(); } }
	/// <summary>
	/// 合計火防御比を取得する
	/// </summary>
	/// <value>合計火防御比</value>
	public float TotalDefenseFireRatio { get {	return this.m_totalDefenseFireRatio.TrueValue();	} }
	/// <summary>
	/// 合計水防御比を取得する
	/// </summary>
	/// <value>合計水防御比</value>
	public float TotalDefenseWaterRatio { get {return this.m_totalDefenseWaterRatio.TrueValue();	} }
	/// <summary>
	/// 合計木防御比を取得する
	/// </summary>
	/// <value>合計木防御比</value>
	public float TotalDefenseWoodRatio { get {	return this.m_totalDefenseWoodRatio.TrueValue();	} }
	/// <summary>
	/// 合計スタン時間比を取得する
	/// </summary>
	/// <value>合計スタン時間比</value>
	public float TotalStunTimeRatio { get {	return this.m_totalStunTimeRatio.TrueValue();	} }
	/// <summary>
	/// 合計サイレント時間比を取得する
	/// </summary>
	/// <value>合計サイレント時間比</value>
	public float TotalSilentTimeRatio { get {	return this.m_totalSilentTimeRatio.TrueValue();	} }
	/// <summary>
	/// 合計毒時間比を取得する
	/// </summary>
	/// <value>合計毒時間比</value>
	public float TotalPoisonTimeRatio { get {	return this.m_totalPoisonTimeRatio.TrueValue();	} }
	/// <summary>
	/// ヒーローレベルを取得する
	/// </summary>
	/// <value>ヒーローレベル</value>
	public int	HeroLevel	{	get{ return this.m_heroLevel.TrueValue();	} }

	//-----------------------------------------------------------------------------
	// メインメソッド
	/// <summary>
	/// ヒーローリアルをセットする
	/// </summary>
	/// <param name="aHeroReal">ヒーローリアル</param>
	/// <param name="aCardDeck">カードデッキ</param>
	public void SetHeroReal( AcHeroReal aHeroReal, AcCardDeck aCardDeck )
	{
		// Both links are replaced together and the stats are rebuilt at once; the equipped card,
		// slot and level are kept as they were.
		this.m_heroRealLink = aHeroReal;
		this.m_cardDeckLink = aCardDeck;
		this._setupStatus();
	}

	/// <summary>
	/// カードデッキをセットする。
	/// ヒーローリアルは何もしない。
	/// </summary>
	/// <param name="aCardDeck">カードデッキ</param>
	public void SetCardDeck( AcCardDeck aCardDeck )
	{
		// The deck must be non-null whenever a hero is linked, because _calcHeroGrownStatus calls
		// into it without a check.
		this.m_cardDeckLink = aCardDeck;
		this._setupStatus();
	}

	/// <summary>
	/// ヒーローリアルの有効性を取得する
	/// </summary>
	/// <returns>ヒーローリアルの有効性</returns>
	public bool IsValid()
	{
		// A missing link counts as invalid; otherwise validity is decided by the hero object
		// itself.
		if ( this.m_heroRealLink == null )	return false;
		return this.m_heroRealLink.IsValid();
	}

	/// <summary>
	/// カードを装備する
	/// </summary>
	/// <param name="aCardReal">カードリアル</param>
	/// <param name="aSlotNo">スロットNo</param>
	public bool	EquipCard( AcCardReal aCardReal, int aSlotNo )
	{
		// 有効でなければ何もしない
		if ( !this.IsValid() )	return false;
		// カードが装備されていないなら何もしない
		if ( aCardReal == null )	return false;
		// Only a card whose battle system reports it as equipped is accepted; a rejected call
		// leaves the previous card and slot untouched.
		if ( !aCardReal.BattleCardSystem.IsEquip() )	return false;
		// カードをセットし、情報を再計算する
		this.m_equipCardRealLink = aCardReal;
		// The slot number is stored as given, with no range check. IsValid has already ensured a
		// hero link, so _setupStatus returns true here.
		this.m_equipCardSlotNo = aSlotNo;
		return this._setupStatus();
	}
	/// <summary>
	/// 現在の属性を取得する
	/// </summary>
	/// <returns>現在の属性</returns>
	public EAttributeType	GetCurrentAttributeType()
	{
		// 有効でないなら何もしない
		if ( !this.IsValid() )	return EAttributeType.None;
		// カードが装備されていないなら、最初に戻る
		if ( this.m_equipCardRealLink == null )	return EAttributeType.None;
		// カードから属性を取得して返す
		return (EAttributeType)this.m_equipCardRealLink.MdCardRecordLink.attr_type;
	}

	/// <summary>
	/// ステータスを再計算する
	/// </summary>
	/// <returns>再計算の結果</returns>
	public bool RecalcStatus()
	{
		// 有効でないなら何もしない
		if ( !this.IsValid() )	return false;
		// 計算する
		this._setupStatus();
		// 正常に終了した
		return true;
	}

	/// <summary>
	/// 再マッチを行う。
	/// </summary>
	/// <returns><c>true</c> 結果が正常</returns>
	public bool Rematch()
	{
		// 未装備状態にする
		this.m_equipCardRealLink = null;
		// Slot 0 is the cleared value. RecalcStatus then runs only when the hero is valid, yet
		// true is returned either way.
		this.m_equipCardSlotNo = 0;
		// 現状のヒーロー、カードデッキで再計算する
		this.RecalcStatus();
		// 正常に終了した
		return true;
	}

	/// <summary>
	/// ヒーローのレベルを上げる
	/// </summary>
	/// <returns>結果が正常である</returns>
	/// <param name="aLevel">レベル</param>
	public bool AddHeroLevel( int aLevel )
	{
		// The cap is read from the param1 field of the master record keyed BT_LV_MAX and cast to
		// an integer.
		AcMasterDataRecord tMdRecord = AcMasterDataAll.GetById( "BT_LV_MAX" );
		int tBtLvMax = (int)tMdRecord.param1;
		// The call is refused only when the current level is already above the cap; the amount
		// being added is not compared with it. With a cap of 10 and level 10, adding 3 passes and
		// gives 13.
		if ( tBtLvMax < this.m_heroLevel.TrueValue() )
		{
			return false;
		}
		// RecalcStatus follows so that the level coefficients and skill growth pick up the new
		// level.
		this.m_heroLevel.Add( aLevel );
		// 再計算
		this.RecalcStatus();
		// 結果が正常である
		return true;
	}
	
	/// <summary>
	/// ヒーローのレベルをリセットする
	/// </summary>
	public void ResetLevel()
	{
		// Level 1 matches the start value set in _instantiateMember.
		this.m_heroLevel.Set( 1 );
		// 再計算
		this.RecalcStatus();
	}

	//-----------------------------------------------------------------------------
	// オーバーライド
	protected override void _onDisposeManaged ()
	{
		// Disposes the special-skill growth object and drops the references to card, deck and hero
		// before the base cleanup runs.
		this.m_heroSpecialParamGrowth.Dispose();
		this.m_equipCardRealLink = null;
		this.m_cardDeckLink = null;
		this.m_heroRealLink = null;
		base._onDisposeManaged ();
	}

	//-----------------------------------------------------------------------------
	// privateメソッド
	/// <summary>
	/// メンバ変数を初期化する
	/// </summary>
	private void _instantiateMember()
	{
		// Every stat starts at zero and the level starts at 1; the growth objects are created
		// empty and are filled by _setupParamGrowth.
		this.m_heroRealLink = null;
		this.m_cardDeckLink = null;
		this.m_equipCardRealLink = null;
		this.m_totalDefense = new AcPairFloatString( 0.0f );
		this.m_totalAttack = new AcPairFloatString( 0.0f );
		this.m_totalAttackSpeedRatio = new AcPairFloatString( 0.0f );
		this.m_totalSpeedRatio = new AcPairFloatString( 0.0f );
		this.m_totalAttributeRatio = new AcPairFloatString( 0.0f );
		this.m_totalLife = new AcPairIntString( 0 );
		this.m_totalAttackRangeRatio = new AcPairFloatString( 0.0f );
		this.m_totalDashAttackPush = new AcPairFloatString( 0.0f );
		this.m_totalSkillPower = new AcPairFloatString( 0.0f );
		this.m_totalCoolTimeRatio = new AcPairFloatString( 0.0f );
		this.m_totalHeroSkillGaugeRatio = new AcPairFloatString( 0.0f );
		this.m_totalCaptureSpeedRatio = new AcPairFloatString( 0.0f );
		this.m_totalDefenseFireRatio = new AcPairFloatString( 0.0f );
		this.m_totalDefenseWaterRatio = new AcPairFloatString( 0.0f );
		this.m_totalDefenseWoodRatio = new AcPairFloatString( 0.0f );
		this.m_totalStunTimeRatio = new AcPairFloatString( 0.0f );
		this.m_totalSilentTimeRatio = new AcPairFloatString( 0.0f );
		this.m_totalPoisonTimeRatio = new AcPairFloatString( 0.0f );
		this.m_heroSpecialParamGrowth = new AcSkillParamGrowth();
		this.m_heroPassiveParamGrowth = new AcSkillParamGrowth();
		this.m_heroActionParamGrowth = new AcSkillParamGrowth();
		this.m_heroLevel = new AcPairIntString( 1 );
	}
	/// <summary>
	/// ステータスをまとめて計算する
	/// </summary>
	/// <returns>設定の結果</returns>
	private bool _setupStatus()
	{
		// ヒーローがいないなら何もしない
		if ( this.m_heroRealLink == null )	return false;

		// ヒーロの成長に関するステータスを計算する
		this._calcHeroGrownStatus();
		// メダルに関するステータスを計算する
		this._calcMedalStatus();
		// カスタムルール関係を適用する
		this._calcCustomRule();
		// パラメータ用成長情報をセットする
		this._setupParamGrowth();
		// 結果が正常
		return true;
	}
	/// <summary>
	/// Rebuilds the special, passive and action skill growth from the hero's three skill records at
	/// the current battle level. All three calls use the hero record's GrowthTypeAttack and differ
	/// only in the record and the Type tag. This runs last in _setupStatus.
	/// </summary>
	public void _setupParamGrowth()
	{
		// パラメータ用成長情報をセットする
		this.m_heroSpecialParamGrowth.SetParamAndCalcGrowth(
			this.m_heroRealLink.HeroSpecialRecordLink,
			this.m_heroLevel.TrueValue(),
			this.m_heroRealLink.HeroRecordLink.GrowthTypeAttack,
			AcSkillParamGrowth.Type.HeroSkill,
			0 );
		this.m_heroPassiveParamGrowth.SetParamAndCalcGrowth(
			this.m_heroRealLink.HeroPassiveRecordLink,
			this.m_heroLevel.TrueValue(),
			this.m_heroRealLink.HeroRecordLink.GrowthTypeAttack,
			AcSkillParamGrowth.Type.HeroPassive,
			0 );
		this.m_heroActionParamGrowth.SetParamAndCalcGrowth(
			this.m_heroRealLink.HeroActionRecordLink,
			this.m_heroLevel.TrueValue(),
			this.m_heroRealLink.HeroRecordLink.GrowthTypeAttack,
			AcSkillParamGrowth.Type.HeroAction,
			0 );
	}
	/// <summary>
	/// ヒーロの成長に関するステータスを計算する
	/// </summary>
	private void _calcHeroGrownStatus()
	{
		// 伸ばす要素
		float	tSumLife = 0.0f;
		// Only life, defense and attack come from the cards. They are summed over deck slots 0 to
		// 3, skipping empty slots and cards without a battle system, and are then scaled by the
		// level coefficients.
		float	tSumDefense = 0.0f;
		float	tSumAttack = 0.0f;
		// カードデッキを走査する
		for ( int i = 0; i < 4; i++ )
		{
			// カードリアルを取得する
			AcCardReal tCardReal = this.m_cardDeckLink.GetCardReal( i );
			// カードリアルがないなら何もしない
			if ( tCardReal == null )	continue;
			// バトルシステム用のリアルがないなら計算しない
			if ( !tCardReal.UseBattleSystem() )	continue;
			// カードパラメータ成長情報を積算する
			tSumLife		+= tCardReal.CardParamGrowth.Life;
			tSumDefense		+= tCardReal.CardParamGrowth.Deffence;
			tSumAttack		+= tCardReal.CardParamGrowth.Attack;
		}
		// ヒーローレコードを取得する
		AcMasterDataHeroRecord tHeroRecord = this.m_heroRealLink.HeroRecordLink;
		// The coefficients are looked up from the hero record at the battle level held in this
		// object.
		int	tHeroLevel = this.m_heroLevel.TrueValue();
		AcMasterDataUtility.HeroParam tHeroParam = AcMasterDataUtility.GetHeroParam( tHeroRecord, tHeroLevel );
		// 各パラメータに係数を掛ける
		tSumLife		*= tHeroParam.Life;
		tSumDefense		*= tHeroParam.Defence;
		tSumAttack		*= tHeroParam.Attack;
		// ステータスをセットする
		this.m_totalLife.Set( (int)tSumLife );
		this.m_totalDefense.Set( tSumDefense );
		this.m_totalAttack.Set( tSumAttack );
		// Move speed and skill power come from the level coefficients, while attack speed, attack
		// range, dash push and attribute ratio take the hero record's fixed values.
		this.m_totalSpeedRatio.Set( tHeroParam.MoveSpeed );
		this.m_totalSkillPower.Set( tHeroParam.SkillPow );
		this.m_totalAttackSpeedRatio.Set( (float)tHeroRecord.AttackSpeedRatioMin );
		this.m_totalAttackRangeRatio.Set( (float)tHeroRecord.AttackRangeMin );
		this.m_totalDashAttackPush.Set( (float)tHeroRecord.DashAttackPushMin );
		this.m_totalAttributeRatio.Set( tHeroRecord.at_attr_ratio );
		// その他は固定値で持っておこう
		this.m_totalCoolTimeRatio.Set( 1.0f );
		// These ratios are reset to 1 on every recalculation, so the medal and rule multipliers
		// start from a neutral base instead of compounding across calls.
		this.m_totalHeroSkillGaugeRatio.Set( 1.0f );
		this.m_totalCaptureSpeedRatio.Set( 1.0f );
		this.m_totalDefenseFireRatio.Set( 1.0f );
		this.m_totalDefenseWaterRatio.Set( 1.0f );
		this.m_totalDefenseWoodRatio.Set( 1.0f );
		this.m_totalStunTimeRatio.Set( 1.0f );
		this.m_totalSilentTimeRatio.Set( 1.0f );
		this.m_totalPoisonTimeRatio.Set( 1.0f );
	}
	/// <summary>
	/// メダルのステータスを計算する
	/// </summary>
	private void _calcMedalStatus()
	{
		// Medal bonuses are skipped entirely when the active rule disables them; with no rule
		// (null) they apply.
		AcGameStatus.CustomRule tCustomRule = this._getCustomRule();
		if ( tCustomRule != null && tCustomRule.isInvalidMedalEffect ) {
			return;
		}
		// 実際の倍率を計算したものをいただく
		AcHeroMedalParam tHeroMedalParam = new AcHeroMedalParam();
		// Medal ratios are computed from the hero's costume number and medal list, and are then
		// applied per hero ID key.
		tHeroMedalParam.CalcHeroMedalParam( this.m_heroRealLink.HeroInfo.costumeNo, this.m_heroRealLink.HeroInfo.medalList );
		// 終わったら反映していくぅ
		foreach( MASTER_HERO_ID tMasterHeroID in tHeroMedalParam.map.Keys )
		{
			// Each ratio multiplies the value just set by _calcHeroGrownStatus; for example,
			// attack 200 with a ratio of 1.1 becomes 220. IDs without a case are ignored.
			float tRatio = tHeroMedalParam.Get( tMasterHeroID );
			switch ( tMasterHeroID )
			{
			case MASTER_HERO_ID.HERO_ATTACKER:	// アタッカーの攻撃力の倍率を上げる
				this.m_totalAttack.Mul( tRatio );
				break;
			case MASTER_HERO_ID.HERO_DEFENDER:	// ディフェンダーの防御力の倍率を上げる
				this.m_totalDefense.Mul( tRatio );
				break;
			case MASTER_HERO_ID.HERO_GUNNER:	// ガンナーの体力の倍率を上げる
				this.m_totalLife.Mul( tRatio );
				break;
			case MASTER_HERO_ID.HERO_SPRINTER:	// スプリンターの移動速度の倍率を上げる
				this.m_totalSpeedRatio.Mul( tRatio );
				break;
			// Beyond the four base heroes, each listed ID scales one secondary ratio. That ratio
			// is cool time, hero skill gauge, capture speed, one of the three elemental defenses,
			// or one of the three status durations.
			case MASTER_HERO_ID.TK_JT00:		// 世界掌握で強化
				this.m_totalCoolTimeRatio.Mul( tRatio );
				break;
			case MASTER_HERO_ID.GN_MG00:	// メギドの焔で強化
				this.m_totalHeroSkillGaugeRatio.Mul( tRatio );
				break;
			case MASTER_HERO_ID.AT_CG00:	// 時空制圧で強化
				this.m_totalCaptureSpeedRatio.Mul( tRatio );
				break;
			case MASTER_HERO_ID.AT_CM00:	// 灼熱転生
				this.m_totalDefenseFireRatio.Mul( tRatio );
				break;
			case MASTER_HERO_ID.TK_JN00:	// 氷河期覚醒
				this.m_totalDefenseWaterRatio.Mul( tRatio );
				break;
			case MASTER_HERO_ID.AT_NT00:	// 森羅万象
				this.m_totalDefenseWoodRatio.Mul( tRatio );
				break;
			case MASTER_HERO_ID.HM00:	// ヤジリボアの一噛み
				this.m_totalStunTimeRatio.Mul( tRatio );
				break;
			case MASTER_HERO_ID.RB00:	// ベジリスクの悪臭
				this.m_totalSilentTimeRatio.Mul( tRatio );
				break;
			case MASTER_HERO_ID.FG00:	// タランチュラの毒液
				this.m_totalPoisonTimeRatio.Mul( tRatio );
				break;
			default:break;
			}
		}
	}

	/// <summary>
	/// Applies the active rule's multipliers after the medals, so the two stack: attack 200 × medal
	/// 1.1 × rule 1.5 gives 330. Any factor at or below Mathf.Epsilon, including 0, is treated as
	/// unset and leaves the stat unchanged.
	/// </summary>
	private void _calcCustomRule()
	{
		AcGameStatus.CustomRule tCustomRule = this._getCustomRule();
		if ( tCustomRule != null )
		{
			if ( tCustomRule.attributeDamage > Mathf.Epsilon )
			{
				this.m_totalAttributeRatio.Mul( tCustomRule.attributeDamage );
			}
			if ( tCustomRule.heroSkillPower > Mathf.Epsilon )
			{
				// Skill power is divided rather than multiplied: a heroSkillPower of 2 halves the
				// value, and 0.5 doubles it.
				this.m_totalSkillPower.Mul( 1.0f / tCustomRule.heroSkillPower );
			}
			if ( tCustomRule.heroAttack > Mathf.Epsilon )
			{
				this.m_totalAttack.Mul( tCustomRule.heroAttack );
			}
			if ( tCustomRule.heroDefence > Mathf.Epsilon )
			{
				this.m_totalDefense.Mul( tCustomRule.heroDefence );
			}
			if ( tCustomRule.heroLife > Mathf.Epsilon )
			{
				this.m_totalLife.Mul( tCustomRule.heroLife );
			}
		}
	}

	/// <summary>
	/// Picks the rule by battle kind in a fixed priority: custom first, then event, then compe.
	/// Returns null when none of these applies or when the AcGameStatus singleton is not valid.
	/// </summary>
	private AcGameStatus.CustomRule _getCustomRule()
	{
		if ( Singleton<AcGameStatus>.IsValid )
		{
			if ( AcBattleController.IsCustomBattle ) {
				return Singleton<AcGameStatus>.Instance.customRule;
			} else {
				if ( AcBattleController.IsEventBattle ) {
					return Singleton<AcGameStatus>.Instance.eventRule;
				} else {
					if ( AcBattleController.IsCompeBattle ) {
						return Singleton<AcGameStatus>.Instance.compeRule;
					}
				}
			}				
		}
		return null;
	}
}
