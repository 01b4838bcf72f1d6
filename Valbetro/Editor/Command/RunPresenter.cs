/*
 * Finds the program registered to open ".opf" files under HKEY_CLASSES_ROOT and launches it on the
 * active presentation's file. Before launching, it points the presentation's initial slide at the
 * current selection and saves, then shows a modal message while the program runs. Afterwards it
 * restores the old initial slide and saves again. Most failures in either phase are gathered into
 * the shared flag, message and exception locals and reported once through XCPExceptionBox as
 * CommandResult.Error; a few are shown directly with MessageBox.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;
using Microsoft.Win32;

using Util.Command;
using Valbetro.Model;

namespace Valbetro.Editor.Command
{
	/// <summary>
	/// Summary description for RunPresenter.
	/// </summary>
	public sealed class RunPresenter : EditorCommand
	{
		/// <summary>
		/// Returns Success only when a path was found and both Start and the dialog ran without
		/// throwing.
		/// </summary>
		protected override CommandResult DoCommand(object sender)
		{
			string strApp = string.Empty;
			RegistryKey rk = null;
			RegistryKey rkApp = null;
			
			bool boolException = false;
			string strErrMsg = string.Empty;
			// Every path that sets boolException also replaces this, so the exception box never
			// gets null.
			System.Exception exErr = new Exception();
			
			try
			{
				rk = Registry.ClassesRoot;
				// A missing subkey makes OpenSubKey return null, so ValueCount throws
				// NullReferenceException, which is reported below as "not detected".
				rkApp = rk.OpenSubKey(".opf" + @"\shell\Open\command");
				long lCount = rkApp.ValueCount;
				if(lCount <= 0)
				{
					MessageBox.Show("'Presenter' is not detected in the registry" +
						"\nTry re-installing application." ,
						"Preview Slide in Presenter",
						MessageBoxButtons.OK,
						MessageBoxIcon.Warning);
					return CommandResult.Error;
				}

				string[] strOpenStrings = rkApp.GetValueNames();
				string strPath = string.Empty;
				string strValue = string.Empty;
				foreach(string strOpen in strOpenStrings)
				{
					strValue = rkApp.GetValue(strOpen).ToString();
					// Only a value that starts with a quoted rooted path is taken, e.g.
					// "C:\P\p.exe" "%1" or "/p/p.exe" "%1"; an empty value throws here and ends in
					// the general catch.
					if(System.IO.Path.IsPathRooted(strValue.Substring(1)))
					{
						// Searching from index 4 skips the opening quote and a short rooted
						// prefix; for "C:\P\p.exe" "%1" the closing quote is at 11, so
						// Substring(1, 10) yields C:\P\p.exe.
						int nIndex = strValue.IndexOf(@"""",4);
                        if (nIndex == -1)
                        {
                            MessageBox.Show("Incomplete Path Information in Registry. Try re-installing application.",
                                "Preview Slide in Presenter",
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Warning);
                            return CommandResult.Error;
                        }
						strPath = strValue.Substring(1, nIndex-1);
						if(!System.IO.File.Exists(strPath))
						{
							MessageBox.Show("Unable to locate application path:" +
								"\n'" + strPath + "'" +
								"\nTry re-installing application." +
								"",
								"Preview Slide in Presenter",
								MessageBoxButtons.OK,
								MessageBoxIcon.Warning);
							return CommandResult.Error;
						}
						strApp = strPath;
						// The first value that qualifies wins and any later ones are not examined.
						break;
					}
				}

				// Reached when no value had the quoted rooted form; this is reported through the
				// exception box rather than a plain message.
				if(strApp.Length.Equals(0))
				{
					boolException = true;
					exErr = new Exception("Unable to find Presenter Path Information");
					strErrMsg = "Unable to find Presenter Path Information" +
						"\nTry re-installing application.";
				}
				
			}
			catch(NullReferenceException exNull)
			{
				boolException = true;
				strErrMsg = "Presenter' is not detected in the registry." +
					"\nTry re-installing application.";
				exErr = exNull;
			}
			catch(ArgumentNullException exArgNull)
			{
				boolException = true;
				strErrMsg = "Key String is empty";
				exErr = exArgNull;
			}
			catch(ArgumentException exArg)
			{
				boolException = true;
				strErrMsg = "Key String is too long";
				exErr = exArg;
			}
			catch(ObjectDisposedException exObjDisp)
			{
				boolException = true;
				strErrMsg = "Unable to access a closed registry key";
				exErr = exObjDisp;
			}
			catch(System.Security.SecurityException exSecurity)
			{
				boolException = true;
				strErrMsg = "You do not have permission to access registry";
				exErr = exSecurity;
			}
			catch(System.Exception ex)
			{
				boolException = true;
				strErrMsg = ex.Message;
				exErr = ex;
			}
			finally
			{
				// Runs on every exit from the try, including the early returns above.
				if(rkApp != null)
					rkApp.Close();
				if(rk != null)
					rk.Close();
			}

			if(boolException)
			{
				XCPExceptionBox("Preview Slide in Presenter",
					strErrMsg,
					exErr);
				return CommandResult.Error;
			}

			// Start Presenter
			Process proc = new Process();
			// The quotes keep a filename containing spaces as one argument.
			proc.StartInfo.Arguments = "\"" +
				ContextHandler.Instance.ActiveContext.Presentation.Filename + "\"";
			proc.StartInfo.FileName = strApp;
			proc.StartInfo.CreateNoWindow = false;

			// Set Initial Start Slide
			Slide slideInitial = TargetPresentation.InitialSlide;
			TargetPresentation.InitialSlide = ContextHandler.Instance.ActiveContext.Selection.Slide;

			// Save To Ensure Recent Changes
			ContextHandler.Instance.ActiveContext.Presentation.Save();

			// Run Presenter and show the message dialog
            try
            {
                RunPresenterMsg frmMsg = new RunPresenterMsg();

                proc.Start();
                // ShowDialog blocks until the user closes the message, so the restore below waits
                // for that while the started process runs on its own.
                frmMsg.ShowDialog();
                frmMsg.Dispose();
            }
            catch (ObjectDisposedException exObjDisp)
            {
                boolException = true;
                strErrMsg = "Unable to access a closed registry key";
                exErr = exObjDisp;
            }
            catch (InvalidOperationException exInvop)
            {
                boolException = true;
                strErrMsg = "Unable to run \n'" + strApp + "'";
                exErr = exInvop;
            }
            catch (System.ComponentModel.Win32Exception exWin32)
            {
                boolException = true;
                strErrMsg = "Unable to open \n'" + strApp + "'";
                exErr = exWin32;
            }
            catch (System.Exception ex)
            {
                boolException = true;
                strErrMsg = ex.Message;
                exErr = ex;
            }

			// Reset Initial Start Slide
			TargetPresentation.InitialSlide = slideInitial;

			// Save
			ContextHandler.Instance.ActiveContext.Presentation.Save();
			if(boolException)
			{
				XCPExceptionBox("Preview Slide in Presenter",
					strErrMsg,
					exErr);
				return CommandResult.Error;
			}

			return CommandResult.Success;
		}

		/// <summary>
		/// Nothing to undo, because DoCommand already puts back the initial slide.
		/// </summary>
		protected override void UndoCommand(object sender)
		{
			return;
		}

	}
}
