/*
 * A dialog that shows a presentation's file name, page size, initial slide and file dates, and
 * writes the edited size and start slide back to it. The constructor builds the controls and then
 * LoadData copies values from the Context's presentation into them. OK and Apply both run
 * ApplyValues: the width and height are set directly on the presentation, while a changed initial
 * slide goes through the command manager. Cancel only closes the form.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using Valbetro.Model;
using Valbetro.Editor.Command;
using System.IO;

namespace Valbetro.Editor {
	public sealed class PropertiesForm : System.Windows.Forms.Form {
		private System.Windows.Forms.Button _OKButton;
		private System.Windows.Forms.Button _cancelButton;
		private System.Windows.Forms.Button _applyButton;
		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.TabPage _generalTabPage;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox _fileNameTextBox;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.NumericUpDown _screenWidthUpDown;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.NumericUpDown _screenHeightUpDown;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.RadioButton _standardPageSizeRadioButton;
		private System.Windows.Forms.RadioButton _customPageSizeRadioButton;
		private System.Windows.Forms.ComboBox _standardPageSizesComboBox;
		/// <summary>
		/// Source of the presentation being edited and of the command manager; it is set once by
		/// the public constructor before LoadData reads it.
		/// </summary>
		private Context mContext;
		private System.Windows.Forms.Label _createdLabel;
		private System.Windows.Forms.Label _accessedLabel;
		private System.Windows.Forms.Label _modifiedLabel;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.Label _templateLabel;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.ComboBox cbInitialSlide;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		private PropertiesForm() {
			InitializeComponent();
		}

		/// <summary>
		/// InitializeComponent runs first through this(), so the controls exist before LoadData
		/// fills them.
		/// </summary>
		public PropertiesForm(Context context) : this() {
			mContext = context;
			LoadData();
		}

		//this executes when entering the dialog
		private void LoadData() {


			//General
			this._fileNameTextBox.Text = mContext.Presentation.Filename;

			// Removed slides stay in the collection but are not offered as start slides.
			foreach(Slide s in mContext.Presentation.Slides) {
				if (!s.IsRemoved) {
					cbInitialSlide.Items.Add(s);
				}
			}

			if (mContext.Presentation.InitialSlide != null)
				cbInitialSlide.SelectedItem = mContext.Presentation.InitialSlide;

			bool bIsStandardResolution = false;

			//get the screen resolution
			foreach (string s in this._standardPageSizesComboBox.Items) {
				// Items have the form "W x H", so splitting on spaces gives the width at index 0
				// and the height at index 2. For example, "1024 x 768" gives 1024 and 768. A new
				// item must keep this layout or int.Parse throws.
				string[] sizeParts = s.Split(' ');
				
				int x = int.Parse(sizeParts[0]);
				int y = int.Parse(sizeParts[2]);
				
				// There is no break, so a later matching item would win. For example, a stored 800
				// by 600 matches the second item. If no item matches, the flag stays false, no
				// standard item is selected and the custom radio is checked.
				if (x == mContext.Presentation.ScreenWidth && y == mContext.Presentation.ScreenHeight) {
					bIsStandardResolution = true;
					this._standardPageSizesComboBox.SelectedItem = s;
				}

			}

			// Both up-downs range from 0 to 65535, so a stored size outside that range makes the
			// Value setter throw.
			this._screenHeightUpDown.Value = (decimal)mContext.Presentation.ScreenHeight;					
			this._screenWidthUpDown.Value = (decimal)mContext.Presentation.ScreenWidth;
			// Setting both radios raises CheckedChanged, which enables either the list or the
			// up-downs, so the controls match the loaded size.
			this._standardPageSizeRadioButton.Checked = bIsStandardResolution;
			this._customPageSizeRadioButton.Checked = !bIsStandardResolution;


			//Details
			FileInfo fileInfo;
			// The dates are read from the file on disk when the dialog opens. FileInfo throws on
			// an empty or malformed path, so the constructor fails for such a presentation.
			fileInfo = new System.IO.FileInfo(mContext.Presentation.Filename);
			this._createdLabel.Text = fileInfo.CreationTime.ToString();
			this._modifiedLabel.Text = fileInfo.LastWriteTime.ToString();
			this._accessedLabel.Text = fileInfo.LastAccessTime.ToString();
			this._templateLabel.Text = mContext.Presentation.TemplateName;
						
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			// Only a true disposing releases the components container. The base call runs on both
			// paths.
			if( disposing ) {
				if (components != null) {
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
		private void InitializeComponent() {
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(PropertiesForm));
			this._OKButton = new System.Windows.Forms.Button();
			this._cancelButton = new System.Windows.Forms.Button();
			this._applyButton = new System.Windows.Forms.Button();
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this._generalTabPage = new System.Windows.Forms.TabPage();
			this.cbInitialSlide = new System.Windows.Forms.ComboBox();
			this.label7 = new System.Windows.Forms.Label();
			this._createdLabel = new System.Windows.Forms.Label();
			this._accessedLabel = new System.Windows.Forms.Label();
			this._modifiedLabel = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label9 = new System.Windows.Forms.Label();
			this._templateLabel = new System.Windows.Forms.Label();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this._standardPageSizeRadioButton = new System.Windows.Forms.RadioButton();
			this._standardPageSizesComboBox = new System.Windows.Forms.ComboBox();
			this._customPageSizeRadioButton = new System.Windows.Forms.RadioButton();
			this.label3 = new System.Windows.Forms.Label();
			this._screenWidthUpDown = new System.Windows.Forms.NumericUpDown();
			this.label4 = new System.Windows.Forms.Label();
			this._screenHeightUpDown = new System.Windows.Forms.NumericUpDown();
			this._fileNameTextBox = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.tabControl1.SuspendLayout();
			this._generalTabPage.SuspendLayout();
			this.groupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._screenWidthUpDown)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._screenHeightUpDown)).BeginInit();
			this.SuspendLayout();
			// 
			// _OKButton
			// 
			this._OKButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._OKButton.Location = new System.Drawing.Point(120, 448);
			this._OKButton.Name = "_OKButton";
			this._OKButton.Size = new System.Drawing.Size(72, 23);
			this._OKButton.TabIndex = 0;
			this._OKButton.Text = "&OK";
			this._OKButton.Click += new System.EventHandler(this._OKButton_Click);
			// 
			// _cancelButton
			// 
			this._cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this._cancelButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._cancelButton.Location = new System.Drawing.Point(200, 448);
			this._cancelButton.Name = "_cancelButton";
			this._cancelButton.Size = new System.Drawing.Size(72, 23);
			this._cancelButton.TabIndex = 0;
			this._cancelButton.Text = "&Cancel";
			this._cancelButton.Click += new System.EventHandler(this._cancelButton_Click);
			// 
			// _applyButton
			// 
			this._applyButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._applyButton.Location = new System.Drawing.Point(280, 448);
			this._applyButton.Name = "_applyButton";
			this._applyButton.Size = new System.Drawing.Size(72, 23);
			this._applyButton.TabIndex = 0;
			this._applyButton.Text = "&Apply";
			this._applyButton.Click += new System.EventHandler(this._applyButton_Click);
			// 
			// tabControl1
			// 
			this.tabControl1.Controls.Add(this._generalTabPage);
			this.tabControl1.Location = new System.Drawing.Point(8, 8);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Size = new System.Drawing.Size(344, 432);
			this.tabControl1.TabIndex = 1;
			// 
			// _generalTabPage
			// 
			this._generalTabPage.Controls.Add(this.cbInitialSlide);
			this._generalTabPage.Controls.Add(this.label7);
			this._generalTabPage.Controls.Add(this._createdLabel);
			this._generalTabPage.Controls.Add(this._accessedLabel);
			this._generalTabPage.Controls.Add(this._modifiedLabel);
			this._generalTabPage.Controls.Add(this.label6);
			this._generalTabPage.Controls.Add(this.label5);
			this._generalTabPage.Controls.Add(this.label2);
			this._generalTabPage.Controls.Add(this.label9);
			this._generalTabPage.Controls.Add(this._templateLabel);
			this._generalTabPage.Controls.Add(this.groupBox1);
			this._generalTabPage.Controls.Add(this._fileNameTextBox);
			this._generalTabPage.Controls.Add(this.label1);
			this._generalTabPage.Location = new System.Drawing.Point(4, 22);
			this._generalTabPage.Name = "_generalTabPage";
			this._generalTabPage.Size = new System.Drawing.Size(336, 406);
			this._generalTabPage.TabIndex = 0;
			this._generalTabPage.Text = "General";
			// 
			// cbInitialSlide
			// 
			this.cbInitialSlide.DisplayMember = "Name";
			this.cbInitialSlide.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbInitialSlide.Location = new System.Drawing.Point(112, 88);
			this.cbInitialSlide.Name = "cbInitialSlide";
			this.cbInitialSlide.Size = new System.Drawing.Size(208, 21);
			this.cbInitialSlide.TabIndex = 25;
			// 
			// label7
			// 
			this.label7.AutoSize = true;
			this.label7.Location = new System.Drawing.Point(40, 88);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(62, 16);
			this.label7.TabIndex = 24;
			this.label7.Text = "Initial Slide:";
			this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// _createdLabel
			// 
			this._createdLabel.Location = new System.Drawing.Point(112, 248);
			this._createdLabel.Name = "_createdLabel";
			this._createdLabel.Size = new System.Drawing.Size(208, 24);
			this._createdLabel.TabIndex = 23;
			// 
			// _accessedLabel
			// 
			this._accessedLabel.Location = new System.Drawing.Point(112, 304);
			this._accessedLabel.Name = "_accessedLabel";
			this._accessedLabel.Size = new System.Drawing.Size(208, 23);
			this._accessedLabel.TabIndex = 22;
			// 
			// _modifiedLabel
			// 
			this._modifiedLabel.Location = new System.Drawing.Point(112, 280);
			this._modifiedLabel.Name = "_modifiedLabel";
			this._modifiedLabel.Size = new System.Drawing.Size(208, 24);
			this._modifiedLabel.TabIndex = 20;
			// 
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.Location = new System.Drawing.Point(8, 312);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(81, 16);
			this.label6.TabIndex = 19;
			this.label6.Text = "Last Accessed:";
			this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(16, 280);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(75, 16);
			this.label5.TabIndex = 17;
			this.label5.Text = "Last Modified:";
			this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(40, 248);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(48, 16);
			this.label2.TabIndex = 16;
			this.label2.Text = "Created:";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label9
			// 
			this.label9.AutoSize = true;
			this.label9.Location = new System.Drawing.Point(32, 336);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(55, 16);
			this.label9.TabIndex = 18;
			this.label9.Text = "Template:";
			this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// _templateLabel
			// 
			this._templateLabel.Location = new System.Drawing.Point(112, 336);
			this._templateLabel.Name = "_templateLabel";
			this._templateLabel.Size = new System.Drawing.Size(208, 23);
			this._templateLabel.TabIndex = 21;
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this._standardPageSizeRadioButton);
			this.groupBox1.Controls.Add(this._standardPageSizesComboBox);
			this.groupBox1.Controls.Add(this._customPageSizeRadioButton);
			this.groupBox1.Controls.Add(this.label3);
			this.groupBox1.Controls.Add(this._screenWidthUpDown);
			this.groupBox1.Controls.Add(this.label4);
			this.groupBox1.Controls.Add(this._screenHeightUpDown);
			this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox1.Location = new System.Drawing.Point(8, 120);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(316, 116);
			this.groupBox1.TabIndex = 4;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Page Size";
			// 
			// _standardPageSizeRadioButton
			// 
			this._standardPageSizeRadioButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._standardPageSizeRadioButton.Location = new System.Drawing.Point(8, 24);
			this._standardPageSizeRadioButton.Name = "_standardPageSizeRadioButton";
			this._standardPageSizeRadioButton.TabIndex = 0;
			this._standardPageSizeRadioButton.Text = "Standard size:";
			this._standardPageSizeRadioButton.CheckedChanged += new System.EventHandler(this._pageSizeRadioButtona_CheckedChanged);
			// 
			// _standardPageSizesComboBox
			// 
			this._standardPageSizesComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._standardPageSizesComboBox.Items.AddRange(new object[] {
																						"640 x 480",
																						"800 x 600",
																						"1024 x 768",
																						"1280 x 1024",
																						"1400 x 1200",
																						"1600 x 1200"});
			this._standardPageSizesComboBox.Location = new System.Drawing.Point(116, 24);
			this._standardPageSizesComboBox.Name = "_standardPageSizesComboBox";
			this._standardPageSizesComboBox.Size = new System.Drawing.Size(192, 21);
			this._standardPageSizesComboBox.TabIndex = 3;
			// 
			// _customPageSizeRadioButton
			// 
			this._customPageSizeRadioButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._customPageSizeRadioButton.Location = new System.Drawing.Point(8, 60);
			this._customPageSizeRadioButton.Name = "_customPageSizeRadioButton";
			this._customPageSizeRadioButton.TabIndex = 0;
			this._customPageSizeRadioButton.Text = "Custom size:";
			this._customPageSizeRadioButton.CheckedChanged += new System.EventHandler(this._pageSizeRadioButtona_CheckedChanged);
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(164, 64);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(63, 16);
			this.label3.TabIndex = 0;
			this.label3.Text = "Pixels Wide";
			// 
			// _screenWidthUpDown
			// 
			this._screenWidthUpDown.Location = new System.Drawing.Point(116, 60);
			this._screenWidthUpDown.Maximum = new System.Decimal(new int[] {
																			   65535,
																			   0,
																			   0,
																			   0});
			this._screenWidthUpDown.Name = "_screenWidthUpDown";
			this._screenWidthUpDown.Size = new System.Drawing.Size(48, 20);
			this._screenWidthUpDown.TabIndex = 2;
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(164, 84);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(61, 16);
			this.label4.TabIndex = 0;
			this.label4.Text = "Pixels High";
			// 
			// _screenHeightUpDown
			// 
			this._screenHeightUpDown.Location = new System.Drawing.Point(116, 84);
			this._screenHeightUpDown.Maximum = new System.Decimal(new int[] {
																				65535,
																				0,
																				0,
																				0});
			this._screenHeightUpDown.Name = "_screenHeightUpDown";
			this._screenHeightUpDown.Size = new System.Drawing.Size(48, 20);
			this._screenHeightUpDown.TabIndex = 2;
			// 
			// _fileNameTextBox
			// 
			this._fileNameTextBox.AutoSize = false;
			this._fileNameTextBox.Location = new System.Drawing.Point(8, 40);
			this._fileNameTextBox.Multiline = true;
			this._fileNameTextBox.Name = "_fileNameTextBox";
			this._fileNameTextBox.ReadOnly = true;
			this._fileNameTextBox.Size = new System.Drawing.Size(320, 32);
			this._fileNameTextBox.TabIndex = 1;
			this._fileNameTextBox.Text = "";
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(8, 16);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(59, 16);
			this.label1.TabIndex = 0;
			this.label1.Text = "File Name:";
			// 
			// PropertiesForm
			// 
			this.AcceptButton = this._OKButton;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this._cancelButton;
			this.ClientSize = new System.Drawing.Size(360, 478);
			this.Controls.Add(this.tabControl1);
			this.Controls.Add(this._OKButton);
			this.Controls.Add(this._cancelButton);
			this.Controls.Add(this._applyButton);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.HelpButton = true;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "PropertiesForm";
			this.ShowInTaskbar = false;
			this.Text = "Presentation Properties";
			this.tabControl1.ResumeLayout(false);
			this._generalTabPage.ResumeLayout(false);
			this.groupBox1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this._screenWidthUpDown)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._screenHeightUpDown)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Applies first and then closes, so OK gives the same result as Apply followed by Close.
		/// </summary>
		private void _OKButton_Click(object sender, System.EventArgs e) {
			ApplyValues();
			Close();
		}

		/// <summary>
		/// Cancel applies nothing, but a size or slide already set by Apply is kept.
		/// </summary>
		private void _cancelButton_Click(object sender, System.EventArgs e) {
			Close();
		}

		/// <summary>
		/// Both radios share this handler and it reads both Checked states, so the enabled state
		/// ends up the same whichever radio fires last.
		/// </summary>
		private void _pageSizeRadioButtona_CheckedChanged(object sender, System.EventArgs e) {
			this._standardPageSizesComboBox.Enabled = this._standardPageSizeRadioButton.Checked;
			this._screenHeightUpDown.Enabled = this._customPageSizeRadioButton.Checked;
			this._screenWidthUpDown.Enabled = this._customPageSizeRadioButton.Checked;
		}

		private void _applyButton_Click(object sender, System.EventArgs e) {
			ApplyValues();
		}

		private void ApplyValues() {

			//Resolution

			string[] sizeParts;
			int x, y;

			// If Standard is checked but nothing is selected, the up-down values are used instead.
			if (this._standardPageSizeRadioButton.Checked && this._standardPageSizesComboBox.SelectedItem != null) {
				sizeParts = this._standardPageSizesComboBox.SelectedItem.ToString().Split(' ');
				x = int.Parse(sizeParts[0]);
				y = int.Parse(sizeParts[2]);

			}
			else {
				// NumericUpDown values are decimals. With the default of zero decimal places they
				// hold whole numbers, so the cast keeps the shown value.
				x = (int)this._screenWidthUpDown.Value;
				y = (int)this._screenHeightUpDown.Value;
			}

			// These are plain assignments and are repeated on every Apply or OK, even when the
			// size has not changed.
			mContext.Presentation.ScreenHeight = y;
			mContext.Presentation.ScreenWidth = x;

			//Initial Slide
			if (mContext.Presentation.InitialSlide != cbInitialSlide.SelectedItem) {
				Hashtable h = new Hashtable();
				h["InitialSlide"] = cbInitialSlide.SelectedItem;
				mContext.CommandManager.Do(this, typeof(ChangeInitialSlideCommand), h);
			}
		}
	}
}
