/*
 * Serves the general parameter table from the "MasterData/cps_Param_All" asset, a list of rows
 * that each hold a name and six float params. GetById finds a row by name, and the static helpers
 * read fixed rows for time reward durations and speed-up costs. The instance methods turn other
 * rows into follow limits and card limit break rules. A successful load makes _onCompleteLoad copy
 * the card rows into cached arrays and lists, so the limit break and level cap methods give
 * meaningful results only after that has run. Every row name the code asks for must be present,
 * because the callers use the returned row without a null check.
 */
using UnityEngine;
using MiniJSON;
using System.Collections.Generic;
using System.Xml.Serialization;


/// <summary>
/// AcMasterDataAll.
/// ParamAll マスターデータ
/// </summary>
public class AcMasterDataAll : AcMasterDataBase<AcMasterDataAll>
{
	// ---------------------------------------
	// メンバ変数
	// ---------------------------------------
	private AcMasterDataAllList m_masterData;
	
	// ---------------------------------------
	// public 変数
	// ---------------------------------------
	[SerializeField]
	public bool isLoadOnStart = true;		// 開始と同時にロードするなら、true
	
	/// <summary>
	/// Maps an awake value from 0 to 6 to a card count; it is refilled on each successful load.
	/// </summary>
	private Dictionary<int, int> awake_count = new Dictionary<int, int>();
	private int[,] rarity_limitBreak = new int[CARD_RARITY_MAX, CARD_LIMIT_BREAK_MAX];
	/// <summary>
	/// Holds one list per rarity, indexed by rarity minus one, with five card counts that unlock
	/// limit breaks 1 to 5. The lists are created on load, so the entries are null before then.
	/// </summary>
	private List<int>[] rarity_lb = new List<int>[CARD_RARITY_MAX];
	/// <summary>
	/// Level cap for each limit break count: entry 0 is the initial cap, and entries 1 to 6 come
	/// from the CARD_LIMIT_UNLOCK_LEVEL row.
	/// </summary>
	private int[] card_level_limit = new int[7];
	
	// アクセサ ------------------------
	public Dictionary<int, int> AwakeCount { get { return awake_count; } }

	public static int CARD_RARITY_MIN = 1;
	public static int CARD_RARITY_MAX = 9;
	public static int CARD_LIMIT_BREAK_MAX = 5;
	public static int CARD_LEVEL_MIN = 1;
	public static int CARD_LEVEL_MAX = 99;
	public static int NUM_PARAMS = 6;

	// ---------------------------------------
	// アクセサ
	// ---------------------------------------
	/// <summary>
	/// ID で検索.
	/// </summary>
	public static AcMasterDataAllRecord GetById(string aId)
	{
		// Returns null while IsValid is false, the instance is not ready, or no row has exactly
		// this name; otherwise it returns the first match in list order.
		if (!IsValid || !Instance.IsReady()) return null;
		List<AcMasterDataAllRecord> wList = Instance.m_masterData.recordList;
		for (int i = 0, max = wList.Count; i < max; ++i)
		{
			if (wList[i].name == aId ) return wList[i];
		}
		return null;
	}

	/// <summary>
	/// 攻略時間報酬獲得にかかる時間を取得する
	/// </summary>
	/// <returns>The time reward cost time.</returns>
	/// <param name="type">Type.</param>
	public static int GetTimeRewardCostTime(structure.TimeReward.Type type)
	{
		switch (type)
		{
		case structure.TimeReward.Type.TYPE_0:
			return (int)GetById("REWARD_DATA_OPEN_MINUTES").param1;
		case structure.TimeReward.Type.TYPE_1:
			return (int)GetById("REWARD_DATA_OPEN_MINUTES").param2;
		case structure.TimeReward.Type.TYPE_2:
			return (int)GetById("REWARD_DATA_OPEN_MINUTES").param3;
		case structure.TimeReward.Type.TYPE_3:
			return (int)GetById("REWARD_DATA_OPEN_MINUTES").param4;
		case structure.TimeReward.Type.TYPE_4:
			return (int)GetById("REWARD_DATA_OPEN_MINUTES").param5;
		case structure.TimeReward.Type.TYPE_5:
			return (int)GetById("REWARD_DATA_OPEN_MINUTES").param6;
		}
		// Any type outside TYPE_0 to TYPE_5 falls back to param1, the same as TYPE_0.
		return (int)GetById("REWARD_DATA_OPEN_MINUTES").param1;
	}

