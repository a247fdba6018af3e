/// <summary>
/// Wraps one hero's id and info together with four master-data links: the hero record and its
/// special, passive and action skill records. The constructor keeps the links it receives as the
/// original set and copies them into the current links. OverwriteMasterData replaces the current
/// links, and ResetMasterData restores the originals. The public link properties return the current
/// set.
/// </summary>
public class AcHeroReal : LcDisposable {
	private AcPairIntString m_id;
	public int Id { get { return m_id.TrueValue(); } }

	public structure.HeroInfo HeroInfo { get; private set; }

	private AcMasterDataHeroRecord m_heroRecordLink;
	public AcMasterDataHeroRecord HeroRecordLink { get { return m_heroRecordLink; } }

	private AcMasterDataCardSkillRecord m_heroSpecialRecordLink;
	public AcMasterDataCardSkillRecord HeroSpecialRecordLink { get { return m_heroSpecialRecordLink; } }
	private AcMasterDataCardSkillRecord m_heroPassiveRecordLink;
	public AcMasterDataCardSkillRecord HeroPassiveRecordLink { get { return m_heroPassiveRecordLink; } }
	private AcMasterDataCardSkillRecord m_heroActionRecordLink;
	public AcMasterDataCardSkillRecord HeroActionRecordLink { get { return m_heroActionRecordLink; } }

	public AcHeroReal(
		int aId, structure.HeroInfo heroInfo,
		AcMasterDataHeroRecord aHeroRecordLink, AcMasterDataCardSkillRecord aHeroSpecialRecordLink,
		AcMasterDataCardSkillRecord aHeroPassiveRecordLink, AcMasterDataCardSkillRecord aHeroActionRecordLink) {
		m_id = new AcPairIntString(0);
		m_id.Set(aId);
		HeroInfo = heroInfo;
		// The originals must be assigned before ResetMasterData runs, because it copies from them.
		m_heroRecordLinkOriginal = aHeroRecordLink;
		m_heroSpecialRecordLinkOriginal = aHeroSpecialRecordLink;
		m_heroPassiveRecordLinkOriginal = aHeroPassiveRecordLink;
		m_heroActionRecordLinkOriginal = aHeroActionRecordLink;
		ResetMasterData();
	}

	/// <summary>
	/// 初期状態に戻す
	/// </summary>
	public void ResetMasterData() {
		this.OverwriteMasterData(m_heroRecordLinkOriginal, m_heroSpecialRecordLinkOriginal, m_heroPassiveRecordLinkOriginal, m_heroActionRecordLinkOriginal);
	}

	/// <summary>
	/// masterdataのリンク上書き
	/// </summary>
	public void OverwriteMasterData(
		AcMasterDataHeroRecord aHeroRecordLink, AcMasterDataCardSkillRecord aHeroSpecialRecordLink,
		AcMasterDataCardSkillRecord aHeroPassiveRecordLink, AcMasterDataCardSkillRecord aHeroActionRecordLink) {
		// Any of the links may be null; nothing is checked, and the originals stay untouched.
		this.m_heroRecordLink = aHeroRecordLink;
		this.m_heroSpecialRecordLink = aHeroSpecialRecordLink;
		this.m_heroPassiveRecordLink = aHeroPassiveRecordLink;
		this.m_heroActionRecordLink = aHeroActionRecordLink;
	}

	public bool IsValid() {
		// Validity depends only on the id as judged by AcGameDefine.IsInvalidId; the links are not
		// checked.
		return !AcGameDefine.IsInvalidId(this.m_id.TrueValue());
	}


	/// <summary>
	/// 初期状態のリンク
	/// </summary>
	private AcMasterDataHeroRecord m_heroRecordLinkOriginal;

	private AcMasterDataCardSkillRecord m_heroSpecialRecordLinkOriginal;
	private AcMasterDataCardSkillRecord m_heroPassiveRecordLinkOriginal;
	private AcMasterDataCardSkillRecord m_heroActionRecordLinkOriginal;
}
