// Stand-in for the game's server: the HTTP side. Every call is a form POST to <ApiUrl><group>/<Verb>
// with the fields json_ses, json_req, json_opt, json_chk and json_dbg; every answer is plain JSON
// with server, session and api plus what the path's handler puts in. Bound to 127.0.0.1 only.
// (json_opt asks for gzip only with common.gz > 0, which the client never sets; json_dbg carries
// the client's debug switches, which this server does not honour.)
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;

namespace GameServer
{
	/// <summary>One call as the server sees it: the path and the parsed form fields.</summary>
	public sealed class Request
	{
		public string Path;
		public JsonObject Ses, Req, Opt, Dbg;

		public int Int(string key, int fallback = 0) { return Req[key] is JsonValue v && v.TryGetValue(out int i) ? i : fallback; }
		public long Long(string key) { return Req[key] is JsonValue v && v.TryGetValue(out long l) ? l : 0; }
		public string Str(string key) { return Req[key] is JsonValue v && v.TryGetValue(out string s) ? s : null; }
		public JsonArray Arr(string key) { return Req[key] as JsonArray ?? new JsonArray(); }
		/// <summary>The session id the client sent, or null for calls sent without one.</summary>
		public int? SesId { get { return Ses["ses_id"] is JsonValue v && v.TryGetValue(out int i) ? i : (int?)null; } }
	}

	/// <summary>The server stand-in: start it, point the game's API path at ApiUrl, stop it.</summary>
	public sealed class Server : IDisposable
	{
		readonly HttpListener m_listener = new HttpListener();
		readonly Dictionary<string, Action<Request, JsonObject>> m_routes;
		readonly object m_lock = new object();
		Thread m_thread;
		long m_seq;

		public string DataFolder { get; }
		public int Port { get; private set; }
		public string ApiUrl { get { return "http://127.0.0.1:" + Port + "/cod/"; } }
		public string AssetUrl { get { return "http://127.0.0.1:" + Port + "/asset/"; } }
		/// <summary>The one player this server keeps.</summary>
		public PlayerState Player { get; set; } = new PlayerState();
		public MasterFiles Master { get; }
		/// <summary>Where calls, unknown paths and errors are reported.</summary>
		public Action<string> Log = Console.WriteLine;

		/// <summary>port 0 picks a free loopback port on Start.</summary>
		public Server(string dataFolder, int port = 0)
		{
			DataFolder = dataFolder;
			Port = port;
			Master = new MasterFiles(Path.Combine(dataFolder, "master"));
			m_routes = Handlers.Routes(this);
		}

		public void Start()
		{
			if (Port == 0)
			{
				var probe = new TcpListener(IPAddress.Loopback, 0);
				probe.Start();
				Port = ((IPEndPoint)probe.LocalEndpoint).Port;
				probe.Stop();
			}
			m_listener.Prefixes.Add("http://127.0.0.1:" + Port + "/");
			m_listener.Start();
			m_thread = new Thread(Loop) { IsBackground = true, Name = "GameServer" };
			m_thread.Start();
		}

		public void Stop()
		{
			if (m_listener.IsListening) m_listener.Stop();
			m_listener.Close();
		}

		public void Dispose() { Stop(); }

		void Loop()
		{
			while (m_listener.IsListening)
			{
				HttpListenerContext ctx;
				try { ctx = m_listener.GetContext(); }
				catch (Exception) { return; }	// stopped
				try { Serve(ctx); }
				catch (Exception e)
				{
					Log("error on " + ctx.Request.Url.AbsolutePath + ": " + e);
					try { ctx.Response.StatusCode = 500; ctx.Response.Close(); } catch (Exception) { }
				}
			}
		}

