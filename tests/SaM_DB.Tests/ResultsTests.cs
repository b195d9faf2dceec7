using System.Linq;
using ViewModels;
using Xunit;

namespace SaM_DB.Tests
{
    public class ResultsTests
    {
        private readonly OptionsViewModel _options = new OptionsViewModel();
        private readonly EntityListViewModel _catalogue = new EntityListViewModel();

        [Fact]
        public void RemoveFromListSelectsTheNextOrTheNewLast()
        {
            var results = new ResultsViewModel();
            foreach (string file in new[] { "a.avi", "b.avi", "c.avi" })
                results.Add(new ResultItemViewModel(file, results, _catalogue, _options));

            results.SelectedResult = results.Results[0];
            results.RemoveSelectedFromListCommand.Execute(null);
            Assert.Equal(new[] { "b", "c" }, results.Results.Select(r => r.FileName));
            Assert.Equal("b", results.SelectedResult.FileName);

            results.SelectedResult = results.Results[1];
            results.RemoveSelectedFromListCommand.Execute(null);
            Assert.Equal("b", results.SelectedResult.FileName);
        }
    }
}
