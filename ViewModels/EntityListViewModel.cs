/*
 * Keeps an observable list of entity view models and the current selection, with methods and a
 * command to add, remove, clear and sort them. Sorting builds a new collection and swaps it in
 * through the property setter, so bindings see the change. Each method that drops items clears the
 * selection first. The list is saved to and loaded from an XML file as a plain List of entity view
 * models.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;
using System.Collections.ObjectModel;
using System.Linq;
using Dae.ToolDev.Framework;

namespace ViewModels
{
	public class EntityListViewModel : ViewModelBase
	{
		#region sorting
		public enum Sorting { Rating, Year, Name, Id, Genre };
		#endregion

		#region properties
		private ObservableCollection<EntityViewModel> _entitys = new ObservableCollection<EntityViewModel>();
		public IList<EntityViewModel> Entitys
		{
			get { return _entitys; }
			// Private, so only Sort replaces the collection; Set raises the change for "Entitys"
			// so a bound view re-reads the new list.
			private set { Set<ObservableCollection<EntityViewModel>>(ref _entitys, (ObservableCollection<EntityViewModel>)value, "Entitys"); }
		}

		private EntityViewModel _selectedEntity;
		public EntityViewModel SelectedEntity
		{
			get { return _selectedEntity; }
			set { Set<EntityViewModel>(ref _selectedEntity, value, "SelectedEntity"); }
		}
		#endregion
		#region commands
		public DelegateCommand RemoveCurrentCommand
		{ get; private set; }
		#endregion
		#region methods
		public EntityListViewModel()
		{
			RemoveCurrentCommand = new DelegateCommand(RemoveCurrent);
			_entitys = new ObservableCollection<EntityViewModel>();
		}
		public EntityListViewModel(IEnumerable<EntityViewModel> ents)
		{
			RemoveCurrentCommand = new DelegateCommand(RemoveCurrent);
			_entitys = new ObservableCollection<EntityViewModel>(ents);
		}
		public void Add(EntityViewModel e)
		{ Entitys.Add(e); }
		public void Remove(EntityViewModel e)
		{
			// The selection is cleared before removal so it never points at an item that has left
			// the list; a null argument removes nothing.
			SelectedEntity = null;
			Entitys.Remove(e);
		}
		public void RemoveCurrent()
		{ Remove(SelectedEntity); }
		public void ClearAll()
		{ SelectedEntity = null; Entitys.Clear(); }
		public void Sort(Sorting sortPar)
		{
			SelectedEntity = null;
			IOrderedEnumerable<EntityViewModel> sorted = null;
			// OrderBy is stable, so items with equal keys keep their current order; any other
			// value falls through to sorting by name.
			switch (sortPar)
			{
				case Sorting.Id:
					sorted = Entitys.OrderBy(o => o.Id);
					break;
				case Sorting.Genre:
					sorted = Entitys.OrderBy(o => o.Genre);
					break;
				case Sorting.Rating:
					sorted = Entitys.OrderBy(o => o.IMDBRating);
					break;
				case Sorting.Year:
					sorted = Entitys.OrderBy(o => o.ReleaseYear);
					break;
				case Sorting.Name:
				default:
					sorted = Entitys.OrderBy(o => o.Name);
					break;
			}
			Entitys = new ObservableCollection<EntityViewModel>(sorted);
		}
		public void SaveTo(string file)
		{
			XmlSerializer serializer = new XmlSerializer(typeof(List<EntityViewModel>));
			// FileMode.Create overwrites an existing file of the same name.
			using (FileStream writer = new FileStream(file, FileMode.Create))
			{
				List<EntityViewModel> list = new List<EntityViewModel>(Entitys);
				serializer.Serialize(writer, list);
				writer.Close();
			}
		}
		static public EntityListViewModel LoadFrom(string file)
		{
			XmlSerializer serializer = new XmlSerializer(typeof(List<EntityViewModel>));
			List<EntityViewModel> list;
			// Only an IOException gives null, so callers must check for null; other reading errors
			// reach the caller.
			try
			{
				using (TextReader reader = new StreamReader(file))
				{
					list = (List<EntityViewModel>)serializer.Deserialize(reader);
					reader.Close();
				}
			}
			catch (IOException)
			{ return null; }
			
			var evm = new EntityListViewModel();
			// Set through the field, so no change notification is raised.
			evm._entitys = new ObservableCollection<EntityViewModel>(list);
			return evm;
		}
		#endregion
	}
}
