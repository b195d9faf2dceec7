/*
 * Filters the shared entity list by any mix of name, genre, rating and release year, and exposes
 * the matches as a separate entity list with a match count. Each criterion has its own on/off flag
 * and its own bound parameter, and three commands choose how the year is compared. Search rebuilds
 * the found list each time it runs and leaves the shared list untouched.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dae.ToolDev.Framework;
using System.Windows;


namespace ViewModels
{
	public class SearchViewModel : ViewModelBase
	{
		#region properties
		#region Selected criterea
		private bool _useName = true;
		public bool UseName
		{
			get { return _useName; }
			set { Set<bool>(ref _useName, value, "UseName"); }
		}
		private bool _useGenre = false;
		public bool UseGenre
		{
			get { return _useGenre; }
			set { Set<bool>(ref _useGenre, value, "UseGenre"); }
		}
		private bool _useRating = false;
		public bool UseRating
		{
			get { return _useRating; }
			set { Set<bool>(ref _useRating, value, "UseRating"); }
		}
		private bool _useYear = false;
		public bool UseYear
		{
			get { return _useYear; }
			set { Set<bool>(ref _useYear, value, "UseYear"); }
		}
		#endregion

		#region Search parameters
		/// <summary>
		/// Name and genre start with prompt text, which is searched like any other text when its
		/// flag is on.
		/// </summary>
		private string _searchName = "search on name";
		public string SearchName
		{
			get { return _searchName; }
			set { Set<string>(ref _searchName, value, "SearchName"); }
		}
		private string _searchGenre = "search on genre";
		public string SearchGenre
		{
			get { return _searchGenre; }
			set { Set<string>(ref _searchGenre, value, "SearchGenre"); }
		}
		/// <summary>
		/// A match needs an IMDBRating at or above this value.
		/// </summary>
		private float _searchRating = 50f;
		public float SearchRating
		{
			get { return _searchRating; }
			set { Set<float>(ref _searchRating, value, "SearchRating"); }
		}
		private int _searchYear = 2000;
		public int SearchYear
		{
			get { return _searchYear; }
			set { Set<int>(ref _searchYear, value, "SearchYear"); }
		}
		/// <summary>
		/// Changed only by the three year commands, which raise no change notification.
		/// </summary>
		private TimePlace _searchYearPos = TimePlace.Same; //indicated if the year parameter must be before/same/after given.
		#endregion
		#region years
		public int MinYear { get { return 1800; } }
		/// <summary>
		/// Read from the clock on every get.
		/// </summary>
		public int MaxYear { get { return System.DateTime.Now.Year; } } //current year
		#endregion

		#region Result entitys
		private EntityListViewModel _allEntitys;
		private EntityListViewModel _foundEntitys = new EntityListViewModel();
		public EntityListViewModel AllEntitys
		{
			get { return _allEntitys; }
		}
		public EntityListViewModel FoundEntitys
		{
			get { return _foundEntitys; }
			set 
			{ 
				Set<EntityListViewModel>(ref _foundEntitys, value, "FoundEntitys");
				// FoundMatches is computed from the found list, so its change is raised each time
				// the list is replaced.
				OnPropertyChanged("FoundMatches");
			}
		}
		public int FoundMatches { get { return FoundEntitys.Entitys.Count; } }
		#endregion
		#endregion

		#region commands
		public DelegateCommand SearchCommand
		{ get; private set; }
		public DelegateCommand SearchYearSelectedBeforeCommand
		{ get; private set; }
		public DelegateCommand SearchYearSelectedMatchCommand
		{ get; private set; }
		public DelegateCommand SearchYearSelectedAfterCommand
		{ get; private set; }
		#endregion

		#region methods
		public SearchViewModel(EntityListViewModel e)
		{
			if (e == null)
				throw new NullReferenceException();

			//set ref
			_allEntitys = e;

			//bind commands
			SearchCommand = new DelegateCommand(Search);
			SearchYearSelectedBeforeCommand = new DelegateCommand(SearchYearSelectedBefore);
			SearchYearSelectedMatchCommand = new DelegateCommand(SearchYearSelectedMatch);
			SearchYearSelectedAfterCommand = new DelegateCommand(SearchYearSelectedAfter);
		}
		public void Search()
		{
			// With no criterion on, the result is empty rather than the whole list.
			if (!UseName && !UseGenre && !UseRating && !UseYear)
			{ //no criterea so remove all.
				FoundEntitys = new EntityListViewModel(); 
			}
			else
			{ //some criterea so apply some search conditions.
				// The Where calls stack lazily, so an entity must pass every active criterion;
				// they run when the new list copies the items below.
				IEnumerable<EntityViewModel> list = AllEntitys.Entitys; //all entities.
				
				if (UseName) //apply name criterea
					list = list.Where(ent => ent.Name.ToLower().Contains(SearchName.ToLower()));
				if (UseGenre) //apply genre criterea
					list = list.Where(ent => ent.Genre.ToLower().Contains(SearchGenre.ToLower()));
				if (UseRating) //apply rating criterea
					list = list.Where(ent => ent.IMDBRating >= SearchRating);
				if (UseYear) //apply time criterea
				{
					switch (_searchYearPos) //check the position of the searh year in the time span.
					{
						case TimePlace.Before:
							// Before and After include the year itself: with 2000, Before keeps
							// 1999 and 2000.
							list = list.Where(ent => ent.ReleaseYear <= SearchYear);
							break;
						case TimePlace.After:
							list = list.Where(ent => ent.ReleaseYear >= SearchYear);
							break;
						case TimePlace.Same:
						default:
							list = list.Where(ent => ent.ReleaseYear == SearchYear);
							break;
					}
				} //end application of criterea

				// Assigning through the property also raises the FoundMatches change.
				FoundEntitys = new EntityListViewModel(list); //set list of found entitys to result list.
			}
		}
		#region command helpers
		public enum TimePlace { Before, Same, After };
		public void SearchYearSelectedBefore()
		{ _searchYearPos = TimePlace.Before; }
		public void SearchYearSelectedMatch()
		{ _searchYearPos = TimePlace.Same; }
		public void SearchYearSelectedAfter()
		{ _searchYearPos = TimePlace.After; }
		#endregion
		#endregion
	}
}