	/// <summary>
	/// 指定した秒数の攻略時間報酬スピードアップ費用を取得する
	/// </summary>
	/// <returns>The time reward cost.</returns>
	/// <param name="seconds">Seconds.</param>
	public static int GetTimeRewardCost(int seconds)
	{
		// Prices elapsed minutes piecewise linearly: param1 is the rate per minute up to a
		// breakpoint of param2 times 60 minutes, and param3 is the rate after it, rounded up. With
		// params 2, 1 and 1, 1800 seconds is 30 minutes, below the breakpoint of 60, and costs 60.
		// 5400 seconds is 90 minutes and costs 60 × 2 + 30 × 1 = 150. Because the result is
		// rounded up, 70 seconds at rate 2 costs 3, not 2.33.
		float x1 = GetById("REWARD_DATA_OPEN_MONEY").param1;	// 関数の始点
		float x2 = GetById("REWARD_DATA_OPEN_MONEY").param2 * 60;	// 変異点
		float slope = GetById("REWARD_DATA_OPEN_MONEY").param3;	// 差分傾き
		// 経過秒数で分計算
		if ((float)seconds / 60 <= x2)	return Mathf.CeilToInt((float)seconds / 60 * x1);
		return Mathf.CeilToInt(x2 * x1 + ((float)seconds / 60 - x2) * slope);
	}

	public int CardCountByAwake(int awake)
	{
		int cardCount = 0;
		// 現在の覚醒値の配列数を取得
		if (awake_count.ContainsKey(awake))		cardCount =  awake_count[awake];
		return cardCount;
	}

	public int CheckMaxFollowNum(int followNum, int followerNum)
	{
		// Remaining follows before the limit for this follower count; the result is negative when
		// followNum is already above that limit.
		return GetMaxFollowNum(followerNum) - followNum;
	}

	public int GetMaxFollowNum(int followerNum)
	{
		// ACCOUNT_FOLLOW_UPGRADE holds follower thresholds, and ACCOUNT_FOLLOW_LIMIT holds the
		// follow limit for each tier. The checks run from param6 down, so the highest threshold
		// reached wins. With thresholds 0, 10, 50, 100, 500 and 1000, a follower count of 75 meets
		// param3 and returns the limit's param3; counts below param2 get param1.
		AcMasterDataAllRecord lMasterDataRecord = AcMasterDataAll.GetById("ACCOUNT_FOLLOW_LIMIT");
		AcMasterDataAllRecord lMasterDataFollowerRecord = AcMasterDataAll.GetById("ACCOUNT_FOLLOW_UPGRADE");

		if (followerNum >= lMasterDataFollowerRecord.param6) {
			return (int)lMasterDataRecord.param6;
		}
		else if (followerNum >= lMasterDataFollowerRecord.param5) {
			return (int)lMasterDataRecord.param5;
		} 
		else if (followerNum >= lMasterDataFollowerRecord.param4) {
			return (int)lMasterDataRecord.param4;
		}
		else if (followerNum >= lMasterDataFollowerRecord.param3) {
			return (int)lMasterDataRecord.param3;
		} 
		else if (followerNum >= lMasterDataFollowerRecord.param2) {
			return (int)lMasterDataRecord.param2;
		}
		else {
			return (int)lMasterDataRecord.param1;
		}
	}

