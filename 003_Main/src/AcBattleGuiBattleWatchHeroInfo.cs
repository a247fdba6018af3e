/*
 * Shows one player's hero icon as a selectable toggle in the battle-watch view and reports
 * selection to AcBattleGuiBattleWatch. Start fetches the Toggle and Image on the same object and
 * subscribes OnValueChanged. SetPlayer then fills or clears the slot, and turning the toggle on
 * while a player is set calls NotifySelected. While m_player is null the toggle is disabled, and
 * SetSelected can only turn it off.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;

/// <summary>
/// バトル観戦用 ヒーロー情報
/// </summary>
[RequireComponent(typeof(Toggle))]
public class AcBattleGuiBattleWatchHeroInfo : MonoBehaviour
{
	/// <summary> 選択時のカラー </summary>
	[SerializeField]
	private Image m_selectedImage;

	/// <summary> 選択時の矢印画像 </summary>
	[SerializeField]
	private Image m_selectedArrow;

	private AcBattlePlayer m_player;
	private Toggle m_tglSelect;
	private Image m_imgHeroIcon;

	/// <summary>
	/// If this runs before Start, the toggle and icon fields are still null, so only m_player and
	/// the selected image change.
	/// </summary>
	public void SetPlayer(AcBattlePlayer aPlayer)
	{
		// クリア
		if (aPlayer == null)
		{
			m_player = null;

			if (m_tglSelect != null)
			{
				m_tglSelect.enabled = false;
			}

			if (m_selectedImage != null)
			{
				m_selectedImage.enabled = false;
			}

			if (m_imgHeroIcon != null)
			{
				AcBattleGuiResourceHolder.GetHeroDeckIcon("nodata", (Sprite iconSprite) =>
				{
					m_imgHeroIcon.sprite = iconSprite;
				});
			}

			return;
		}

		m_player = aPlayer;

		if (m_tglSelect != null)
		{
			m_tglSelect.enabled = true;
		}

		if (m_selectedImage != null)
		{
			m_selectedImage.enabled = true;
		}

		if (m_imgHeroIcon != null)
		{
			// The sprite key is the hero's short name, an underscore and the costume number as
			// formatted by the string buffer helper; the icon is assigned when the loader calls
			// back.
			AcBattleGuiResourceHolder.GetHeroDeckIcon(
				(string)(StringBufferTemporary.Sbt.i + m_player.BattleHeroReal.HeroRecordLink.NameShortcut + "_" + StringBufferTemporary.Sbt.ToStringBuilder(m_player.PlayerInfoLink.heroInfo.costumeNo, 2)),
				(Sprite iconSprite) =>
				{
					m_imgHeroIcon.sprite = iconSprite;
				}
			);
		}
	}

	public void SetSelected(bool value)
	{
		if (m_player == null)
		{
			value = false;
		}

		if (m_tglSelect != null)
		{
			m_tglSelect.isOn = value;
		}
	}

	public bool IsSelected()
	{
		if (m_tglSelect == null)
		{
			return false;
		}
		return m_tglSelect.isOn;
	}

	public AcBattlePlayer GetPlayer()
	{
		return m_player;
	}

	public void NotifySelected()
	{
		AcBattleGuiBattleWatch.NotifySelected(m_player);
	}

	private void Start()
	{
		m_tglSelect = this.GetComponent<Toggle>();
		if (m_tglSelect != null)
		{
			m_tglSelect.OnValueChangedAsObservable().Subscribe(b =>
			{
				OnValueChanged(b);
			});
			m_tglSelect.isOn = false;
			m_tglSelect.enabled = false;
		}

		m_imgHeroIcon = this.GetComponent<Image>();
	}

	private void OnValueChanged(bool value)
	{
		// Changes while no player is set leave the arrow as it is and send no notification.
		if (m_player == null)
		{
			return;
		}

		if (m_selectedArrow != null)
		{
			m_selectedArrow.enabled = value;
		}

		if (value)
		{
			NotifySelected();
		}
	}

	private void Update()
	{

	}
}
