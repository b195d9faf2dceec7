/*
 * Holds one catalogue entry whose properties raise change notifications through Set and are
 * written to XML under the element names in the attributes. GetIMDBInfo fills the entry from an
 * XML reply by reading the attributes of its movie element. Commands open the title's web link or
 * the entry's local file. Image and ImageSource share one field.
 */
using System.Xml;
using System.Xml.Serialization;
using Dae.ToolDev.Framework;
using System.Diagnostics;
using System.Globalization;
using System.IO;

namespace ViewModels
{
	[XmlRoot("Entity")]
	public class EntityViewModel : ViewModelBase
	{
		#region properties
		private string _id = "";
		private string _name;
		[XmlElement("Name")]
		public string Name
		{
			get { return _name; }
			set { Set<string>(ref _name, value, "Name"); }
		}
		[XmlElement("Id")]
		public string Id
		{
			get { return _id; }
			set { Set<string>(ref _id, value, "Id"); }
		}
		private string _path = "";
		[XmlElement("Path")]
		public string Path
		{
			set { Set<string>(ref _path, value, "Path"); }
			get { return _path; }
		}
		private string _shortDesc = "";
		[XmlElement("ShortDesc")]
		public string ShortDesc
		{
			get { return _shortDesc; }
			set { Set<string>(ref _shortDesc, value, "ShortDesc"); }
		}

		private string _image = "";
		[XmlElement("Image")]
		public string Image 
		{
			get { return _image; }
			// Image and ImageSource share one field; Image is the name used in the XML,
			// ImageSource raises the change notification.
			set { ImageSource = value; }
		}
		[XmlIgnore]
		public string ImageSource
		{
			get { return _image; }
			set { Set<string>(ref _image, value, "ImageSource"); }
		}
		private string _genre = "";
		[XmlElement("Genre")]
		public string Genre
		{
			get { return _genre; }
			set { Set<string>(ref _genre, value, "Genre"); }
		}
		/// <summary>
		/// Zero until filled, so unfetched entries come first in an ascending rating sort.
		/// </summary>
		private float _imdbRating = 0;
		[XmlElement("IMDBRating")]
		public float IMDBRating
		{
			get { return _imdbRating; }
			set { Set<float>(ref _imdbRating, value, "IMDBRating"); }
		}
		private int _releaseYear = 0;
		[XmlElement("ReleaseYear")]
		public int ReleaseYear
		{
			get { return _releaseYear; }
			set { Set<int>(ref _releaseYear, value, "ReleaseYear"); }
		}

		[XmlIgnore]
		public string Link
		{
			// A blank Id gives the bare title base address.
			get { return IMDBLinks.IMDBBaseTitle + Id; }
		}
		#endregion
		#region commands
		[XmlIgnore]
		public DelegateCommand OpenLinkCommand
		{ get; private set; }
		[XmlIgnore]
		public DelegateCommand OpenPathCommand
		{ get; private set; }
		[XmlIgnore]
		public DelegateCommand RefreshIMDBInfoCommand
		{ get; private set; }
		#endregion
		#region methods
		/// <summary>
		/// XmlSerializer calls this parameterless constructor, so loaded entries also get working
		/// commands.
		/// </summary>
		public EntityViewModel()
		{
			OpenLinkCommand = new DelegateCommand(OpenLink);
			OpenPathCommand = new DelegateCommand(OpenPath);
			RefreshIMDBInfoCommand = new DelegateCommand(GetIMDBInfo);
		}
		public void OpenLink()
		{ Process.Start(Link); }
		public void OpenPath()
		{
			// A missing file is silently ignored.
			if (File.Exists(Path))
			{
				Process.Start(Path);
			}
		}
		public void GetIMDBInfo()
		{
			// Any failure in fetching or parsing is swallowed, and fields already set by then are
			// kept.
			try
			{
				using (XmlTextReader reader = new XmlTextReader(IMDBLinks.ApiBaseSearchInfo + Id + IMDBLinks.ApiAttributeXml + IMDBLinks.ApiAttributeFullPlot))
				{
					// Ignoring the DTD lets a reply with a DOCTYPE be read instead of rejected.
					reader.DtdProcessing = DtdProcessing.Ignore;

					while (reader.Read())
					{
						if (reader.NodeType == XmlNodeType.Element)
						{
							if (reader.Name == "movie")
							{
								// Each attribute goes through its property setter, so bindings
								// update as the values arrive.
								while (reader.MoveToNextAttribute())
								{
									// Attribute names are matched case-sensitively, and unknown
									// attributes are skipped.
									if (reader.Name == "title")
										Name = reader.Value;
									else if (reader.Name == "plot")
										ShortDesc = reader.Value;
									else if (reader.Name == "poster")
										Image = reader.Value;
									else if (reader.Name == "year")
										ReleaseYear = int.Parse(reader.Value);
									else if (reader.Name == "imdbRating")
										IMDBRating = float.Parse(reader.Value, CultureInfo.InvariantCulture);
									else if (reader.Name == "genre")
										Genre = reader.Value;
								}
							}
						}
					}
				}
			}
			catch
			{ }
		}
		public override string ToString()
		{
			// Name may be null until it is set or fetched.
			return Name;
		}
		#endregion
	}
}
