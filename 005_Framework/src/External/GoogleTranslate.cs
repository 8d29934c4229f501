/*
 * Translates English text into a culture's two-letter language with a Google translate endpoint,
 * whose base address the TranslateAddress app setting can override. Any exception, including an
 * empty reply, makes it return null.
 */
using System.Globalization;
using Framework.Functions;

namespace Framework.External;

public static class GoogleTranslate {

	//	Returning the translated text
	public static string TranslateText(string input, CultureInfo cultureInfo) {

		string translationText = null;
		try {
			string iso = cultureInfo.TwoLetterISOLanguageName;
			string requestText =
				(System.Configuration.ConfigurationManager.AppSettings["TranslateAddress"] ?? "https://translate.googleapis.com/") + "translate_a/single?client=gtx" +
				$"&sl={"en"}&tl={iso}&dt=t" +
				$"&q={Uri.EscapeDataString(input)}";
			string Json = WebApi.GetString(requestText);
			dynamic result = SerializationFunctions.DeserializeFromJson<List<System.Text.Json.Nodes.JsonNode>>(Json)[0];
			// The reply's first element is a list of segments, and the first entry of each segment
			// is its translated text, appended after a space.
			foreach (object iList in result) {
				var j = (iList as System.Collections.IEnumerable).GetEnumerator();
				j.MoveNext();
				translationText += " " + Convert.ToString(j.Current);
			}
			// Removes the leading space added before the first segment.
			if (translationText.Length > 1) { translationText = translationText.Substring(1); };


		} catch (Exception) {}


		return translationText;
	}
}
