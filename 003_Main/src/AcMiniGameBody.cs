/*
 * Hosts one minigame cartridge at a time and forwards Update and FixedUpdate to it. Button state
 * is a bitmask where each id is a bit index; edges compare it with the snapshot taken after each
 * fixed step. StateLoadCassette waits out any load in progress, destroys the current game, waits
 * two seconds, then loads "MiniGame/" plus the requested name and parents it under m_DisplayRoot.
 */
using UnityEngine;
using System.Collections;
using minigame;
using UniRx;

public class AcMiniGameBody : MonoBehaviour
{
	[SerializeField]
	private Transform m_DisplayRoot = null;

	private AcMiniGameBase m_minigame = null;

	private string m_requestedAssetName = string.Empty;
	
	/// <summary>
	/// Loaded by OnEnable when there is no child game and no request.
	/// </summary>
	private const string FIRST_SET_CASSETTE = "ArchCastle";
	
	
	// ロード中フラグ.
	private bool		m_isLoading		= false;
	
	// ボタン押下状態フラグ.
	private uint		m_curPressBtn			= 0;
	/// <summary>
	/// This is copied at the end of FixedUpdate, so an edge is seen by one onFixedUpdate only: the
	/// cartridges read their edges there.
	/// </summary>
	private uint		m_prePressBtn			= 0;

	/// <summary>
	/// Static, so the hero and other objects read the indices resolved in Awake.
	/// </summary>
	public static int	LAYER_ID_HERO;	
	public static int	LAYER_ID_OBJ;	
	
	
	/// <summary>
	/// The coroutine reads the name only later, so a second call before the load finishes
	/// overwrites it.
	/// </summary>
	public void LoadCassette(string aName)
	{
		m_requestedAssetName = aName;
		StartCoroutine("StateLoadCassette");
	}

	public bool IsKeyOnTrig(BTN_FLG flg)	{ return IsKeyOnTrig( (uint)flg ); }
	public bool IsKeyOffTrig(BTN_FLG flg)	{ return IsKeyOffTrig( (uint)flg ); }
	public bool IsKeyTrig(BTN_FLG flg)		{ return IsKeyTrig( (uint)flg ); }
	public bool IsKeyPress(BTN_FLG flg)		{ return IsKeyPress( (uint)flg ); }
	public bool IsKeyRelease(BTN_FLG flg)	{ return IsKeyRelease( (uint)flg ); }


	/// <summary>
	/// flg may hold several bits: all must be down now and none before. With flg 0b11, current 0b11
	/// and previous 0b01 this is false.
	/// </summary>
	public bool IsKeyOnTrig(uint flg)		{ return (((m_curPressBtn & flg) == flg) && ((m_prePressBtn & flg) == 0));  }
	public bool IsKeyOffTrig(uint flg)		{ return (((m_curPressBtn & flg) == 0) && ((m_prePressBtn & flg) == flg));  }
	public bool IsKeyPress(uint flg)		{ return (m_curPressBtn & flg) == flg; }
	public bool IsKeyRelease(uint flg)		{ return (m_curPressBtn & flg) == 0; }
	public bool IsKeyTrig(uint flg)		{ return IsKeyOnTrig(flg) || IsKeyOffTrig(flg);  }

	public void OnPressButton(int id)
	{
		m_curPressBtn |= (uint)(1 << id);
	}

	public void OnReleaseButton(int id)
	{
		m_curPressBtn &= ~(uint)(1 << id);
	}
	
	private void Awake()
	{
		LAYER_ID_HERO = LayerMask.NameToLayer("Hero");			
		LAYER_ID_OBJ = LayerMask.NameToLayer("BattleObj");		
	}

	public void OnEnable()
	{		
		// A game already placed as a child is bound before any load is considered.
		m_minigame = GetComponentInChildren<AcMiniGameBase>();
		if (m_minigame != null)
		{
			m_minigame.SetBody(this);
			m_minigame.onEnable();
		}
		
		// A name still pending, for example after the object was disabled before the load ended,
		// starts the load again.
		if (!string.IsNullOrEmpty(m_requestedAssetName))
		{
			StartCoroutine("StateLoadCassette");
		}
		else if (m_minigame == null && !m_isLoading )
		{
			m_requestedAssetName = FIRST_SET_CASSETTE;
			StartCoroutine("StateLoadCassette");
		}
	}
	
	void Update()
	{
		if (m_minigame != null)
		{
			var dt = AcGameTimer.System.unscaledDeltaTime;
			m_minigame.onUpdate(dt);
		}
	}

	void FixedUpdate()
	{
		if (m_minigame != null)
		{
			var dt = Time.fixedDeltaTime;
			m_minigame.onFixedUpdate(dt);
		}
		m_prePressBtn = m_curPressBtn;
	}
	
	IEnumerator StateLoadCassette()
	{
		while (m_isLoading)
		{
			yield return null;
		}

		if (m_minigame != null)
		{
			// Destroyed before the wait, so the display stays empty for the two seconds.
			GameObject.Destroy(m_minigame.gameObject);
			m_minigame = null;
		}
		
		WaitForSeconds wait = new WaitForSeconds(2f);
		yield return wait;

		m_isLoading = true;

		string path = StringBufferTemporary.Format("{0}{1}", "MiniGame/", m_requestedAssetName);

		// ResourceObject指定でPrefabを読み込む.
		ObservableResources.LoadAsset<GameObject>(path).Subscribe(prefab =>
		{                                                                  
			var obj = GameObject.Instantiate<GameObject>(prefab);
			obj.transform.SetParent(m_DisplayRoot, false);
			
			m_minigame = obj.GetComponent<AcMiniGameBase>();
			// Only SetBody is called here; onEnable runs only from OnEnable.
			m_minigame.SetBody(this);

			m_isLoading = false;

			// If another request replaced the name meanwhile, it stays pending for the next
			// OnEnable.
			if (prefab.name == m_requestedAssetName)
			{
				m_requestedAssetName = string.Empty;
			}
		});

	}
}
