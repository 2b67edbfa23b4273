// Marketing area of the game's server stand-in (see Server.cs): the news messages the marketing team
// posts for the app (a fresh state holds the two posted so far). Each message is a set of named fields
// (as the client's MarketingMessage names them).
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace GameServer
{
	public partial class ServerState
	{
		public List<Dictionary<string, string>> MarketingMessages = new List<Dictionary<string, string>>
		{
			new Dictionary<string, string> { { "MessageAlert", "New tracks!" }, { "MessageText", "Two new race tracks are waiting for you." }, { "ImageUrl", "RS_DATA/News/NewsTracks.png" } },
			new Dictionary<string, string> { { "MessageAlert", "Weekend challenge" }, { "MessageText", "Race a friend this weekend and beat their score." }, { "ImageUrl", "RS_DATA/News/NewsChallenge.png" } }
		};
	}

	public partial class Server
	{
		[WebMethod]
		public string GetMarketingMessages(string appInstallID, string byProductGroup)
		{
			return new XElement("ArrayOfMarketingMessage", new XElement("MarketingMessages", State.MarketingMessages.Select(m =>
				new XElement("MarketingMessage", m.Select(f => new XElement(f.Key, f.Value)))))).ToString();
		}
	}
}