		void Serve(HttpListenerContext ctx)
		{
			string path = Uri.UnescapeDataString(ctx.Request.Url.AbsolutePath);
			// The assets, and the web side: the pictures the client loads from a URL (banners), data/web/.
			string asset = path.StartsWith("/asset/Android/") ? path.Substring("/asset/Android/".Length) : path.StartsWith("/web/") ? path.Substring(1) : null;
			if (asset != null)
			{
				byte[] file = Assets.Get(DataFolder, asset);
				Log("asset " + asset + (file == null ? ": not found" : ""));
				ctx.Response.StatusCode = file == null ? 404 : 200;
				if (file != null) ctx.Response.OutputStream.Write(file, 0, file.Length);
				ctx.Response.Close();
				return;
			}
			if (!path.StartsWith("/cod/"))
			{
				ctx.Response.StatusCode = 404;
				ctx.Response.Close();
				return;
			}
			string body;
			using (var reader = new StreamReader(ctx.Request.InputStream, Encoding.UTF8)) body = reader.ReadToEnd();
			string answer;
			lock (m_lock) answer = Answer(path.Substring(5), ParseForm(body)).ToJsonString();
			byte[] bytes = Encoding.UTF8.GetBytes(answer);
			ctx.Response.ContentType = "application/json; charset=utf-8";
			ctx.Response.ContentLength64 = bytes.Length;
			ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
			ctx.Response.Close();
		}

		/// <summary>Works out the answer to one call from the player's state.</summary>
		JsonObject Answer(string path, Dictionary<string, string> form)
		{
			var r = new Request { Path = path, Ses = Field(form, "json_ses"), Req = Field(form, "json_req"), Opt = Field(form, "json_opt"), Dbg = Field(form, "json_dbg") };
			var reply = new JsonObject
			{
				["server"] = new JsonObject { ["mode"] = 5, ["time"] = Player.Now.ToString("yyyy-MM-dd HH:mm:ss"), ["type"] = "stand-in" },
				["api"] = new JsonObject { ["status"] = Handlers.OK, ["seq"] = ++m_seq },
			};
			Action<Request, JsonObject> handler;
			string req, chk;
			form.TryGetValue("json_req", out req);
			form.TryGetValue("json_chk", out chk);
			if (chk != Check(req ?? string.Empty))
			{
				// json_chk is the SHA-1 of json_req and the client's salt: a request that does not carry it is refused.
				Log(path + ": json_chk does not match json_req");
				reply["api"]["status"] = Handlers.ERROR;
			}
			else if (r.SesId != null && r.SesId != Player.SessionId)
			{
				// A session this server did not give (or no longer holds): nothing is done.
				Log(path + ": unknown session " + r.SesId);
				reply["api"]["status"] = Handlers.ERROR;
			}
			else
			{
				if (r.Ses["ses_cnt"] is JsonValue c && c.TryGetValue(out int count)) Player.SessionCounter = count;
				if (m_routes.TryGetValue(path, out handler)) { Log(path); handler(r, reply); }
				else Log(path + ": no handler here, answered ok");
			}
			// A call that sent a session gets it back only while it is the current one; without it
			// the client logs in again before its next call.
			if (Player.SessionId > 0 && (r.SesId == null || r.SesId == Player.SessionId))
				reply["session"] = new JsonObject { ["id"] = Player.SessionId, ["counter"] = Player.SessionCounter, ["status"] = 1 };
			return reply;
		}

		/// <summary>What the client sends as json_chk: SHA-1 of json_req + salt, lowercase hex.</summary>
		static string Check(string req)
		{
			return Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(req + "YOUR_REQUEST_SALT"))).ToLowerInvariant();
		}

		static JsonObject Field(Dictionary<string, string> form, string key)
		{
			string text;
			if (!form.TryGetValue(key, out text) || string.IsNullOrWhiteSpace(text)) return new JsonObject();
			return JsonNode.Parse(text) as JsonObject ?? new JsonObject();
		}

		static Dictionary<string, string> ParseForm(string body)
		{
			var form = new Dictionary<string, string>();
			foreach (string pair in body.Split('&', StringSplitOptions.RemoveEmptyEntries))
			{
				int eq = pair.IndexOf('=');
				string key = WebUtility.UrlDecode(eq < 0 ? pair : pair.Substring(0, eq));
				form[key] = eq < 0 ? string.Empty : WebUtility.UrlDecode(pair.Substring(eq + 1));
			}
			return form;
		}
	}
}
