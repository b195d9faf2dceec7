// Stand-in for the two web services that the program reads and that can't be reached: the XML
// title search (IMDBLinks.IMDBBaseSearch) and the XML title details (IMDBLinks.ApiBaseSearchInfo).
// A small HTTP server that answers both from the catalogue in titles.xml beside it. The program
// reaches it as its HTTP proxy, so the addresses in IMDBLinks stay as they are (see the README).
// Start: TitleService.exe PORT
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml.Linq;

namespace TitleService
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            XElement[] titles = XDocument.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "titles.xml")).Root.Elements("title").ToArray();

            // A wildcard host, so that proxy requests for any address are taken.
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://+:" + args[0] + "/");
            listener.Start();
            Console.WriteLine("Title service listening on port " + args[0]);

            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                XElement reply = Answer(titles, context.Request.Url.Query);
                if (reply == null)
                {
                    context.Response.StatusCode = 404;
                }
                else
                {
                    byte[] body = Encoding.UTF8.GetBytes(reply.ToString(SaveOptions.DisableFormatting));
                    context.Response.ContentType = "text/xml; charset=utf-8";
                    context.Response.OutputStream.Write(body, 0, body.Length);
                }
                context.Response.Close();
            }
        }

        /// <summary>
        /// "i" asks for one title's details, "q" searches the titles; anything else gets null.
        /// </summary>
        private static XElement Answer(XElement[] titles, string query)
        {
            string id = Parameter(query, "i");
            if (id != null)
            {
                XElement title = titles.FirstOrDefault(t => (string)t.Attribute("id") == id);
                if (title == null)
                    return new XElement("root", new XAttribute("response", "False"), new XElement("error", "Movie not found!"));

                return new XElement("root", new XAttribute("response", "True"),
                    new XElement("movie",
                        new XAttribute("title", (string)title.Attribute("name")),
                        new XAttribute("year", (string)title.Attribute("year")),
                        new XAttribute("genre", (string)title.Attribute("genre")),
                        new XAttribute("plot", (string)title.Attribute("plot")),
                        new XAttribute("poster", (string)title.Attribute("poster")),
                        new XAttribute("imdbRating", (string)title.Attribute("rating")),
                        new XAttribute("imdbID", id)));
            }

            string name = Parameter(query, "q");
            if (name == null)
                return null;

            return new XElement("results",
                titles.Where(t => ((string)t.Attribute("name")).IndexOf(name, StringComparison.OrdinalIgnoreCase) >= 0)
                      .Select(t => new XElement("ImdbEntity", new XAttribute("id", (string)t.Attribute("id")),
                          (string)t.Attribute("name"),
                          new XElement("Description", (string)t.Attribute("year") + ", " + (string)t.Attribute("genre")))));
        }

        /// <summary>
        /// The decoded value of one parameter of a query string, or null when it is absent.
        /// </summary>
        private static string Parameter(string query, string name)
        {
            foreach (string pair in query.TrimStart('?').Split('&'))
            {
                int index = pair.IndexOf('=');
                if (index > 0 && pair.Substring(0, index) == name)
                    return WebUtility.UrlDecode(pair.Substring(index + 1));
            }
            return null;
        }
    }
}
