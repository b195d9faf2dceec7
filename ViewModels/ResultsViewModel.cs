using Dae.ToolDev.Framework;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;

namespace ViewModels
{
    public class ResultsViewModel : ViewModelBase
    {
        private ObservableCollection<ResultItemViewModel> _results = new ObservableCollection<ResultItemViewModel>();
        public IList<ResultItemViewModel> Results { get { return _results; } }

        private ResultItemViewModel _selectedResult;
        public ResultItemViewModel SelectedResult
        {
            get { return _selectedResult; }
            set { Set(ref _selectedResult, value); }
        }

        public DelegateCommand RemoveSelectedFromDiskCommand { get; private set; }
        public DelegateCommand RemoveSelectedFromListCommand { get; private set; }

        public ResultsViewModel()
        {
            RemoveSelectedFromDiskCommand = new DelegateCommand(RemoveSelectedFromDisk);
            RemoveSelectedFromListCommand = new DelegateCommand(RemoveSelectedFromList);
        }

        /// <summary>
        /// Removes the selected saved script from the Results list and the disk.
        /// </summary>
        public void RemoveSelectedFromDisk()
        {
            // With nothing selected there is no file to delete.
            if (SelectedResult != null)
                RemoveFromDisk(SelectedResult);
        }

        /// <summary>
        /// Removes the selected saved script from the Results list.
        /// </summary>
        public void RemoveSelectedFromList()
        {
            RemoveFromList(SelectedResult);
        }

        /// <summary>
        /// Removes the supplied saved script from the Results list and the disk.
        /// </summary>
        /// <param name="r">The saved script to remove.</param>
        public void RemoveFromDisk(ResultItemViewModel r)
        {
            // The path is read before the item leaves the list, because removal moves the
            // selection and the deleted file must be the one passed in.
            string s = r.Path;
            RemoveFromList(r);
            // The entry is already gone from the list when deletion runs, so a failed delete
            // leaves the file on disk but not in the list. A read-only file fails with
            // UnauthorizedAccessException.
            try
            {
                File.Delete(s);
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
            {
                MessageBox.Show("Failed to delete the file.", "SaM DB: Error");
            }
        }

        /// <summary>
        /// Removes the supplied saved script from the Results list.
        /// </summary>
        /// <param name="r">The saved script to remove.</param>
        public void RemoveFromList(ResultItemViewModel r)
        {
            // An item not in the list, including null, leaves the list and selection unchanged.
            int prevIndex = Results.IndexOf(r);
            if (prevIndex >= 0)
            {
                Results.RemoveAt(prevIndex);
                // Selection moves to the item that slid into the removed slot, or to the new last
                // item when the last was removed. Example: removing index 2 of 3 selects index 1.
                if (prevIndex == Results.Count)
                    prevIndex = Results.Count - 1;
                // After removing the only item the index is -1, and the selection is cleared.
                SelectedResult = prevIndex >= 0 ? Results[prevIndex] : null;
            }
        }

        /// <summary>
        /// Add another saved script to the Results list.
        /// </summary>
        /// <param name="r">The saved script to add.</param>
        public void Add(ResultItemViewModel r)
        {
            Results.Add(r);
        }

        /// <summary>
        /// Removes the supplied saved script from the Results list.
        /// </summary>
        /// <param name="r">The saved script to remove.</param>
        public void Remove(ResultItemViewModel r)
        {
            // Unlike RemoveFromList, this does not move the selection.
            Results.Remove(r);
        }
    }
}
