// Stand-in for the game's API server (the paths APIManager/SystemManager call), on 127.0.0.1 only, state kept in memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;

public class GameServer
{
	// meta.code values (0 = success); the game looks them up in AppErrorCode.
	public const int ERR_UNKNOWN_TOKEN = 101;
	public const int ERR_UNKNOWN_WORD = 102;
	public const int ERR_KEYWORD_USED = 103;
	public const int ERR_SERIAL_USED = 105;
	public const int ERR_UNKNOWN_INVITATION_CODE = 201;
	public const int ERR_OWN_INVITATION_CODE = 202;
	public const int ERR_INVITATION_ALREADY_USED = 203;
	public const int ERR_INVITATION_CODE_FULL = 204;

	private class User
	{
		public string InviteCode;
		public bool UsedInvitation;
		public int Invited;
		public HashSet<int> UsedWords = new HashSet<int>();
		public List<JsonNode> PendingBonuses = new List<JsonNode>();
	}

	private class Reply
	{
		public int Code;
		public string Message = "OK";
		public JsonNode Response;
	}

	private static readonly JsonSerializerOptions JsonOut = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
	private const string CODE_CHARS = "ABCDEFGHJKLMNPQRSTUVWXYZ23456789";

	private readonly HttpListener listener = new HttpListener();
	private readonly JsonObject settings;
	private readonly Dictionary<string, User> users = new Dictionary<string, User>();
	private readonly Dictionary<string, string> codes = new Dictionary<string, string>();
	private readonly Random random = new Random();
	private Thread thread;

	public int Port { get; private set; }

	private GameServer(JsonObject settings)
	{
		this.settings = settings;
	}

