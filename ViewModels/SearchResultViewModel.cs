/*
 * Holds one search hit's name, id and description as change-notifying properties, derives a web
 * link from the id, and exposes a command that opens that link; the command and ToString both read
 * Link, so each reflects the current Id.
 */
using Dae.ToolDev.Framework;

namespace ViewModels
{
    public class SearchResultViewModel : ViewModelBase
    {
        private string _name;
        public string Name
        {
            get { return _name; }
            set { Set(ref _name, value); }
        }

        private string _id = "";
        public string Id
        {
            get { return _id; }
            set { Set(ref _id, value); }
        }

        /// <summary>
        /// Computed on each read from the base prefix plus Id, with no backing field.
        /// </summary>
        public string Link
        {
            get { return IMDBLinks.IMDBBaseTitle + Id; }
        }

        private string _desc;
        public string Desc
        {
            get { return _desc; }
            set { Set(ref _desc, value); }
        }

        public DelegateCommand OpenLinkInBrowserCommand { get; private set; }

        public SearchResultViewModel()
        {
            OpenLinkInBrowserCommand = new DelegateCommand(OpenLinkInBrowser);
        }

        /// <summary>
        /// Opens the IMDB page in the user's browser.
        /// </summary>
        public void OpenLinkInBrowser()
        {
            // Passes the link to the shell, which opens it with the system's default handler.
            System.Diagnostics.Process.Start(Link);
        }

        public override string ToString()
        {
            // Null Name or Desc concatenate as empty text.
            return Name + " - " + Link + " - " + Desc;
        }
    }
}
