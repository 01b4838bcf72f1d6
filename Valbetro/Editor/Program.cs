/*
 * Starts the editor: it makes sure the event log source exists, logs the version, shows a tabbed
 * editor window, opens each command-line file in it, then runs the message loop. A single
 * failureReported flag is shared by every phase. Once a file open, the message loop or startup
 * fails, later "opened" entries and the final close entry are no longer logged. Errors from
 * Application.Run are logged and shown in a message box whose title suffix marks the exception
 * kind. Errors that escape startup go to a modal DefaultCatch dialog instead, and thread aborts
 * are ignored in both places.
 */
namespace Valbetro.Editor
{
	using System;
	using System.Windows.Forms;
	using System.Runtime.Serialization.Formatters;
	using System.ComponentModel;
	using System.Diagnostics;
	using System.Diagnostics.SymbolStore;
	using Valbetro.Model;
	using Valbetro.Synchronization;
	using Valbetro.Licensing;
	using EventLog = Util.EventLog;
	using Util.EventLog;
	using Util.Command;

	#region Editor
	/// <summary>
	/// Summary description for Editor.
	/// </summary>
	public sealed class Editor
	{
		///<summary>
		/// the main entry point for the application.
		/// </summary>
		[STAThread]
		private static void Main(string[] args_)
		{
			bool failureReported = false;
			Version version = new Version(Application.ProductVersion);
			// The source is created only on a run where SourceExists reports it missing; the
			// source and the log share one name.
			if (!System.Diagnostics.EventLog.SourceExists("Valbetro::Editor"))
				System.Diagnostics.EventLog.CreateEventSource("Valbetro::Editor", "Valbetro::Editor");
			EventLog.Logging.Passed(string.Format("Starting Valbetro Editor Version '{0}'", version.ToString()), EventLogEntryType.Information);
			try
			{
				// The window is shown before the message loop starts so that file-open error boxes
				// can use it as their owner.
				TabbedEditor editorApp = new TabbedEditor();
				editorApp.Show();
				foreach (string filename in args_)
				{
					// Each file has its own try, so one file that fails to open does not stop the
					// rest of the list.
					try
					{
						editorApp.OpenPresentation(editorApp, filename);
					}
					catch (Exception e)
					{
						failureReported = true;
						EventLog.Logging.WriteEntry (string.Format ("Opening Presentation Failure {0}", e),
							EventLogEntryType.Error, 0, 0);
						MessageBox.Show(editorApp,"Could not open file '" + filename + "':\n" + e.Message, "Valbetro Presentations Editor", MessageBoxButtons.OK, MessageBoxIcon.Information);
					}
					finally
					{
						// Once a failure is reported, no later file in the loop is logged as opened,
						// even if it succeeds.
						if (!failureReported)
							EventLog.Logging.Passed (string.Format ("Opening Presentation  '{0}'", filename),
								EventLogEntryType.Information);
					}
				}
				try
				{
					EventLog.Logging.Passed(string.Format("Opening Presentation  '{0}'", editorApp.Text), EventLogEntryType.Information);
					// Blocks until the editor window closes; exceptions thrown from inside the
					// loop reach the catch blocks below.
					Application.Run(editorApp);
				}
				catch (NullReferenceException nrEx)
				{
					failureReported = true;
					EventLog.Logging.Failed(string.Format("Application.Run Failure {0}", nrEx.ToString()), EventLogEntryType.Error);
					MessageBox.Show(nrEx.ToString(), "Application Run Editor Failure - 1");
				}
				catch (ArgumentException aEx)
				{
					failureReported = true;
					EventLog.Logging.Failed(string.Format("Application.Run Failure {0}", aEx.ToString()), EventLogEntryType.Error);
					MessageBox.Show(aEx.ToString(), "Application Run Editor Failure - 2");
				}
				catch (System.Threading.ThreadAbortException)
				{
					//No reporting needed just an application close
				}
				catch (Exception e3)
				{
					failureReported = true;
					EventLog.Logging.Failed(string.Format("Application.Run Failure {0}", e3.ToString()), EventLogEntryType.Error);
					MessageBox.Show(e3.ToString(), "Application Run Editor Failure - 255");
					Console.Error.WriteLine(e3.ToString());
				}
			}
			catch (System.Threading.ThreadAbortException)
			{
				//No reporting needed just an application close
			}
			catch (Exception e)
			{
				failureReported = true;
				EventLog.Logging.Failed(string.Format("EditorCommand Execute Failure {0}", e), EventLogEntryType.Error);
				DefaultCatch dlg = new DefaultCatch();
				dlg.ErrorMsg = e.Message;
				dlg.StackTraceMsg = e.StackTrace;
				dlg.Title = "EditorCommand Execute";
				dlg.ShowDialog();
				// A form shown with ShowDialog is not disposed when it closes, so it is disposed
				// here.
				dlg.Dispose();
			}
			if (!failureReported)
				EventLog.Logging.Passed(string.Format("Editor Closed Version '{0}'", version.ToString()), EventLogEntryType.Information);
		}
	}
	#endregion
}
