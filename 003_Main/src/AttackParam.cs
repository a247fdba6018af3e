/*
 * Carries one attack's data by value: the owner and sender objects, hit, from and to positions,
 * ids, power, attribute flags with a ratio, and a flat float list, param. param packs zero or more
 * five-float records (an effect id, then four generic values) followed by one trailing skill
 * record id, so n records give 5n+1 entries. The AddParam overloads pad missing values with 0 and
 * call the five-value form. That form lifts off the trailing id, appends the record, and restores
 * the id through SetSkillRecordId. Because a struct copy shares the param list, Clone and
 * CopyParam build a new list.
 */
using UnityEngine;
using System.Collections.Generic;

//--------------------------------------------------
// <summary>
// 攻撃パラメータ
// </summary>
//--------------------------------------------------
public struct AttackParam
{
	public AcBattleObject owner;
	public AcBattleObject sender;

	public Vector3 hit_pos;
	public Vector3 from_pos;
	public Vector3 to_pos;

	public int id;
	public int object_id;
	public int power;
	public float attr_ratio;

	public battle.ATK_ATTR attr;
	public int card_id;
	public int targetGenerateCount;

	//@Attention コピーメソッド作成後はAttackParam.Clone()使用【残存バグ対応】
	public List<float> param;


	/// <summary>
	/// Copies every field. Positions and numbers are copied by value, owner and sender still point
	/// to the same objects, and param becomes a new list. aSrc.param must be non-null, because the
	/// List copy constructor throws on null.
	/// </summary>
	public static AttackParam Clone(ref AttackParam aSrc)
	{
		var clone = new AttackParam()
			{
				owner = aSrc.owner,
				sender = aSrc.sender,

				hit_pos = aSrc.hit_pos,
				from_pos = aSrc.from_pos,
				to_pos = aSrc.to_pos,

				id = aSrc.id,
				object_id = aSrc.object_id,
				power = aSrc.power,
				attr_ratio = aSrc.attr_ratio,

				attr = aSrc.attr,
				card_id = aSrc.card_id,
				targetGenerateCount = aSrc.targetGenerateCount,

				param = new List<float>(aSrc.param),
			};

		return clone;
	}	

	public bool HasAttr(battle.ATK_ATTR a)
	{
		// attr is a bit mask, so this is true if any bit of a is set, not only when all of them
		// are.
		return (this.attr & a) != 0;
	}

	#region パラメーター.
	public bool HasParam()
	{
		return param != null && param.Count > 0;
	}

	public int GetParamNum()
	{
		if( ! HasParam() ) return 0;

		// Leaves out the trailing record id. Example: 11 entries give (11-1)/5 = 2 records.
		return (param.Count - 1) / 5;
	}

	public void CopyParam(ref AttackParam aParam)
	{
		// aParam.param must be non-null, for the same reason as in Clone.
		this.param = new List<float>(aParam.param);
	}

	/**
	 * パラムクリア
	 */
	public void ClearParam()
	{
		// Replaces the list rather than clearing it, so a struct copy that shared the old list
		// keeps its entries.
		this.param = new List<float>();
	}

	/**
	 * パラメーター追加処理
	 * @param aEfficientId 効力・挙動
	 */
	public void AddParam( int aEfficientId )
	{
		AddParam( aEfficientId, 0f, 0f, 0f, 0f );
	}

	/**
	 * パラメーター追加処理
	 * @param aEfficientId 効力・挙動
	 * @param param1 汎用的ステータス1
	 */
	public void AddParam( int aEfficientId, float param1 )
	{
		AddParam( aEfficientId, param1, 0f, 0f, 0f );
	}

	/**
	 * パラメーター追加処理
	 * @param aEfficientId 効力・挙動
	 * @param param1 汎用的ステータス1
	 * @param param2 汎用的ステータス2
	 */
	public void AddParam( int aEfficientId, float param1, float param2 )
	{
		AddParam( aEfficientId, param1, param2, 0f, 0f );
	}

	/**
	 * パラメーター追加処理
	 * @param aEfficientId 効力・挙動
	 * @param param1 汎用的ステータス1
	 * @param param2 汎用的ステータス2
	 * @param param3 汎用的ステータス3
	 */
	public void AddParam( int aEfficientId, float param1, float param2, float param3 )
	{
		AddParam( aEfficientId, param1, param2, param3, 0f );
	}
	
