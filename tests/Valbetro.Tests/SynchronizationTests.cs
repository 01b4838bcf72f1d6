using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Util.Dav;
using Valbetro.Synchronization;
using Xunit;

namespace Valbetro.Tests
{
	/// <summary>
	/// The synchronisation jobs through FileSynch, as the Editor and PresenterSynch call it, against
	/// a folder repository and against the WebDAV server; then the rules of the Synchronizer under
	/// them. FileSynch runs each command in its modal ProgressDialog, which closes itself when the
	/// command ends; the message boxes the commands and FileSynch show are answered by Dialogs,
	/// which clicks their button as a user would.
	/// </summary>
	public class SynchronizationTests : IClassFixture<DavServer>, IDisposable
	{
		private const string Folder = "folder";
		private const string Dav = "dav";

		private readonly DavServer _dav;
		private readonly string _dir = Path.Combine(Path.GetTempPath(), "valbetro-sync-" + Guid.NewGuid().ToString("N"));
		private readonly string _local;
		// Whole seconds, so that times kept to the second compare as they were set.
		private readonly DateTime _hourAgo = DateTime.Today.AddSeconds((int)DateTime.Now.TimeOfDay.TotalSeconds - 3600);

		public SynchronizationTests(DavServer dav)
		{
			_dav = dav;
			_local = Path.Combine(_dir, "local");
			Directory.CreateDirectory(_local);
		}

		public void Dispose()
		{
			Directory.Delete(_dir, true);
		}

		/// <summary>
		/// A repository of the given kind, and the folder on disk that holds its files.
		/// </summary>
		private sealed class Repository
		{
			public string Server;
			public string Dir;
			public string Kind;
		}

		private Repository _repository(string kind)
		{
			Repository repository = new Repository();
			repository.Kind = kind;
			string name = Guid.NewGuid().ToString("N");
			if (kind == Folder)
			{
				// An empty shared folder: the first upload makes the Users folder for its lock.
				repository.Server = repository.Dir = Path.Combine(_dir, name);
				Directory.CreateDirectory(repository.Dir);
			}
			else
			{
				repository.Server = _dav.Url + name;
				repository.Dir = Path.Combine(_dav.Root, name);
				new DAVDirectoryInfo(repository.Server, DavServer.User, DavServer.Password).Create();
			}
			return repository;
		}

		private static void _write(string dir, string name, string text, DateTime time)
		{
			string path = Path.Combine(dir, name);
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			File.WriteAllText(path, text);
			File.SetLastWriteTime(path, time);
		}

		/// <summary>
		/// Puts a file into the repository with its time, as an upload leaves it there.
		/// </summary>
		private void _put(Repository repository, string name, string text, DateTime time)
		{
			if (repository.Kind == Folder)
			{
				_write(repository.Dir, name, text, time);
				return;
			}
			string file = Path.Combine(_dir, "upload");
			File.WriteAllText(file, text);
			string url = repository.Server + "/" + name;
			new DAVDirectoryInfo(DAVPath.StripTerminalDir(url), DavServer.User, DavServer.Password).Create();
			DAVFileInfo remote = new DAVFileInfo(url, DavServer.User, DavServer.Password);
			remote.CopyToRemote(file);
			remote.SetAttribute("VALBETRO:lastmodified", time.ToUniversalTime().ToString());
		}

		private static string _read(string dir, string name)
		{
			string path = Path.Combine(dir, name);
			return File.Exists(path) ? File.ReadAllText(path) : null;
		}

		private RepositoryInfo _info(Repository repository)
		{
			return new RepositoryInfo(repository.Server, DavServer.User, DavServer.Password, _local);
		}

		private static Credentials _credentials()
		{
			return new Credentials(DavServer.User, DavServer.Password);
		}

		/// <summary>
		/// Answers FileSynch's message boxes by clicking that button on each.
		/// </summary>
		/// <summary>
		/// A window of the test's thread to own the synchronisation's questions, as the Editor's
		/// and PresenterSynch's windows do.
		/// </summary>
		private static Form Owner()
		{
			Form owner = new Form();
			GC.KeepAlive(owner.Handle);
			return owner;
		}

