/*
 * Succeeds when the battle player's deck holds a card whose Id equals CardId.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

/// <summary>
/// 「○○○○」のカードを持っている場合
/// </summary>
[TaskDescription("「○○○○」のカードを持っている場合")]
[TaskCategory("Cps/Self")]
[TaskName("カードXX保持?")]
public class BtCndSelfHasCard : BtCndHasAiParamLink
{
	public SharedInt CardId;

	public override TaskStatus OnUpdate()
	{
		if (!_isValid())
		{
			return TaskStatus.Failure;
		}

		// The scan walks CardRealList in order and returns on the first match. An empty array
		// falls through to Failure, and duplicate cards make no difference.
		for (int i = 0; i < _battlePlayer.CardDeckLink.CardRealList.Length; i++)
		{
			AcCardReal cardReal = _battlePlayer.CardDeckLink.CardRealList[i];
			if (cardReal.Id == CardId.Value)
			{
				return TaskStatus.Success;
			}
		}
		return TaskStatus.Failure;
	}
}