	/**
	 * パラメーター追加処理
	 * @param aEfficientId 効力・挙動
	 * @param param1 汎用的ステータス1
	 * @param param2 汎用的ステータス2
	 * @param param3 汎用的ステータス3
	 * @param param4 汎用的ステータス4
	 */
	public void AddParam( int aEfficientId, float param1, float param2, float param3, float param4 )
	{
		int skillRecordId = 0;

		if( param == null )
		{
			param = new List<float>();
		}
		else
		{
			// A count of 5n+1 means a trailing id is present. For an empty list, remain is -1 and
			// -1 % 5 is -1 in C#, so that case is skipped.
			int remain = param.Count - 1;

			if( remain % 5 == 0 )
			{
				// Example: the list [7,1,2,3,4,99] has remain 5, so 99 is taken off, the new
				// record goes in at index 5, and 99 is restored at index 10.
				skillRecordId = (int)param[remain];
				param.RemoveAt( remain );
			}
			
		}

		param.Add((float)aEfficientId);
		param.Add(param1);
		param.Add(param2);
		param.Add(param3);
		param.Add(param4);

		// A null list gets id 0 here, so after one record it holds six entries ending in 0.
		SetSkillRecordId( skillRecordId );
	}

	/**
	 * パラメーター追加処理
	 * @param aParam 効力・挙動
	 */
	public void AddParam( AcSkillParamGrowth.Parameter aParam )
	{
		AddParam( aParam.skillType, aParam.param1, aParam.param2, aParam.param3, aParam.param4 );
	}

	/**
	 * スキル記録IDセット処理
	 * @param aId スキル記録ID
	 */
	public void SetSkillRecordId( int aId )
	{
		if( param == null )
		{
			param = new List<float>();
			param.Add( (float)aId );
		}
		else
		{
			// A remainder of 1 means the last entry is a record id. Any other remainder means no
			// id is present, so the new one is appended.
			int remain = param.Count % 5;
			if( remain == 1 )
			{
				// Compares the stored float with the id as a float. An equal id leaves the list
				// unchanged.
				if( param[param.Count - 1] == aId )
				{
					return;
				}
				else
				{
					param.RemoveAt( param.Count - 1 );
				}
			}

			param.Add( (float)aId );
		}
	}

	/**
	 * スキル記録ID取得処理.
	 * @return スキル記録ID
	 */
	public int GetSkillRecordId()
	{
		if( ! HasParam() ) return 0;

		// Returns the last entry whether or not the count is 5n+1.
		return (int)param[param.Count - 1];
	}

	/// <summary>
	/// Record k starts at entry 5k. The getters below do no bounds check, so a bad index throws
	/// ArgumentOutOfRangeException.
	/// </summary>
	private int _paramIdx( int aIndex )
	{
		return aIndex * 5;
	}

	public int GetSkillId( int aIndex )
	{
		return (int)param[_paramIdx( aIndex ) + 0];
	}

	public float GetParam1( int aIndex )
	{
		return param[_paramIdx( aIndex ) + 1];
	}

	public float GetParam2( int aIndex )
	{
		return param[_paramIdx( aIndex ) + 2];
	}

	public float GetParam3( int aIndex )
	{
		return param[_paramIdx( aIndex ) + 3];
	}

	public float GetParam4( int aIndex )
	{
		return param[_paramIdx( aIndex ) + 4];
	}
	#endregion

	/**
	 * 攻撃パラメーター取得処理
	 * @param aSkillIndex
	 * @return
	 */
	public AcSkillParamGrowth.Parameter GetSkillParameter( int aSkillIndex )
	{
		AcSkillParamGrowth.Parameter p;
		p = new AcSkillParamGrowth.Parameter();

		int idx = _paramIdx( aSkillIndex );

		// Returns a default Parameter when record aSkillIndex is incomplete. With one record (6
		// entries), index 0 is read and index 1 (9 >= 6) is not. param must be non-null here,
		// because Count is read without a check.
		if( idx + 4 >= param.Count )
		{
			return p;
		}

		// Passes the five values to Set in stored order: effect id, then param1 to param4.
		p.Set((int)param[idx + 0], param[idx + 1], param[idx + 2], param[idx + 3], param[idx + 4]);

		return p;
	}
}