	public static GameServer Start(int port)
	{
		string path = Path.Combine(AppContext.BaseDirectory, "settings.json");
		JsonDocumentOptions options = new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip };
		GameServer server = new GameServer(JsonNode.Parse(File.ReadAllText(path), null, options).AsObject());
		if (port == 0)
		{
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
		}
		server.Port = port;
		server.listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		server.listener.Start();
		server.thread = new Thread(server.Loop) { IsBackground = true, Name = "GameServer" };
		server.thread.Start();
		return server;
	}

	public void Stop()
	{
		listener.Close();
		thread.Join(2000);
	}

	private void Loop()
	{
		while (true)
		{
			HttpListenerContext context;
			try { context = listener.GetContext(); }
			catch (Exception) { return; }
			try { Handle(context); }
			catch (Exception e)
			{
				Console.Error.WriteLine("GameServer: " + e);
				try { context.Response.StatusCode = 500; context.Response.Close(); } catch (Exception) { }
			}
		}
	}

	private void Handle(HttpListenerContext context)
	{
		HttpListenerRequest request = context.Request;
		string raw = request.RawUrl;
		int q = raw.IndexOf('?');
		Dictionary<string, string> form = new Dictionary<string, string>();
		if (q >= 0) ParseForm(raw.Substring(q + 1), form);
		string path = q >= 0 ? raw.Substring(0, q) : raw;
		while (path.Contains("//")) path = path.Replace("//", "/");
		using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8))
			ParseForm(reader.ReadToEnd(), form);

		Reply reply = null;
		if (request.Headers["X-Auth"] == null)
		{
			context.Response.StatusCode = 401;
		}
		else
		{
			lock (users) reply = Answer(path, form);
			if (reply == null) context.Response.StatusCode = 404;
		}
		if (reply == null)
		{
			context.Response.Close();
			return;
		}
		JsonObject body = new JsonObject
		{
			["meta"] = new JsonObject { ["code"] = reply.Code, ["message"] = reply.Message },
			["response"] = reply.Response
		};
		byte[] bytes = Encoding.UTF8.GetBytes(body.ToJsonString(JsonOut));
		context.Response.ContentType = "application/json; charset=utf-8";
		context.Response.Close(bytes, false);
	}

	private static void ParseForm(string text, Dictionary<string, string> form)
	{
		foreach (string pair in text.Split('&', StringSplitOptions.RemoveEmptyEntries))
		{
			int eq = pair.IndexOf('=');
			string key = eq >= 0 ? pair.Substring(0, eq) : pair;
			string value = eq >= 0 ? pair.Substring(eq + 1) : string.Empty;
			form[Uri.UnescapeDataString(key.Replace('+', ' '))] = Uri.UnescapeDataString(value.Replace('+', ' '));
		}
	}

	private static string Get(Dictionary<string, string> form, string key)
	{
		string value;
		return form.TryGetValue(key, out value) ? value.Trim() : string.Empty;
	}

	private static Reply Ok(JsonNode response)
	{
		return new Reply { Response = response };
	}

	private static Reply Error(int code, string message)
	{
		return new Reply { Code = code, Message = message };
	}

	private Reply Answer(string path, Dictionary<string, string> form)
	{
		switch (path)
		{
			case "/api/0/user.json": return Register();
			case "/api/0/version/android.json": return Ok(settings["version"].DeepClone());
			case "/api/0/event.json": return Event();
			case "/api/1/urawaza.json": return Ok(new JsonObject { ["enable"] = settings["urawaza"]["enable"].GetValue<bool>() });
			case "/api/0/adcar.json": return Ok(new JsonObject { ["ad"] = settings["adcar"].DeepClone() });
		}
		string[] known = { "/api/0/user_push.json", "/api/0/words.json", "/api/0/keywords_list.json",
			"/api/0/invitation_register.json", "/api/0/invitation.json", "/api/0/invitation_check.json" };
		if (Array.IndexOf(known, path) < 0) return null;

		string token = Get(form, "user_token");
		User user;
		if (!users.TryGetValue(token, out user)) return Error(ERR_UNKNOWN_TOKEN, "unknown user_token");
		switch (path)
		{
			case "/api/0/user_push.json":
				return Ok(new JsonObject());
			case "/api/0/words.json": return Word(user, Get(form, "word"));
			case "/api/0/keywords_list.json": return KeywordList(user);
			case "/api/0/invitation_register.json": return InvitationRegister(token, user);
			case "/api/0/invitation.json": return Invitation(token, user, Get(form, "invitation_code").ToUpperInvariant());
			default: return InvitationCheck(user);
		}
	}

	private Reply Register()
	{
		string token = Guid.NewGuid().ToString("N");
		users[token] = new User();
		return Ok(new JsonObject { ["token"] = token });
	}

	private Reply Event()
	{
		JsonObject e = settings["event"].AsObject();
		long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		return Ok(new JsonObject
		{
			["event"] = e["event"].GetValue<bool>(),
			["current_time"] = now,
			["from"] = UnixTime(e["from"].GetValue<long>(), now),
			["to"] = UnixTime(e["to"].GetValue<long>(), now),
			["img_url"] = e["img_url"].GetValue<string>(),
			["link_url"] = e["link_url"].GetValue<string>(),
			["event_type"] = e["event_type"].GetValue<int>()
		});
	}

	private static long UnixTime(long value, long now)
	{
		return Math.Abs(value) < 1000000000 ? now + value : value;
	}

	private Reply Word(User user, string text)
	{
		foreach (JsonNode w in settings["words"].AsArray())
		{
			if (w["word"].GetValue<string>() != text) continue;
			int id = w["id"].GetValue<int>();
			int type = w["type"].GetValue<int>();
			if (user.UsedWords.Contains(id))
				return type == 2 ? Error(ERR_SERIAL_USED, "serial code already used") : Error(ERR_KEYWORD_USED, "word already used");
			user.UsedWords.Add(id);
			return Ok(new JsonObject
			{
				["type"] = type, ["word_id"] = id, ["word"] = text,
				["item_id"] = w["item_id"].GetValue<int>(), ["quantity"] = w["quantity"].GetValue<int>()
			});
		}
		return Error(ERR_UNKNOWN_WORD, "unknown word");
	}

	private Reply KeywordList(User user)
	{
		JsonArray list = new JsonArray();
		foreach (JsonNode w in settings["words"].AsArray())
		{
			int id = w["id"].GetValue<int>();
			bool used = user.UsedWords.Contains(id);
			list.Add(new JsonObject { ["id"] = id, ["is_used"] = used, ["keyword"] = used ? w["word"].GetValue<string>() : string.Empty });
		}
		return Ok(list);
	}

	private Reply InvitationRegister(string token, User user)
	{
		if (user.InviteCode == null)
		{
			string code;
			do
			{
				char[] c = new char[8];
				for (int i = 0; i < c.Length; i++) c[i] = CODE_CHARS[random.Next(CODE_CHARS.Length)];
				code = new string(c);
			} while (codes.ContainsKey(code));
			user.InviteCode = code;
			codes[code] = token;
		}
		return Ok(new JsonObject { ["code"] = user.InviteCode });
	}

	private Reply Invitation(string token, User user, string code)
	{
		string ownerToken;
		if (!codes.TryGetValue(code, out ownerToken)) return Error(ERR_UNKNOWN_INVITATION_CODE, "unknown invitation code");
		if (ownerToken == token) return Error(ERR_OWN_INVITATION_CODE, "own invitation code");
		if (user.UsedInvitation) return Error(ERR_INVITATION_ALREADY_USED, "an invitation code was already used");
		User owner = users[ownerToken];
		if (owner.Invited >= settings["invitation"]["max"].GetValue<int>()) return Error(ERR_INVITATION_CODE_FULL, "invitation code used up");
		user.UsedInvitation = true;
		owner.Invited++;
		owner.PendingBonuses.Add(Bonus());
		return Ok(Bonus());
	}

	private Reply InvitationCheck(User user)
	{
		JsonArray invite = new JsonArray();
		foreach (JsonNode b in user.PendingBonuses) invite.Add(b);
		user.PendingBonuses.Clear();
		return Ok(new JsonObject { ["invite"] = invite, ["max"] = settings["invitation"]["max"].GetValue<int>() });
	}

	private JsonObject Bonus()
	{
		JsonNode i = settings["invitation"];
		return new JsonObject { ["item_id"] = i["item_id"].GetValue<int>(), ["quantity"] = i["quantity"].GetValue<int>() };
	}
}
