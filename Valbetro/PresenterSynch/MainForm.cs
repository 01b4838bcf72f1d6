/*
 * Runs a small Windows Forms launcher that synchronizes a project directory with a server. Main
 * reads connection details from an optional info file into the static Settings object and picks
 * the synch mode from a second argument. The form then shows those details, connects through
 * FileSynch to estimate transfer sizes, and enables Synch only when that succeeds. The Synch click
 * runs the synch in Player or Presenter mode, reusing the FileSynch from the estimate while the
 * cached state is valid. Every path that disposes the form also starts presenter.exe from the
 * application folder.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Diagnostics;
using Veldetix.Util.Formatting;
using System.IO;
using Valbetro.Synchronization;

namespace Valbetro.PresenterSynch
{
	public class MainForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button _cancelButton;
		/// <summary>
		/// True makes Synch run in Player mode instead of Presenter mode; Main sets it from the
		/// /no_upload argument.
		/// </summary>
		private bool _disableUpload = false;
		/// <summary>
		/// Set only after a successful size estimate built fs for the current settings; cleared
		/// when the settings dialog is accepted, so the next Synch builds a fresh FileSynch.
		/// </summary>
		private bool _cacheOK = false;

		/// <summary>
		/// Static so Main can fill it before the form exists; every handler reads the same
		/// instance.
		/// </summary>
		static Settings settings;

		private FileSynch fs;

		#region Designer Controls

		private System.Windows.Forms.Button cmdSettings;
		private System.Windows.Forms.Button _synchButton;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label lblServer;
		private System.Windows.Forms.Label lblUsername;
		private System.Windows.Forms.Label lblWorkingDirectory;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Label lblTransferSize;
		private System.Windows.Forms.Label label4;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		#endregion

		[STAThread]
		static void Main(string[] args)
		{
			bool disableUpload = false;

			settings = new Settings();

			// args refer to info file (if any)
			if(args.Length > 0)
			{
				// The info file is read as four lines in order: server, access username, password,
				// project path. A shorter file leaves the later fields null, which the null checks
				// in the handlers cover. A failure before File.Delete leaves the file in place,
				// keeps the defaults and only shows a message box.
				try
				{
					// Read the file
					string filename = args[0];
					StreamReader sr = File.OpenText(filename);
					
					settings.server = sr.ReadLine();
					settings.accessusername = sr.ReadLine();
					settings.password = sr.ReadLine();
					settings.projPath = sr.ReadLine();
					sr.Close();
					File.Delete(filename);
				}
				catch(Exception e)
				{
					MessageBox.Show("Failed reading info file from presenter: " + e.ToString());
				}
			}

			// Shown in the username label; this is the Windows login, not the access username sent
			// to the server.
			settings.windowsusername = Environment.UserName;

			// args may also use no_upload flag
			if(args.Length > 1)
			{
				// Only an exact, case-sensitive match turns on Player mode, so "/NO_UPLOAD" leaves
				// it off.
				disableUpload = args[1].Equals("/no_upload");
			}

			Application.Run(new MainForm(disableUpload));
		}

		public MainForm(bool disableUpload_)
		{
			InitializeComponent();
			_disableUpload = disableUpload_;

		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if ( components != null ) 
					components.Dispose();
			}
			base.Dispose( disposing );
			// Runs after disposal on every path that disposes the form, including Synch success,
			// Cancel and the all-in-synch case.
			Process.Start(Path.Combine(Application.StartupPath, "presenter.exe"));
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this._synchButton = new System.Windows.Forms.Button();
			this._cancelButton = new System.Windows.Forms.Button();
			this.cmdSettings = new System.Windows.Forms.Button();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.panel1 = new System.Windows.Forms.Panel();
			this.label4 = new System.Windows.Forms.Label();
			this.lblTransferSize = new System.Windows.Forms.Label();
			this.lblUsername = new System.Windows.Forms.Label();
			this.lblWorkingDirectory = new System.Windows.Forms.Label();
			this.lblServer = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.groupBox1.SuspendLayout();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// _synchButton
			// 
			this._synchButton.Location = new System.Drawing.Point(16, 200);
			this._synchButton.Name = "_synchButton";
			this._synchButton.TabIndex = 5;
			this._synchButton.Text = "S&ynch";
			this._synchButton.Click += new System.EventHandler(this._synchButton_Click);
			// 
			// _cancelButton
			// 
			this._cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this._cancelButton.Location = new System.Drawing.Point(104, 200);
			this._cancelButton.Name = "_cancelButton";
			this._cancelButton.Size = new System.Drawing.Size(80, 23);
			this._cancelButton.TabIndex = 6;
			this._cancelButton.Text = "&Cancel";
			this._cancelButton.Click += new System.EventHandler(this._cancelButton_Click);
			// 
			// cmdSettings
			// 
			this.cmdSettings.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cmdSettings.Location = new System.Drawing.Point(352, 200);
			this.cmdSettings.Name = "cmdSettings";
			this.cmdSettings.Size = new System.Drawing.Size(80, 23);
			this.cmdSettings.TabIndex = 10;
			this.cmdSettings.Text = "&Settings";
			this.cmdSettings.Click += new System.EventHandler(this.cmdSettings_Click);
			// 
			// groupBox1
			// 
			this.groupBox1.BackColor = System.Drawing.SystemColors.ControlLight;
			this.groupBox1.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.panel1,
																					this.lblUsername,
																					this.lblWorkingDirectory,
																					this.lblServer,
																					this.label3,
																					this.label2,
																					this.label1});
			this.groupBox1.ForeColor = System.Drawing.Color.Blue;
			this.groupBox1.Location = new System.Drawing.Point(16, 16);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(416, 168);
			this.groupBox1.TabIndex = 11;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Synch Info";
			// 
			// panel1
			// 
			this.panel1.BackColor = System.Drawing.SystemColors.ControlLight;
			this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panel1.Controls.AddRange(new System.Windows.Forms.Control[] {
																				 this.label4,
																				 this.lblTransferSize});
			this.panel1.Location = new System.Drawing.Point(8, 104);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(400, 56);
			this.panel1.TabIndex = 13;
			// 
			// label4
			// 
			this.label4.ForeColor = System.Drawing.SystemColors.ControlText;
			this.label4.Location = new System.Drawing.Point(8, 21);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(88, 16);
			this.label4.TabIndex = 11;
			this.label4.Text = "Transfer Size:";
			// 
			// lblTransferSize
			// 
			this.lblTransferSize.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblTransferSize.Location = new System.Drawing.Point(120, 8);
			this.lblTransferSize.Name = "lblTransferSize";
			this.lblTransferSize.Size = new System.Drawing.Size(264, 48);
			this.lblTransferSize.TabIndex = 10;
			this.lblTransferSize.Text = " ...";
			// 
			// lblUsername
			// 
			this.lblUsername.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblUsername.Location = new System.Drawing.Point(128, 72);
			this.lblUsername.Name = "lblUsername";
			this.lblUsername.Size = new System.Drawing.Size(272, 16);
			this.lblUsername.TabIndex = 7;
			this.lblUsername.Text = "(Unspecified)";
			// 
			// lblWorkingDirectory
			// 
			this.lblWorkingDirectory.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblWorkingDirectory.Location = new System.Drawing.Point(128, 48);
			this.lblWorkingDirectory.Name = "lblWorkingDirectory";
			this.lblWorkingDirectory.Size = new System.Drawing.Size(272, 16);
			this.lblWorkingDirectory.TabIndex = 6;
			this.lblWorkingDirectory.Text = "(Unspecified)";
			// 
			// lblServer
			// 
			this.lblServer.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblServer.Location = new System.Drawing.Point(128, 24);
			this.lblServer.Name = "lblServer";
			this.lblServer.Size = new System.Drawing.Size(272, 16);
			this.lblServer.TabIndex = 5;
			this.lblServer.Text = "(Unspecified)";
			// 
			// label3
			// 
			this.label3.ForeColor = System.Drawing.SystemColors.ControlText;
			this.label3.Location = new System.Drawing.Point(16, 72);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(70, 16);
			this.label3.TabIndex = 3;
			this.label3.Text = "Username:";
			// 
			// label2
			// 
			this.label2.ForeColor = System.Drawing.SystemColors.ControlText;
			this.label2.Location = new System.Drawing.Point(16, 48);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(104, 16);
			this.label2.TabIndex = 2;
			this.label2.Text = "Working Directory:";
			// 
			// label1
			// 
			this.label1.ForeColor = System.Drawing.SystemColors.ControlText;
			this.label1.Location = new System.Drawing.Point(16, 24);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(70, 16);
			this.label1.TabIndex = 1;
			this.label1.Text = "Server:";
			// 
			// MainForm
			// 
			this.AcceptButton = this._synchButton;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this._cancelButton;
			this.ClientSize = new System.Drawing.Size(442, 237);
			this.ControlBox = false;
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.groupBox1,
																		  this.cmdSettings,
																		  this._cancelButton,
																		  this._synchButton});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "MainForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Valbetro Presenter Synch";
			this.Load += new System.EventHandler(this.MainForm_Load);
			this.groupBox1.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Refresh paints the form before UpdateDisplayInfo blocks on the server connection.
		/// </summary>
		private void MainForm_Load(object sender, System.EventArgs e)
		{
			this.WindowState = FormWindowState.Normal;
			this.Refresh();
			UpdateDisplayInfo();
		}

		public bool DisableUpload
		{
			set
			{
				_disableUpload = value;
			}
		}

		private void _synchButton_Click(object sender, System.EventArgs e)
		{
			// check required fields for validity and prompt for update if needed
			if(settings.server == null || settings.server.Trim().Length < 1)
			{
				MessageBox.Show(this, "You must provide a value for Server.", "Invalid Entry", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}
			if(settings.projPath == null || settings.projPath.Trim().Length < 1)
			{
				MessageBox.Show(this, "You must provide a value for Project Directory.", "Invalid Entry", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}
			
			// The FileSynch from the last estimate is reused only while _cacheOK is set; otherwise
			// a new one is built for the current settings.
			if(!_cacheOK  || fs == null)
			{
				fs = new FileSynch(this);
			}
			try
			{
				// A false return from DoSynch keeps the form open so the user can retry or cancel.
				if(_disableUpload)
				{
					if( false == fs.DoSynch(this,FileSynch.SynchType.Player,new RepositoryInfo(settings.server,settings.accessusername,settings.password,settings.projPath),new Credentials(settings.accessusername,settings.password))) 
						return;
				}
				else
				{
					if( false == fs.DoSynch(this,FileSynch.SynchType.Presenter,new RepositoryInfo(settings.server,settings.accessusername,settings.password,settings.projPath),new Credentials(settings.accessusername,settings.password))) 
						return;
				}
				
			}
			catch(Exception ex)
			{
				MessageBox.Show("PresenterSynch failed: " + ex.ToString());
				return;
			}

			// Reached only after a successful synch; disposing also relaunches presenter.exe.
			Dispose();
		}


		private void _cancelButton_Click(object sender, System.EventArgs e)
		{
			Dispose();
		}

		private void cmdSettings_Click(object sender, System.EventArgs e)
		{
			RepositoryInfoDlg dlg = new RepositoryInfoDlg(settings.server, settings.accessusername, settings.password);
			
			// The dialog edits only server, username and password; the project path from the info
			// file stays unchanged.
			if(dlg.ShowDialog() == DialogResult.Cancel) return;
			_cacheOK = false;

			// pull up new information from the form
			settings.server = dlg.Server;
			settings.accessusername = dlg.Username;
			settings.password = dlg.Password;
			
			// redisplay information
			UpdateDisplayInfo();
		}

		private void UpdateDisplayInfo()
		{

			// Fields shorter than three characters after trimming count as unspecified here,
			// stricter than the one-character check in the Synch click; e.g. a server of "ab"
			// shows (Unspecified) and disables Synch.
			bool infoOk = true;

			// update display info
			if(settings.server == null || settings.server.Trim().Length < 3)
			{
				lblServer.Text = "(Unspecified)";
				infoOk = false;
			}
			else
			{
				lblServer.Text = settings.server;
			}
			if(settings.projPath == null || settings.projPath.Trim().Length < 3)
			{
				lblWorkingDirectory.Text = "(Unspecified)";
				infoOk = false;
			}
			else
			{
				lblWorkingDirectory.Text = settings.projPath;
			}
			lblUsername.Text = settings.windowsusername;

			if ( infoOk )
			{
				// display total sizes
				cmdSettings.Enabled = false;
				// Buttons stay disabled under the wait cursor until the connection attempt ends;
				// the code after the try block restores them on every path.
				_synchButton.Enabled = false;
				_cancelButton.Enabled = false;
				Cursor = Cursors.WaitCursor;
				lblTransferSize.Text = "\nTrying to connect...";
				this.Refresh();
				fs = new FileSynch(this);
				try
				{
					long upload, download;
					// The upload figure returned here is discarded below and replaced by the local
					// database sizes.
					if(false == fs.GetPlayerTransferBytes(new RepositoryInfo(settings.server,settings.accessusername,settings.password,settings.projPath),new Credentials(settings.accessusername,settings.password), out upload, out download))
					{
						lblTransferSize.Text = "\nFailed to connect to server";
						_cacheOK = false;
						infoOk = false;
					}
					else 
					{
						_cacheOK = true;
                        // upload size is the size of the local session and presentation databases
                        upload = 0;
                        // Upload is the sum of Session.mdb and Presentations.mdb in the project
                        // path, e.g. 2 MB and 3 MB give 5 MB. A missing file disables Synch and
                        // shows a message, and the sizes line below then overwrites the failure
                        // text.
                        try
						{
							FileInfo fi = new FileInfo(Path.Combine(settings.projPath, "Session.mdb"));
							upload += fi.Length;

							fi = new FileInfo(Path.Combine(settings.projPath, "Presentations.mdb"));
							upload += fi.Length;
						}
						catch(Exception e)
						{
                            infoOk = false;
							MessageBox.Show("Error connecting to server: " + e.Message);
							lblTransferSize.Text = "\nFailed to connect to server";
                        }

						string sUpload = Veldetix.Util.Formatting.Format.FormatDataSize(upload);
						string sDownload = Veldetix.Util.Formatting.Format.FormatDataSize(download);

						// With nothing to transfer the form is disposed at once, which also
						// relaunches presenter.exe.
						if(upload == 0 && download == 0)		
						{
							MessageBox.Show(this, "All files are in synch", "No synch needed", MessageBoxButtons.OK, MessageBoxIcon.Information);
							Dispose();
                        }
                        lblTransferSize.Text = "Upload: " + sUpload + "\n\nDownload: " + sDownload;
					}
				}
				catch(System.Exception)
				{
					infoOk = false;
					_cacheOK = false;
					lblTransferSize.Text = "\nFailed to connect to server";
				}
			}
			// Synch is enabled only when both fields were specified and the estimate succeeded.
			Cursor = Cursors.Default;
			cmdSettings.Enabled = true;
			_cancelButton.Enabled = true;
			if(infoOk)
			{
				_synchButton.Enabled = true;
			}
			else
			{
				_synchButton.Enabled = false;
			}
		}
	}

	[Serializable()]
	class Settings
	{
		/// <summary>
		/// Every field starts as an empty string, so without an info file the form shows
		/// (Unspecified) and Synch stays disabled.
		/// </summary>
		public string windowsusername = "";
		public string accessusername = "";
		public string password = "";
		public string server = "";
		public string projPath = "";

		public Settings()
		{
		}
	}
}
