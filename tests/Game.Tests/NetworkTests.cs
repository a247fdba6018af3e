using System;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Network.WebSocket;
using UniRx;
using UnityEngine;
using Xunit;

// The game's socket (ObservableSocket) against the stand-in game server on free ports.
[Collection("Engine")]
public class NetworkTests
{
	static int FreeTcpPort()
	{
		var l = new TcpListener(IPAddress.Loopback, 0);
		l.Start();
		int port = ((IPEndPoint)l.LocalEndpoint).Port;
		l.Stop();
		return port;
	}

	static int FreeUdpPort()
	{
		using (var u = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
			return ((IPEndPoint)u.Client.LocalEndPoint).Port;
	}

	/// <summary>Fresh engine, the socket closed, and the server on free ports that the game points at.</summary>
	static GameServer.Server Start()
	{
		EngineHost.Reset();
		ObservableSocket.Destroy();
		int wsPort = FreeTcpPort();
		var server = GameServer.Server.Start(wsPort, FreeUdpPort());
		Singleton<AcGameStatus>.Instance.HostName = "127.0.0.1";
		Singleton<AcGameStatus>.Instance.WebSocketPort = wsPort;
		return server;
	}

	/// <summary>Runs engine frames until the request answers (10 s at most); returns the answer or the error.</summary>
	static T Await<T>(UniRx.IObservable<T> request, out Exception error)
	{
		T value = default(T);
		Exception failure = null;
		bool done = false;
		request.Subscribe(v => { value = v; done = true; }, e => { failure = e; done = true; });
		var clock = Stopwatch.StartNew();
		while (!done && clock.Elapsed < TimeSpan.FromSeconds(10))
		{
			EngineHost.Step();
			Thread.Sleep(5);
		}
		Assert.True(done, "no answer from the server; socket log:\n" + ObservableSocket.CopyClipBoard());
		error = failure;
		return value;
	}

	static T Answer<T>(UniRx.IObservable<T> request)
	{
		Exception error;
		var value = Await(request, out error);
		Assert.Null(error);
		return value;
	}

	static message.ReqAuth Auth(string sno)
	{
		var req = new message.ReqAuth { sno = sno, protoVer = 2, onetiemPass = "" };
		req.version.AddRange(new[] { 1, 0, 0 });
		return req;
	}

	[Fact]
	public void RefusedRequestReachesOnErrorAsResultException()
	{
		using (Start())
		{
			try
			{
				string sno = "T" + Guid.NewGuid().ToString("N").Substring(0, 10).ToUpper();
				Answer(ObservableSocket.Request(new message.ReqCreateUser { sno = sno, onetiemPass = "OneTimePass", name = "Tester", iconNo = 1 }));

				Exception error;
				var res = Await(ObservableSocket.Request(new message.ReqCreateUser { sno = sno, onetiemPass = "OneTimePass", name = "Other", iconNo = 1 }), out error);
				Assert.Null(res);
				var result = Assert.IsType<ResultException>(error);
				Assert.Equal(packet.Result.ALREADY_USER_ERR, result.Result());
			}
			finally
			{
				ObservableSocket.Destroy();
			}
		}
	}
}
