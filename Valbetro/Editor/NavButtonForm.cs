/*
 * A fixed-size dialog that lets the user pick one image file for a nav button in the target
 * presentation and exposes it through ImageFile. The image button first resolves the
 * presentation's HDMedia path, then opens a file dialog, previews the chosen picture and records
 * it. OK and Cancel set DialogResult and close, so the caller reads ImageFile after an OK result;
 * it stays null if no image was chosen.
 */
using System;
using System.IO;
using System.Resources;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.ComponentModel;
using System.Globalization;
using Valbetro.Model;
using Valbetro.Synchronization;

namespace Valbetro.Editor
{
	/// <summary>
	/// Summary description for NavButtonForm.
	/// </summary>
	public sealed class NavButtonForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button	_imageButton;
		private System.Windows.Forms.PictureBox _imageBox;
		private System.Windows.Forms.Button _okButton;
		private System.Windows.Forms.Button _cancelButton;

		private Presentation	_targetPresentation;
		private FileInfo		_fileInfo;
		public FileInfo ImageFile
		{
			get { return _fileInfo; }
		}
	
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// A fixed culture for lowercasing, so the result does not vary with the user's culture
		/// settings.
		/// </summary>
		private static CultureInfo UsaCultureInfo = new System.Globalization.CultureInfo("en-US", false);

	
		public NavButtonForm(Presentation targetPresentation)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			_targetPresentation = targetPresentation;
		}
	
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(NavButtonForm));
			this._imageButton = new System.Windows.Forms.Button();
			this._imageBox = new System.Windows.Forms.PictureBox();
			this._okButton = new System.Windows.Forms.Button();
			this._cancelButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// _imageButton
			// 
			this._imageButton.Location = new System.Drawing.Point(24, 40);
			this._imageButton.Name = "_imageButton";
			this._imageButton.Size = new System.Drawing.Size(88, 24);
			this._imageButton.TabIndex = 0;
			this._imageButton.Text = "Select Image...";
			this._imageButton.Click += new System.EventHandler(this._imageButton_Click);
			// 
			// _imageBox
			// 
			this._imageBox.Location = new System.Drawing.Point(144, 32);
			this._imageBox.Name = "_imageBox";
			this._imageBox.Size = new System.Drawing.Size(64, 50);
			this._imageBox.TabIndex = 1;
			this._imageBox.TabStop = false;
			// 
			// _okButton
			// 
			this._okButton.Location = new System.Drawing.Point(48, 104);
			this._okButton.Name = "_okButton";
			this._okButton.TabIndex = 3;
			this._okButton.Text = "OK";
			this._okButton.Click += new System.EventHandler(this._okButton_Click);
			// 
			// _cancelButton
			// 
			this._cancelButton.Location = new System.Drawing.Point(128, 104);
			this._cancelButton.Name = "_cancelButton";
			this._cancelButton.TabIndex = 4;
			this._cancelButton.Text = "Cancel";
			this._cancelButton.Click += new System.EventHandler(this._cancelButton_Click);
			// 
			// NavButtonForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(224, 134);
			this.Controls.Add(this._cancelButton);
			this.Controls.Add(this._okButton);
			this.Controls.Add(this._imageBox);
			this.Controls.Add(this._imageButton);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "NavButtonForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Nav Button";
			this.ResumeLayout(false);

		}
		#endregion

		private void _imageButton_Click(object sender, System.EventArgs e)
		{
			string hdMediaPath = null;
			// Takes the first media path named exactly HDMedia (case-sensitive compare), joins it
			// to the application path, adds a trailing backslash and lowercases it; e.g. AppPath
			// C:\App and path Media give c:\app\media\.
			foreach (MediaPath mediaPath in _targetPresentation.MediaPaths)
			{
				if (mediaPath.Name.Equals("HDMedia"))
				{
					hdMediaPath = Path.Combine(_targetPresentation.AppPath, mediaPath.Path);
					if (!hdMediaPath.EndsWith("\\"))
					{
						hdMediaPath += "\\";
					}
					hdMediaPath = hdMediaPath.ToLower(UsaCultureInfo);
					break;
				}
			}

			// Without that media path the handler throws before any file dialog opens.
			if (hdMediaPath == null)
			{
				throw new ApplicationException ("Cannot find the default media path \"HDMedia\"");
			}

			using (OpenFileDialog dialog = new OpenFileDialog())
			{
				string [] sourceExtensions = Asset.ImageFileExtensions;

				dialog.Filter = String.Join("|", sourceExtensions );
				// FilterIndex is one-based over description/pattern pairs, so 4 preselects the
				// fourth pair of the joined filter.
				dialog.FilterIndex = 4;
				
				DialogResult result = dialog.ShowDialog(this);
				if (result == DialogResult.OK)
				{
					_imageBox.Image = Image.FromFile(dialog.FileName );
					_fileInfo = new FileInfo(dialog.FileName);
					_okButton.Enabled = true;
				}
			}
		}

		private void _cancelButton_Click(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
			Close();
		}

		private void _okButton_Click(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.OK;
			Close();
		}

	}
}
