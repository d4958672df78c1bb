// Stand-in for the game's cloud server: it is not the real server, only a small HTTP program on
// this machine (loopback) that keeps each user's posted save in memory and hands it back, and
// records user tags. Constant's MY_*_API_URL point at it (http://localhost:8931/ by default).
//
//   POST /set?uid=U&pc=N             form field json  -> keeps the JSON for U, "OK"
//   GET  /get?uid=U                                   -> the JSON kept for U, or 404
//   POST /usertag?uid=U&himo=T&pc=N  form field json  -> keeps the JSON under tag T, "OK"
//   GET  /usertag?himo=T                              -> the JSON kept under T, or 404
//
// Usable in-process (GameServer.Start(port) / Stop()) or as a program:
//   Server [port]   (else env BONSAI_SERVER_PORT, else 8931); runs until Ctrl+C or a kill.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

public static class GameServer
{
	public const int DEFAULT_PORT = 8931;

	static readonly object sync = new object();
	static HttpListener listener;
	static Thread loopThread;

	// uid -> save JSON
	static readonly Dictionary<string, string> saves = new Dictionary<string, string>();
	// tag -> save JSON
	static readonly Dictionary<string, string> tagSaves = new Dictionary<string, string>();

	/// <summary>
	/// Starts listening on http://localhost:port/ with empty storage (stops a running instance first).
	/// </summary>
	public static void Start(int port)
	{
		Stop();
		HttpListener l = new HttpListener();
		l.Prefixes.Add("http://localhost:" + port.ToString() + "/");
		l.Start();
		lock (sync) {
			saves.Clear();
			tagSaves.Clear();
			listener = l;
		}
		loopThread = new Thread(() => Loop(l));
		loopThread.IsBackground = true;
		loopThread.Name = "GameServer";
		loopThread.Start();
	}

	/// <summary>
	/// Stops listening. Does nothing when not started.
	/// </summary>
	public static void Stop()
	{
		HttpListener l;
		Thread t;
		lock (sync) {
			l = listener;
			t = loopThread;
			listener = null;
			loopThread = null;
		}
		if (l == null) {
			return;
		}
		try {
			l.Stop();
			l.Close();
		} catch (Exception) {
		}
		if (t != null && t != Thread.CurrentThread) {
			t.Join(2000);
		}
	}

	public static int Main(string[] args)
	{
		int port = DEFAULT_PORT;
		string portText = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("BONSAI_SERVER_PORT");
		if (!string.IsNullOrEmpty(portText) && !int.TryParse(portText, out port)) {
			Console.Error.WriteLine("usage: Server [port]");
			return 2;
		}
		Start(port);
		Console.WriteLine("[server] listening on http://localhost:" + port.ToString() + "/");
		Console.Out.Flush();

		// Runs until Ctrl+C or a kill.
		ManualResetEvent done = new ManualResetEvent(false);
		Console.CancelKeyPress += (s, e) => { e.Cancel = true; done.Set(); };
		AppDomain.CurrentDomain.ProcessExit += (s, e) => Stop();
		done.WaitOne();

		Stop();
		Console.WriteLine("[server] stopped");
		return 0;
	}

	static void Loop(HttpListener l)
	{
		while (l.IsListening) {
			HttpListenerContext ctx;
			try {
				ctx = l.GetContext();
			} catch (Exception) {
				break;
			}
			ThreadPool.QueueUserWorkItem(_ => Handle(ctx));
		}
	}

	static void Handle(HttpListenerContext ctx)
	{
		int status = 200;
		string body = "OK";
		try {
			HttpListenerRequest req = ctx.Request;
			string path = req.Url.AbsolutePath.TrimEnd('/');
			string method = req.HttpMethod;
			// /set and /get keep a save per uid, /usertag per tag (himo)
			bool isUserTag = path == "/usertag";
			Dictionary<string, string> store = isUserTag ? tagSaves : saves;
			string key = req.QueryString[isUserTag ? "himo" : "uid"];
			if (method == "POST" && (path == "/set" || isUserTag)) {
				string json = FormField(req, "json");
				if (string.IsNullOrEmpty(key) || json == null) {
					status = 400;
					body = (isUserTag ? "himo" : "uid") + " and json are required";
				} else {
					lock (sync) {
						store[key] = json;
					}
				}
			} else if (method == "GET" && (path == "/get" || isUserTag)) {
				string json = null;
				lock (sync) {
					if (!string.IsNullOrEmpty(key)) {
						store.TryGetValue(key, out json);
					}
				}
				if (json == null) {
					status = 404;
					body = "Not Found";
				} else {
					body = json;
				}
			} else {
				status = 404;
				body = "Not Found";
			}
		} catch (Exception e) {
			status = 500;
			body = e.Message;
		}
		try {
			byte[] bytes = Encoding.UTF8.GetBytes(body);
			ctx.Response.StatusCode = status;
			ctx.Response.ContentType = "text/plain; charset=utf-8";
			ctx.Response.ContentLength64 = bytes.Length;
			ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
			ctx.Response.OutputStream.Close();
		} catch (Exception) {
		}
	}

	// application/x-www-form-urlencoded body field, or null
	static string FormField(HttpListenerRequest req, string name)
	{
		if (!req.HasEntityBody) {
			return null;
		}
		string text;
		using (StreamReader reader = new StreamReader(req.InputStream, Encoding.UTF8)) {
			text = reader.ReadToEnd();
		}
		foreach (string pair in text.Split('&')) {
			if (pair.Length == 0) {
				continue;
			}
			int eq = pair.IndexOf('=');
			string key = WebUtility.UrlDecode(eq < 0 ? pair : pair.Substring(0, eq));
			if (key == name) {
				return eq < 0 ? string.Empty : WebUtility.UrlDecode(pair.Substring(eq + 1));
			}
		}
		return null;
	}
}
