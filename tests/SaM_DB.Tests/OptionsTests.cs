/*
 * Checks OptionsViewModel's search-filter list. Adding skips the "*.*" wildcard and repeats,
 * removing moves the selection, the dialog string puts all files first, and Save then Load bring
 * the options back through the current directory.
 */
using System;
using System.IO;
using ViewModels;
using Xunit;

namespace SaM_DB.Tests
{
    public class OptionsTests
    {
        [Fact]
        public void AddFilterSkipsTheWildcardAndRepeats()
        {
            var options = new OptionsViewModel();
            // The expected list holds one "*.avi", so the argument-less first call and the
            // explicit repeat below add nothing. The last assertion expects EditSearchFilter back
            // at "*.*" after an add.
            options.AddFilter();
            options.EditSearchFilter = "*.avi";
            options.AddFilter();
            options.AddFilter("*.avi");

            Assert.Equal(new[] { "*.avi" }, options.SearchFilters);
            Assert.Equal("*.avi", options.SelectedSearchFilter);
            Assert.Equal("*.*", options.EditSearchFilter);
        }

        [Fact]
        public void RemoveFilterSelectsTheNextOrTheNewLast()
        {
            var options = new OptionsViewModel();
            foreach (string f in new[] { "*.avi", "*.mp4", "*.mkv" })
                options.AddFilter(f);

            options.SelectedSearchFilter = "*.avi";
            // Removing "*.avi" at index 0 selects the entry that moves into that index, "*.mp4".
            // Removing the last entry, "*.mkv", then selects the new last, again "*.mp4".
            options.RemoveFilter();
            Assert.Equal("*.mp4", options.SelectedSearchFilter);

            options.SelectedSearchFilter = "*.mkv";
            options.RemoveFilter();
            Assert.Equal("*.mp4", options.SelectedSearchFilter);

            // "*.mp4" is still selected and is the only entry left, so the list ends empty.
            options.RemoveFilter();
            Assert.Empty(options.SearchFilters);
        }

        [Fact]
        public void DialogFilterOffersAllFilesThenEachFilter()
        {
            var options = new OptionsViewModel();
            options.AddFilter("*.avi");
            options.AddFilter("*.mkv");

            // Each filter becomes "ext file (*.ext)|*.ext", taking the text after the dot. These
            // pairs are joined by "|" after the all-files pair.
            Assert.Equal("All files (*.*)|*.*|avi file (*.avi)|*.avi|mkv file (*.mkv)|*.mkv", options.CreateSearchFilterForDialog());
        }

        [Fact]
        public void SaveThenLoadGivesTheOptionsBack()
        {
            // The test moves the current directory to a fresh temp folder, where Save and Load are
            // expected to meet. In finally it restores the old directory before deleting the
            // folder.
            string oldDir = Environment.CurrentDirectory;
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            try
            {
                Environment.CurrentDirectory = dir;
                // Both flags get non-default-looking values so that each one is seen to survive
                // the round trip.
                var saved = new OptionsViewModel { DatabasePath = "d:/films", DoGenerateFolderStructure = false, DoDeleteOld = true };
                saved.AddFilter("*.avi");
                saved.AddFilter("*.mkv");
                Assert.True(saved.Save());

                // A fresh instance, so the checked values can only come from what Save wrote.
                var loaded = new OptionsViewModel();
                Assert.True(loaded.Load());
                Assert.Equal(new[] { "*.avi", "*.mkv" }, loaded.SearchFilters);
                Assert.Equal("d:/films", loaded.DatabasePath);
                Assert.False(loaded.DoGenerateFolderStructure);
                Assert.True(loaded.DoDeleteOld);
            }
            finally
            {
                Environment.CurrentDirectory = oldDir;
                Directory.Delete(dir, true);
            }
        }
    }
}