		private static Dialogs Answerer(string button)
		{
			Dialogs dialogs = new Dialogs();
			foreach (string caption in new string[] { "Confirm Sync", "No sync needed", "Update Failed", "Operation Failed" })
				dialogs.Click(caption, button);
			return dialogs;
		}

		[Theory]
		[InlineData(Folder)]
		[InlineData(Dav)]
		public void EditorFileSynchronizeMenuUploadsAndDownloadsTheOpenPresentation(string kind)
		{
			Repository repository = _repository(kind);
			using (EditorSession session = new EditorSession())
			using (Dialogs answerer = Answerer("OK"))
			{
				// Another presentation open beside it stays open through the synchronisation.
				string other = session.NewFile("Other");
				session.Editor.OpenPresentation(session.Editor, other);
				string file = session.NewFile("Synched");
				session.Editor.OpenPresentation(session.Editor, file);
				session.Dialogs.Answer("Repository Settings", delegate(Form form)
				{
					TextBox[] boxes = { null, null, null };
					int i = 0;
					foreach (Control control in form.Controls)
					{
						if (control is TextBox)
							boxes[i++] = (TextBox)control;
					}
					boxes[0].Text = repository.Server;
					boxes[1].Text = DavServer.User;
					boxes[2].Text = DavServer.Password;
					Dialogs.Press(form, "&OK");
				});
				session.Menu("&File|Synchronize|Settings");
				Assert.Equal(repository.Server, session.Active.Presentation.SynchURL);

				// Upload closes the presentation (saving its settings), sends its files and opens
				// it again.
				session.Dialogs.Click("Confirm Upload", "OK").Click("Valbetro Editor", "Yes");
				session.Menu("&File|Synchronize|Upload");
				Assert.Contains("Confirm Sync: You are about to upload", answerer.Text);
				Assert.True(File.Exists(Path.Combine(repository.Dir, "Synched.opf")));
				Assert.True(File.Exists(Path.Combine(repository.Dir, "HDMedia", "Blank.png")));
				Assert.Equal(file, session.Active.Presentation.Filename);

				// Download brings what changed in the repository since.
				_put(repository, "HDMedia/Newer.txt", "newer", DateTime.Now.AddMinutes(5));
				session.Dialogs.Click("Confirm Download", "OK");
				session.Menu("&File|Synchronize|Download");
				Assert.Equal("newer", _read(Path.GetDirectoryName(file), "HDMedia/Newer.txt"));
				Assert.Equal(file, session.Active.Presentation.Filename);
				Assert.Equal(2, session.Editor.MdiChildren.Length);
			}
		}

		[Theory]
		[InlineData(Folder)]
		[InlineData(Dav)]
		public void EditorUploadSendsTheChangedFilesAndMovesTheRemovedOnesAside(string kind)
		{
			Repository repository = _repository(kind);
			_put(repository, "Same.txt", "remote", _hourAgo);
			_put(repository, "Gone.txt", "gone", _hourAgo);
			_put(repository, "Media/Changed.txt", "old", _hourAgo);
			_write(_local, "Same.txt", "local", _hourAgo);
			_write(_local, "Media/Changed.txt", "changed", DateTime.Now);
			_write(_local, "New.txt", "new", DateTime.Now);
			_write(_local, "Session.mdb", "session", DateTime.Now);

			using (Dialogs answerer = Answerer("OK"))
			{
				Assert.True(new FileSynch(Owner()).DoSynch(this, FileSynch.SynchType.Upload, _info(repository), _credentials()));
				Assert.Contains("You are about to upload 10 bytes", answerer.Text);
			}
			Assert.Equal("changed", _read(repository.Dir, "Media/Changed.txt"));
			Assert.Equal("new", _read(repository.Dir, "New.txt"));
			Assert.Equal("remote", _read(repository.Dir, "Same.txt"));
			Assert.Null(_read(repository.Dir, "Session.mdb"));
			Assert.Null(_read(repository.Dir, "Gone.txt"));
			Assert.Equal("gone", _read(repository.Dir, "Deleted/Gone.txt"));
			Assert.False(File.Exists(Path.Combine(repository.Dir, "Users/touchfile")));
		}

