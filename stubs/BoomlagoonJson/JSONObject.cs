// Stand-in for the Boomlagoon JSON library's JSONObject (namespace Boomlagoon.JSON), handing on to
// Newtonsoft.Json. Only what the game uses: parse a JSON object, write it back as text.
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Boomlagoon.JSON
{
	public class JSONObject
	{
		private JObject mObject;

		private JSONObject(JObject inObject)
		{
			mObject = inObject;
		}

		/// <summary>
		/// The object in the text, or null when the text is not a JSON object.
		/// </summary>
		public static JSONObject Parse(string inText)
		{
			try
			{
				return new JSONObject(JObject.Parse(inText));
			}
			catch (JsonException)
			{
				return null;
			}
		}

		public override string ToString()
		{
			return mObject.ToString(Formatting.None);
		}
	}
}
