/*
 * A modal dialog for starting a new presentation: the user picks a template from a list and types
 * a project name, and OK creates the project folder under a fixed root. A private DialogValidator
 * holds one flag for the template selection and one for the name; list and text-box events set
 * those flags, and its ValidChanged event enables or disables OK. The caller reads Template,
 * TargetDirectory and ProjectName after an OK result.
 */
using System;
using System.IO;
using System.Resources;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Reflection;
using Valbetro.Model;

namespace Valbetro.Editor
{
	/// <summary>
	/// Summary description for NewPresentationDialog.
	/// </summary>
	public sealed class NewPresentationDialog : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button _OKButton;
		private System.Windows.Forms.Button _cancelButton;
		private System.Windows.Forms.Button _helpButton;
		private System.Windows.Forms.Label _selectATemplateLabel;
		private System.Windows.Forms.ListView _templatesListView;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.TextBox _projectNameTextBox;
		private System.Windows.Forms.Label _projectNameLabel;
		private System.Windows.Forms.ColumnHeader columnHeader2;
		private System.Windows.Forms.PictureBox _previewPicBox;
		private System.Windows.Forms.Label label1;

		private DialogValidator		_validator = new DialogValidator();
		/// <summary>
		/// Root under which TargetDirectory places each project folder.
		/// </summary>
		private string				_destFolder = @"C:\valbetro\";
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public NewPresentationDialog()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// find the max width of the names
			int maxWidth = _templatesListView.Columns[0].Width;
			// Graphics from the list view measure names in its own font; the using block releases
			// it once all template rows are added.
			using (Graphics g = _templatesListView.CreateGraphics())
			{
				foreach (Template template in Template.List())
				{
					// Names are shown without their extension, e.g. Intro.xyz shows as Intro.
					string name = Path.ChangeExtension(template.FileName, null);
					Size stringSize = g.MeasureString(name, _templatesListView.Font).ToSize();
					// The running width grows by 2 per template even when names are narrow: from
					// 100, two short names give 102 and 104, and a following 150-pixel name gives
					// 150.
					maxWidth = Math.Max(maxWidth+2, stringSize.Width);

					ListViewItem item = new ListViewItem(new string [] {name, template.Description});
					item.Tag = template;
					_templatesListView.Items.Add(item);
				}
			}
			_templatesListView.Columns[0].Width = maxWidth;
			// The description column takes whatever client width the name column leaves.
			_templatesListView.Columns[1].Width = _templatesListView.ClientSize.Width - maxWidth;
			if (_templatesListView.Items.Count > 0)
			{
				// Preselects the first row, which under ascending sorting is the alphabetically
				// first name; nothing is selected when no templates exist.
				_templatesListView.Items[0].Selected = true;
			}

