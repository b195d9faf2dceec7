/*
 * Holds the user's file search filters and database options, edits the filter list through the add
 * and remove commands, and turns that list into filter strings. Save writes every option to an ini
 * file in the working directory, and Load reads it back line by line into the same properties.
 * Both return false instead of throwing when the file cannot be written or read.
 */
using System;
using System.Collections.Generic;
using Dae.ToolDev.Framework;
using System.Collections.ObjectModel;
using System.IO;

namespace ViewModels
{
	public class OptionsViewModel : ViewModelBase
	{
		#region properties
		private ObservableCollection<string> _searchFilters = new ObservableCollection<string>();
		public IList<string> SearchFilters
		{
			get { return _searchFilters; }
		}
		private string _selectedSearchFilter;
		public string SelectedSearchFilter
		{
			get { return _selectedSearchFilter; }
			set { Set<string>(ref _selectedSearchFilter, value, "SelectedSearchFilter"); }
		}
		/// <summary>
		/// *.* doubles as the empty edit value: AddFilter never stores it, and the parameterless
		/// AddFilter puts it back after each add.
		/// </summary>
		private string _editSearchFilter = "*.*";
		public string EditSearchFilter
		{
			get { return _editSearchFilter; }
			set { Set<string>(ref _editSearchFilter, value, "EditSearchFilter"); }
		}
		private string _databasePath = "C:/SaM_DB/";
		public string DatabasePath
		{
			get { return _databasePath; }
			set { Set<string>(ref _databasePath, value, "DatabasePath"); }
		}
		private bool _doGenerateFolderStructure = true;
		public bool DoGenerateFolderStructure
		{
			get { return _doGenerateFolderStructure; }
			set { Set<bool>(ref _doGenerateFolderStructure, value, "DoGenerateFolderStructure"); }
		}
		private bool _doDeleteOld = false;
		public bool DoDeleteOld
		{
			get { return _doDeleteOld; }
			set { Set<bool>(ref _doDeleteOld, value, "DoDeleteOld"); }
		}
		#endregion
		#region commands
		public DelegateCommand AddFilterCommand
		{ get; private set; }
		public DelegateCommand RemoveFilterCommand
		{ get; private set; }
		#endregion
		#region methods
		public OptionsViewModel()
		{
			AddFilterCommand = new DelegateCommand(AddFilter);
			RemoveFilterCommand = new DelegateCommand(RemoveFilter);
		}
		public void AddFilter()
		{
			AddFilter(EditSearchFilter);
			EditSearchFilter = "*.*";
		}
		public void AddFilter(string filter)
		{
			// Skips the wildcard and duplicates, and makes a newly added filter the selection;
			// adding *.avi twice stores it once.
			if (filter != "*.*")
			{
				if (!SearchFilters.Contains(filter))
				{
					SearchFilters.Add(filter);
					SelectedSearchFilter = filter;
				}
			}
		}
		public void RemoveFilter()
		{
			// IndexOf gives -1 when nothing or an unknown value is selected, which ends the call.
			int curInd = SearchFilters.IndexOf(SelectedSearchFilter);
			if (curInd < 0)
				return;

			SearchFilters.RemoveAt(curInd);
			// Keeps the selection at the same index, or on the new last item when the last one was
			// removed; with [a,b,c] and c selected, [a,b] is left with b selected. Removing the
			// only filter leaves the selection unchanged.
			if (curInd == SearchFilters.Count)
				curInd = SearchFilters.Count - 1;
			if (curInd < 0) 
				return;

			SelectedSearchFilter = SearchFilters[curInd];
		}
		public string CreateSearchFilter()
		{
			// For *.avi and *.mkv this gives *.avi|*.mkv; with no filters it gives an empty
			// string.
			return string.Join("|", SearchFilters);
		}
		public string CreateSearchFilterForDialog()
		{
			string filter = "All files (*.*)|*.*";
			foreach(string s in SearchFilters)
			{
				// Each filter adds a description and pattern pair; for *.avi the text after the
				// first dot gives "avi file (*.avi)|*.avi".
				filter += "|" + s.Substring(s.IndexOf('.') + 1) + " file (" + s + ")|" + s;
			}
			return filter;
		}
		public bool Save()
		{
			try
			{
				// A relative path, so the file is written in the current working directory;
				// StreamWriter replaces any existing file.
				using (StreamWriter writer = new StreamWriter(@"SaM_DB.ini"))
				{
					writer.Write(";SaM DB ini file\n");
					writer.Write(";all options from Sam_DB");
					writer.Write("\n[options]");
					writer.Write("\nfilters=");
					writer.Write(CreateSearchFilter());
					writer.Write("\ndatabasePath=");
					writer.Write(DatabasePath);
					writer.Write("\ngenFolderStruct=");
					// Booleans are written as True or False, which Convert.ToBoolean still accepts
					// after Load lowercases them.
					writer.Write(DoGenerateFolderStructure);
					writer.Write("\ndeleteOld=");
					writer.Write(DoDeleteOld);
					writer.Write("\n\n\n");
				}
			}
			catch
			{ return false; }
			return true;
		}
		public bool Load()
		{
			try
			{
				using (StreamReader reader = new StreamReader(@"SaM_DB.ini"))
				{
					string line;
					bool inOptions = false;
					while ((line = reader.ReadLine()) != null)
					{
						line = line.Trim();
						if (line == "")
							continue;

						// Lowercasing makes section and key names case-insensitive; values are
						// lowercased as well.
						line = line.ToLower();

						// The empty check above guarantees the line has at least one character.
						switch (line[0])
						{
							case '['://section
								// Only keys under [options] are applied; any other section
								// switches them off until [options] appears again.
								if (line == "[options]")
									inOptions = true;
								else
									inOptions = false;
								break;
							case ';'://comment - skip
								break;
							default:
								int index = line.IndexOf('=');
								// Lines without '=' are skipped.
								if (index == -1)
									continue;
								string name, value;
								name = line.Substring(0, index);
								value = line.Substring(index + 1);

								if (inOptions)
								{
									if (name == "filters")
									{
										// Empty parts are skipped, so saving no filters loads none.
										string[] parts = value.Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
										// Loaded filters are added to any already in the list, and
										// AddFilter drops duplicates and selects each new one.
										foreach(string s in parts)
											AddFilter(s);
									}
									else if (name == "databasepath")
										DatabasePath = value;
									else if (name == "genfolderstruct")
										DoGenerateFolderStructure = Convert.ToBoolean(value);
									else if (name == "deleteold")
										DoDeleteOld = Convert.ToBoolean(value);
								}
								break;
						}

					}
				}
			}
			catch
			{
				// Any failure, such as a value that is not a boolean, returns false and keeps the
				// options already read.
				return false;
			}
			return true;
		}
		#endregion
	}
}
