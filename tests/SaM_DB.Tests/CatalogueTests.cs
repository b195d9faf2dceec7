/*
 * Round-trips a two-film catalogue through SaveTo and LoadFrom, checks that a missing file loads
 * as null, and checks that each sort key and RemoveCurrentCommand reorder or shrink the list and
 * leave SelectedEntity null. Each test builds its own list from TwoMovies, so the tests share no
 * state.
 */
using System.IO;
using System.Linq;
using ViewModels;
using Xunit;

namespace SaM_DB.Tests
{
    public class CatalogueTests
    {
        // The first entity comes last by every sort key.
        private static EntityListViewModel TwoMovies()
        {
            // Alien sorts first on each key: "Alien" before "The Matrix", tt0078748 before
            // tt0133093, Horror before Sci-Fi, 8.5 below 8.7, and 1979 before 1999. One expected
            // order therefore serves all five keys. Alien leaves ShortDesc, Path and Image unset.
            return new EntityListViewModel(new[]
            {
                new EntityViewModel { Name = "The Matrix", Id = "tt0133093", Genre = "Sci-Fi", IMDBRating = 8.7f, ReleaseYear = 1999, ShortDesc = "A hacker learns the truth.", Path = "c:/films/matrix.avi", Image = "http://posters/matrix.jpg" },
                new EntityViewModel { Name = "Alien", Id = "tt0078748", Genre = "Horror", IMDBRating = 8.5f, ReleaseYear = 1979 },
            });
        }

        [Fact]
        public void SaveToThenLoadFromGivesTheEntitiesBack()
        {
            // GetTempFileName creates an empty file, which SaveTo writes over. The finally block
            // deletes it even when an assertion fails.
            string file = Path.GetTempFileName();
            try
            {
                TwoMovies().SaveTo(file);
                EntityListViewModel loaded = EntityListViewModel.LoadFrom(file);

                // Order is expected as saved, not sorted, so index 0 is still The Matrix.
                Assert.Equal(new[] { "The Matrix", "Alien" }, loaded.Entitys.Select(e => e.Name));
                EntityViewModel matrix = loaded.Entitys[0];
                Assert.Equal("tt0133093", matrix.Id);
                Assert.Equal("Sci-Fi", matrix.Genre);
                Assert.Equal(8.7f, matrix.IMDBRating);
                Assert.Equal(1999, matrix.ReleaseYear);
                Assert.Equal("A hacker learns the truth.", matrix.ShortDesc);
                Assert.Equal("c:/films/matrix.avi", matrix.Path);
                // The value given to Image is expected back from ImageSource after the round trip.
                Assert.Equal("http://posters/matrix.jpg", matrix.ImageSource);
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void LoadFromAMissingFileGivesNull()
        {
            // A random name in the temp folder that nothing creates, so the file is absent.
            Assert.Null(EntityListViewModel.LoadFrom(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())));
        }

        [Theory]
        [InlineData(EntityListViewModel.Sorting.Name)]
        [InlineData(EntityListViewModel.Sorting.Id)]
        [InlineData(EntityListViewModel.Sorting.Genre)]
        [InlineData(EntityListViewModel.Sorting.Rating)]
        [InlineData(EntityListViewModel.Sorting.Year)]
        public void SortOrdersByTheKeyAscending(EntityListViewModel.Sorting key)
        {
            EntityListViewModel list = TwoMovies();
            // A selection is made first so that the test can see sorting clear it.
            list.SelectedEntity = list.Entitys[0];
            list.Sort(key);

            Assert.Equal(new[] { "Alien", "The Matrix" }, list.Entitys.Select(e => e.Name));
            Assert.Null(list.SelectedEntity);
        }

        [Fact]
        public void RemoveCurrentRemovesTheSelectedEntity()
        {
            EntityListViewModel list = TwoMovies();
            list.SelectedEntity = list.Entitys[0];
            // The command acts on SelectedEntity, so the selection set just before decides which
            // film goes.
            list.RemoveCurrentCommand.Execute(null);

            Assert.Equal(new[] { "Alien" }, list.Entitys.Select(e => e.Name));
            Assert.Null(list.SelectedEntity);
        }
    }
}
