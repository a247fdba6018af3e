using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;
using UniRx;

namespace Network.WebSocket
{
	/// <summary>
	/// The request API over the lobby WebSocket. A request goes out as one packet.GamePacket: the
	/// session carries its request id (seq), the request stands in its own packet.Rpc field. The
	/// packet that comes back with the same seq carries the result and the response; packets with
	/// seq 0 are server pushes. Packets are serialized by CpsSerializer.
	/// </summary>
	public static partial class ObservableSocket
	{
		class Pending
		{
			public packet.GamePacket packet;
			public Action<packet.GamePacket> onResponse;
			public Action<Exception> onError;
		}

		static WebSocketSharp.WebSocket socket;
		static readonly CpsSerializer serializer = new CpsSerializer();
		static readonly Dictionary<int, Pending> pendings = new Dictionary<int, Pending>();
		static readonly List<Pending> failed = new List<Pending>();
		static readonly Subject<packet.GamePacket> push = new Subject<packet.GamePacket>();
		static readonly Subject<bool> connecting = new Subject<bool>();
		static readonly Subject<bool> onConnect = new Subject<bool>();
		static readonly Dictionary<Type, PropertyInfo> rpcFields = new Dictionary<Type, PropertyInfo>();
		static readonly StringBuilder log = new StringBuilder();
		static CompositeDisposable socketEvents = new CompositeDisposable();
		static bool isOpen;
		static int lastSeq;

		/// <summary>True while requests wait for their answer; false once none does.</summary>
		public static UniRx.IObservable<bool> Connecting { get { return connecting; } }

		/// <summary>True when the socket opens, false when it closes.</summary>
		public static UniRx.IObservable<bool> OnConnect { get { return onConnect; } }

		public static void Init()
		{
			Destroy();
		}

		public static void Destroy()
		{
			socketEvents.Dispose();
			socketEvents = new CompositeDisposable();
			if (socket != null)
			{
				var s = socket;
				socket = null;
				isOpen = false;
				// The library's *Async methods use delegate BeginInvoke, which this runtime lacks.
				Task.Run(() => s.Close());
			}
		}

		/// <summary>The host the socket talks to: this machine when the boot screen's local-server toggle is on.</summary>
		public static string HostName()
		{
			return PlayerPrefs.HasKey("tgl_local_server") ? "127.0.0.1" : Singleton<AcGameStatus>.Instance.HostName;
		}

		public static UniRx.IObservable<packet.GamePacket> Push()
		{
			return push;
		}

		public static UniRx.IObservable<TRes> Request<TRes>(object req) where TRes : class
		{
			return Observable.Create<TRes>(observer =>
			{
				var p = new Pending { packet = new packet.GamePacket { session = new packet.Session { seq = ++lastSeq }, rpc = new packet.Rpc() } };
				RpcField(req.GetType()).SetValue(p.packet.rpc, req);
				var resField = RpcField(typeof(TRes));
				p.onResponse = gp =>
				{
					if (gp.session != null && gp.session.result != packet.Result.SUCCESS)
					{
						observer.OnError(new ResultException(gp.session.result));
						return;
					}
					observer.OnNext((TRes)resField.GetValue(gp.rpc));
					observer.OnCompleted();
				};
				p.onError = observer.OnError;
				Send(p);
				return Disposable.Create(() => Forget(p));
			});
		}

		public static void SendHeartbeat(int seqNo)
		{
			Request(new message.ReqHeartbeat { seqNo = seqNo }).Subscribe(_ => { }, _ => { });
		}

		/// <summary>Sends again the requests whose connection failed.</summary>
		public static void Retry()
		{
			var list = new List<Pending>(failed);
			failed.Clear();
			foreach (var p in list) Send(p);
		}

		/// <summary>Gives up the requests whose connection failed: their callers get the error.</summary>
		public static void CancelRetry()
		{
			var list = new List<Pending>(failed);
			failed.Clear();
			foreach (var p in list) p.onError(new ResultException(packet.Result.ERROR));
		}

		public static T Deserialize<T>(byte[] data)
		{
			return (T)serializer.Deserialize(new MemoryStream(data), null, typeof(T));
		}

