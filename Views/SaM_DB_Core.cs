/*
 * The main window's view model: it owns the options, the catalogue list and every menu command,
 * and each command runs a WinForms or WPF dialog and then acts on the list. At construction it
 * hooks the window's Closing event, loads the options (asking for a database folder on a first
 * run) and then reads the default catalogue from that folder. On closing, or on Exit, the current
 * list is written back to that same default file. Result, options, search and about windows are
 * opened non-modally.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Dae.ToolDev.Framework;

using ViewModels;

using System.Windows;
using System.Windows.Forms;

namespace Views
{
    public class SaM_DB_Core : ViewModelBase
    {

        /// <summary>
        /// The one options instance for the object's lifetime; it is filled by Load in the
        /// constructor and handed to the options window and to every result item.
        /// </summary>
        public OptionsViewModel Options { get { return _options; } }

        public EntityListViewModel EntityList
        {
            get { return _entityList; }
            // Only the constructor and LoadFrom replace the list, and each does so only when a
            // load returned a non-null list.
            private set { Set(ref _entityList, value, "EntityList"); }
        }

        /// <summary>
        /// Used as the Owner of the child windows and as the parent of the options error message.
        /// </summary>
        public Window MainWindow { get { return _mainWindow; } }

        public DelegateCommand SaveAsCommand { get; private set; }

        public DelegateCommand LoadFromCommand { get; private set; }

        public DelegateCommand ExitCommand { get; private set; }

        public DelegateCommand AddFromCommand { get; private set; }

        public DelegateCommand AddFileCommand { get; private set; }

        public DelegateCommand OpenSearchCommand { get; private set; }

        public DelegateCommand SortByNameCommand { get; private set; }

        public DelegateCommand SortByIDCommand { get; private set; }

        public DelegateCommand SortByYearCommand { get; private set; }

        public DelegateCommand SortByGenreCommand { get; private set; }

        public DelegateCommand SortByRatingCommand { get; private set; }

        public DelegateCommand RefreshInfoAllCommand { get; private set; }

        public DelegateCommand OpenOptionsCommand { get; private set; }

        public DelegateCommand OpenAboutCommand { get; private set; }

        private OptionsViewModel _options = new OptionsViewModel();

        /// <summary>
        /// EntityPool des Datenbanks
        /// </summary>
        private EntityListViewModel _entityList = new EntityListViewModel();

        /// <summary>
        /// Main Window
        /// </summary>
        private Window _mainWindow;

        /// <summary>
        /// The catalogue in the database folder, read at startup and saved on closing.
        /// </summary>
        private string DefaultDatabaseFile
        {
            // Worked out on every read, so a folder changed in the options moves the closing save
            // too; with DatabasePath "D:\Movies" this gives "D:\Movies\default_DB.xml".
            get { return System.IO.Path.Combine(Options.DatabasePath, "default_DB.xml"); }
        }


        /// <summary>
        /// The order matters: Closing is hooked first, the commands are created, the options are
        /// loaded or set up, and only then is the default catalogue read from the folder those
        /// options name.
        /// </summary>
        public SaM_DB_Core(Window mWnd)
        {
            // reference to main window
            _mainWindow = mWnd;

            // initialization work
            _mainWindow.Closing += new System.ComponentModel.CancelEventHandler(MainWindowClosing);


            // create commands
            SaveAsCommand = new DelegateCommand(SaveAs);
            LoadFromCommand = new DelegateCommand(LoadFrom);
            ExitCommand = new DelegateCommand(Exit);
            // AddFromCommand adds a whole folder through AddDir, while AddFileCommand picks single
            // files through AddFile.
            AddFromCommand = new DelegateCommand(AddDir);
            AddFileCommand = new DelegateCommand(AddFile);
            OpenSearchCommand = new DelegateCommand(OpenSearch);
            SortByNameCommand = new DelegateCommand(SortByName);
            SortByIDCommand = new DelegateCommand(SortById);
            SortByYearCommand = new DelegateCommand(SortByYear);
            SortByGenreCommand = new DelegateCommand(SortByGenre);
            SortByRatingCommand = new DelegateCommand(SortByRating);
            RefreshInfoAllCommand = new DelegateCommand(RefreshInfoAll);
            OpenOptionsCommand = new DelegateCommand(OpenOptions);
            OpenAboutCommand = new DelegateCommand(OpenAbout);

            // A failed options load counts as first run: the database folder is chosen and
            // defaults are created.
            if (!Options.Load())
            {
                // The message comes before the folder dialog so that the dialog has some context.
                System.Windows.MessageBox.Show("Select a folder to save the database data.", "SaM DB: Init");

                // Cancelling the folder choice ends the process with exit code 0.
                if (!ChooseDBDir())
                {
                    // No catalogue is open yet, so none is saved.
                    System.Environment.Exit(0);
                    return;
                }

                // CreateDirectory also succeeds when the folder already exists.
                System.IO.Directory.CreateDirectory(Options.DatabasePath);

                // Add standard file filters
                Options.AddFilter("*.avi");
                // GetFiles matches filter entries written as "*.ext", like these, against "*" plus
                // a file's lowercased extension.
                Options.AddFilter("*.mp4");
                Options.AddFilter("*.mkv");
                Options.AddFilter("*.mpg");

                // The chosen folder and the default filters are saved before the catalogue is
                // read.
                SaveOptions();
            }

            // Read at a first run too, so a folder chosen again finds its catalogue.
            EntityListViewModel dbTemp = EntityListViewModel.LoadFrom(DefaultDatabaseFile);
            // A null result keeps the empty list created when the field was initialised.
            if (dbTemp != null) EntityList = dbTemp;


        }

        #region Event Handler

        /// <summary>
        /// Saves the Database as default
        /// </summary>
        private void MainWindowClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The folder may have been changed in the options to a new one.
            System.IO.Directory.CreateDirectory(Options.DatabasePath);
            // The event's Cancel flag is never set, so the window always closes after the save.
            EntityList.SaveTo(DefaultDatabaseFile);
        }
        #endregion

        #region Menu Commands

        /// <summary>
        /// Saves the Database into a specified file
        /// </summary>
        public void SaveAs()
        {
            // CheckFileExists is false so that a new file name can be typed, while CheckPathExists
            // requires its folder to exist; a cancelled dialog saves nothing.
            System.Windows.Forms.SaveFileDialog saveDlg = new System.Windows.Forms.SaveFileDialog();
                
            saveDlg.CheckFileExists = false;
            saveDlg.CheckPathExists = true;
            saveDlg.Filter = "Xml File (*.xml)|*.xml|All Files (*.*)|*.*";

            System.Windows.Forms.DialogResult result = saveDlg.ShowDialog();
        
            if (result == System.Windows.Forms.DialogResult.OK)
            {
                EntityList.SaveTo(saveDlg.FileName);
            }
        }

        /// <summary>
        /// Loads the Database from a specified file
        /// </summary>
        public void LoadFrom()
        {
            System.Windows.Forms.OpenFileDialog openDlg = new System.Windows.Forms.OpenFileDialog();

            openDlg.CheckFileExists = true;
            openDlg.CheckPathExists = true;
            // Only one catalogue file can be picked.
            openDlg.Multiselect = false;
            openDlg.Filter = "Xml File (*.xml)|*.xml|All Files (*.*)|*.*";

            System.Windows.Forms.DialogResult result = openDlg.ShowDialog();

            if (result == System.Windows.Forms.DialogResult.OK)
            {
                EntityListViewModel dbTemp = EntityListViewModel.LoadFrom(openDlg.FileName);
                // Because the default file name is unchanged, a list loaded here is written into
                // default_DB.xml on closing.
                if (dbTemp != null) EntityList = dbTemp;
            }
        }

        /// <summary>
        /// Terminate the Application
        /// </summary>
        public void Exit()
        {
            // Ending the process skips the Closing handler, so the list is saved first.
            MainWindowClosing(this, new System.ComponentModel.CancelEventArgs());
            // Exit code 0 is passed whichever way the save went.
            System.Environment.Exit(0);
        }

        /// <summary>
        /// Adds a Directory to the DB
        /// </summary>
        public void AddDir()
        {
            System.Windows.Forms.FolderBrowserDialog openDlg = new System.Windows.Forms.FolderBrowserDialog();

            // No new-folder button is shown, since only existing media folders make sense here.
            openDlg.ShowNewFolderButton = false;
            openDlg.RootFolder = Environment.SpecialFolder.MyComputer;

            System.Windows.Forms.DialogResult result = openDlg.ShowDialog();

            if (result == System.Windows.Forms.DialogResult.OK)
            {
                ResultsView resWnd = new ResultsView();
                ResultsViewModel resVM = new ResultsViewModel();
                resWnd.DataContext = resVM;
                resWnd.Owner = this.MainWindow;

                // AllDirectories makes AddFiles walk every readable subfolder.
                string[] files = GetFiles(openDlg.SelectedPath, Options.CreateSearchFilter(), System.IO.SearchOption.AllDirectories);
                foreach (string s in files)
                {
                    // Each item gets the results view model, the options and the catalogue list
                    // that is current at this moment.
                    resVM.Add(new ResultItemViewModel(s, resVM, EntityList, Options));
                }

                // Show does not block, so AddDir returns while the results window stays open.
                resWnd.Show();
            }
        }

        /// <summary>
        /// Adds a single File
        /// </summary>
        public void AddFile()
        {
            System.Windows.Forms.OpenFileDialog openDlg = new System.Windows.Forms.OpenFileDialog();

            openDlg.CheckFileExists = true;
            openDlg.CheckPathExists = true;
            openDlg.Multiselect = true;
            // The dialog's file-type list comes from the options filters, and Multiselect lets
            // several files go into one results window.
            openDlg.Filter = Options.CreateSearchFilterForDialog();

            System.Windows.Forms.DialogResult result = openDlg.ShowDialog();

            if (result == System.Windows.Forms.DialogResult.OK)
            {
                ResultsView resWnd = new ResultsView();
                ResultsViewModel resVM = new ResultsViewModel();
                resWnd.DataContext = resVM;

                foreach (String f in openDlg.FileNames)
                {
                    resVM.Add(new ResultItemViewModel(f, resVM, EntityList, Options));
                }

                resWnd.Show();
            }
        }

        /// <summary>
        /// Open the options dialog
        /// </summary>
        public void OpenOptions()
        {
            // The options window edits the shared Options object directly through its DataContext.
            OptionsView options = new OptionsView();
            options.DataContext = Options;
            options.Owner = this.MainWindow;

            // Changes are saved when the options window closes, not as each one is edited.
            options.Closing += new System.ComponentModel.CancelEventHandler(OptionsWindowClosing);
            options.Show();
        }

        public void OpenSearch()
        {
            SearchView s = new SearchView();
            // The search view model gets the list that is current when the window opens.
            s.DataContext = new SearchViewModel(EntityList);
            s.Owner = this.MainWindow;
            s.Show();
        }

        /// <summary>
        /// Sorts the DB by Name
        /// </summary>
        public void SortByName()
        {
            // The Sorting value picks the key, and EntityList does the sorting itself; the other
            // sort commands differ only in that value.
            EntityList.Sort(EntityListViewModel.Sorting.Name);
        }

        /// <summary>
        /// Sorts the DB by ID
        /// </summary>
        public void SortById()
        {
            EntityList.Sort(EntityListViewModel.Sorting.Id);
        }

        /// <summary>
        /// Sorts the DB by Rating
        /// </summary>
        public void SortByRating()
        {
            EntityList.Sort(EntityListViewModel.Sorting.Rating);
        }

        /// <summary>
        /// Sorts the DB by year
        /// </summary>
        public void SortByYear()
        {
            EntityList.Sort(EntityListViewModel.Sorting.Year);
        }

        /// <summary>
        /// Sorts the DB by Genre
        /// </summary>
        public void SortByGenre()
        {
            EntityList.Sort(EntityListViewModel.Sorting.Genre);
        }

        /// <summary>
        /// Refreshes the info of all entries
        /// </summary>
        public void RefreshInfoAll()
        {
            // Each entity in the list is asked in turn to refetch its info.
            foreach (EntityViewModel e in EntityList.Entitys)
            {
                e.GetIMDBInfo();
            }
        }

        public void OpenAbout()
        {
            AboutView about = new AboutView();
            about.Owner = this.MainWindow;
            about.Show();
        }
        #endregion

        #region Helper Methods

        private void OptionsWindowClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // A failed save is reported through SaveOptions and does not stop the window from
            // closing.
            SaveOptions();
        }

        /// <summary>
        /// Lets the user choose a path
        /// </summary>
        public bool ChooseDBDir()
        {
            FolderBrowserDialog openDlg = new System.Windows.Forms.FolderBrowserDialog();

            // A new-folder button is offered so that a fresh database folder can be created from
            // the dialog.
            openDlg.ShowNewFolderButton = true;
            openDlg.RootFolder = Environment.SpecialFolder.MyComputer;

            System.Windows.Forms.DialogResult result = openDlg.ShowDialog();

            if (result == System.Windows.Forms.DialogResult.OK)
            {
                // Only OK changes DatabasePath, and any other result returns false and leaves the
                // path as it was.
                Options.DatabasePath = openDlg.SelectedPath;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Saves the options
        /// </summary>
        public void SaveOptions()
        {
            // Save reports failure through its return value; a false result is shown in a message
            // owned by the main window.
            if (!Options.Save())
            {
                System.Windows.MessageBox.Show(_mainWindow, "Failed to save options.", "SaM DB: Error");
            }
        }

        /// <summary>
        /// Merged Method from the file system
        /// </summary>
        public string[] GetFiles(string SourceFolder, string Filter, System.IO.SearchOption searchOption)
        {
            // Every file is listed first and then matched by extension, since the folder search
            // takes one pattern only. Folders that can't be read are skipped.
            List<string> fileList = new List<string>();
            // All files are collected before filtering, recursing or not according to
            // searchOption.
            AddFiles(SourceFolder, searchOption, fileList);

            System.Collections.ArrayList alFiles = new System.Collections.ArrayList();

            // For example, with Filter "*.avi|*.mp4", "C:\x\Film.MP4" gives ".MP4", then "*.mp4",
            // and matches the second entry; results come grouped by filter, and a filter listed
            // twice adds its files twice.
            string[] multipleFilters = Filter.Split('|');
            foreach (string FileFilter in multipleFilters)
            {
                var resFiles = from f in fileList where "*" + System.IO.Path.GetExtension(f).ToLower() == FileFilter.ToLower() select f;
                alFiles.AddRange(resFiles.ToArray());
            }

            // The ArrayList is turned into a typed string array for the caller.
            return (string[])alFiles.ToArray(typeof(string));
        }

        /// <summary>
        /// Walks folders depth first into the shared list; only UnauthorizedAccessException is
        /// caught, so other I/O errors reach the caller.
        /// </summary>
        private static void AddFiles(string folder, System.IO.SearchOption searchOption, List<string> files)
        {
            try
            {
                // The catch covers the whole block, so a folder whose files were listed but whose
                // subfolders can't be read keeps those files and skips the subfolders.
                files.AddRange(System.IO.Directory.GetFiles(folder, "*.*"));
                // With TopDirectoryOnly only the given folder's own files are listed.
                if (searchOption == System.IO.SearchOption.AllDirectories)
                    foreach (string subFolder in System.IO.Directory.GetDirectories(folder))
                        AddFiles(subFolder, searchOption, files);
            }
            catch (UnauthorizedAccessException)
            { }
        }
        #endregion
    }
}
