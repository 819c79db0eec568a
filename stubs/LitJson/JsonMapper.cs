// Stand-in for LitJson's JsonMapper (the JSON library the game used in Unity): hands on to Newtonsoft.Json.
// As LitJson: public fields and properties, enums as numbers, non-ASCII written as \uXXXX;
// reading makes new objects and lists (no merging into field defaults), ignores unknown members, never parses dates.
using Newtonsoft.Json;

namespace LitJson {
	public static class JsonMapper {
		private static readonly JsonSerializerSettings writeSettings = new JsonSerializerSettings {
			StringEscapeHandling = StringEscapeHandling.EscapeNonAscii,
		};
		private static readonly JsonSerializerSettings readSettings = new JsonSerializerSettings {
			ObjectCreationHandling = ObjectCreationHandling.Replace,
			MissingMemberHandling = MissingMemberHandling.Ignore,
			DateParseHandling = DateParseHandling.None,
		};

		public static string ToJson(object obj) {
			return JsonConvert.SerializeObject(obj, writeSettings);
		}

		public static T ToObject<T>(string json) {
			return JsonConvert.DeserializeObject<T>(json, readSettings);
		}
	}
}