	public int CalcNextLevelFollowerNum(int followNum, int followerNum)
	{
		// Finds the current tier by comparing followNum with the limit row, then returns how many
		// more followers are needed to reach the next tier's threshold. With limits 20, 30, 40,
		// 50, 60 and 70, a followNum of 35 meets param2 and returns upgrade param3 minus
		// followerNum. It returns 0 at the top tier or when followNum is under param1, and the
		// result can be zero or negative when followerNum has already passed that threshold.
		AcMasterDataAllRecord lMasterDataRecord = AcMasterDataAll.GetById("ACCOUNT_FOLLOW_LIMIT");
		AcMasterDataAllRecord lMasterDataFollowerRecord = AcMasterDataAll.GetById("ACCOUNT_FOLLOW_UPGRADE");

		if (followerNum >= lMasterDataFollowerRecord.param6 || followNum >= lMasterDataRecord.param6) {
			return 0;
		}
		else if (followNum >= lMasterDataRecord.param5) {
			return (int)(lMasterDataFollowerRecord.param6 - followerNum);
		} 
		else if (followNum >= lMasterDataRecord.param4) {
			return (int)(lMasterDataFollowerRecord.param5 - followerNum);
		}
		else if (followNum >= lMasterDataRecord.param3) {
			return (int)(lMasterDataFollowerRecord.param4 - followerNum);
		} 
		else if (followNum >= lMasterDataRecord.param2) {
			return (int)(lMasterDataFollowerRecord.param3 - followerNum);
		}
		else if (followNum >= lMasterDataRecord.param1) {
			return (int)(lMasterDataFollowerRecord.param2 - followerNum);
		} 
		else {
			return 0;
		}
	}

	/// <summary>
	/// カード所持制限最大値を取得
	/// </summary>
	/// <returns></returns>
	public int GetLimitBreakMax()
	{
		// This value also serves as an index into card_level_limit, so the stored value must lie
		// between 0 and 6.
		return (int)GetById("CARD_LIMIT_UNLOCK_LEVEL_INITIAL").param2;
	}

	/// <summary>
	/// カードレベル制限最大値を取得
	/// </summary>
	/// <returns></returns>
	public int GetCardLevelMax()
	{
		return card_level_limit[GetLimitBreakMax()];
	}

	/// <summary>
	/// 現在の解放数から限界突破数を取得
	/// </summary>
	/// <returns></returns>
	public int GetLimitBreak(int rarity, int cardNum)
	{
		// Finds the limit break for a card count by locating the bracket [previous threshold,
		// threshold i) that holds cardNum, which gives i. With thresholds 2, 5, 10, 20, 50 and a
		// maximum of 5, cardNum 1 gives 0 and cardNum 7 gives 2. A count at or past every checked
		// threshold keeps the starting value min(list length, maximum), so 60 gives 5. The loop
		// also stops after index limitBreakMax, so with a maximum of 2 a count of 30 gives 2.
		int limitBreakMax = Instance.GetLimitBreakMax();
		int limitBreak = 0;
		int before = 0;
		List<int> limitBreakNumList = GetLimitBreakNumList(rarity);
		limitBreak = Mathf.Min(limitBreakNumList.Count, limitBreakMax);
		for (int i = 0; i < limitBreakNumList.Count; i++)
		{
			if (i > limitBreakMax)
			{
				break;
			}
			if (cardNum >= before && cardNum < limitBreakNumList[i])
			{
				limitBreak = i;
				break;
			}
			before = limitBreakNumList[i];
		}
		return limitBreak;
	}

	/// <summary>
	/// 限界突破に必要な数を取得
	/// </summary>
	/// <returns></returns>
	public int GetLimitBreakNum(int rarity, int limitBreak)
	{
		// Break 0 needs no cards. Breaks 1..5 read entries 0..4 of the rarity's list; a higher
		// break reads the last entry.
		if (limitBreak == 0)
		{
			return 0;
		}
		// With thresholds 2, 5, 10, 20, 50, break 3 reads index 2 and returns 10. rarity must be 1
		// to 9, and the lists must already have been built by a load.
		return rarity_lb[rarity - 1][Mathf.Min(limitBreak, rarity_lb[rarity - 1].Count) - 1];
	}

	/// <summary>
	/// リミットブレイクリストを取得
	/// </summary>
	/// <returns></returns>
	public List<int> GetLimitBreakNumList(int rarity)
	{
		// Returns the cached list itself, so any change a caller makes to it alters later limit
		// break lookups.
		return rarity_lb[rarity - 1];
	}

