/*
 * Loads a presentation stored in an OLE DB database file into memory objects: app variables,
 * styles, media paths, slide masters, slides arranged as a tree, guides, display commands and a
 * custom colour palette. Editable presentation-level values are kept in pairs, a current field and
 * an "_orig" baseline. IsChanged and Update compare the pairs to decide what to write.
 * PersistentNodeManager walks Children to save the tree inside one transaction, and Repack resets
 * every baseline after the commit. New and the two SaveAs methods build a fresh folder and
 * database file, push the in-memory state into the copy with Save, and return a newly loaded
 * Presentation for it.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Data;
using System.Data.OleDb;
using System.Drawing;
using System.IO;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows.Forms;
using Util.Command;
using Util.Data;
using Util.IO;
using Util.Progress;
using Util.Exceptions;
using Valbetro.Model;

namespace Valbetro.Model
{
	/// <summary>
	/// The Presentation object is a tree keeping track of all the assets for a presentation.
	/// </summary>
	public class Presentation : IPersistentNode
	{
		public const string DefaultExtension = "opf";

		/// <summary>
		/// A fixed culture with user overrides turned off, used for lower-casing and comparing file
		/// paths, so the results do not depend on the user's regional settings.
		/// </summary>
		protected static CultureInfo UsaCultureInfo = new CultureInfo("en-US", false);

		#region Accessors
		string _databaseFileName;
		string _appPath;
		string _presentationName;
		/// <summary>
		/// Each field ending in "_orig" holds the value last loaded or saved. IsChanged compares it
		/// with its partner field, and Repack copies the current value into it after a successful
		/// save.
		/// </summary>
		string _presentationName_orig;
		Slide  _initialSlide;
		Slide  _initialSlide_orig;
		/// <summary>
		/// Built once in the constructor from the database path. Each Load method opens and
		/// disposes its own connection with it.
		/// </summary>
		internal string  _connectString;
		string _synchURL = String.Empty;
		string _synchURL_orig = String.Empty;
		string _synchUsername = String.Empty;
		string _synchUsername_orig = String.Empty;
		string _synchPassword = String.Empty;
		string _synchPassword_orig = String.Empty;
		ArrayList _presentationCommands;
		GuideInfo _guideInfo;
		GridInfo _gridInfo;
		ArrayList _guides;
		/// <summary>
		/// Keyed by integer palette index. LoadCustomPalette makes every value fully opaque.
		/// _custom_colors_orig is a separate Hashtable copy, so edits to the live table can be
		/// diffed against it.
		/// </summary>
		IDictionary _custom_colors;
		IDictionary _custom_colors_orig;

		public string SynchURL {
			get {return _synchURL;}
			set {_synchURL=value;}
		}
		public string SynchUsername {
			get {return _synchUsername;}
			set {_synchUsername=value;}
		}
		public string SynchPassword {
			get {return _synchPassword;}
			set {_synchPassword=value;}
		}
		public string Name
		{
			get { return _presentationName; }
			set { _presentationName = value; }
		}
		public string ConnectionString
		{
			get { return _connectString; }
		}
		public Slide InitialSlide
		{
			get { return _initialSlide; }
			set { _initialSlide = value; }
		}
		/// <summary>
		/// The display Commands for this presentation.
		/// </summary>
		public ArrayList PresentationCommands
		{
			get { return _presentationCommands; }
		}
		/// <summary>
		/// The property which describes how the guides will behave in the presentation
		/// </summary>
		public GuideInfo GuidesInfo
		{
			get { return _guideInfo; }
			set { _guideInfo = value; }
		}
		/// <summary>
		/// The property which describes how the grid will behave in the presentation
		/// </summary>
		public GridInfo GridInfo
		{
			get { return _gridInfo; }
			set { _gridInfo = value; }
		}
		/// <summary>
		/// A guide is simple line that is floating on the presentation layer.  It is of a given type but does not have to obey those constraint.
		/// </summary>
		public ArrayList Guides
		{
			get { return _guides; }
		}
		/// <summary>
		/// Adds a guide to the list of loaded guides.  It is not persisted until the presentation is saved.
		/// </summary>
		/// <param name="guide"></param>
		public void Add(GuideLine guide)
		{
			// IsNew flags the guide for insertion on the next save. The ID is one more than the ID
			// of the last guide in the list, not the largest ID. For example, guides with IDs 3
			// and 7 give a new guide ID 8, and an empty list gives 1. A guide flagged as removed
			// still counts until Repack drops it.
			guide.IsNew = true;
			int id = 1;
			if (_guides.Count > 0)
			{
				GuideLine prev = (GuideLine)_guides[_guides.Count-1];
				id = prev.ID + 1;
			}
			guide.ID = id;
			_guides.Add(guide);
		}
		/// <summary>
		/// Marks a guide for removal.
		/// </summary>
		/// <param name="guide"></param>
		public static void Remove(GuideLine guide)
		{
			// Only flags the guide. It stays in Guides, and so in Children, for the next save
			// pass. Repack takes it out of the list once that save commits.
			guide.IsRemoved = true;
		}
		public IDictionary CustomColors {
			get {return _custom_colors;}
		}
		#endregion
		
		#region NewPresentation
		/// <summary>
		/// Copies the whole template folder into directory_ behind a progress dialog. It then
		/// renames the template's database file to filename_, clears its read-only bit and removes
		/// any copied preview.jpg. Last, it loads the file with a name taken from filename_, so
		/// "Demo.opf" becomes the presentation name "Demo". The constructor writes that name into
		/// the AppName variable.
		/// </summary>
		public static Presentation New(object sender, Template template_,
			DirectoryInfo directory_, string filename_)
		{
			// Copying From Template To Chosen Directory <START>

			XcopyWithProgress progress = new XcopyWithProgress();
			progress.FromFolder = template_.FolderName;
			progress.toFolder = directory_.FullName;
			progress.TitleBar = "New";
			progress.ShowDialog();
			bool workDone = progress.WorkDone;
			progress.Dispose();
			// A copy that did not complete returns null before any file is moved or opened.
			if (workDone == false) {return null;}

			// Renaming = Template.mdf TO =>> 'filename_'
			string fromFile = Path.Combine(directory_.FullName,
				template_.FileName);
			string toFile   = Path.Combine(directory_.FullName,
				filename_);

			// File.Move throws if toFile already exists, so the chosen directory must not already
			// hold a file of that name.
			File.Move(fromFile, toFile);

			if (!File.Exists(toFile))
			{
				MessageBox.Show(
					string.Format("Unable to Copy Template File To New Opf Location:\n'{0}'",
					toFile), "Creating New Valbetro Opf");
			}
			// setting attributes for new project
			FileAttributes attributes_ = File.GetAttributes(toFile);
			// Only the read-only bit is cleared; the other attributes from the copied template are
			// kept.
			File.SetAttributes(toFile, attributes_ & ~FileAttributes.ReadOnly);

			string presentationName = Path.GetFileNameWithoutExtension(filename_);
			// Deletion errors are ignored, including the case where the template had no preview
			// image.
			try {File.Delete(Path.Combine(directory_.FullName, "preview.jpg"));}
			catch {}
			// Opening New Opf - Filehandle

			return Presentation.Load(sender, toFile, presentationName);
		}
		#endregion
		#region Load
		public static Presentation Load(object sender, string filename)
		{
			// A null name keeps the AppName already stored in the database.
			return Presentation.Load(sender, filename, null);
		}
		public static Presentation Load(object sender, string filename, string presentationName)
		{
			// Any load failure has already been shown in a dialog by the constructor, and is then
			// rethrown to the caller.
			return new Presentation(sender, filename, presentationName);
		}
		#endregion
		#region Extra Actions
		// Saving Presentation In A New Name</START>
		public Presentation SaveAsInSamePath(object sender, string opfName)
		{
			// Copies the current database file over AppPath + opfName, then saves the in-memory
			// state into that copy rather than into the current file, and loads the copy. Each
			// step that fails shows a message and returns null. Save also repacks this object
			// after it commits, so this instance then reports no pending changes either.
			string errMsg = string.Empty;

			string toFile  = Path.Combine(AppPath, opfName); // AppPath is path to SourceSlides
			try 
			{
				File.Copy(Filename, toFile, true); 
			}
			catch (Exception ext)
			{
				errMsg = FileCopyExpectionHandling.CopyErrorMsg(ext, Filename, toFile, true); 
				MessageBox.Show(errMsg, "SaveAsSamePath - Copy");
				return null;
			}

			try
			{
				Save(toFile, null);
			}
			catch (Exception exs)
			{
				errMsg = exs.Message;
				MessageBox.Show(errMsg, "SaveAsSamePath - Save Data In Memory");
				return null;
			}

			FileAttributes att_ = File.GetAttributes(toFile);
			File.SetAttributes(toFile, att_ & ~FileAttributes.ReadOnly);
			try
			{
				return Presentation.Load(sender, toFile);
			}
			catch (Exception exsn)
			{
				errMsg = exsn.Message;
				MessageBox.Show(errMsg, "SaveAsSamePath - Loading New Opf");
				return null;
			}
		}
		// Saving Presentation In A New Directory &| New Name</START>
		public Presentation SaveAsDifferentPath(object sender, string dirName, string fileName)
		{
			// The target folder is dirName joined with the file name minus its extension. For
			// example, dirName "D:\Work" and fileName "Show.opf" give "D:\Work\Show\". The folder,
			// and every ancestor of it that already exists, must hold no .opf file. Then the
			// current AppPath folder is copied there, stale database files are removed, the
			// current database file is copied in, and in-memory changes are saved into it.
			Inode inode_ = new Inode();
			string inodeName = InodeStatic.Join(dirName, Path.GetFileNameWithoutExtension(fileName));
			// A trailing separator is required for the folder copy and the later Join.
			if (!inodeName.EndsWith(Path.DirectorySeparatorChar.ToString()))
				inodeName += Path.DirectorySeparatorChar;
			string sourceFolder = AppPath;
			int limitSlashes_ = sourceFolder.Length;
			string[] nodes_ = InodeStatic.SplitPath(inodeName);
			int len_ = nodes_.Length;
			// The first piece is the drive, or empty for a path from the root.
			string building = nodes_[0] + Path.DirectorySeparatorChar;
			// index_ counts the path pieces already checked. The loop stops at the first level
			// that does not exist yet, or after the last piece.
			int index_ = 0;

			for (;;) 
			{
				// Walks down from the root and checks each existing level in turn. For the pieces
				// "D:", "Work" and "Show" it checks "D:\", then "D:\Work", then "D:\Work\Show". A
				// level that does not exist ends the walk, since nothing below it can exist.
				if (Directory.Exists(building))
				{
					DirectoryInfo dirInfo_ = new DirectoryInfo(building);
					if (dirInfo_.GetFiles("*.opf").Length>0)
					{
						StringBuilder errMsg_ = new StringBuilder(50);// 50 is appros
						errMsg_.Append("Unable to use directory '");
						errMsg_.Append(building);
						errMsg_.Append("' since it contains an opf file '");
						errMsg_.Append(dirInfo_.GetFiles("*.opf")[0].Name);
						errMsg_.Append("'.\nPlease choose another directory.");
						MessageBox.Show(errMsg_.ToString(), "SaveAsDifferentPath:01", 
							MessageBoxButtons.OK, MessageBoxIcon.Warning);
						return null;
					}
					index_++;
					if (index_ >= len_)
						break;
					building = InodeStatic.Join(building, nodes_[index_]);
					continue;
				}
				break;
			}

			Find filesFound = new Find();
			// A second pass over what Find reports for the target folder. Any file with the exact
			// extension ".opf" refuses the target folder as well.
			filesFound.FindIt(inodeName);
			foreach (FileInfo fh_ in filesFound.Files)
			{
				if (fh_.Extension.Equals(".opf"))
				{
					StringBuilder errMsg_ = new StringBuilder(50);// 50 is appros
					errMsg_.Append("Unable to use directory '");
					errMsg_.Append(fh_.DirectoryName);
					errMsg_.Append("' since it contains an opf file '");
					errMsg_.Append(fh_.Name);
					errMsg_.Append("'.\nPlease choose another directory.");
					MessageBox.Show(errMsg_.ToString(), "SaveAsDifferentPath:02", 
						MessageBoxButtons.OK, MessageBoxIcon.Warning);
					return null;
				}
			}

			// Copying Source Directory Folder To Chosen Directory <START>
			XcopyWithProgress progress = new XcopyWithProgress();
			progress.FromFolder = sourceFolder;
			progress.toFolder = inodeName;
			progress.TitleBar = "SaveAs To Different Folder";
			progress.ShowDialog();
			bool workDone = progress.WorkDone;
			progress.Dispose();
			
			// Removing OPF file and Databases
			DirectoryInfo newDir_ = new DirectoryInfo(inodeName);
			string fileExtension = string.Empty;
			string fileName_ = string.Empty;
			// GetFiles without options lists only the top level of the new folder. In that level,
			// every .opf, .mdb and .ldb file is deleted except the two named databases, and a file
			// that cannot be deleted is silently left in place.
			foreach (FileInfo fh_ in newDir_.GetFiles())
			{
				fileName_ = fh_.Name;
				if (fileName_ == "Presentations.mdb") continue;
				if (fileName_ == "Session.mdb") continue;

				fileExtension = fh_.Extension;
				try {if (fileExtension.Equals(".opf")) fh_.Delete();}
				catch (Exception) {}
				try {if (fileExtension.Equals(".mdb")) fh_.Delete();}
				catch (Exception) {}
				try {if (fileExtension.Equals(".ldb")) fh_.Delete();}
				catch (Exception) {}
			}

			// The clean-up above runs before this check, so an incomplete copy is still cleaned
			// before returning null.
			if (workDone == false) {return null;}

			// Saving Current Presentation To Another Name
			FileAttributes fa_ = File.GetAttributes(Filename);
			// The current file is made writable for the copy and save. The finally block below
			// restores its original attributes on every path, including the early return from the
			// inner catch.
			File.SetAttributes(Filename, fa_ & ~FileAttributes.ReadOnly);
			string errMsg = string.Empty;
			string toFile = InodeStatic.Join(inodeName, fileName);
			try 
			{
				File.Copy(Filename, toFile, true); 
			}
			catch (Exception ext)
			{
				errMsg = Util.Exceptions.FileCopyExpectionHandling.CopyErrorMsg(ext, Filename, toFile, true); 
				MessageBox.Show(errMsg, "SaveAsSamePath - Copy");
				return null;
			}

			FileAttributes att_ = File.GetAttributes(toFile);
			File.SetAttributes(toFile, att_ & ~FileAttributes.ReadOnly);
			try 
			{
				try 
				{
					Save(toFile, null); 
				}
				catch (Exception exs)
				{
					errMsg = exs.Message;
					MessageBox.Show(errMsg, "SaveAsSamePath - Save Data In Memory");
					return null;
				}
			}
			finally
			{
				// Restores the full attribute set saved in fa_, so a read-only source file becomes
				// read-only again.
				File.SetAttributes(Filename, fa_);
			}

			// Opening New Opf - Filehandle
			try
			{
				return Presentation.Load(sender, toFile);
			}
			catch (Exception exsn)
			{
				errMsg = exsn.Message;
				MessageBox.Show(errMsg, "SaveAsSamePath - Loading New Opf");
				return null;
			}
		}
		#endregion

		#region Constructor
		/// <summary>
		/// Fills every collection from the database in a fixed order: app variables, sync settings
		/// and template first, then styles, media paths, slide masters and slides. Guides, commands
		/// and the palette follow. The initial slide is resolved by name only after the slides
		/// exist. Any exception is shown in a dialog and rethrown, so a half-loaded Presentation is
		/// never returned.
		/// </summary>
		private Presentation(object sender, string filename, string newName)
		{
			_databaseFileName = filename;
			
			_appPath = Path.GetDirectoryName(filename);

			_connectString = "Provider=Microsoft.Jet.OLEDB.4.0;Password='';User ID=Admin;Data Source=[[[DatabaseName]]];";
			// The file path is placed into the template string as given, without quoting.
			_connectString = _connectString.Replace("[[[DatabaseName]]]", _databaseFileName);

			GridInfo = new GridInfo();
			this.GuidesInfo = new GuideInfo();
			_guides = new ArrayList();
			try
			{

				using (IDbConnection conn_ = new OleDbConnection(_connectString))
				{
					string Command = "SELECT Value FROM APP_VARIABLES WHERE Name='InitialPage'";
					object o_initialPageName = GetSqlHelper().ExecuteScalar(conn_, CommandType.Text, Command);
					// With no InitialPage row this is null. A non-string value, such as DBNull,
					// fails the cast and goes to the catch below.
					string initialPageName = (string)o_initialPageName;

					if (newName == null)
					{
						Command = "SELECT Value FROM App_Variables WHERE Name='AppName'";
						object appName_ = GetSqlHelper().ExecuteScalar(conn_, CommandType.Text, Command);
						// Both fields get the stored name, so a freshly loaded name does not count
						// as a change.
						_presentationName_orig = _presentationName = (string)appName_;
					}
					else
					{
						_presentationName_orig = string.Empty;
						// A new name is written to the database at once, on this connection and
						// outside any transaction.
						_presentationName = newName;
						// Updating Name In Database
						SqlHelper sqlh_ = GetSqlHelper();
						IDbCommand cmdUpdate = sqlh_.CreateUpdateCommand("App_Variables",
							"Name", "AppName", new string[1] {"Value"}, new object[1] {newName});
						using (cmdUpdate)
						{
							// The update command needs an open connection. conn_ is opened only
							// when it is still closed at this point.
							if (conn_.State.Equals(ConnectionState.Closed))
								conn_.Open();
							cmdUpdate.Connection = conn_;
							cmdUpdate.ExecuteNonQuery();
						}
						// The baseline is set only after the update has run, so the new name is
						// not reported again by IsChanged.
						_presentationName_orig = _presentationName;
					}
					Command = "SELECT Value FROM APP_VARIABLES WHERE Name='ScreenHeight'";
					o_initialPageName = GetSqlHelper().ExecuteScalar(conn_, CommandType.Text, Command);
					// The stored value must parse as an integer. A missing row or non-numeric text
					// throws, and the load fails through the catch below.
					_screenHeight_orig = int.Parse((string)o_initialPageName);
					Command = "SELECT Value FROM APP_VARIABLES WHERE Name='ScreenWidth'";
					o_initialPageName = GetSqlHelper().ExecuteScalar(conn_, CommandType.Text, Command);
					_screenWidth_orig = int.Parse((string)o_initialPageName);


					// Current values start equal to their baselines, so the screen size counts as
					// unchanged after loading.
					_screenHeight = _screenHeight_orig;
					_screenWidth  = _screenWidth_orig;
					LoadSynchSettings();

					Command = "SELECT Value FROM APP_VARIABLES WHERE Name='TemplateName'";
					object templateName_ = GetSqlHelper().ExecuteScalar(conn_, CommandType.Text, Command);
					// Only a missing row is rejected. A DBNull value passes, and Convert.ToString
					// turns it into an empty string.
					if (templateName_ == null)
						throw new Exception("Template could not be determined");

					_templateName = Convert.ToString(templateName_);

					// _template and _template_orig start as the same reference, so IsChanged
					// compares templates by reference.
					_template_orig = Template.FindByName(_templateName);
					_template = _template_orig;

					LoadStyles();
					LoadMediaPaths();
					LoadSlideMasters();
					LoadSlides(sender);
					LoadGuides();
					LoadPresentationCommands();
					LoadCustomPalette();
					// If no slide has that name, the Trace call writes a message and loading
					// continues.
					_initialSlide = _initialSlide_orig = Slides.FindByName(initialPageName);
					System.Diagnostics.Trace.WriteIf(_initialSlide == null, string.Format("Initial slide with name \"{0}\" not found.", initialPageName));
				}
			}
			catch (Exception ex)
			{
				DefaultCatch Catch = new DefaultCatch();

				Catch.StackTraceMsg = ex.StackTrace;
				Catch.ErrorMsg = ex.Message;
				Catch.Title = "Presentation Loading";
				Catch.ShowDialog();
				Catch.Dispose();

				throw ex;
			}

			// The loaded state becomes the saved baseline. IsNew reports false from here on, and
			// repackNode resets every "_orig" value to match what was just read.
			_isNew = false;
			PersistentNodeManager.repackNode(this);
		}
		/// <summary>
		/// Reads every row of LOOKUP_COMMANDS. PresentationCommandFilter turns each
		/// Command/Description pair into a command object or null, and null results are skipped.
		/// Row order is kept in the list.
		/// </summary>
		void LoadPresentationCommands()
		{
			_presentationCommands = new System.Collections.ArrayList();

			using(IDbConnection conn_ = new OleDbConnection(_connectString))
			{
				string command1_ = "SELECT [Command], [Description] FROM LOOKUP_COMMANDS";
				using (DataSet ds_ = GetSqlHelper().ExecuteDataset(conn_, CommandType.Text, command1_))
				{
					DataTable dataT_ = ds_.Tables[0];
					PresentationCommandFilter commandFilter_ = new PresentationCommandFilter();
					foreach(DataRow dr_ in dataT_.Rows)
					{
						string command_ = dr_["Command"].ToString();
						string description_ = dr_["Description"].ToString();
						PresentationCommand pCommand_ = commandFilter_.CreatePresentationCommand(command_, description_);
						if (pCommand_ != null)
						{
							_presentationCommands.Add(pCommand_);
						}
					}
					dataT_.Dispose();
				}
			}
		}
		// This is the place where SynchSettings should be loaded for a presentation;
		void LoadSynchSettings()
		{
			// Handles three variables the same way. If the row is missing, it is inserted with a
			// single space and the field keeps String.Empty. If the value is DBNull, the field
			// becomes " ". Otherwise the field takes the stored text. After a first-time insert
			// the database holds " " while memory holds "", and that does not count as a change
			// until the user edits the value.
			using(IDbConnection idbCon_ = new OleDbConnection(_connectString))
			{
				string str_ = "SELECT Value FROM App_Variables WHERE Name ='SynchURL'";
				object obj_ = null;
				obj_ = GetSqlHelper().ExecuteScalar(idbCon_, CommandType.Text, str_);
				if (obj_ == null)
				{
					str_ = "INSERT INTO App_Variables ([Name], [Value]) VALUES ('SynchURL',' ')";
					GetSqlHelper().ExecuteNonQuery(idbCon_, CommandType.Text, str_);
				}
				else if (!(DBNull.Value).Equals(obj_))
				{
					// The "as" cast yields null when the stored value is not a string.
					_synchURL = obj_ as string;
				}
				else
				{
					_synchURL = " ";
				}
				
				str_ = "SELECT Value FROM App_Variables WHERE Name ='Access_Username'";
				obj_ = GetSqlHelper().ExecuteScalar(idbCon_, CommandType.Text, str_);
				if (obj_ == null)
				{
					str_ = "INSERT INTO App_Variables ([Name], [Value]) VALUES ('Access_Username',' ')";
					GetSqlHelper().ExecuteNonQuery(idbCon_, CommandType.Text, str_);
				}
				else if (!(DBNull.Value).Equals(obj_))
				{
					_synchUsername = obj_ as string;
				}
				else
				{
					_synchUsername = " ";
				}
				
				str_ = "SELECT Value FROM App_Variables WHERE Name ='Access_Password'";
				obj_ = GetSqlHelper().ExecuteScalar(idbCon_, CommandType.Text, str_);
				if (obj_ == null)
				{
					str_ = "INSERT INTO App_Variables ([Name], [Value]) VALUES ('Access_Password',' ')";
					GetSqlHelper().ExecuteNonQuery(idbCon_, CommandType.Text, str_);
				}
				else if (!(DBNull.Value).Equals(obj_))
				{
					_synchPassword = obj_ as string;
				}
				else
				{
					_synchPassword = " ";
				}
			}
			// The baselines are taken after all three reads, so freshly loaded sync settings never
			// show as changed.
			_synchURL_orig      = _synchURL;
			_synchUsername_orig = _synchUsername;
			_synchPassword_orig = _synchPassword;
		}

		/// <summary>
		/// Filled once by LoadStyles. Style.Load returns null for rows it cannot build, and those
		/// rows are skipped.
		/// </summary>
		ArrayList _styles = new ArrayList();
		private void LoadStyles()
		{
			using(IDbConnection conn_ = new OleDbConnection(_connectString))
			{
				string Command = "SELECT * from [style]";
				using (DataSet ds_ = GetSqlHelper().ExecuteDataset(conn_, CommandType.Text, Command))
				{
					DataTable dataT_ = ds_.Tables[0];
					foreach (DataRow dr_ in dataT_.Rows)
					{
						Style style = Style.Load(this, dr_);
						if (style != null)
						{
							_styles.Add(style);
						}
					}
					dataT_.Dispose();
				}
			}
		}
		ArrayList _mediaPaths = new ArrayList();
		/// <summary>
		/// Each Device value must exactly match a MediaPath.DeviceType member name. Enum.Parse is
		/// case-sensitive here and throws on an unknown name, which fails the whole load.
		/// </summary>
		private void LoadMediaPaths()
		{
			using(IDbConnection conn_ = new OleDbConnection(_connectString))
			{
				string mp_ = "SELECT * FROM app_MediaPaths";
				using (DataSet ds_ = GetSqlHelper().ExecuteDataset(conn_, CommandType.Text, mp_))
				{
					DataTable dataT_ = ds_.Tables[0];
					foreach(DataRow dr_ in dataT_.Rows)
					{
						string deviceName_ = dr_["Device"].ToString();
						MediaPath.DeviceType deviceValue_=(MediaPath.DeviceType)(
							Enum.Parse(typeof(MediaPath.DeviceType), deviceName_));
						MediaPath mp = new MediaPath(Convert.ToInt32(dr_["Number"]), 
							dr_["Name"].ToString(), deviceValue_, 
							dr_["Volume"].ToString(),// CD/DVD ROM Name
							dr_["Path"].ToString());// Subpath
						_mediaPaths.Add(mp);
					}
					dataT_.Dispose();
				}
			}
		}
		/// <summary>
		/// Appends to _slideMasters without clearing it first. The constructor is the only caller,
		/// so the collection starts empty.
		/// </summary>
		private void LoadSlideMasters()
		{
			using(IDbConnection conn_ = new OleDbConnection(_connectString))
			{
				string Command = "SELECT * FROM SlideMaster";
				DataSet ds = GetSqlHelper().ExecuteDataset(conn_, CommandType.Text, Command);
				if (ds.Tables.Count > 0)
				{
					DataTable dt = ds.Tables[0];
					foreach (DataRow dr in dt.Rows)
					{
						SlideMaster sm = SlideMaster.Load(this, dr);
						_slideMasters.Add(sm);
					}	// end of loop.
					dt.Dispose();
				}
				ds.Dispose();
			} //end of using block for the connection as conn_
		}
		/// <summary>
		/// Reads the palette from Cyb_Colors. The Color column is stored with a zero alpha byte;
		/// see updateCustomPalette. Each value is therefore rebuilt with alpha 255. For example, a
		/// stored 0x00FF0000 becomes opaque red. If two rows share an index, the later row wins.
		/// </summary>
		void LoadCustomPalette()
		{
			using(IDbConnection conn_ = new OleDbConnection(this._connectString))
			{
				string commandString_ = "SELECT * FROM [Cyb_Colors] ORDER BY [Index]";
				DataSet ds_ = GetSqlHelper().ExecuteDataset(conn_, CommandType.Text, commandString_);
				_custom_colors = new Hashtable();
				if (ds_.Tables.Count > 0)
				{
					DataTable dt_ = ds_.Tables[0];
					foreach (DataRow dr_ in dt_.Rows)
					{
						int index_ = Convert.ToInt32(dr_["Index"]);
						int colorValue_ = Convert.ToInt32(dr_["Color"]);
						Color valueColor_ = Color.FromArgb(colorValue_);
						Color assignColor_= Color.FromArgb(255, valueColor_);
						_custom_colors[index_]=assignColor_;
					}
					dt_.Dispose();
				}
				ds_.Dispose();
				// The baseline is a separate Hashtable, so later edits to _custom_colors leave it
				// untouched.
				_custom_colors_orig = new Hashtable(_custom_colors);
			}
		}
		#region load slides
		/// <summary>
		/// Flat list of every slide, including slides that are not in the navigation tree.
		/// </summary>
		SlideSolution _slides = new SlideSolution();
		#region private void LoadSlides(object sender)
		/// <summary>
		/// Rows come sorted by TreeIndex. The depth of a row is the length of its TreeIndex divided
		/// by two. A stack holds the chain of ancestors of the current row. For "01"=A, "0101"=B,
		/// "010101"=C and "02"=D: A has depth 1, the stack is empty, so A becomes a root. B has
		/// depth 2, so A is pushed and B becomes A's child. C has depth 3, so B is pushed and C
		/// becomes B's child. D has depth 1, so two pops empty the stack and D becomes a root.
		/// </summary>
		private void LoadSlides(object sender)
		{
			using(IDbConnection conn_ = new OleDbConnection(_connectString))
			{
				string command_ = "SELECT * FROM Pages ORDER BY [TreeIndex] ASC ";
				DataSet ds_ = GetSqlHelper().ExecuteDataset(conn_, CommandType.Text, command_);
				int _indent = 0;
				{
					int newIndent = 0;
					Stack pusher = new Stack();
					{
						Slide lastSlide = null;
						// Only for a Slide be added to Navigation Tree, place inside TreeIndex = String.Empty
						Hashtable badSlideNames = new Hashtable();
						{
							using (DataTable dataT_ = ds_.Tables[0])
							{
								ds_.Dispose();
								foreach (DataRow dr_ in dataT_.Rows)
								{
									Slide s = Slide.Load(this, dr_);
									try
									{
										// Hashtable.Add throws on a key that already exists, which
										// is how a repeated slide name is detected.
										badSlideNames.Add(s.Name,true);
									}
									catch
									{
										throw new Exception("This presentation has 2 slides named \""+s.Name+"\" which is not allowed.  The presentation cannot be loaded.");
									}

									string keywordString_ = "";
									if (!dr_.IsNull("Keywords"))
									{
										keywordString_ = (string)dr_["Keywords"];
									}
									else
									{
										// DoNotMakeOrigSame is called only when the Keywords
										// column is null.
										s.DoNotMakeOrigSame();
									}
									// Keywords are '~'-separated and the slide name always comes
									// first. Empty pieces and repeats are dropped. For a slide
									// "Intro", the value "a~~b~a" gives [Intro, a, b].
									string[] words_ = keywordString_.Split('~');
									ArrayList keywords_ = new ArrayList(words_.Length);
									keywords_.Add(s.Name);
									foreach (string word_ in words_)
									{
										if (!keywords_.Contains(word_) && word_.Length != 0)
											keywords_.Add(word_);
									}
									s.Keywords = keywords_;
									_slides.Add(s);

									// A slide with a null or empty TreeIndex stays in Slides but
									// is not placed anywhere in the tree.
									if (!dr_.IsNull("TreeIndex"))
									{
										string index_ = ((string)dr_["TreeIndex"]);
										if (index_.Length > 0)
										{
											newIndent = index_.Length / 2;
											if (newIndent > _indent)
											{
												// A child of some node
												// push the last node.
												// back off one level till lastslide is not produced.
												if (lastSlide != null)
													pusher.Push(lastSlide);
											}
											else if (newIndent < _indent)
											{
												// Pops one ancestor per level climbed, so the stack
												// top becomes the new slide's parent.
												for (int i=0; i<_indent-newIndent; i++)
												{
													pusher.Pop();
												}
											}// else if (indent = _indent) leave untouched.
											if (pusher.Count > 0)
											{
												((Slide)pusher.Peek()).AddTreeChild(sender, s);
											}
											else
											{
												AddRootNode(sender, s);
											}
											lastSlide = s;
											_indent = newIndent;
										}
									}

								}
								dataT_.Dispose();
							}
						}
					}
				}
			}
		}
		#endregion
		#endregion
		/// <summary>
		/// Builds one GuideLine per row of Guides, in the order the reader returns them. Add later
		/// uses the last guide in this list to pick the next ID.
		/// </summary>
		private void LoadGuides()
		{
			string query = "Select * from Guides";
			using (IDataReader reader_ = GetSqlHelper().ExecuteReader(_connectString, CommandType.Text, query))
			{
				while(reader_.Read())
				{
					GuideLine guide_ = GuideLine.Load(reader_, this);
					_guides.Add(guide_);
				}
			}
		}
		#endregion

		#region CreateSlideMasterFromSlide
		/// <summary>
		/// Replaces or creates a slide master named newSlideMasterName from the slide slideName,
		/// inside one transaction. Existing assets and the master row under that name are deleted
		/// first. The slide's assets are then copied with PageName set to the new name and
		/// IsTemplate set to True. The page's history, print and layer settings are copied into a
		/// new SlideMaster row, and that row is reloaded into _slideMasters. Any failure rolls back
		/// and rethrows.
		/// </summary>
		public void CreateSlideMasterFromSlide(string slideName, string newSlideMasterName)
		{
			using(IDbConnection conn_ = new OleDbConnection(_connectString))
			{
				conn_.Open();
				IDbTransaction trans_ = conn_.BeginTransaction();
				try
				{
					string deltetAssets = "DELETE FROM [Assets] WHERE [PageName] = @1";
					GetSqlHelper().ExecuteNonQuery(trans_, CommandType.Text, deltetAssets,
						new OleDbParameter[] {new OleDbParameter("@1", newSlideMasterName)});
					string deleteSlideMaster = "DELETE FROM [SlideMaster] WHERE [PageName] = @1";
					GetSqlHelper().ExecuteNonQuery(trans_, CommandType.Text, deleteSlideMaster,
						new OleDbParameter[] {new OleDbParameter("@1", newSlideMasterName)});

					string insertAssets = "INSERT INTO [Assets]("
						+ "[Use], "
						+ "[PageName], "
						+ "[Name], "
						+ "[Order], "
						+ "[Comment], "
						+ "[Type], "
						+ "[MediaPath], "
						+ "[Filename], "
						+ "[MouseLeftClick], "
						+ "[MouseRightClick], "
						+ "[MouseRollover], "
						+ "[Layer], "
						+ "[HighlightGroup], "
						+ "[Left], "
						+ "[Top], "
						+ "[Width], "
						+ "[Height], "
						+ "[AutoSize], "
						+ "[Effect], "
						+ "[Delay], "
						+ "[Grain],"
						+ "[Caption], "
						+ "[FontName], "
						+ "[FontSize], "
						+ "[FontBold], "
						+ "[FontItalic],"
						+ "[FontUnderline],"
						+ "[Alignment], "
						+ "[Leading], "
						+ "[ForeColor], "
						+ "[BackColor], "
						+ "[Highlight], "
						+ "[HighBackColor], "
						+ "[RollOverCursor], "
						+ "[Loops], "
						+ "[Transparent], "
						+ "[HSpotFileName], "
						+ "[DisplayMode],"
						+ "[EnabledMode], "
						+ "[OnLoad], "
						+ "[OnShow],  "
						+ "[OnHide], "
						+ "[OnPlayToEnd], "
						+ "[Data], "
						+ "[ToolTip],"
						+ "[Format], "
						+ "[Dither], "
						+ "[Dim], "
						+ "[IsTemplate], "
						+ "[Group], "
						+ "[StyleName])"
						+ "SELECT "
						+ "[Use], "
						+ "@1, "
						+ "[Name], "
						+ "[Order], "
						+ "[Comment], "
						+ "[Type], "
						+ "   [MediaPath], "
						+ "[Filename], "
						+ "[MouseLeftClick], "
						+ "[MouseRightClick], "
						+ "[MouseRollover], "
						+ "[Layer], "
						+ "[HighlightGroup], "
						+ "   [Left], "
						+ "[Top], "
						+ "[Width], "
						+ "[Height], "
						+ "[AutoSize], "
						+ "[Effect], "
						+ "[Delay], "
						+ "[Grain],"
						+ "[Caption], "
						+ "[FontName], "
						+ "[FontSize],  "
						+ "[FontBold], "
						+ "[FontItalic], "
						+ "[FontUnderline],"
						+ "[Alignment], "
						+ "[Leading], "
						+ "[ForeColor], "
						+ "[BackColor], "
						+ "[Highlight],    " 
						+ " [HighBackColor], "
						+ "[RollOverCursor], "
						+ "[Loops], "
						+ "[Transparent], "
						+ "[HSpotFileName], "
						+ "[DisplayMode],"
						+ "[EnabledMode],    " 
						+ " [OnLoad], "
						+ "[OnShow], "
						+ "[OnHide], "
						+ "[OnPlayToEnd], "
						+ "[Data], "
						+ "[ToolTip],"
						+ "[Format], "
						+ "[Dither], "
						+ "[Dim], "
						+ "True, "
						+ "[Group],    " 
						+ " [StyleName] FROM Assets WHERE PageName = @2";

					// @1 and @2 are supplied in the same order they appear in the SQL. This
					// matters because OLE DB binds parameters by position.
					GetSqlHelper().ExecuteNonQuery(trans_, CommandType.Text, insertAssets, 
						new OleDbParameter[] {new OleDbParameter("@1", newSlideMasterName),
						new OleDbParameter("@2", slideName)});

					string insertSlideMaster = @"INSERT INTO [SlideMaster] ([PageName], [ShowInHistory],
					 [PrintablePage], [DefaultLayer] ) 

						SELECT

						@1, [ShowInHistory], [PrintablePage], [DefaultLayer]

						FROM  [Pages] WHERE PageName = @2";

					GetSqlHelper().ExecuteNonQuery(trans_, CommandType.Text, insertSlideMaster, 
						new OleDbParameter[] {new OleDbParameter("@1", newSlideMasterName),
						new OleDbParameter("@2", slideName)});

					#region
					string query = "SELECT * FROM SlideMaster WHERE [PageName] = @1";
					DataSet ds_ = GetSqlHelper().ExecuteDataset(trans_, CommandType.Text, query,
						new OleDbParameter[] {new OleDbParameter("@1", newSlideMasterName)});
					DataTable dt_ = ds_.Tables[0];
					ds_.Dispose();
					// Drops any in-memory master of the same name, so the reloaded row replaces it
					// instead of adding a duplicate.
					SlideMaster sm1 = this._slideMasters.GetByName(newSlideMasterName);
					if (sm1 != null) this._slideMasters.Remove(sm1);
					foreach (DataRow dr_ in dt_.Rows)
					{
						SlideMaster sm = SlideMaster.Load(this, dr_);
						this._slideMasters.Add(sm);
					}	// end of loop.
					#endregion

					trans_.Commit();
					trans_.Dispose();
					dt_.Dispose();
				}
				catch(Exception ex)
				{
					trans_.Rollback();
					trans_.Dispose();
					throw ex;
				}
			} //end of using block for the connection as conn_

		}
		#endregion

		#region Save Presentation
		#region Save Event Notification of PresentationChanged Event
		// Delegate instance
		private PresentationChangedEventHandler _delegate;
		// Event definition
		public event PresentationChangedEventHandler PresentationChanged 
		{
			// Synchronized locks on this instance, so handlers added and removed from different
			// threads do not lose updates to _delegate.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				this._delegate += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove 
			{
				this._delegate -= value;
			}
		}
		/// <summary>
		/// Raises the event on the calling thread, and only when a handler is attached.
		/// </summary>
		internal void FirePresentationChanged(object sender, PresentationChangeEventArgs args)
		{
			if (this._delegate != null)
				_delegate(sender, args);
		}
		#endregion
		public bool ShouldSave
		{
			get
			{
				// Delegates the whole check to PersistentNodeManager, which walks this node and
				// the nodes Children returns.
				return PersistentNodeManager.RecursiveIsChanged(this);
			}
		}
		// Save Function
		public void Save()
		{
			// A null database name means the presentation's own file.
			Save(null);
		}
		public void Save(ProgressEventHandler progress_)
		{
			Save(null, progress_);
		}

		/// <summary>
		/// A non-blank databaseName redirects the save into another database file; the SaveAs
		/// methods use this to fill their copies. The whole tree is written in one transaction. An
		/// OleDbException during the write is shown to the user, rolled back and not rethrown, so
		/// the caller cannot tell that nothing was saved. Any other exception is rolled back and
		/// rethrown.
		/// </summary>
		public void Save(string databaseName, ProgressEventHandler progress_)
		{
			string localConnectString = null;
			if (databaseName!=null && databaseName.Trim().Length>0)
			{
				localConnectString = "Provider=Microsoft.Jet.OLEDB.4.0;Password='';User ID=Admin;Data Source=[[[DatabaseName]]];";
				localConnectString = localConnectString.Replace("[[[DatabaseName]]]", databaseName);
			}
			else
			{
				localConnectString = this._connectString;
			}
			using(IDbConnection conn_ = new OleDbConnection(localConnectString))
			{
				conn_.Open();
				using(IDbTransaction tran_ = conn_.BeginTransaction())
				{
					try
					{
						PersistentNodeManager.saveNode(this, conn_, tran_, progress_);
					}
					#region Catch (OleDbException ex)
					catch (OleDbException ex)
					{
						MessageBox.Show("Editor is unable to save your changes to this presentation. " + 
							"\nIt may be incorrectly formatted for this version of the Editor." + 
							"\n\n" + ex.Message, 
							"Save Database Error:01", 
							MessageBoxButtons.OK, MessageBoxIcon.Warning);
						tran_.Rollback();
						return;
					}
					#endregion
					catch (Exception ex)
					{
						tran_.Rollback();
						throw ex;
					}
					try
					{
						// The baseline is reset after the commit. Removed guides and slides are
						// dropped from memory here.
						tran_.Commit();
						// Repack runs only after Commit succeeds, so a failed save keeps the
						// "_orig" values and the changes stay pending.
						PersistentNodeManager.repackNode(this);
					}
					#region Catch (OleDbException ex)
					catch (OleDbException ex)
					{
						MessageBox.Show("Editor is unable to save your changes to this presentation. " + 
							"\nIt may be incorrectly formatted for this version of the Editor." + 
							"\n\n" + ex.Message, "Save Database Error:02", 
							MessageBoxButtons.OK, MessageBoxIcon.Warning);
					}
					#endregion
					catch (Exception ex)
					{
						tran_.Rollback();
						throw ex;
					}
				}
			}
		}

		public string EditorWorkingDirectory {
			get {return _EditorWorkingDirectory;}
			set {_EditorWorkingDirectory = value;}
		}

		public string Filename {
			get {return _databaseFileName;}
		}
		public string AppPath 
		{
			get
			{
				// AppPath always ends with a directory separator, so callers can append a relative
				// path directly.
				if (!_appPath.EndsWith(Path.DirectorySeparatorChar.ToString()))
					_appPath += Path.DirectorySeparatorChar;
				return _appPath;
			}
			set
			{
				_appPath = value;
				if (!_appPath.EndsWith(Path.DirectorySeparatorChar.ToString()))
					_appPath += Path.DirectorySeparatorChar;
			}
		}
		#region Accessors
		protected string _EditorWorkingDirectory = string.Empty;
		string _templateName;
		Template _template;
		Template _template_orig;
		int _screenHeight;
		int _screenHeight_orig;
		int _screenWidth;
		int _screenWidth_orig;

		public string TemplateName
		{
			get { return _templateName; }
		}
		/// <summary>
		/// Setting Template keeps _templateName in step with it, and null gives an empty name.
		/// Update writes _templateName, not the object.
		/// </summary>
		public Template Template
		{
			get { return _template; }
			set 
			{
				if (value != null)
					_templateName = value.TemplateName;
				else
					_templateName = string.Empty;
				_template = value;
			}
		}
		public int ScreenHeight 
		{
			get { return _screenHeight; }
			set { _screenHeight = value; }
		}

		public int ScreenWidth 
		{
			get { return _screenWidth; }
			set { _screenWidth = value; }
		}

		public ArrayList Styles { get { return _styles; } }
		public ArrayList MediaPaths { get { return _mediaPaths; } }

		SlideMasterCollection _slideMasters = new SlideMasterCollection();
		public SlideMasterCollection SlideMasters
		{
			get {return _slideMasters;}
		}

		public SlideSolution Slides
		{
			get { return _slides; }
		}
		
		/// <summary>
		/// The top-level slides of the navigation tree, in display order. These are a subset of
		/// Slides.
		/// </summary>
		SlideSolution _rootNodes = new SlideSolution();
		public void RemoveRootNode(object sender, Slide s)
		{
			// Clears the slide's tree parent, takes it out of RootNodes and raises
			// SlideRemovedFromHierarchy. The slide stays in Slides.
			if (!RootNodes.Contains(s))
				throw new ArgumentException("Tried to remove a non-root node.");
			s.SetTreeParent(sender, null);
			RootNodes.Remove(s);
			FirePresentationChanged(sender, new PresentationChangeEventArgs(s, PresentationChangeType.SlideRemovedFromHierarchy));
		}
		public void AddRootNode(object sender, Slide s)
		{
			// Passing RootNodes.Count appends the slide after the existing roots.
			AddRootNode(sender, s, RootNodes.Count);
		}
		public void AddRootNode(object sender, Slide s, int i)
		{
			// A slide must not already be a root and must have no tree parent before it is
			// inserted at position i. Otherwise ArgumentException is thrown.
			if (RootNodes.Contains(s))
				throw new ArgumentException("Slide is already a root node.");
			if (s.TreeParent != null)
				throw new ArgumentException("Slide must be divorced from existing parents prior to adoption by a new parent.");

			s.SetTreeParent(sender, null);
			RootNodes.Insert(i, s);
			FirePresentationChanged(sender, new PresentationChangeEventArgs(s, PresentationChangeType.SlideAddedToHierarchy));
		}
		public SlideSolution RootNodes {get {return _rootNodes;}}
		#endregion
		/// <summary>
		/// The presentation itself has no row to insert; its values live in App_Variables and are
		/// written through Update.
		/// </summary>
		public IDbCommand[] Insert()
		{
			// We dont insert the presentation info.
			return null;
		}
		/// <summary>
		/// Runs after each committed save and at the end of the constructor. It walks backwards so
		/// that removing an item does not shift the ones still to visit. Removed guides and removed
		/// slides are dropped, and every baseline is copied from its current value. If the initial
		/// slide is gone from Slides, its baseline becomes null, so a still-set _initialSlide shows
		/// as a change on the next check.
		/// </summary>
		public void Repack()
		{
			for (int i=_guides.Count-1; i>=0; i--)
			{
				GuideLine guide = (GuideLine)_guides[i];
				if (guide.IsRemoved)
					_guides.Remove(guide);
			}
			_synchURL_orig      = _synchURL;
			_synchUsername_orig = _synchUsername;
			_synchPassword_orig = _synchPassword;
			_screenHeight_orig = _screenHeight;
			_screenWidth_orig  = _screenWidth;
			_template_orig     = _template;
			_presentationName_orig = _presentationName;
			for (int i=_slides.Count-1; i>=0; i--)
			{
				if (_slides[i].IsRemoved)
					Slides.Remove(_slides[i]);
			}
			if (Slides.Contains(_initialSlide))
				_initialSlide_orig = _initialSlide;
			else
				_initialSlide_orig = null;
			_custom_colors_orig = new Hashtable(_custom_colors);
		}
		/// <summary>
		/// Emits an update for every app variable on each call, changed or not, and then only the
		/// palette differences. InitialPage is written only when an initial slide is set, so
		/// clearing it leaves the stored name in place.
		/// </summary>
		public IDbCommand[] Update()
		{
			#region The object will update all things tha can be updated on an existing project
			SqlHelper sh = GetSqlHelper();
			ArrayList updCmds = new ArrayList();
			updCmds.Add(sh.CreateUpdateCommand("App_Variables", "Name", "SynchURL",      new string[1] {"Value"},new object[1]{_synchURL}));
			updCmds.Add(sh.CreateUpdateCommand("App_Variables", "Name", "Access_Username",new string[1] {"Value"}, new object[1]{_synchUsername}));
			updCmds.Add(sh.CreateUpdateCommand("App_Variables", "Name", "Access_Password",new string[1] {"Value"}, new object[1]{_synchPassword}));
			updCmds.Add(sh.CreateUpdateCommand("App_Variables", "Name", "AppName",   new string[1]  {"Value"}, new object[1] {this._presentationName}));
			if (_initialSlide != null)
				updCmds.Add(sh.CreateUpdateCommand("App_Variables", "Name", "InitialPage", 
					new string[1] {"Value"}, new object[1] {_initialSlide.Name}));
			#region Saving Screen Height

			Hashtable colll = new Hashtable();
			colll.Add("Value", this.ScreenHeight);
			IDbCommand uc1 = sh.CreateUpdateCommand("APP_VARIABLES", new PrimaryKey("Name", "ScreenHeight"), colll);
			updCmds.Add(uc1);
			#endregion

			#region Saving Screen Width
			colll = new Hashtable();
			colll.Add("Value", this.ScreenWidth);
			IDbCommand uc2 = sh.CreateUpdateCommand("APP_VARIABLES", new PrimaryKey("Name", "ScreenWidth"), colll);
			updCmds.Add(uc2);
			#endregion

			#region Saving Template Name
			colll = new Hashtable();
			colll.Add("Value", this._templateName);
			IDbCommand uc3 = sh.CreateUpdateCommand("APP_VARIABLES", new PrimaryKey("Name", "TemplateName"), colll);
			updCmds.Add(uc3);
			#endregion

			updCmds.AddRange(updateCustomPalette());
			return (IDbCommand[])updCmds.ToArray(typeof(IDbCommand));
			#endregion
		}
		/// <summary>
		/// Diffs the live palette against its baseline. An index only in the live table produces an
		/// insert. An index in both with a different Color produces an update. An index only in the
		/// baseline produces a delete. Colours are written with alpha 0, the reverse of
		/// LoadCustomPalette: opaque red is stored as 0x00FF0000.
		/// </summary>
		ICollection updateCustomPalette()
		{
			SqlHelper sh = GetSqlHelper();
			System.Collections.ArrayList cmds = new System.Collections.ArrayList();
			foreach (int i in this._custom_colors.Keys)
			{
				Color c = (Color)_custom_colors[i];
				if (!this._custom_colors_orig.Contains(i))
				{
					// insert this row into the table
					Color c2 = Color.FromArgb(0, c);
					IDbCommand dc1 = sh.CreateInsertCommand("Cyb_Colors", new string[] {"Index", "Color" }, new object[] {i, c2.ToArgb()}, false);
					cmds.Add(dc1);
				}
				else
				{
					Color co = (Color)_custom_colors_orig[i];
					if (!c.Equals(co))
					{
						Hashtable coll = new Hashtable();
						Color c2 = Color.FromArgb(0, c);
						coll.Add("Color", c2.ToArgb());
						IDbCommand uc1 = sh.CreateUpdateCommand("Cyb_Colors", new PrimaryKey("Index", i), coll);
						cmds.Add(uc1);
					}
				}
			}
			foreach (int i in this._custom_colors_orig.Keys)
			{
				if (this._custom_colors.Contains(i))
					continue;
				// check for deleted colors
				IDbCommand dc1 = sh.CreateDeleteCommand("Cyb_Colors", "Index", i);
				cmds.Add(dc1);
			}
			return cmds;
		}
		/// <summary>
		/// The presentation is never deleted as a node.
		/// </summary>
		public IDbCommand[] Delete()
		{
			// We dont delete the presentation info.
			return null;
		}
		/// <summary>
		/// Builds the array fresh on each read, in this order: media paths, then slides flagged as
		/// removed, then live slides, then every guide including removed ones. Any pass over the
		/// array therefore reaches removed slides before the live ones.
		/// </summary>
		public IPersistentNode[] Children
		{
			get
			{
				ArrayList coll = new ArrayList();
				foreach (MediaPath mp in MediaPaths)
					coll.Add(mp);
				foreach (Slide s in Slides)
					if (s.IsRemoved)
						coll.Add(s);
				foreach (Slide s in Slides)
					if (!s.IsRemoved)
						coll.Add(s);
				foreach (GuideLine gl in Guides)
					coll.Add(gl);
				return (IPersistentNode[])coll.ToArray(typeof(IPersistentNode));
			}
		}
		#region Accessors
		/// <summary>
		/// False once the constructor finishes. IsRemoved is always false.
		/// </summary>
		public bool IsNew
		{
			get { return _isNew; }
		}
		bool _isNew = true;
		public bool IsRemoved
		{
			get { return false; }
		}
		/// <summary>
		/// Covers only presentation-level values; slides, guides and media paths report their own
		/// changes as child nodes. Strings are compared by value, while the template and initial
		/// slide are compared by reference.
		/// </summary>
		public bool IsChanged
		{
			get
			{
				return (_screenHeight != _screenHeight_orig)
					|| (_screenWidth != _screenWidth_orig)
					|| (_synchURL != _synchURL_orig)
					|| (_synchUsername != _synchUsername_orig)
					|| (_synchPassword != _synchPassword_orig)
					|| (_template_orig != _template)
					|| (_presentationName_orig != _presentationName)
					|| (_initialSlide != _initialSlide_orig)
					|| !dictionaryEqual(_custom_colors, _custom_colors_orig);
			}
		}
		/// <summary>
		/// The dictionaries are equal when they have the same count and each key of d1 maps in d2
		/// to a value that Equals d1's value. A null value in d2 counts as missing. For example,
		/// {1:Red} against {1:Red} gives true, and {1:Red} against {2:Red} gives false.
		/// </summary>
		static bool dictionaryEqual(IDictionary d1, IDictionary d2)
		{
			if (d1.Count != d2.Count) return false;
			foreach(object key in d1.Keys)
			{
				object o2 = d2[key];
				if (o2 == null) return false;
				object o1 = d1[key];
				if (!o2.Equals(o1)) return false;
			}
			return true;
		}
		#endregion
		#endregion

		/// <summary>
		/// Add a slide to the presentation
		/// </summary>
		public void AddSlide(object sender, Slide slide)
		{
			// Adds to the flat list only. Placing the slide in the tree is a separate step,
			// through AddRootNode or the parent slide.
			this.Slides.Add(slide);
			FirePresentationChanged(sender, new PresentationChangeEventArgs(slide, PresentationChangeType.SlideAdded));
		}
		public string MediaFileName(MediaPath mediaPath, string FileFullName)
		{
			string mediaPathName_ = Path.Combine(AppPath, mediaPath.Path);
			// This is a case-insensitive prefix strip. For example, AppPath "D:\Pres\" with media
			// path "Media" gives "D:\Pres\Media". Then "d:\pres\media\a.jpg" returns "a.jpg", a
			// name that resolves against the media folder again. A file outside the media folder
			// is returned unchanged.
			if (FileFullName.ToLower(UsaCultureInfo).StartsWith(mediaPathName_.ToLower(UsaCultureInfo)))
				return FileFullName.Substring(mediaPathName_.Length).TrimStart(Path.DirectorySeparatorChar);
			else
				return FileFullName;
		}


		/// <summary>
		/// Depth-first and pre-order: each subdirectory is added, then its own subdirectories, so
		/// "A", "A\x", "B" come out in that order. A directory that cannot be listed shows a
		/// message and ends only its own branch.
		/// </summary>
		private void collectSubDirectories(StringCollection dirList, string _dirIn)
		{
			DirectoryInfo[] subDirectories = null;
			try
			{
				DirectoryInfo DI_ = new DirectoryInfo(_dirIn);
				subDirectories = DI_.GetDirectories();
			}
			catch (Exception ex)
			{
				MessageBox.Show("Unable to access directory '" + _dirIn + "' for reason: '" + 
					ex.Message + "'", "Searching for Directories");
				return;
			}
			foreach (DirectoryInfo dir_ in subDirectories)
			{
				string ff_ = Path.Combine(_dirIn, dir_.Name);
				dirList.Add(ff_);
				collectSubDirectories(dirList, ff_);
			}
		}


		///////////FOR THIRD AND MORE LEVEL OF SUBDIRECTORY
		public ArrayList GetFileInfo(ArrayList args)
		{
			// args[0] is a MediaPath or null, and args[1] is the file name. result[0] holds the
			// media path picked here only when args[0] was null and a usable path was found;
			// otherwise it stays null. Every FileInfo found follows from index 1 on. A missing
			// name, or one shorter than three characters after trimming, returns just [null].
			System.IO.FileInfo fileInfo = null;
			ArrayList result = new ArrayList(10);
			result.Add(null);
			//conditioning fileName to relative path
			string fileName = (string)args[1];
			if (fileName == null || fileName.Trim().Length<3)
			{
				return result;
			}
			// A drive-rooted name such as "C:\pics\a.jpg" is reduced to "a.jpg" before searching.
			if (fileName.Substring(1, 2) == ":\\")
			{
				fileName = Path.GetFileName(fileName);
			}

			//this portion is needed to get the first go
			MediaPath mediaPath = (MediaPath) args[0];
			if (mediaPath == null)
			{
				// With no media path given, the first one with a non-empty Path whose folder
				// exists under AppPath is used.
				foreach (MediaPath element in this.MediaPaths)
				{
					if (element.Path.Length == 0)
						continue;
					DirectoryInfo dirInfo = new DirectoryInfo(Path.Combine(this.AppPath, element.Path));
					if (!dirInfo.Exists)
						continue;
					result[0] = mediaPath = element;
					break;
				}
			}
			//this portion of the code explores only the first in a level from the root
			#region
			if (mediaPath == null)
				return result;
			string subPath = mediaPath.Path;
			string testPath = Path.Combine(this.AppPath, subPath);
			string testFilename = Path.Combine(testPath, fileName);
			fileInfo = new System.IO.FileInfo(testFilename);
			// A file directly under the media folder, at the relative name given, returns that
			// single match at once.
			if (fileInfo.Exists)
			{
				result.Add(fileInfo);
				return result;
			}
			#endregion
			string tmpFilename = fileName;
			#region For Third and more level of subdirectory
			// Otherwise only the last segment is kept. "img\a.jpg" becomes "a.jpg", which is then
			// looked for in the media folder and in every folder below it, and each hit is
			// appended.
			String[] _fileName = tmpFilename.Split('\\', Path.DirectorySeparatorChar);
			if (_fileName.Length > 1)
			{
				fileName = (string)_fileName.GetValue(_fileName.Length - 1);
			}
			StringCollection subdirColl = new System.Collections.Specialized.StringCollection();
			subdirColl.Add(testPath);
			this.collectSubDirectories(subdirColl, testPath);
			for (int i = 0; i < subdirColl.Count ; i++)
			{
				testFilename = Path.Combine(subdirColl[i], fileName);
				fileInfo = new System.IO.FileInfo(testFilename);
				if (fileInfo.Exists)
				{
					result.Add(fileInfo);
				}
			}
			#endregion
			return result;
		}

		/// <summary>
		/// When a file changes name or location, all assets attached to that file need to know about it.
		/// So this function notifies all slides of changes to an Asset's disk file.
		/// </summary>
		public void NotifyAssetsFileChanged(string fileName_)
		{
			// Visits the top-level assets of every slide and skips those of type "VS". Matching is
			// done by _notifyAssetFileChanged.
			foreach (Slide s in this.Slides)
			{
				foreach (Asset a in s.Assets)
				{
					if (a.AssetType == "VS") continue;
					_notifyAssetFileChanged(a, fileName_);
				}
			}
		}

		/// <summary>
		/// Group assets ("GR") are searched recursively through GroupItems. Other assets match when
		/// their file name, without directory, equals the given one ignoring case. A match
		/// reassigns FileName to its own value, which runs the property's setter again.
		/// </summary>
		private void _notifyAssetFileChanged(Asset asset_, string fileName_)
		{
			if (asset_.AssetType.Equals("GR"))
			{
				foreach (Asset childAsset in asset_.GroupItems)
				{
					_notifyAssetFileChanged(childAsset, fileName_);
				}
			}
			else
			{
				if (string.Compare(Path.GetFileName(asset_.FileName), Path.GetFileName(fileName_), true,
					UsaCultureInfo)==0)
					asset_.FileName = asset_.FileName;
			}

		}

		/// <summary>
		/// One shared helper for the Jet OLE DB 4 provider, returned by GetSqlHelper to every load
		/// and save in this class.
		/// </summary>
		static SqlHelper _sqlHelper = new SqlHelper(DataProviderName.JetOleDb4);
		public static SqlHelper GetSqlHelper()
		{
			return _sqlHelper;
		}
		
	}
}
