/*
 * Stands for one found media file that waits to be matched to a movie. It searches the title
 * service for the file name and lists the hits, and on acceptance turns the chosen hit into an
 * entity. Accepting can copy the file into a movies folder under the database path. It then adds
 * the entity to the shared entity list and hands this item to the results view model, which drops
 * it from the list or from disk. The results, entity list and options objects are shared with the
 * rest of the program and must be supplied.
 */
using System;
using System.Collections.Generic;
using Dae.ToolDev.Framework;
using System.Collections.ObjectModel;
using System.Xml;
using System.Windows;
using System.IO;

namespace ViewModels
{
	public class ResultItemViewModel : ViewModelBase
	{
		#region properties
		private ResultsViewModel _results;
		public ResultsViewModel Results
		{
			get { return _results; }
			set { _results = value; }
		}
		private EntityListViewModel _entitys;
		public EntityListViewModel Entitys
		{
			get { return _entitys; }
			set { _entitys = value; }
		}
		private OptionsViewModel _options;
		public OptionsViewModel Options
		{
			get { return _options; }
			set { _options = value; }
		}
		private string _path = "";
		public string Path
		{
			get { return _path; }
			set { Set<string>(ref _path, value, "Path"); }
		}
		private string _fileName;
		public string FileName
		{
			get { return _fileName; }
			set { Set<string>(ref _fileName, value, "FileName"); }
		}