	/// <summary>
	/// ブレイク値からカードレベルリミット値を取得します
	/// </summary>
	/// <param name="limitBreak"></param>
	/// <returns></returns>
	public int GetCardLevelLimit(int limitBreak)
	{
		// Reads the cap cached on load; limitBreak must be 0 to 6.
		return card_level_limit[limitBreak];
	}
	
	/// <summary>
	/// 現在のレベルから限界突破数を取得
	/// </summary>
	/// <returns></returns>
	public int GetLimitBreakLevel(int rarity, int level)
	{
		// Picks the first limit break whose level cap is at least level, assuming the caps rise
		// with the index. With caps 20, 30, 40, 50, 60, 70 and 80, level 20 gives 0 and level 35
		// gives 2.
		int limitBreak = 0;
		for (int i = 0; i < this.card_level_limit.Length; i++)
		{
			if (level <= this.card_level_limit[i])
			{
				limitBreak = i;
				break;
			}
		}
		return limitBreak;
	}

	/// <summary>
	/// 現在のレベルから現在の所持数を取得
	/// </summary>
	/// <param name="rarity"></param>
	/// <param name="level"></param>
	/// <returns></returns>
	public int GetCardCountByLevel(int rarity, int level)
	{
		// 限界突破値
		int limitBreak = this.GetLimitBreakLevel(rarity, level);
		// No limit break means a single card. Otherwise the count comes from the rarity's
		// threshold list with the same indexing as GetLimitBreakNum, so level 35 with the caps
		// above and thresholds 2, 5, 10, 20, 50 gives break 2 and returns 5.
		if (limitBreak == 0)
		{
			return 1;
		}
		return rarity_lb[rarity - 1][Mathf.Min(limitBreak, rarity_lb[rarity - 1].Count) - 1];
	}

	// ---------------------------------------
	// private メソッド
	// ---------------------------------------
	protected override void _onStart()
	{
		if (isLoadOnStart) StartLoadAsync();
	}

