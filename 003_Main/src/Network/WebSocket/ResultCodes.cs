// Result-code spellings of the socket layer: names of packet.Result, the code ResultException.Result() returns.
namespace Network.WebSocket
{
	/// <summary>
	/// Each member is a const copy of a packet.Result value, so it can be a case label in a switch
	/// on a Result. The value is fixed into the calling code when that code is compiled.
	/// </summary>
	public static class ResultCode
	{
		/// <summary>
		/// GuildMastered in the game server answers with this code when the caller is in the guild
		/// but is not its master.
		/// </summary>
		public const global::packet.Result ERROR_INVALID_GUILD_ID_TO_ADMIN = global::packet.Result.ERROR_INVALID_GUILD_ID_TO_ADMIN;
		public const global::packet.Result EVENT_SECRETROOM_NOT_ON = global::packet.Result.EVENT_SECRETROOM_NOT_ON;
	}
	
	/// <summary>
	/// The codes that purchase and subscription answers share: success, already bought or
	/// subscribed, outside the buy term, the buy limit, and restore failures.
	/// </summary>
	public static class ECommonResultCode
	{
		public const global::packet.Result SUCCESS = global::packet.Result.SUCCESS;
		public const global::packet.Result ERROR_ALREADY_PURCHASE = global::packet.Result.ERROR_ALREADY_PURCHASE;
		public const global::packet.Result ERROR_ALREADY_SUBSCRIPTION = global::packet.Result.ERROR_ALREADY_SUBSCRIPTION;
		public const global::packet.Result ERROR_BEFORE_BUY_TERM = global::packet.Result.ERROR_BEFORE_BUY_TERM;
		public const global::packet.Result ERROR_NOT_BUY_TERM = global::packet.Result.ERROR_NOT_BUY_TERM;
		public const global::packet.Result ERROR_NO_CANCEL = global::packet.Result.ERROR_NO_CANCEL;
		public const global::packet.Result ERROR_PURCHASE_LIMIT_BUY = global::packet.Result.ERROR_PURCHASE_LIMIT_BUY;
		public const global::packet.Result PURCHASE_SUBSCRIPTION_CANT_RESTORE = global::packet.Result.PURCHASE_SUBSCRIPTION_CANT_RESTORE;
		public const global::packet.Result PURCHASE_SUBSCRIPTION_RESTORE_NO_DATA = global::packet.Result.PURCHASE_SUBSCRIPTION_RESTORE_NO_DATA;
	}
}