		[Theory]
		[InlineData(Folder)]
		[InlineData(Dav)]
		public void EditorDownloadBringsTheNewerFilesAndKeepsTheLocalOnes(string kind)
		{
			Repository repository = _repository(kind);
			_put(repository, "Media/Newer.txt", "newer", DateTime.Now);
			_put(repository, "Only.txt", "only", DateTime.Now);
			_write(_local, "Media/Newer.txt", "older", _hourAgo);
			_write(_local, "Local.txt", "local", _hourAgo);

			using (Dialogs answerer = Answerer("OK"))
			{
				Assert.True(new FileSynch(Owner()).DoSynch(this, FileSynch.SynchType.Download, _info(repository), _credentials()));
				Assert.Contains("You are about to download 9 bytes", answerer.Text);
			}
			Assert.Equal("newer", _read(_local, "Media/Newer.txt"));
			Assert.Equal("only", _read(_local, "Only.txt"));
			Assert.Equal("local", _read(_local, "Local.txt"));
			Assert.Null(_read(repository.Dir, "Local.txt"));
		}

		/// <summary>
		/// PresenterSynch: the sizes first, then the synch; its Both (Presenter) also uploads the
		/// user's session files into his own folder of the repository, its /no_upload (Player) not.
		/// </summary>
		[Theory]
		[InlineData(Folder, FileSynch.SynchType.Presenter)]
		[InlineData(Dav, FileSynch.SynchType.Presenter)]
		[InlineData(Dav, FileSynch.SynchType.Player)]
		public void PresenterSynchBringsTheNewerFilesDown(string kind, FileSynch.SynchType type)
		{
			Repository repository = _repository(kind);
			_put(repository, "Slides/Newer.txt", "newer", DateTime.Now);
			_write(_local, "Slides/Newer.txt", "older", _hourAgo);
			_write(_local, "Session.mdb", "session", _hourAgo);
			_write(_local, "Presentations.mdb", "presentations", _hourAgo);
			// The user's own preserved files are left out of the sizes and the synch.
			_put(repository, "Preserved/Notes.txt", "theirs", DateTime.Now);
			_write(_local, "Preserved/Notes.txt", "mine", _hourAgo);
			RepositoryInfo info = _info(repository);

			using (Dialogs answerer = Answerer("OK"))
			{
				FileSynch synch = new FileSynch(Owner());
				long up, down;
				Assert.True(synch.GetPlayerTransferBytes(info, _credentials(), out up, out down), answerer.Text);
				Assert.Equal(5, down);
				Assert.True(synch.DoSynch(this, type, info, _credentials()), answerer.Text);
				Assert.Equal("", answerer.Text);
			}
			Assert.Equal("newer", _read(_local, "Slides/Newer.txt"));
			Assert.Equal("mine", _read(_local, "Preserved/Notes.txt"));
			string userFolder = "Users/" + Environment.UserName + "-{" + info.GUID + "}/";
			Assert.Equal(type == FileSynch.SynchType.Presenter ? "session" : null, _read(repository.Dir, userFolder + "Session.mdb"));
			Assert.Equal(type == FileSynch.SynchType.Presenter ? "presentations" : null, _read(repository.Dir, userFolder + "Presentations.mdb"));
		}

