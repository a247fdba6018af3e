/// <summary>
/// タイマーのインターフェース
/// </summary>
public interface LiTimer
{
	/// <summary>
	/// 親
	/// </summary>
	LiTimer parent
	{ get; set; }
	
	/// <summary>
	/// 時間.
	/// </summary>
	/// <value>The time.</value>
	float time { get; }
	
	/// <summary>
	/// 非スケール時間
	/// </summary>
	float unscaledTime { get; }
	
	/// <summary>
	/// デルタタイム.
	/// </summary>
	float deltaTime { get; }
	
	/// <summary>
	/// 非スケールデルタ
	/// </summary>
	float unscaledDeltaTime { get; }
	
	/// <summary>
	/// タイムスケール
	/// </summary>
	float timeScale { get; set; }
	
	/// <summary>
	/// ローカルなタイムスケール（親を含まない)
	/// </summary>
	float localTimeScale { get; set; }
	
	/// <summary>
	/// 更新
	/// </summary>
	/// <param name="dt">Dt.</param>
	void Update(float dt);
}
