/*
 * Each property returns a constant address start; the query ones end in '=' so a value can be
 * appended, and the attribute ones start with '&' to follow such a value.
 */
namespace ViewModels
{
	public class IMDBLinks
	{
		public static string IMDBBaseTitle { get { return "http://www.imdb.com/title/"; } }
		/// <summary>
		/// The search text is appended URL-encoded.
		/// </summary>
		public static string IMDBBaseSearch { get { return "http://www.imdb.com/xml/find?xml=1&nr=1&tt=on&q="; } }

		public static string ApiBaseSearchInfo { get { return "http://www.omdbapi.com/?i="; } }
		public static string ApiBaseSearchName { get { return "http://www.omdbapi.com/?s="; } }
		public static string ApiAttributeXml { get { return "&r=xml"; } }
		public static string ApiAttributeFullPlot { get { return "&plot=full"; } }

	}
}