		/// <summary>
		/// While an editor holds the lock file, a second editor's upload and the presenter's synch
		/// are refused, and the lock stays.
		/// </summary>
		[Theory]
		[InlineData(Folder)]
		[InlineData(Dav)]
		public void TheLockFileRefusesASecondEditorAndThePresenter(string kind)
		{
			Repository repository = _repository(kind);
			_put(repository, "Users/touchfile", "", DateTime.Now);
			_write(_local, "New.txt", "new", DateTime.Now);

			using (Dialogs answerer = Answerer("OK"))
			{
				FileSynch synch = new FileSynch(Owner());
				Assert.False(synch.DoSynch(this, FileSynch.SynchType.Upload, _info(repository), _credentials()));
				Assert.Contains("Update Failed: The update failed due to the following error: Another user is currently accessing the repository", answerer.Text);
				long up, down;
				Assert.False(synch.GetPlayerTransferBytes(_info(repository), _credentials(), out up, out down));
				Assert.Contains("Operation Failed: An editor is currently accessing the repository", answerer.Text);
			}
			Assert.Null(_read(repository.Dir, "New.txt"));
			Assert.True(File.Exists(Path.Combine(repository.Dir, "Users/touchfile")));
		}

		[Fact]
		public void AWrongPasswordIsReportedAsAccessDenied()
		{
			Repository repository = _repository(Dav);
			using (Dialogs answerer = Answerer("OK"))
			{
				long up, down;
				Assert.False(new FileSynch(Owner()).GetPlayerTransferBytes(_info(repository), new Credentials(DavServer.User, "wrong"), out up, out down));
				Assert.Contains("Error accessing the repository:\nAccess denied", answerer.Text);
			}
		}

		private Hashtable _differences(Repository repository, string[] exclude)
		{
			Synchronizer synchronizer = new Synchronizer(repository.Server, _local, _credentials(), "test");
			Hashtable statuses = new Hashtable();
			foreach (FileDif dif in synchronizer.GetDifferentialList(exclude, exclude))
				statuses[(dif.LocalFile ?? dif.RemoteFile).Replace(Path.DirectorySeparatorChar, '/')] = dif.Status;
			return statuses;
		}

		/// <summary>
		/// Files whose times lie within the threshold (60 s, whole seconds) are identical; else the
		/// later side is newer.
		/// </summary>
		[Fact]
		public void TheDifferentialListComparesBothSides()
		{
			Repository repository = _repository(Folder);
			foreach (string name in new string[] { "Newer.txt", "Older.txt", "Same.txt" })
				_write(_local, name, "local", _hourAgo);
			_write(_local, "LocalOnly.txt", "local", _hourAgo);
			_put(repository, "Newer.txt", "remote", _hourAgo.AddSeconds(62));
			_put(repository, "Older.txt", "remote", _hourAgo.AddSeconds(-62));
			_put(repository, "Same.txt", "remote", _hourAgo.AddSeconds(60.5));
			_put(repository, "Sub/RemoteOnly.txt", "remote", _hourAgo);

			Hashtable statuses = _differences(repository, null);
			Assert.Equal(FileDif.DifStatus.NEWER_REP, statuses["Newer.txt"]);
			Assert.Equal(FileDif.DifStatus.NEWER_LOCAL, statuses["Older.txt"]);
			Assert.Equal(FileDif.DifStatus.IDENTICAL, statuses["Same.txt"]);
			Assert.Equal(FileDif.DifStatus.ONLY_LOCAL, statuses["LocalOnly.txt"]);
			Assert.Equal(FileDif.DifStatus.ONLY_REP, statuses["Sub/RemoteOnly.txt"]);
			Assert.Equal(5, statuses.Count);
		}

		/// <summary>
		/// A pattern is written with backslashes; "*.x" and a plain name match in the root folder
		/// only, "dir\*" everything below dir.
		/// </summary>
		[Fact]
		public void ExcludePatternsMatchByFolder()
		{
			Repository repository = _repository(Folder);
			foreach (string name in new string[] { "a.mdb", "Sub/b.mdb", "controls/x/c.ocx", "Thumbs.db", "Sub/thumbs.db", "Users/d.txt" })
				_write(_local, name, "local", _hourAgo);

			Hashtable statuses = _differences(repository, new string[] { "*.mdb", "controls\\*", "thumbs.db", "Users\\*" });
			string[] names = (string[])new ArrayList(statuses.Keys).ToArray(typeof(string));
			Array.Sort(names, StringComparer.Ordinal);
			Assert.Equal(new string[] { "Sub/b.mdb", "Sub/thumbs.db" }, names);
		}
	}
}
