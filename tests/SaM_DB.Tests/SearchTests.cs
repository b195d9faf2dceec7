/*
 * Runs SearchViewModel over a fixed three-film catalogue. It checks that ticked criteria combine
 * as AND and that name and genre match case-insensitively within the text. It also checks that
 * year matching is before, same or after inclusively, and that FoundMatches is raised with each
 * search.
 */
using System.Collections.Generic;
using System.Linq;
using ViewModels;
using Xunit;

namespace SaM_DB.Tests
{
    public class SearchTests
    {
        private static SearchViewModel Catalogue()
        {
            // Years 1979, 1999 and 2003 and ratings 8.5, 8.7 and 7.2 let each check keep or drop a
            // known film. All three genres contain "Sci-Fi".
            return new SearchViewModel(new EntityListViewModel(new[]
            {
                new EntityViewModel { Name = "The Matrix", Genre = "Action, Sci-Fi", IMDBRating = 8.7f, ReleaseYear = 1999 },
                new EntityViewModel { Name = "The Matrix Reloaded", Genre = "Action, Sci-Fi", IMDBRating = 7.2f, ReleaseYear = 2003 },
                new EntityViewModel { Name = "Alien", Genre = "Horror, Sci-Fi", IMDBRating = 8.5f, ReleaseYear = 1979 },
            }));
        }

        private static IEnumerable<string> Found(SearchViewModel search)
        {
            return search.FoundEntitys.Entitys.Select(e => e.Name);
        }

        [Fact]
        public void TickedCriteriaCombineAsAnd()
        {
            SearchViewModel search = Catalogue();
            // UseName starts ticked, as the last test relies on, so it is turned off here.
            search.UseName = false;
            search.UseGenre = true;
            search.SearchGenre = "sci-fi";
            search.UseRating = true;
            // A rating of 8 keeps 8.7 and 8.5 but drops 7.2, and "sci-fi" matches every genre. The
            // Matrix and Alien remain, in catalogue order.
            search.SearchRating = 8f;
            search.SearchCommand.Execute(null);
            Assert.Equal(new[] { "The Matrix", "Alien" }, Found(search));

            search.UseName = true;
            search.SearchName = "MATRIX";
            search.SearchCommand.Execute(null);
            // "MATRIX" matches both Matrix names, but the rating floor of 8 still drops Reloaded
            // at 7.2.
            Assert.Equal(new[] { "The Matrix" }, Found(search));
        }

        [Fact]
        public void YearIsMatchedBeforeSameOrAfterInclusively()
        {
            SearchViewModel search = Catalogue();
            search.UseName = false;
            search.UseYear = true;
            search.SearchYear = 1999;

            search.SearchCommand.Execute(null);
            Assert.Equal(new[] { "The Matrix" }, Found(search));

            // Before keeps 1999 and 1979, after keeps 1999 and 2003, and match keeps only 1999.
            // Each mode holds until another command changes it.
            search.SearchYearSelectedBeforeCommand.Execute(null);
            search.SearchCommand.Execute(null);
            Assert.Equal(new[] { "The Matrix", "Alien" }, Found(search));

            search.SearchYearSelectedAfterCommand.Execute(null);
            search.SearchCommand.Execute(null);
            Assert.Equal(new[] { "The Matrix", "The Matrix Reloaded" }, Found(search));

            search.SearchYearSelectedMatchCommand.Execute(null);
            search.SearchCommand.Execute(null);
            Assert.Equal(new[] { "The Matrix" }, Found(search));
        }

        [Fact]
        public void NothingTickedFindsNothingAndFoundMatchesFollows()
        {
            SearchViewModel search = Catalogue();
            var changed = new List<string>();
            // Records each PropertyChanged name so that the final check can count FoundMatches
            // notifications.
            search.PropertyChanged += (s, e) => changed.Add(e.PropertyName);

            // "the" occurs in "The Matrix" and "The Matrix Reloaded" but not in "Alien".
            search.SearchName = "the";
            search.SearchCommand.Execute(null);
            Assert.Equal(2, search.FoundMatches);

            search.UseName = false;
            // With no criterion ticked, the search finds nothing rather than everything.
            search.SearchCommand.Execute(null);
            Assert.Empty(search.FoundEntitys.Entitys);
            Assert.Equal(0, search.FoundMatches);
            // Two searches ran, so FoundMatches is expected to be raised exactly twice.
            Assert.Equal(2, changed.Count(n => n == "FoundMatches"));
        }
    }
}
