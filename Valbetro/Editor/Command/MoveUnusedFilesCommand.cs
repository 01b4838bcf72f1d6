using System;
using System.Collections;
using System.ComponentModel;
using System.Data.OleDb;
using System.IO;
using System.Drawing.Imaging;
using System.Text.RegularExpressions;
using System.Windows.Forms;

using Valbetro.Model;
using Util.Command;
using Util.Windows.Forms;

namespace Valbetro.Editor.Command
{
	/// <summary>
	/// This Command Class moves all the unused files in the HD Media folder to a newly created Unused folder.
	/// The result is the used files are left in the HD Media folder and unused files are moved to the Unused folder.
	/// This is usefule for cleaning up extraneous files not necessary for the presentation.
	/// </summary>
	public sealed class MoveUnusedFilesCommand : EditorCommand
	{
		private ArrayList _usedFiles = null;
		private ArrayList _unusedFiles = null;
		private string _srcFolder = null;
		private string _destFolder = null;

		public MoveUnusedFilesCommand()
		{
			_usedFiles = new ArrayList();
			_unusedFiles = new ArrayList();

			// Only the media path named exactly "HDMedia" is used; if none matches, _srcFolder
			// stays null and DoCommand throws before touching any file.
			Presentation presentation = ContextHandler.Instance.ActiveContext.Presentation;
			foreach( MediaPath mediaPath in presentation.MediaPaths )
			{
				if( mediaPath.Name.Equals("HDMedia") )
				{
					_srcFolder = Path.Combine(presentation.AppPath, mediaPath.Path);
					// A trailing separator is appended so the folder reads as a directory path.
					if( !_srcFolder.EndsWith(Path.DirectorySeparatorChar.ToString()) )
					{
						_srcFolder += Path.DirectorySeparatorChar;
					}
					break;
				}
			}
		}

		/// <summary>
		/// Used names are gathered from slides, backgrounds and three database tables before any
		/// file is moved, so a file referenced only from the database stays in place.
		/// </summary>
		protected override CommandResult DoCommand( object sender )
		{
			// A redo lists the files anew.
			_usedFiles.Clear();
			_unusedFiles.Clear();
			// Find all the files being used by each slide and add it to the _usedFiles list
			foreach( Slide slide in ContextHandler.Instance.ActiveContext.Presentation.Slides )
			{
				foreach( Asset asset in slide.Assets )
				{
                    _usedFiles.AddRange(asset.AllFileNames);
				}
                // Added for background images feature
                if (slide.Background != null)
                {
                    _usedFiles.AddRange(slide.Background.AllFileNames);
                }
			}

			// Find all the files being used by common assets and add it to the _usedFiles list
			_GetCommonAssetFiles();
			_GetConfigFiles();
			_GetAppVariableFiles();

			// This check runs after the database reads, so a missing media path is reported only
			// once those queries have succeeded.
			if( _srcFolder == null || _srcFolder.Length == 0 )
			{
				throw new Exception( "Unable to find Media Path" );
			}

			// Find the unused files in the HD Media folder

			// Gets the paths of files and directories in the directory specified

			ArrayList filenames = new ArrayList( Directory.GetFiles(_srcFolder) );
			
			foreach(string filename in filenames )
			{
				// Each file on disk is lowered before lookup, but names from assets and tables are
				// added as stored, so a stored name with capitals never matches and its file is
				// treated as unused.
				// A name that the model relinked keeps the separator in front of it.
				string name = Path.GetFileName(filename).ToLower(UsaCultureInfo);
				if( !_usedFiles.Contains(name) && !_usedFiles.Contains(Path.DirectorySeparatorChar + name) )
				{
					// The original casing is kept here because the name is later combined with
					// both folders for the move and the move back.
					_unusedFiles.Add(Path.GetFileName(filename));
				}
			}

			// Unused sits inside the source folder; Directory.GetFiles is not recursive, so files
			// already in Unused are not scanned again.
			_destFolder = Path.Combine(_srcFolder, "Unused");
			if( !Directory.Exists(_destFolder) )
			{
				Directory.CreateDirectory(_destFolder);
			}

			// A move that throws part way leaves the earlier files moved; undo still walks the
			// whole list and would fail on the first file that never moved.
			foreach( string file in _unusedFiles )
			{
				FileInfo fi = new FileInfo(Path.Combine(_srcFolder, file ));	// Current Location
				fi.MoveTo(Path.Combine(_destFolder, file ));					// New Location
			}

			return CommandResult.Success;
		}

		/// <summary>
		/// Undo relies on _unusedFiles and both folders kept from DoCommand.
		/// </summary>
		protected override void UndoCommand( object sender )
		{
			// Move the file back past the _unusedFiles based on filename
			foreach( string file in _unusedFiles )
			{
				FileInfo fi = new FileInfo(Path.Combine(_destFolder, file ));	// Current Location
				fi.MoveTo(Path.Combine(_srcFolder, file ));						// New Location
			}
		}