			// hook listener
			_validator.ValidChanged += new EventHandler(_validator_ValidChanged);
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(NewPresentationDialog));
			this._OKButton = new System.Windows.Forms.Button();
			this._cancelButton = new System.Windows.Forms.Button();
			this._helpButton = new System.Windows.Forms.Button();
			this._selectATemplateLabel = new System.Windows.Forms.Label();
			this._templatesListView = new System.Windows.Forms.ListView();
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
			this._projectNameTextBox = new System.Windows.Forms.TextBox();
			this._projectNameLabel = new System.Windows.Forms.Label();
			this._previewPicBox = new System.Windows.Forms.PictureBox();
			this.label1 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// _OKButton
			// 
			this._OKButton.Enabled = false;
			this._OKButton.Location = new System.Drawing.Point(176, 216);
			this._OKButton.Name = "_OKButton";
			this._OKButton.TabIndex = 2;
			this._OKButton.Text = "&OK";
			this._OKButton.Click += new System.EventHandler(this._OKButton_Click);
			// 
			// _cancelButton
			// 
			this._cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this._cancelButton.Location = new System.Drawing.Point(264, 216);
			this._cancelButton.Name = "_cancelButton";
			this._cancelButton.TabIndex = 3;
			this._cancelButton.Text = "&Cancel";
			this._cancelButton.Click += new System.EventHandler(this._cancelButton_Click);
			// 
			// _helpButton
			// 
			this._helpButton.Location = new System.Drawing.Point(352, 216);
			this._helpButton.Name = "_helpButton";
			this._helpButton.TabIndex = 4;
			this._helpButton.Text = "&Help";
			// 
			// _selectATemplateLabel
			// 
			this._selectATemplateLabel.AutoSize = true;
			this._selectATemplateLabel.Location = new System.Drawing.Point(12, 12);
			this._selectATemplateLabel.Name = "_selectATemplateLabel";
			this._selectATemplateLabel.TabIndex = 5;
			this._selectATemplateLabel.Text = "Select A &Template:";
			// 
			// _templatesListView
			// 
			this._templatesListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																								 this.columnHeader1,
																								 this.columnHeader2});
			this._templatesListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this._templatesListView.HideSelection = false;
			this._templatesListView.LabelWrap = false;
			this._templatesListView.Location = new System.Drawing.Point(16, 32);
			this._templatesListView.MultiSelect = false;
			this._templatesListView.Name = "_templatesListView";
			this._templatesListView.Size = new System.Drawing.Size(408, 104);
			this._templatesListView.Sorting = System.Windows.Forms.SortOrder.Ascending;
			this._templatesListView.TabIndex = 6;
			this._templatesListView.View = System.Windows.Forms.View.Details;
			this._templatesListView.SelectedIndexChanged += new System.EventHandler(this._templatesListView_SelectedIndexChanged);
			// 
			// columnHeader1
			// 
			this.columnHeader1.Text = "Name";
			this.columnHeader1.Width = 100;
			// 
			// columnHeader2
			// 
			this.columnHeader2.Text = "Description";
			this.columnHeader2.Width = 304;
			// 
			// _projectNameTextBox
			// 
			this._projectNameTextBox.Location = new System.Drawing.Point(112, 176);
			this._projectNameTextBox.Name = "_projectNameTextBox";
			this._projectNameTextBox.Size = new System.Drawing.Size(384, 20);
			this._projectNameTextBox.TabIndex = 1;
			this._projectNameTextBox.Text = "";
			this._projectNameTextBox.TextChanged += new System.EventHandler(this._projectNameTextBox_TextChanged);
			// 
			// _projectNameLabel
			// 
			this._projectNameLabel.AutoSize = true;
			this._projectNameLabel.Location = new System.Drawing.Point(8, 176);
			this._projectNameLabel.Name = "_projectNameLabel";
			this._projectNameLabel.Size = new System.Drawing.Size(76, 16);
			this._projectNameLabel.TabIndex = 0;
			this._projectNameLabel.Text = "&Project Name:";
			// 
			// _previewPicBox
			// 
			this._previewPicBox.Location = new System.Drawing.Point(448, 40);
			this._previewPicBox.Name = "_previewPicBox";
			this._previewPicBox.Size = new System.Drawing.Size(120, 88);
			this._previewPicBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this._previewPicBox.TabIndex = 7;
			this._previewPicBox.TabStop = false;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(440, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(45, 16);
			this.label1.TabIndex = 8;
			this.label1.Text = "Preview";
			// 
			// NewPresentationDialog
			// 
			this.AcceptButton = this._OKButton;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this._cancelButton;
			this.ClientSize = new System.Drawing.Size(594, 248);
			this.Controls.Add(this.label1);
			this.Controls.Add(this._projectNameTextBox);
			this.Controls.Add(this._selectATemplateLabel);
			this.Controls.Add(this._projectNameLabel);
			this.Controls.Add(this._previewPicBox);
			this.Controls.Add(this._templatesListView);
			this.Controls.Add(this._helpButton);
			this.Controls.Add(this._cancelButton);
			this.Controls.Add(this._OKButton);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "NewPresentationDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "New Presentation";
			this.ResumeLayout(false);

		}
		#endregion

		private void _templatesListView_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Any selection makes the template flag true; when the selection empties, the flag
			// drops but the preview keeps its last image.
			_validator.TemplateValid = (this._templatesListView.SelectedIndices.Count > 0);
			if (_validator.TemplateValid)
			{
				Template template = (Template)this._templatesListView.SelectedItems[0].Tag;
				if (template.HasPreview)
				{
					this._previewPicBox.Image = Image.FromFile(template.PreviewFileName);
				}
				else
				{
					Assembly assembly = Assembly.GetExecutingAssembly();
					string assemblyName = assembly.GetName().Name;
					// Templates without a preview fall back to a bitmap embedded in this assembly,
					// found by the assembly name plus .PreviewUnavailable.bmp.
					this._previewPicBox.Image = Image.FromStream(assembly.GetManifestResourceStream(assemblyName + ".PreviewUnavailable.bmp"));
				}
			}
		}

		private void _cancelButton_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
			this.Close();
		}

		private void _OKButton_Click(object sender, System.EventArgs e)
		{
			// Only a new folder is accepted: an existing one keeps the dialog open with a notice,
			// and a failed create shows the exception message and returns without closing.
			if (_validator.IsValid)
			{
				// ensure target directory exists
				if (!Directory.Exists(TargetDirectory.FullName))
				{
					// try to create it
					try
					{
						Directory.CreateDirectory(TargetDirectory.FullName);
					}
					catch (Exception ex)
					{
						MessageBox.Show(this, ex.Message, "Error  CCC", MessageBoxButtons.OK, MessageBoxIcon.Error);
						return;
					}
	
					this.DialogResult = DialogResult.OK;
					this.Close();
				}
				else
				{
					MessageBox.Show(this, "A project named " + this._projectNameTextBox.Text + " already exists.  Please delete it and try again.", "Valbetro Presentations Editor", MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
			}
		}

		public Template Template
		{
			get
			{
				// Null unless exactly one row is selected.
				return (_templatesListView.SelectedItems.Count == 1) ? (Template)_templatesListView.SelectedItems[0].Tag : null;
			}
		}

		public DirectoryInfo TargetDirectory
		{
			get
			{
				// e.g. name Demo gives C:\valbetro\Demo.
				return new DirectoryInfo(Path.Combine(_destFolder, this._projectNameTextBox.Text));
			}
		}

		public string ProjectName
		{
			get
			{
				// The name with its extension replaced or added as .opf: Demo gives Demo.opf,
				// my.show gives my.opf.
				return Path.ChangeExtension(this._projectNameTextBox.Text, ".opf");
			}
		}

		private void _validator_ValidChanged(object sender, EventArgs e)
		{
			this._OKButton.Enabled = _validator.IsValid;
		}

		private void _projectNameTextBox_TextChanged(object sender, System.EventArgs e)
		{
			// A name is valid when it is non-empty and holds none of \ / : * " < > |. Other
			// characters pass.
			_validator.FileValid = (this._projectNameTextBox.Text.IndexOfAny(@"\/:*""<>|".ToCharArray()) < 0) && (this._projectNameTextBox.Text.Length > 0);
		}

		/// <summary>
		/// Tracks the two validity flags; each setter raises ValidChanged only when its value
		/// actually changes, with a null sender.
		/// </summary>
		private class DialogValidator
		{
			public bool IsValid
			{
				get
				{
					return TemplateValid && FileValid;
				}
			}

			private bool _templateValid;
			public bool TemplateValid
			{
				get
				{
					return _templateValid;
				}
				set
				{
					if (_templateValid != value)
					{
						_templateValid = value;
						FireValidChanged();
					}
				}
			}

			private bool _fileValid;
			public bool FileValid
			{
				get
				{
					return _fileValid;
				}
				set
				{
					if ( _fileValid != value)
					{
						_fileValid = value;
						FireValidChanged();
					}
				}
			}

			public event EventHandler ValidChanged;

			private void FireValidChanged()
			{
				if (ValidChanged != null)
				{
					ValidChanged(null, new EventArgs());
				}
			}
		}

	}
}
