/*
 * Succeeds while _hero.IsLandCaptureSuccess returns true, once the base-class validity check has
 * passed. It fails otherwise.
 */
using BehaviorDesigner.Runtime.Tasks;

/// <summary>
/// 拠点確保の演出中の場合。(制圧完了演出中)
/// </summary>
[TaskDescription("拠点確保の演出中の場合。(制圧完了演出中)")]
[TaskCategory("Cps/Self")]
[TaskName("制圧完了演出中?")]
public class BtCndSelfCapturing : BtCndHasAiParamLink
{
	public override TaskStatus OnUpdate()
	{
		if (!_isValid())
		{
			return TaskStatus.Failure;
		}

		if (_hero.IsLandCaptureSuccess())
		{
			return TaskStatus.Success;
		}
		return TaskStatus.Failure;
	}
}