	// ---------------------------------------
	// 非同期ロード用のオーバーライド（Instance で自動的に呼ばれます）
	// ---------------------------------------
	protected override void _onCompleteLoad(bool aIsSuccess)
	{
		if (aIsSuccess)
		{
			// Copies the loaded rows into the caches that the card methods read. Only a successful
			// load writes to them, so a failed load keeps the earlier values.
			card_level_limit[0] = (int)GetById("CARD_LIMIT_UNLOCK_LEVEL_INITIAL").param1;
			card_level_limit[1] = (int)GetById("CARD_LIMIT_UNLOCK_LEVEL").param1;
			card_level_limit[2] = (int)GetById("CARD_LIMIT_UNLOCK_LEVEL").param2;
			card_level_limit[3] = (int)GetById("CARD_LIMIT_UNLOCK_LEVEL").param3;
			card_level_limit[4] = (int)GetById("CARD_LIMIT_UNLOCK_LEVEL").param4;
			card_level_limit[5] = (int)GetById("CARD_LIMIT_UNLOCK_LEVEL").param5;
			card_level_limit[6] = (int)GetById("CARD_LIMIT_UNLOCK_LEVEL").param6;

			// The map is cleared first so no key from an earlier load survives; key 0 is fixed at
			// 0, and keys 1 to 6 take the row's six params.
			awake_count.Clear();
			awake_count[0] = 0;
			awake_count[1] = (int)GetById("CARD_LIMIT_UNLOCK_NUM").param1;
			awake_count[2] = (int)GetById("CARD_LIMIT_UNLOCK_NUM").param2;
			awake_count[3] = (int)GetById("CARD_LIMIT_UNLOCK_NUM").param3;
			awake_count[4] = (int)GetById("CARD_LIMIT_UNLOCK_NUM").param4;
			awake_count[5] = (int)GetById("CARD_LIMIT_UNLOCK_NUM").param5;
			awake_count[6] = (int)GetById("CARD_LIMIT_UNLOCK_NUM").param6;

			// Each rarity row supplies five counts, param1 to param5, for limit breaks 1 to 5.
			rarity_limitBreak[0, 0] = (int)GetById("CARD_LIMIT_UNLOCK_NUM_R01").param1;
			rarity_limitBreak[0, 1] = (int)GetById("CARD_LIMIT_UNLOCK_NUM_R01").param2;
			rarity_limitBreak[0, 2] = (int)GetById("CARD_LIMIT_UNLOCK_NUM_R01").param3;
			rarity_limitBreak[0, 3] = (int)GetById("CARD_LIMIT_UNLOCK_NUM_R01").param4;
			rarity_limitBreak[0, 4] = (int)GetById("CARD_LIMIT_UNLOCK_NUM_R01").param5;

			rarity_limitBreak[1, 0] = (int)GetById("CARD_LIMIT_UNLOCK_NUM_R02").param1;
			rarity_limitBreak[1, 1] = (int)GetById("CARD_LIMIT_UNLOCK_NUM_R02").param2;
			rarity_limitBreak[1, 2] = (int)GetById("CARD_LIMIT_UNLOCK_NUM_R02").param3;
			rarity_limitBreak[1, 3] = (int)GetById("CARD_LIMIT_UNLOCK_NUM_R02").param4;
			rarity_limitBreak[1, 4] = (int)GetById("CARD_LIMIT_UNLOCK_NUM_R02").param5;

			rarity_limitBreak[2, 0] = (int)GetById("CARD_LIMIT_UNLOCK_NUM_R03").param1;
			rarity_limitBreak[2, 1] = (int)GetById("CARD_LIMIT_UNLOCK_NUM_R03").param2;
			rarity_limitBreak[2, 2] = (int)GetById("CARD_LIMIT_UNLOCK_NUM_R03").param3;
			rarity_limitBreak[2, 3] = (int)GetById("CARD_LIMIT_UNLOCK_NUM_R03").param4;
			rarity_limitBreak[2, 4] = (int)GetById("CARD_LIMIT_UNLOCK_NUM_R03").param5;

			rarity_limitBreak[3, 0] = (int)GetById("CARD_LIMIT_UNLOCK_NUM_R04").param1;
			rarity_limitBreak[3, 1] = (int)GetById("CARD_LIMIT_UNLOCK_NUM_R04").param2;
			rarity_limitBreak[3, 2] = (int)GetById("CARD_LIMIT_UNLOCK_NUM_R04").param3;
			rarity_limitBreak[3, 3] = (int)GetById("CARD_LIMIT_UNLOCK_NUM_R04").param4;
			rarity_limitBreak[3, 4] = (int)GetById("CARD_LIMIT_UNLOCK_NUM_R04").param5;

			rarity_limitBreak[4, 0] = (int)GetById("CARD_LIMIT_UNLOCK_NUM_R05").param1;
			rarity_limitBreak[4, 1] = (int)GetById("CARD_LIMIT_UNLOCK_NUM_R05").param2;
			rarity_limitBreak[4, 2] = (int)GetById("CARD_LIMIT_UNLOCK_NUM_R05").param3;
			rarity_limitBreak[4, 3] = (int)GetById("CARD_LIMIT_UNLOCK_NUM_R05").param4;
			rarity_limitBreak[4, 4] = (int)GetById("CARD_LIMIT_UNLOCK_NUM_R05").param5;

			rarity_limitBreak[5, 0] = (int)GetById("CARD_LIMIT_UNLOCK_NUM_R06").param1;
			rarity_limitBreak[5, 1] = (int)GetById("CARD_LIMIT_UNLOCK_NUM_R06").param2;
			rarity_limitBreak[5, 2] = (int)GetById("CARD_LIMIT_UNLOCK_NUM_R06").param3;
			rarity_limitBreak[5, 3] = (int)GetById("CARD_LIMIT_UNLOCK_NUM_R06").param4;
			rarity_limitBreak[5, 4] = (int)GetById("CARD_LIMIT_UNLOCK_NUM_R06").param5;

			rarity_limitBreak[6, 0] = (int)GetById("CARD_LIMIT_UNLOCK_NUM_R07").param1;
			rarity_limitBreak[6, 1] = (int)GetById("CARD_LIMIT_UNLOCK_NUM_R07").param2;
			rarity_limitBreak[6, 2] = (int)GetById("CARD_LIMIT_UNLOCK_NUM_R07").param3;
			rarity_limitBreak[6, 3] = (int)GetById("CARD_LIMIT_UNLOCK_NUM_R07").param4;
			rarity_limitBreak[6, 4] = (int)GetById("CARD_LIMIT_UNLOCK_NUM_R07").param5;

			rarity_limitBreak[7, 0] = (int)GetById("CARD_LIMIT_UNLOCK_NUM_R08").param1;
			rarity_limitBreak[7, 1] = (int)GetById("CARD_LIMIT_UNLOCK_NUM_R08").param2;
			rarity_limitBreak[7, 2] = (int)GetById("CARD_LIMIT_UNLOCK_NUM_R08").param3;
			rarity_limitBreak[7, 3] = (int)GetById("CARD_LIMIT_UNLOCK_NUM_R08").param4;
			rarity_limitBreak[7, 4] = (int)GetById("CARD_LIMIT_UNLOCK_NUM_R08").param5;

			rarity_limitBreak[8, 0] = (int)GetById("CARD_LIMIT_UNLOCK_NUM_R09").param1;
			rarity_limitBreak[8, 1] = (int)GetById("CARD_LIMIT_UNLOCK_NUM_R09").param2;
			rarity_limitBreak[8, 2] = (int)GetById("CARD_LIMIT_UNLOCK_NUM_R09").param3;
			rarity_limitBreak[8, 3] = (int)GetById("CARD_LIMIT_UNLOCK_NUM_R09").param4;
			rarity_limitBreak[8, 4] = (int)GetById("CARD_LIMIT_UNLOCK_NUM_R09").param5;

			// Fresh lists are created on each load, so lists that GetLimitBreakNumList handed out
			// earlier keep the old values.
			rarity_lb[0] = new List<int>();
			rarity_lb[0].Add((int)GetById("CARD_LIMIT_UNLOCK_NUM_R01").param1);
			rarity_lb[0].Add((int)GetById("CARD_LIMIT_UNLOCK_NUM_R01").param2);
			rarity_lb[0].Add((int)GetById("CARD_LIMIT_UNLOCK_NUM_R01").param3);
			rarity_lb[0].Add((int)GetById("CARD_LIMIT_UNLOCK_NUM_R01").param4);
			rarity_lb[0].Add((int)GetById("CARD_LIMIT_UNLOCK_NUM_R01").param5);
			rarity_lb[1] = new List<int>();
			rarity_lb[1].Add((int)GetById("CARD_LIMIT_UNLOCK_NUM_R02").param1);
			rarity_lb[1].Add((int)GetById("CARD_LIMIT_UNLOCK_NUM_R02").param2);
			rarity_lb[1].Add((int)GetById("CARD_LIMIT_UNLOCK_NUM_R02").param3);
			rarity_lb[1].Add((int)GetById("CARD_LIMIT_UNLOCK_NUM_R02").param4);
			rarity_lb[1].Add((int)GetById("CARD_LIMIT_UNLOCK_NUM_R02").param5);
			rarity_lb[2] = new List<int>();
			rarity_lb[2].Add((int)GetById("CARD_LIMIT_UNLOCK_NUM_R03").param1);
			rarity_lb[2].Add((int)GetById("CARD_LIMIT_UNLOCK_NUM_R03").param2);
			rarity_lb[2].Add((int)GetById("CARD_LIMIT_UNLOCK_NUM_R03").param3);
			rarity_lb[2].Add((int)GetById("CARD_LIMIT_UNLOCK_NUM_R03").param4);
			rarity_lb[2].Add((int)GetById("CARD_LIMIT_UNLOCK_NUM_R03").param5);
			rarity_lb[3] = new List<int>();
			rarity_lb[3].Add((int)GetById("CARD_LIMIT_UNLOCK_NUM_R04").param1);
			rarity_lb[3].Add((int)GetById("CARD_LIMIT_UNLOCK_NUM_R04").param2);
			rarity_lb[3].Add((int)GetById("CARD_LIMIT_UNLOCK_NUM_R04").param3);
			rarity_lb[3].Add((int)GetById("CARD_LIMIT_UNLOCK_NUM_R04").param4);
			rarity_lb[3].Add((int)GetById("CARD_LIMIT_UNLOCK_NUM_R04").param5);
			rarity_lb[4] = new List<int>();
			rarity_lb[4].Add((int)GetById("CARD_LIMIT_UNLOCK_NUM_R05").param1);
			rarity_lb[4].Add((int)GetById("CARD_LIMIT_UNLOCK_NUM_R05").param2);
			rarity_lb[4].Add((int)GetById("CARD_LIMIT_UNLOCK_NUM_R05").param3);
			rarity_lb[4].Add((int)GetById("CARD_LIMIT_UNLOCK_NUM_R05").param4);
			rarity_lb[4].Add((int)GetById("CARD_LIMIT_UNLOCK_NUM_R05").param5);
			rarity_lb[5] = new List<int>();
			rarity_lb[5].Add((int)GetById("CARD_LIMIT_UNLOCK_NUM_R06").param1);
			rarity_lb[5].Add((int)GetById("CARD_LIMIT_UNLOCK_NUM_R06").param2);
			rarity_lb[5].Add((int)GetById("CARD_LIMIT_UNLOCK_NUM_R06").param3);
			rarity_lb[5].Add((int)GetById("CARD_LIMIT_UNLOCK_NUM_R06").param4);
			rarity_lb[5].Add((int)GetById("CARD_LIMIT_UNLOCK_NUM_R06").param5);
			rarity_lb[6] = new List<int>();
			rarity_lb[6].Add((int)GetById("CARD_LIMIT_UNLOCK_NUM_R07").param1);
			rarity_lb[6].Add((int)GetById("CARD_LIMIT_UNLOCK_NUM_R07").param2);
			rarity_lb[6].Add((int)GetById("CARD_LIMIT_UNLOCK_NUM_R07").param3);
			rarity_lb[6].Add((int)GetById("CARD_LIMIT_UNLOCK_NUM_R07").param4);
			rarity_lb[6].Add((int)GetById("CARD_LIMIT_UNLOCK_NUM_R07").param5);
			rarity_lb[7] = new List<int>();
			rarity_lb[7].Add((int)GetById("CARD_LIMIT_UNLOCK_NUM_R08").param1);
			rarity_lb[7].Add((int)GetById("CARD_LIMIT_UNLOCK_NUM_R08").param2);
			rarity_lb[7].Add((int)GetById("CARD_LIMIT_UNLOCK_NUM_R08").param3);
			rarity_lb[7].Add((int)GetById("CARD_LIMIT_UNLOCK_NUM_R08").param4);
			rarity_lb[7].Add((int)GetById("CARD_LIMIT_UNLOCK_NUM_R08").param5);
			rarity_lb[8] = new List<int>();
			rarity_lb[8].Add((int)GetById("CARD_LIMIT_UNLOCK_NUM_R09").param1);
			rarity_lb[8].Add((int)GetById("CARD_LIMIT_UNLOCK_NUM_R09").param2);
			rarity_lb[8].Add((int)GetById("CARD_LIMIT_UNLOCK_NUM_R09").param3);
			rarity_lb[8].Add((int)GetById("CARD_LIMIT_UNLOCK_NUM_R09").param4);
			rarity_lb[8].Add((int)GetById("CARD_LIMIT_UNLOCK_NUM_R09").param5);
		}
	}

	public void Dump()
	{
		if (m_masterData != null)
		{
			m_masterData.Dump();
		}
	}

	protected override string _getMasterDataName()
	{
		return "MasterData/cps_Param_All";
	}
	
	protected override void _clear()
	{
		// リストをクリア
		m_masterData = null;
		base._clear();
	}
	
	protected override bool _onDataLoaded(Object aObj)
	{
		// ObjXML は元データの型（AcMasterDataAllList）
		m_masterData = aObj as AcMasterDataAllList;
		// The load fails when the asset is not an AcMasterDataAllList.
		return (m_masterData != null);
	}
}
