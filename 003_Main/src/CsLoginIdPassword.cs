using CpsProtocol;

/// <summary> 公開出来ない外部コンテンツ実装用機構のC#記述パート </summary>
public enum EIdpMappingContext
{
	None = 0,

	FirstLogin = 1,
	Option = 2,
}
/// <summary>
/// HspManagerのハンドリング登録用のサンプルに記載されていた内容について
/// 定義はより実装の都合に沿った設計に寄せつつも、
/// 原則としておおよそこれに準ずるような形で接続していくことになる
/// </summary>
public enum HSPLaunchingZoneType
{
	/// <summary> サーバー起動ゾーン. 開発環境に相当 </summary>
	ALPHA_KR = 0,
	/// <summary> サーバー起動ゾーン. 開発環境に相当 </summary>
	ALPHA_JP = 1,
	/// <summary> サーバー起動ゾーン. 開発環境に相当 </summary>
	KAKAOGAME = 2,
	/// <summary> サーバー起動ゾーン. 本番環境に相当 </summary>
	REAL_JP = 3,
	/// <summary> サーバー起動ゾーン. 本番環境に相当 </summary>
	REAL_US = 4,
	/// <summary> サーバー起動ゾーン. 本番環境(TOAST)に相当 </summary>
	REAL_TOAST = 5,
	/// <summary> サーバー起動ゾーン. 本番環境(TOAST)の中国版に相当 </summary>
	REAL_TOAST_CN = 6,
}

/// <summary>
/// ログライトのログレベルに沿ったログ設定の単一値表現
/// </summary>
public enum HSPLogLevelType
{
	/// <summary>
	/// Levels rise in order from NONE to HIGH, so comparisons by number keep working.
	/// </summary>
	NONE = 0,
	LOW = 1,
	MIDDLE = 2,
	HIGH = 3,
}

/// <summary>
/// アカウントリンクのマッピング処理に伴う完了コード
/// </summary>
public enum EHspMappingResult
{
	/// <summary>
	/// Numbers are explicit so the codes stay stable. OVERRIDE is 5 and REVERT is 6 here but 2 and
	/// 3 in EHspMappingAlreadyAction, so never cast between the two enums.
	/// </summary>
	NONE = 0,
	SUCCESS = 1,
	CANCELED = 2,
	ERROR = 3,
	ALREADY_MAPPED = 4,
	OVERRIDE = 5,
	REVERT = 6,
	GOOGLE_PERMISSION_ERROR = 7,
}
/// <summary>
/// 強制的なマッピング操作時に発生する
/// </summary>
public enum EHspMappingAlreadyAction
{
	NONE = 0,
	CANCEL = 1,
	OVERRIDE = 2,
	REVERT = 3,
}
