// Stand-in for the game's web service (the server behind WsWebService), in-process. It answers each
// call by name with string parameters, as the real service does over the wire: the answer is text
// (XML the client reads into its own types, or a plain value) or an error. It does the real work on
// its own state, kept as JSON in the file named by the environment variable GAME_SERVER_STATE
// (default ~/.cycle-game/server.json). Core here: state load/save, dispatch by name, tokens.
// Each area is a file of its own (Accounts.cs, Marketing.cs ...): its [WebMethod] calls on this
// partial class and its part of ServerState. It never grants membership.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace GameServer
{
	/// <summary>Marks a method of Server that the client may call by name.</summary>
	[AttributeUsage(AttributeTargets.Method)]
	public class WebMethodAttribute : Attribute
	{
	}

	/// <summary>An error answer (the service's fault); the client reports it as ERROR.</summary>
	public class ServerFault : Exception
	{
		public ServerFault(string inMessage) : base(inMessage)
		{
		}
	}

	/// <summary>The answer to a call: Text, or Error when the call failed; Time is the server's clock.</summary>
	public class ServerReply
	{
		public string Text;
		public string Error;
		public DateTime Time;
	}

	/// <summary>The server's state; each area adds its part in its own file.</summary>
	public partial class ServerState
	{
		/// <summary>API token -> user ID. A user has one token at a time: a new login ends the old one.</summary>
		public Dictionary<string, string> Tokens = new Dictionary<string, string>();
	}

	public partial class Server
	{
		private static Server mInstance = null;
		private static readonly JsonSerializerOptions mJson = new JsonSerializerOptions { IncludeFields = true, WriteIndented = true };

		private string mPath;

		public ServerState State;

		/// <summary>The server, its state read from the state file at first use.</summary>
		public static Server pInstance
		{
			get
			{
				if (mInstance == null)
				{
					mInstance = new Server();
				}
				return mInstance;
			}
		}

		private Server()
		{
			mPath = Environment.GetEnvironmentVariable("GAME_SERVER_STATE");
			if (string.IsNullOrEmpty(mPath))
			{
				mPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".cycle-game", "server.json");
			}
			State = File.Exists(mPath) ? JsonSerializer.Deserialize<ServerState>(File.ReadAllText(mPath), mJson) : new ServerState();
		}

		/// <summary>Writes the state file.</summary>
		public void Save()
		{
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(mPath)));
			File.WriteAllText(mPath, JsonSerializer.Serialize(State, mJson));
		}

		/// <summary>
		/// Runs the call of that name with the parameters in order (missing ones are null) and saves
		/// the state. Only [WebMethod] methods can be called.
		/// </summary>
		public ServerReply Call(string inName, params string[] inParams)
		{
			ServerReply reply = new ServerReply();
			reply.Time = DateTime.UtcNow;
			MethodInfo method = GetType().GetMethod(inName ?? string.Empty, BindingFlags.Public | BindingFlags.Instance);
			if (method == null || method.GetCustomAttribute<WebMethodAttribute>() == null)
			{
				reply.Error = "no such call: " + inName;
				return reply;
			}

			object[] args = method.GetParameters().Select((p, i) => (inParams != null && i < inParams.Length) ? inParams[i] : null).ToArray();

			try
			{
				reply.Text = (string)method.Invoke(this, args);
				Save();
			}
			catch (TargetInvocationException e)
			{
				reply.Error = (e.InnerException is ServerFault) ? e.InnerException.Message : e.InnerException.ToString();
			}
			return reply;
		}

		/// <summary>A new token for the user; the user's older token stops being valid.</summary>
		public string NewToken(string inUserID)
		{
			foreach (string token in State.Tokens.Where(p => p.Value == inUserID).Select(p => p.Key).ToList())
			{
				State.Tokens.Remove(token);
			}
			string newToken = Guid.NewGuid().ToString("N");
			State.Tokens[newToken] = inUserID;
			return newToken;
		}

		public bool IsValidToken(string inToken)
		{
			return !string.IsNullOrEmpty(inToken) && State.Tokens.ContainsKey(inToken);
		}

		/// <summary>The user ID of a valid token; a fault otherwise.</summary>
		public string UserIDOf(string inToken)
		{
			if (!IsValidToken(inToken))
			{
				throw new ServerFault("invalid api token");
			}
			return State.Tokens[inToken];
		}

		public static int Int(string inValue)
		{
			int value;
			return int.TryParse(inValue, out value) ? value : 0;
		}

		public static bool Bool(string inValue)
		{
			return string.Equals(inValue, "true", StringComparison.OrdinalIgnoreCase);
		}
	}
}
