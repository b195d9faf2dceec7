/*
 * A fixture runs the title HTTP service on a background thread and routes every WebRequest through
 * it as the proxy. The tests then check ResultItemViewModel's title search, EntityViewModel's
 * detail lookup (also under a comma-decimal culture) and ResultsViewModel's list removal. As a
 * class fixture it is built once, so all these tests share one service.
 */
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using ViewModels;
using Xunit;

namespace SaM_DB.Tests
{
    /// <summary>
    /// Starts the title service stand-in on a free port and makes it every web request's proxy,
    /// as the README says to point the program at it.
    /// </summary>
    public class TitleServiceFixture
    {
        public TitleServiceFixture()
        {
            // Binding port 0 lets the system pick a free port. The probe is stopped at once so the
            // service can listen on that port.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            // Main loops forever, so it runs on a background thread, which ends with the test
            // process.
            new Thread(() => TitleService.Program.Main(new[] { port.ToString() })) { IsBackground = true }.Start();
            // Waits up to about five seconds, 50 tries 100 ms apart, until a connection succeeds.
            for (int i = 0; i < 50; i++)
            {
                try { new TcpClient("127.0.0.1", port).Close(); break; }
                catch (SocketException) { Thread.Sleep(100); }
            }
            // WebRequests without their own proxy now reach the service. The service answers from
            // the query string alone, whatever host the address names.
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + port);
        }
    }

    public class ResultsTests : IClassFixture<TitleServiceFixture>
    {
        private readonly OptionsViewModel _options = new OptionsViewModel();
        private readonly EntityListViewModel _catalogue = new EntityListViewModel();

        [Fact]
        public void ResultItemListsTheMatchingTitles()
        {
            // The constructor is expected to search at once. The three Matrix titles expected here
            // fit a search for the file name without folder or extension.
            var item = new ResultItemViewModel("c:/films/The Matrix.avi", new ResultsViewModel(), _catalogue, _options);

            Assert.Equal(new[] { "tt0133093", "tt0234215", "tt0242653" }, item.SearchResults.Select(r => r.Id));
            Assert.Equal(new[] { "The Matrix", "The Matrix Reloaded", "The Matrix Revolutions" }, item.SearchResults.Select(r => r.Name));
            // Desc carries the service's Description text: year, a comma, then the genre.
            Assert.Equal("1999, Action, Sci-Fi", item.SearchResults[0].Desc);

            item.SearchName = "alien";
            item.ReSearchCommand.Execute(null);
            Assert.Equal(new[] { "Alien", "Aliens" }, item.SearchResults.Select(r => r.Name));

            // An empty SearchName is expected to give an empty result list.
            item.SearchName = "";
            item.ReSearchCommand.Execute(null);
            Assert.Empty(item.SearchResults);
        }

        [Fact]
        public void GetIMDBInfoFillsAKnownTitleAndLeavesAnUnknownOne()
        {
            // Only Id is set, and the command fetches the other fields for that id.
            var known = new EntityViewModel { Id = "tt0078748" };
            known.RefreshIMDBInfoCommand.Execute(null);

            Assert.Equal("Alien", known.Name);
            Assert.Equal(1979, known.ReleaseYear);
            Assert.Equal("Horror, Sci-Fi", known.Genre);
            Assert.Equal(8.5f, known.IMDBRating);
            Assert.StartsWith("The crew of a cargo ship", known.ShortDesc);
            Assert.Equal("http://posters.invalid/tt0078748.jpg", known.ImageSource);

            // The reply's rating has a decimal point in every culture.
            CultureInfo culture = CultureInfo.CurrentCulture;
            // de-DE uses a comma for decimals, so reading "8.5" by the current culture would give
            // a different number. The culture is restored in finally.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                known.GetIMDBInfo();
                Assert.Equal(8.5f, known.IMDBRating);
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }

            // An id the catalogue is expected not to hold. The entity keeps its Name, with year 0
            // and an empty genre expected.
            var unknown = new EntityViewModel { Id = "tt0000000", Name = "Holiday 2009" };
            unknown.GetIMDBInfo();

            Assert.Equal("Holiday 2009", unknown.Name);
            Assert.Equal(0, unknown.ReleaseYear);
            Assert.Equal("", unknown.Genre);
        }

        [Fact]
        public void RemoveFromListSelectsTheNextOrTheNewLast()
        {
            var results = new ResultsViewModel();
            foreach (string file in new[] { "a.avi", "b.avi", "c.avi" })
                results.Add(new ResultItemViewModel(file, results, _catalogue, _options));

            // Nothing is selected yet, so removing from disk is expected to change nothing.
            results.RemoveSelectedFromDiskCommand.Execute(null);
            Assert.Equal(3, results.Results.Count);

            results.SelectedResult = results.Results[0];
            results.RemoveSelectedFromListCommand.Execute(null);
            // FileName is expected without folder and extension, "b" from "b.avi". Removing index
            // 0 selects the entry that moves into it.
            Assert.Equal(new[] { "b", "c" }, results.Results.Select(r => r.FileName));
            Assert.Equal("b", results.SelectedResult.FileName);

            // Removing the last entry, "c", selects the new last, "b".
            results.SelectedResult = results.Results[1];
            results.RemoveSelectedFromListCommand.Execute(null);
            Assert.Equal("b", results.SelectedResult.FileName);
        }
    }
}
