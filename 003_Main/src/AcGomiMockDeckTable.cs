/*
 * Holds a fixed list of eight four-card id arrays, all identical, and hands one out by index or at
 * random.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ゴミ デバッグ用 デッキIDテーブル
/// </summary>
public static class AcGomiMockDeckTable
{
	private static List<int[]> m_list = new List<int[]>()
	{
		new int []{100001,100002,120001,120002,} ,
		new int []{100001,100002,120001,120002,} ,
		new int []{100001,100002,120001,120002,} ,
		new int []{100001,100002,120001,120002,} ,
		new int []{100001,100002,120001,120002,} ,
		new int []{100001,100002,120001,120002,} ,
		new int []{100001,100002,120001,120002,} ,
		new int []{100001,100002,120001,120002,} ,
	};

	/// <summary>
	/// ランダムで取得
	/// </summary>
	public static int GetIdRandom()
	{
		// Returns a random index from 0 to Count - 1, not an array; GetByIndex turns an index into
		// an array.
		int randomIndex = Random.Range(0, m_list.Count);
		return randomIndex;
	}

	/// <summary>
	/// ランダムで取得
	/// </summary>
	public static int[] GetRandom()
	{
		int randomIndex = Random.Range(0, m_list.Count);
		return GetByIndex(randomIndex);
	}

	/// <summary>
	/// 指定のIndexで取得
	/// </summary>
	public static int[] GetByIndex(int aIndex)
	{
		// An index at or past the end gives null.
		if (m_list.Count <= aIndex)
		{
			return null;
		}
		return m_list[aIndex];
	}

}
