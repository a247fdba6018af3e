using UnityEngine;

/// <summary>
/// Ac battle debug user program.
/// </summary>
public class AcBattleDebugCardDeck : Singleton<AcBattleDebugCardDeck>
{
	/// <summary>
	/// スロット1のカードID 0 なら空を意味する.
	/// </summary>
	[SerializeField]
	private int m_slot_1;

	/// <summary>
	/// スロット2のカードID 0 なら空を意味する.
	/// </summary>
	[SerializeField]
	private int m_slot_2;
	
	/// <summary>
	/// スロット3のカードID 0 なら空を意味する.
	/// </summary>
	[SerializeField]
	private int m_slot_3;
	
	/// <summary>
	/// スロット4のカードID 0 なら空を意味する.
	/// </summary>
	[SerializeField]
	private int m_slot_4;

	//===========================================================================
	// プロパティ.
	//===========================================================================
	/// <summary>
	/// スロット1のカードID 0 なら空を意味する.
	/// </summary>
	public int Slot1
	{
		get{ return m_slot_1; }
		set{ m_slot_1 = value; }
	}
	
	/// <summary>
	/// スロット2のカードID 0 なら空を意味する.
	/// </summary>
	public int Slot2
	{
		get{ return m_slot_2; }
		set{ m_slot_2 = value; }
	}
	
	/// <summary>
	/// スロット3のカードID 0 なら空を意味する.
	/// </summary>
	public int Slot3
	{
		get{ return m_slot_3; }
		set{ m_slot_3 = value; }
	}
	
	/// <summary>
	/// スロット4のカードID 0 なら空を意味する.
	/// </summary>
	public int Slot4
	{
		get{ return m_slot_4; }
		set{ m_slot_4 = value; }
	}

	/// <summary>
	/// 指定があるかどうか.
	/// </summary>
	public static bool IsSetted()
	{
		// Without a valid instance, no slots count as set.
		if ( !IsValid ) {
			return false;
		}

		// １つでも入っている場合は ID 指定が有るという判定にしておく.
		return Instance.m_slot_1 != 0 ||
			Instance.m_slot_2 != 0 ||
			Instance.m_slot_3 != 0 ||
			Instance.m_slot_4 != 0;
	}

	/// <summary>
	/// カードリストの取得.
	/// </summary>
	public static int[] GetCardList()
	{
		// There is no IsValid guard here, so call this only after IsSetted returned true. Slots 1
		// to 4 map to indexes 0 to 3, and empty slots stay 0 in the array.
		return new int[]{
			Instance.m_slot_1,
			Instance.m_slot_2,
			Instance.m_slot_3,
			Instance.m_slot_4
		};
	}

	//===========================================================================
	// コールバック.
	//===========================================================================
	/// <summary>
	/// Awake.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
		
		// Destroy(this) runs after base.Awake and removes only this component; its GameObject
		// stays.
		Destroy( this );
	}
}
