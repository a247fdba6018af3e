/*
 * Fills the battle header with the stage name, the BGM's title and info, and the hero linked to
 * the BGM. Outside online multiplayer that is not a custom battle, it also counts how many players
 * are still preparing. A start-up coroutine waits until the battle controller reports that the
 * stage and the system are ready. Update then refreshes the waiting count, and OnDisable releases
 * the hero photo.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.UI;

public class AcBattleGuiStageAndSong : Singleton<AcBattleGuiStageAndSong>
{
	[SerializeField]
	private GameObject m_songRoot;
	[SerializeField]
    private Text m_txtStageName;
	[SerializeField]
	private Text m_txtSongTitle;
	[SerializeField]
	private Text m_txtSongHeroName;
	[SerializeField]
	private Text m_txtNoTheme;
    [SerializeField]
	private Text m_txtSongCreatorName;
	[SerializeField]
	private Image m_imgJacket;
	[SerializeField]
	private Image m_imgHero;
	[SerializeField]
	private Text m_txtPrepareWait;
	[SerializeField]
	private GameObject m_goPrepareWait;

	/// <summary>
	/// The path is kept so OnDisable can release the same photo through the resource holder.
	/// </summary>
	private string m_HeroPhotoPath;

	/// <summary>
	/// -1 means the countdown is not armed; Update ignores any value of 0 or less.
	/// </summary>
	private int m_prepareWaitNum = -1;

	public static void SetIsShow( bool aIsShow )
	{
		if ( !IsValid )
		{
			return;
		}
		Instance._setIsShow( aIsShow );
	}

	/// <summary>
	/// Unloads only when a sprite was assigned, so a photo that never arrived is not released.
	/// </summary>
	private void OnDisable()
	{
		if( m_imgHero.sprite != null)
		{
			m_imgHero.sprite = null;
			AcBattleGuiResourceHolder.UnloadHeroPhoto(m_HeroPhotoPath);
			Resources.UnloadUnusedAssets();
		}
	}

	private void Start()
	{
		StartCoroutine( _crtnSetup() );
	}

	/// <summary>
	/// Polls once per frame until the stage and then the system are ready. A missing stage record
	/// ends setup before the song section.
	/// </summary>
	private IEnumerator _crtnSetup()
	{
		while ( AcBattleController.IsReadyStage() == false )
		{
			yield return 0;
		}
		while ( AcBattleController.IsReadySystem() == false )
		{
			yield return 0;
		}
		AcMasterDataArenaStageInfoRecord record = AcBattleController.GetStageInfoRecord();
		if ( record == null )
		{
			yield break;
		}
		m_txtStageName.text = record.name();

		yield return 0;

		if (Singleton<AcGameStatus>.Instance.battleMode != AcGameStatus.EBattleMode.Trial) {

			AcMasterDataSoundBgmRecord record1 = AcBattleController.GetBgmRecord();
			if ( record1 == null )
			{
				// Polls every frame, looking the BGM up by the owner hero's id until a record
				// exists.
				while ( record1 == null )
				{
					yield return 0;
					record1 = AcMasterDataSoundBgm.GetById( AcBattlePlayerManager.GetOwnerHeroId() );
				}
			}
		
			m_txtSongTitle.text = record1.title;
			m_txtSongCreatorName.text = record1.info;
			AcMasterDataHeroRecord record2 = AcMasterDataHero.GetByBgmId( record1.id );
			if( record2 != null)
			{
				m_HeroPhotoPath = record2.file;
				// The sprite is assigned when the resource holder invokes the callback.
				AcBattleGuiResourceHolder.GetHeroPhoto( m_HeroPhotoPath, (aSp) =>
				{
					m_imgHero.sprite = aSp;
				});
				
				// The BGM with id 150 hides the hero name and the no-theme label even though a
				// hero record exists.
				if (record1.id == 150) {
					m_txtSongHeroName.text = string.Empty;
					m_txtNoTheme.gameObject.SetActive(false);
				} else {
					m_txtSongHeroName.text = record2.Name;
					m_txtNoTheme.gameObject.SetActive(true);
				}
			}
			else
			{
				m_HeroPhotoPath = null;
				m_imgHero.sprite = null;
				m_txtSongHeroName.text = string.Empty;
				m_txtNoTheme.gameObject.SetActive(false);
			}
			
			// プレイヤー数
			if ( AcBattleController.IsMulti() && AcNetworkController.IsOnline() && !AcNetworkController.IsCustomBattle() )
			{
				m_goPrepareWait.SetActive( true );
				// Arming with 6 lets Update start replacing the label with the live count.
				m_prepareWaitNum = 6;
			}
		}
		else {
			m_songRoot.SetActive(false);
		}
			
	}
	
	private void Update()
	{
		if ( m_goPrepareWait.activeSelf == false )
		{
			return;
		}
		if ( m_prepareWaitNum <= 0 )
		{
			return;
		}
		if ( AcMasterDataText.IsTextReady(TEXT_GROUP_INDEX.BATTLE) == false )
		{
			return;
		}

		// Negative counts are clamped to 0. The label is rewritten only when the value changes,
		// and once it reaches 0 Update stops watching.
		int iNewVal = Mathf.Max( 0, AcBattleController.PrepareWaitPlayerNum );
		if ( m_prepareWaitNum != iNewVal )
		{
			m_txtPrepareWait.text = iNewVal.ToString();
			m_prepareWaitNum = iNewVal;
		}
	}

	void _setIsShow( bool aIsShow )
	{
        LcUtility.SetIsGameObjectActive( this.gameObject, aIsShow );
	}
}
