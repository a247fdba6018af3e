// `req.Request()`: the request sent through ObservableSocket.Request, for the request types the
// windows send that way. In the global namespace, as some of those windows don't import
// Network.WebSocket.
public static class ObservableSocketRequestExtensions
{
	public static UniRx.IObservable<message.ResUser> Request(this message.ReqUser req) { return Network.WebSocket.ObservableSocket.Request(req); }
	public static UniRx.IObservable<message.ResFollow> Request(this message.ReqFollow req) { return Network.WebSocket.ObservableSocket.Request(req); }
	public static UniRx.IObservable<message.ResRemoveFollow> Request(this message.ReqRemoveFollow req) { return Network.WebSocket.ObservableSocket.Request(req); }
	public static UniRx.IObservable<message.ResBadReputationTweetUser> Request(this message.ReqBadReputationTweetUser req) { return Network.WebSocket.ObservableSocket.Request(req); }
	public static UniRx.IObservable<message.ResSetGuildUserMessage> Request(this message.ReqSetGuildUserMessage req) { return Network.WebSocket.ObservableSocket.Request(req); }
	public static UniRx.IObservable<message.ResCloseGuild> Request(this message.ReqCloseGuild req) { return Network.WebSocket.ObservableSocket.Request(req); }
	public static UniRx.IObservable<message.ResForceLeaveGuild> Request(this message.ReqForceLeaveGuild req) { return Network.WebSocket.ObservableSocket.Request(req); }
}
