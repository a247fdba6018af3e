/*
 * Cassette picker: Select advances the target index and the root slides toward it, one cell at a
 * time. Each crossed cell shifts the root back and refreshes the images, and when the slide
 * settles the index is wrapped and committed. Start then asks the body to load the chosen
 * cassette, once.
 */
using UnityEngine;
using System.Collections.Generic;

public class AcMiniGameCassetteSelect : AcMiniGameBase
{
	const int CASSETTE_ITEM_COUNT	= 1;


	[System.Serializable]
	public class CassetteInfo
	{
		public string	asset_name;		// アセット名
		public Sprite	image;			// 画像
	}

	
	[SerializeField]
	private RectTransform				m_CassetteSelectRoot = null;
	[SerializeField]
	private GameObject					m_prefabCassette = null;
	[SerializeField]
	private List<CassetteInfo>			m_cassetInfoList = null;

	private List<AcMiniGameCassetteItem>	m_cassetteList = new List<AcMiniGameCassetteItem>();

	private float						m_cassetteRootPosX	= 0f;
	private float						m_cassetteCellSize	= 0f;

	private int							m_selectedCassetteIndex		= 0;
	private int							m_nowCassetteIndex			= 0;
	private bool						m_isSelected			= false;

	public override void onFixedUpdate (float dt)
	{
		// Ignored once a cassette is chosen or when there is nothing to cycle through.
		if (IsTrigOnSelect() && !m_isSelected && m_cassetInfoList.Count > 1)
		{
			m_selectedCassetteIndex++;
		}		
		
		if (m_selectedCassetteIndex != m_nowCassetteIndex)
		{
			int	diffIndex	= m_selectedCassetteIndex - m_nowCassetteIndex;			
			Vector2 vNextPos 	= m_CassetteSelectRoot.anchoredPosition;
			// Example: root X 100 gives a cell of 200, so one step ahead targets -100.
			float posX	= m_cassetteRootPosX - m_cassetteCellSize * diffIndex;
			vNextPos.x = AcGameUtility.CalcInterpolation(vNextPos.x, posX, 8f, dt);


			// Within one unit the slide ends: the root snaps home and the wrapped index becomes
			// current.
			if (Mathf.Abs(vNextPos.x - posX) < 1f)
			{
				vNextPos.x		= m_cassetteRootPosX;
				m_selectedCassetteIndex	%= m_cassetInfoList.Count;
				m_nowCassetteIndex		= m_selectedCassetteIndex;
				SetCassetteImage(m_selectedCassetteIndex);
			}
			
			// After crossing a full cell the root jumps back one cell and the images advance, so
			// the row seems endless.
			if (vNextPos.x <= m_cassetteRootPosX - m_cassetteCellSize)
			{
				m_nowCassetteIndex = m_nowCassetteIndex + 1;
				vNextPos.x = vNextPos.x + m_cassetteCellSize;
				SetCassetteImage( m_nowCassetteIndex % m_cassetInfoList.Count );
			}
			if (vNextPos.x >= m_cassetteRootPosX + m_cassetteCellSize)
			{
				m_nowCassetteIndex = m_nowCassetteIndex - 1;
				vNextPos.x = vNextPos.x - m_cassetteCellSize;
				SetCassetteImage( m_nowCassetteIndex % m_cassetInfoList.Count );
			}

			m_CassetteSelectRoot.anchoredPosition	= vNextPos;
		}
		else if (IsTrigStart() && !m_isSelected)
		{
			m_isSelected = true;
			
			// Adding Count before the modulo keeps the index in 0..Count-1 for any value down to
			// -Count.
			int	tmpSelectedIndex	= (m_selectedCassetteIndex + m_cassetInfoList.Count) % m_cassetInfoList.Count;

			var info = m_cassetInfoList[ tmpSelectedIndex ];
			m_body.LoadCassette(info.asset_name);
		}
	}

	private void Awake()
	{
		m_cassetteRootPosX		= m_CassetteSelectRoot.anchoredPosition.x;
		// The cell width is taken as twice the root's starting X.
		m_cassetteCellSize		= m_cassetteRootPosX * 2;

		int	index = -1;
		for (int i = 0; i < CASSETTE_ITEM_COUNT; i++)
		{
			var obj = Instantiate(m_prefabCassette);
			if (obj == null)
				continue;
			var cassette = obj.GetComponent<AcMiniGameCassetteItem>();
			if (cassette == null)
			{
				Destroy(obj);						
				continue;
			}
			
			// Starts one before the centre, matching SetCassetteImage(0); with 3 entries item 0
			// shows entry 2.
			int			tmpIndex	= ( index + i + m_cassetInfoList.Count ) % m_cassetInfoList.Count;
			var info		= m_cassetInfoList[ tmpIndex ];
			cassette.SetImage(info.image);

			var trans		= obj.transform;
			trans.SetParent(m_CassetteSelectRoot, false);

			m_cassetteList.Add(cassette);
		}
	}

	void SetCassetteImage(int aCenterIndex)
	{
		for (int i = 0; i < m_cassetteList.Count; i++)
		{
			var cassette = m_cassetteList[i];
			
			// Item i shows entry centre - 1 + i, wrapped by the same modulo.
			int			tmpIndex	= ( aCenterIndex - 1 + i + m_cassetInfoList.Count ) % m_cassetInfoList.Count;
			var info		= m_cassetInfoList[ tmpIndex ];
			cassette.SetImage(info.image);
		}
	}
}