		#region searching
		private string _searchName;
		public string SearchName
		{
			get { return _searchName; }
			set { Set<string>(ref _searchName, value, "SearchName"); }
		}
		private ObservableCollection<SearchResultViewModel> _searchResults = new ObservableCollection<SearchResultViewModel>();
		public IList<SearchResultViewModel> SearchResults
		{
			get { return _searchResults; }
		}
		private SearchResultViewModel _selectedSearchResult;
		public SearchResultViewModel SelectedSearchResult
		{
			get { return _selectedSearchResult; }
			set { Set<SearchResultViewModel>(ref _selectedSearchResult, value, "SelectedSearchResult"); }
		}
		#endregion
		#endregion
		#region commands
		public DelegateCommand ReSearchCommand
		{ get; private set; }
		public DelegateCommand AcceptSearchCommand
		{ get; private set; }
		#endregion
		#region methods
		public ResultItemViewModel(string file, ResultsViewModel r, EntityListViewModel e, OptionsViewModel o)
		{
			// All three shared objects are required; a null one throws at once.
			if (r == null || e == null || o == null)
				throw new NullReferenceException();

			Path = file;
			Results = r;
			Entitys = e;
			Options = o;

			FileName = System.IO.Path.GetFileNameWithoutExtension(file);
			SearchName = FileName;
			// The first search runs during construction, before the commands exist, so waiting for
			// the network reply delays creating the item.
			SearchOnImdb();

			ReSearchCommand = new DelegateCommand(SearchOnImdb);
			AcceptSearchCommand = new DelegateCommand(AcceptSearchResult);
		}
		public void SearchOnImdb()
		{
			SearchResults.Clear();
			// Set through the field, so no change notification is raised for the cleared
			// selection.
			_selectedSearchResult = null;
			if (SearchName == "")
			{
				return;	
			}
			XmlTextReader reader = null;
			try
			{
				// Escaped, so that a name with '&' or '#' stays one search text.
				reader = new XmlTextReader(IMDBLinks.IMDBBaseSearch + Uri.EscapeDataString(SearchName));
				// The reader fetches the reply from the address itself; with the DTD ignored, a
				// reply that has a doctype is parsed without loading it.
				reader.DtdProcessing = DtdProcessing.Ignore;

				// serRes is non-null only inside an ImdbEntity element; currentNode holds the last
				// element opened inside it, and foundDesc tells whether the reader is inside a
				// Description.
				SearchResultViewModel serRes = null;
				string currentNode = "";
				bool foundDesc = false;

				while (reader.Read())
				{
					switch (reader.NodeType)
					{
						case XmlNodeType.Element:
							if (serRes != null)
							{
								currentNode = reader.Name;
								if (currentNode == "Description")
									foundDesc = true;
							}
							else if (reader.Name == "ImdbEntity")
							{
								currentNode = reader.Name;
								serRes = new SearchResultViewModel();
								// The id attribute of the entity element becomes the result's id.
								while(reader.MoveToNextAttribute())
								{
									if (reader.Name == "id")
										serRes.Id = reader.Value;
								}
							}
							break;
						case XmlNodeType.Text:
							if (serRes != null)
							{
								// Description text is appended because it can come in several text
								// nodes; text counts as the name only before any child element has
								// opened.
								if (foundDesc)
									serRes.Desc += reader.Value;
								else if (currentNode == "ImdbEntity")
									serRes.Name = reader.Value;
							}
							break;
						case XmlNodeType.EndElement:
							if (reader.Name == "Description")
								foundDesc = false;
							else if (reader.Name == "ImdbEntity")
							{
								// Each closed entity element adds one result, so a reply with no
								// entities leaves the list empty.
								SearchResults.Add(serRes);
								serRes = null;
								currentNode = "";
							}
							break;
						case XmlNodeType.Attribute:
						default:
							break;
					}
				}
			}
			catch
			{

			}
			finally
			{
				// Closes the reply stream, also after a failed read.
				if (reader != null)
					reader.Close();
			}
		}
		public void AcceptSearchResult()
		{
			if (SelectedSearchResult != null)
			{
				SearchResultViewModel sel = SelectedSearchResult;

				// Path starts as the found file and is replaced below when the file is copied.
				EntityViewModel e = new EntityViewModel() { Id = sel.Id, Name = sel.Name, Path = Path };

				if (Options.DoGenerateFolderStructure)
				{
					// Path.Combine adds the separator that a chosen folder has no need to end with.
					string moviesDir = System.IO.Path.Combine(Options.DatabasePath, @"movies/");
					// With database path C:/SaM_DB/, name Heat and file D:/x/heat.avi, the copy
					// goes to C:/SaM_DB/movies/Heat/Heat.avi.
					string movieDir = moviesDir + e.Name + @"/";
					e.Path = movieDir + e.Name + System.IO.Path.GetExtension(Path);

					// Rejects movie names that are no file name, such as "Alien: Covenant", and
					// names such as ".." that would place the folder or the file outside the movies
					// folder.
					if ((e.Name != null && e.Name.IndexOfAny(System.IO.Path.GetInvalidFileNameChars()) >= 0)
						|| !IsInsideFolder(movieDir, moviesDir) || !IsInsideFolder(e.Path, movieDir))
					{
						MessageBox.Show("Failed to copy the file.\nThe movie name is not a valid folder name.", "SaM DB: Error");
						return;
					}

					try
					{
						Directory.CreateDirectory(movieDir);
						// File.Copy throws an IOException when the target already exists, which
						// ends here without adding the entity.
						File.Copy(Path, e.Path);
					}
					catch (IOException ex)
					{
						MessageBox.Show("Failed to copy the file.\n" + ex.Message, "SaM DB: Error");
						return;
					}
				}

				e.GetIMDBInfo();

				Entitys.Add(e);
				// The old file is removed from disk only when a copy was made; otherwise the item
				// just leaves the results list.
				if (Options.DoGenerateFolderStructure && Options.DoDeleteOld)
					Results.RemoveFromDisk(this);
				else
					Results.RemoveFromList(this);
			}
		}
		public override string ToString()
		{
			return FileName;
		}
		/// <summary>
		/// Compares full paths, so .. segments are resolved first. The folder gets a trailing
		/// separator, so C:/a/movies2 does not count as inside C:/a/movies. The path must be longer
		/// than the folder, so the folder itself does not count. Case is ignored.
		/// </summary>
		private static bool IsInsideFolder(string path, string folder)
		{
			string fullPath = System.IO.Path.GetFullPath(path);
			string fullFolder = System.IO.Path.GetFullPath(folder);
			if (!fullFolder.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()))
				fullFolder += System.IO.Path.DirectorySeparatorChar;
			return fullPath.Length > fullFolder.Length && fullPath.StartsWith(fullFolder, StringComparison.OrdinalIgnoreCase);
		}
		#endregion
	}
}
