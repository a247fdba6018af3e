/// <summary>
/// 準備完了判定のインターフェース
/// </summary>
public interface LiIsReady
{
	/// <summary>
	/// 準備が完了しているか
	/// </summary>
	bool IsReady();
}