		public static string CopyClipBoard()
		{
			return log.ToString();
		}

		public static bool IsOpenedModalDialog()
		{
			var ui = UnityEngine.Object.FindObjectOfType<ObservableSocketUI>();
			return ui != null && ui.IsOpenedModalDialog();
		}

		public static void CloseModalDialog()
		{
			var ui = UnityEngine.Object.FindObjectOfType<ObservableSocketUI>();
			if (ui != null) ui.CloseModalDialog();
		}

		static PropertyInfo RpcField(Type type)
		{
			PropertyInfo field;
			if (!rpcFields.TryGetValue(type, out field))
			{
				foreach (var prop in typeof(packet.Rpc).GetProperties())
				{
					if (prop.PropertyType == type) field = prop;
				}
				if (field == null) throw new ArgumentException(type + " is not a packet.Rpc field");
				rpcFields[type] = field;
			}
			return field;
		}

		static void Send(Pending p)
		{
			pendings[p.packet.session.seq] = p;
			connecting.OnNext(true);
			if (socket == null) Open();
			if (isOpen) Write(p.packet);
		}

		static void Forget(Pending p)
		{
			pendings.Remove(p.packet.session.seq);
			if (pendings.Count == 0) connecting.OnNext(false);
		}

		static void Open()
		{
			var url = string.Format(Singleton<AcGameStatus>.Instance.WebSocketAddress, HostName(), Singleton<AcGameStatus>.Instance.WebSocketPort);
			log.AppendLine("open " + url);
			socket = new WebSocketSharp.WebSocket(url);
			var s = socket;
			s.OnOpenAsObservable().Subscribe(_ =>
			{
				if (s != socket) return;
				isOpen = true;
				onConnect.OnNext(true);
				foreach (var p in new List<Pending>(pendings.Values)) Write(p.packet);
			}).AddTo(socketEvents);
			s.OnMessageAsObservable().Subscribe(e => { if (s == socket) Receive(e.RawData); }).AddTo(socketEvents);
			s.OnCloseAsObservable().Subscribe(e => { if (s == socket) Lost("closed " + e.Code); }).AddTo(socketEvents);
			s.OnErrorAsObservable().Subscribe(e => { if (s == socket) Lost("error " + e.Message); }).AddTo(socketEvents);
			Task.Run(() => s.Connect());
		}

		static void Write(packet.GamePacket gp)
		{
			var ms = new MemoryStream();
			serializer.Serialize(ms, gp);
			log.AppendLine("send " + gp.session.seq);
			socket.Send(ms.ToArray());
		}

		static void Receive(byte[] data)
		{
			var gp = (packet.GamePacket)serializer.Deserialize(new MemoryStream(data), null, typeof(packet.GamePacket));
			int seq = gp.session != null ? gp.session.seq : 0;
			log.AppendLine("receive " + seq + (gp.session != null ? " " + gp.session.result : ""));
			if (gp.session != null && gp.session.serverUnixTime != 0) ServerDateTime.SetServerUnixTime(gp.session.serverUnixTime);
			Pending p;
			if (seq != 0 && pendings.TryGetValue(seq, out p))
			{
				Forget(p);
				p.onResponse(gp);
			}
			else if (seq == 0)
			{
				push.OnNext(gp);
			}
		}

		/// <summary>
		/// The connection failed or closed: the waiting requests wait for Retry or CancelRetry in the
		/// socket's error dialog; without that dialog on screen they fail at once.
		/// </summary>
		static void Lost(string why)
		{
			log.AppendLine(why);
			socketEvents.Dispose();
			socketEvents = new CompositeDisposable();
			socket = null;
			if (isOpen) onConnect.OnNext(false);
			isOpen = false;
			if (pendings.Count == 0) return;
			failed.AddRange(pendings.Values);
			pendings.Clear();
			connecting.OnNext(false);
			var ui = UnityEngine.Object.FindObjectOfType<ObservableSocketUI>();
			if (ui != null) ui.ShowErrorDialog(why, packet.Result.ERROR, ObservableSocketDialogHelper.ButtonMode.CLOSE_RETRY);
			else CancelRetry();
		}
	}
}