		private void _GetCommonAssetFiles()
		{
			string sSql = "Select * from Assets_Common";
			string ConnectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Password='';User ID=Admin;Data Source=[[[DatabaseName]]];";
			// The presentation file is the Jet database itself, so these queries see only what has
			// been saved to it.
			ConnectionString = ConnectionString.Replace("[[[DatabaseName]]]", ContextHandler.Instance.ActiveContext.Presentation.Filename);

			try
			{
				OleDbCommand sqlCommand = new OleDbCommand(sSql, new OleDbConnection(ConnectionString));
                sqlCommand.Connection.Open();
				using (OleDbDataReader reader = sqlCommand.ExecuteReader())
				{
					while( reader.Read() )	// Assets defined in the Database (Common Asset table in the mdb)
					{
						// Check FileName
						if( reader["FileName"] != DBNull.Value )
						{
							string fileName = Convert.ToString(reader["FileName"]);
							if( fileName.Length > 0 )
								_usedFiles.Add(fileName);
						}

						// Check Highlight
						if( reader["Highlight"] != DBNull.Value )
						{
							string fileName = Convert.ToString(reader["Highlight"]);
							if( fileName.Length > 0 )
								_usedFiles.Add(fileName);
						}

						// Check Cursor
						if( reader["RolloverCursor"] != DBNull.Value )
						{
							string fileName = Convert.ToString(reader["RolloverCursor"]);
							if( fileName.Length > 0 )
								_usedFiles.Add(fileName);
						}

						// Check HSpot
						if( reader["HSpotFileName"] != DBNull.Value )
						{
							string fileName = Convert.ToString(reader["HSpotFileName"]);
							if( fileName.Length > 0 )
								_usedFiles.Add(fileName);
						}

						// Check Dim
						if( reader["Dim"] != DBNull.Value )
						{
							string fileName = Convert.ToString(reader["Dim"]);
							if( fileName.Length > 0 )
								_usedFiles.Add(fileName);
						}
					}
					reader.Close();
					sqlCommand.Connection.Close();
					sqlCommand.Dispose();
				}
			}
			catch( OleDbException ex )
			{
				MessageBox.Show(ex.Message, "FFF");
				throw ex;
			}
		}
		private void _GetConfigFiles()
		{
            string sSql = "Select * from Configurator_Assets";
			string ConnectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Password='';User ID=Admin;Data Source=[[[DatabaseName]]];";
			ConnectionString = ConnectionString.Replace("[[[DatabaseName]]]", ContextHandler.Instance.ActiveContext.Presentation.Filename);

			try
			{
				OleDbCommand sqlCommand = new OleDbCommand(sSql, new OleDbConnection(ConnectionString));
				sqlCommand.Connection.Open();
				using (OleDbDataReader reader = sqlCommand.ExecuteReader())
				{
					while( reader.Read() )	// Assets defined in the Database (Configurator Assets table in the mdb)
					{
						// Check FileName
						if( reader["FileName"] != DBNull.Value )
						{
							string fileName = Convert.ToString(reader["FileName"]);
							if( fileName.Length > 0 )
							{
								// Configurator file names may hold a comma-separated list, for
								// example "aa.jpg,bb.jpg" gives two entries; pieces are not
								// trimmed, so "aa.jpg, bb.jpg" keeps a leading space on the
								// second.
								string[] names = fileName.Split(',');	// can be "aa.jpg,bb.jpg,cc.jpg"
								foreach( string n in names )
								{
									_usedFiles.Add(n);
								}
							}
						}

						// Check Cursor
						if( reader["RolloverCursor"] != DBNull.Value )
						{
							string fileName = Convert.ToString(reader["RolloverCursor"]);
							if( fileName.Length > 0 )
								_usedFiles.Add(fileName);
						}

					}
					reader.Close();
					sqlCommand.Connection.Close();
					sqlCommand.Dispose();
				}
			}
			catch( OleDbException ex )
			{
				MessageBox.Show(ex.Message, "EEE");
				throw ex;
			}
		}
		private void _GetAppVariableFiles()
		{
			// Any space-separated word with at least one character, a dot and three more
			// characters counts as a file name, for example "aa.jpg" but not "play"; more than
			// three after the dot still matches.
			Regex assetRegex = new Regex(".*\\....");

			string sSql = "Select * from App_Variables";
			string ConnectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Password='';User ID=Admin;Data Source=[[[DatabaseName]]];";
			ConnectionString = ConnectionString.Replace("[[[DatabaseName]]]", ContextHandler.Instance.ActiveContext.Presentation.Filename);

			try
			{
				OleDbCommand sqlCommand = new OleDbCommand(sSql, new OleDbConnection(ConnectionString));
				sqlCommand.Connection.Open();
				using (OleDbDataReader reader = sqlCommand.ExecuteReader())
				{
					while( reader.Read() )	// Variables defined in the Database (App Variables table in the mdb)
					{
						if( reader["value"] != DBNull.Value )
						{
							string fileName = Convert.ToString(reader["value"]);
							string[] names = fileName.Split(' ');	// can be "play aa.jpg bb.jpg cc.jpg"

							foreach( string n in names )
							{
								if( assetRegex.IsMatch(n) )
								{
									_usedFiles.Add(n);
								}
							}
						}
					}
					reader.Close();
					sqlCommand.Connection.Close();
					sqlCommand.Dispose();
				}
			}
			catch( OleDbException ex )
			{
				MessageBox.Show(ex.Message, "DDD");
				throw ex;
			}
		}
	}
}
