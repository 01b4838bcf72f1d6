/*
 * Builds a modal options window that loads the recent-file count and the grid and guide settings
 * into controls and private working fields, lets the user edit them, and writes them back only on
 * Apply or OK. Each control handler stores the control's value in its working field and compares
 * it with the live GridInfo, GuideInfo or UserSettings value; a difference sets the dirty flag and
 * enables Apply. UpdateData copies the working fields onto the objects passed to the constructor,
 * which the caller shares, and mirrors them into string-keyed user settings before Save. Cancel
 * only closes.
 */
namespace Valbetro.Editor{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using Valbetro.Model;

	public sealed class OptionsDialog : System.Windows.Forms.Form
	{
		private System.Windows.Forms.TabControl _optionsTab;
		private System.Windows.Forms.TabPage _generalTab;
		private System.Windows.Forms.Label label1;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.NumericUpDown _maxFilesUpDown;
		private System.Windows.Forms.TabPage _gridsTab;
		private Util.Configuration.UserSettings _userSettings;
		private GuideInfo _guideInfo;
		private GridInfo _gridInfo;
		private System.Windows.Forms.Button _guideColorButton;
		private System.Windows.Forms.Label vGridLabel;
		private System.Windows.Forms.Label GridGravLabel;
		private System.Windows.Forms.TrackBar _gridGravityTrackBar;
		private System.Windows.Forms.CheckBox _showGuidesCheckBox;
		private System.Windows.Forms.Label label1Label;
		private System.Windows.Forms.NumericUpDown _xSpacingUpDown;
		private System.Windows.Forms.CheckBox _showGridCheckBox;
		private System.Windows.Forms.CheckBox _snapToGridCheckBox;
		private System.Windows.Forms.NumericUpDown _ySpacingUpDown;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Button _applyButton;
		private System.Windows.Forms.Button _okButton;
		private System.Windows.Forms.Button _cancelButton;
		private System.Windows.Forms.ImageList imageList1;
		private System.Windows.Forms.Label minusLabel;
		private System.Windows.Forms.Label pluslabel;

		private GuideInfo _tempGuideInfo = new GuideInfo();
		private GridInfo _tempGridInfo = new GridInfo();
		/// <summary>
		/// Working copies of each edited setting; they reach the shared objects only through
		/// UpdateData.
		/// </summary>
		private int _maxFiles;
		private bool _guideVisible;
		private bool _gridVisible;
		private bool _snapToGrid;
		private float _gravity;
		private int _XInterval;
		private int _YInterval;
		private Color _guideColor;
		/// <summary>
		/// Set by any handler that finds a difference from the live settings; OK saves only when it
		/// is set, and nothing clears it afterwards.
		/// </summary>
		private bool _isDirty = false;

		public OptionsDialog(Util.Configuration.UserSettings settings, GridInfo gridInfo, GuideInfo guideInfo)
		{
			InitializeComponent();
			this.imageList1.ColorDepth = ColorDepth.Depth32Bit;
			_userSettings = settings;
			_gridInfo = gridInfo;
			_guideInfo = guideInfo;
			// Set the initial values
			_maxFilesUpDown.Value = Convert.ToDecimal(_userSettings.MaxRecentFiles);
			_maxFiles = _userSettings.MaxRecentFiles;
			// Setting Checked may raise CheckedChanged, but the handler then compares equal
			// values, so loading never marks the dialog dirty.
			_showGridCheckBox.Checked = _gridVisible = _gridInfo.Visible;
			_showGuidesCheckBox.Checked = _guideVisible = _guideInfo.Visible;
			_snapToGridCheckBox.Checked = _snapToGrid = _gridInfo.SnapToGrid;
			// The track bar holds hundredths of gravity and accepts 1 to 49, so gravity must be
			// 0.01 to 0.49; for example 0.257 floors to 25.
			_gridGravityTrackBar.Value = Convert.ToInt32(Math.Floor(_gridInfo.Gravity * 100));
			_gravity = _gridInfo.Gravity;
			_xSpacingUpDown.Value = Convert.ToDecimal(_gridInfo.XInterval);
			_XInterval = _gridInfo.XInterval;
			_ySpacingUpDown.Value = Convert.ToDecimal(_gridInfo.YInterval);
			_YInterval = _gridInfo.YInterval;
			_guideColor = _guideInfo.Color;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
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
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(OptionsDialog));
			this._optionsTab = new System.Windows.Forms.TabControl();
			this._generalTab = new System.Windows.Forms.TabPage();
			this._maxFilesUpDown = new System.Windows.Forms.NumericUpDown();
			this.label1 = new System.Windows.Forms.Label();
			this._gridsTab = new System.Windows.Forms.TabPage();
			this.pluslabel = new System.Windows.Forms.Label();
			this.minusLabel = new System.Windows.Forms.Label();
			this._guideColorButton = new System.Windows.Forms.Button();
			this.vGridLabel = new System.Windows.Forms.Label();
			this.GridGravLabel = new System.Windows.Forms.Label();
			this._gridGravityTrackBar = new System.Windows.Forms.TrackBar();
			this._showGuidesCheckBox = new System.Windows.Forms.CheckBox();
			this.label1Label = new System.Windows.Forms.Label();
			this._xSpacingUpDown = new System.Windows.Forms.NumericUpDown();
			this._showGridCheckBox = new System.Windows.Forms.CheckBox();
			this._snapToGridCheckBox = new System.Windows.Forms.CheckBox();
			this._ySpacingUpDown = new System.Windows.Forms.NumericUpDown();
			this.label2 = new System.Windows.Forms.Label();
			this._okButton = new System.Windows.Forms.Button();
			this._cancelButton = new System.Windows.Forms.Button();
			this._applyButton = new System.Windows.Forms.Button();
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this._optionsTab.SuspendLayout();
			this._generalTab.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._maxFilesUpDown)).BeginInit();
			this._gridsTab.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._gridGravityTrackBar)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._xSpacingUpDown)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._ySpacingUpDown)).BeginInit();
			this.SuspendLayout();
			// 
			// _optionsTab
			// 
			this._optionsTab.Controls.Add(this._generalTab);
			this._optionsTab.Controls.Add(this._gridsTab);
			this._optionsTab.Location = new System.Drawing.Point(4, 4);
			this._optionsTab.Name = "_optionsTab";
			this._optionsTab.SelectedIndex = 0;
			this._optionsTab.Size = new System.Drawing.Size(296, 268);
			this._optionsTab.TabIndex = 2;
			// 
			// _generalTab
			// 
			this._generalTab.Controls.Add(this._maxFilesUpDown);
			this._generalTab.Controls.Add(this.label1);
			this._generalTab.Location = new System.Drawing.Point(4, 22);
			this._generalTab.Name = "_generalTab";
			this._generalTab.Size = new System.Drawing.Size(288, 242);
			this._generalTab.TabIndex = 0;
			this._generalTab.Text = "General";
			// 
			// _maxFilesUpDown
			// 
			this._maxFilesUpDown.Location = new System.Drawing.Point(132, 16);
			this._maxFilesUpDown.Maximum = new System.Decimal(new int[] {
																			10,
																			0,
																			0,
																			0});
			this._maxFilesUpDown.Minimum = new System.Decimal(new int[] {
																			1,
																			0,
																			0,
																			0});
			this._maxFilesUpDown.Name = "_maxFilesUpDown";
			this._maxFilesUpDown.Size = new System.Drawing.Size(40, 20);
			this._maxFilesUpDown.TabIndex = 1;
			this._maxFilesUpDown.Value = new System.Decimal(new int[] {
																		  1,
																		  0,
																		  0,
																		  0});
			this._maxFilesUpDown.Leave += new System.EventHandler(this._maxFilesUpDown_Leave);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(12, 16);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(112, 24);
			this.label1.TabIndex = 0;
			this.label1.Text = "Recent Files Entries:";
			// 
			// _gridsTab
			// 
			this._gridsTab.Controls.Add(this.pluslabel);
			this._gridsTab.Controls.Add(this.minusLabel);
			this._gridsTab.Controls.Add(this._guideColorButton);
			this._gridsTab.Controls.Add(this.vGridLabel);
			this._gridsTab.Controls.Add(this.GridGravLabel);
			this._gridsTab.Controls.Add(this._gridGravityTrackBar);
			this._gridsTab.Controls.Add(this._showGuidesCheckBox);
			this._gridsTab.Controls.Add(this.label1Label);
			this._gridsTab.Controls.Add(this._xSpacingUpDown);
			this._gridsTab.Controls.Add(this._showGridCheckBox);
			this._gridsTab.Controls.Add(this._snapToGridCheckBox);
			this._gridsTab.Controls.Add(this._ySpacingUpDown);
			this._gridsTab.Controls.Add(this.label2);
			this._gridsTab.Location = new System.Drawing.Point(4, 22);
			this._gridsTab.Name = "_gridsTab";
			this._gridsTab.Size = new System.Drawing.Size(288, 242);
			this._gridsTab.TabIndex = 1;
			this._gridsTab.Text = "Grids and Guides";
			// 
			// pluslabel
			// 
			this.pluslabel.AutoSize = true;
			this.pluslabel.Location = new System.Drawing.Point(240, 136);
			this.pluslabel.Name = "pluslabel";
			this.pluslabel.Size = new System.Drawing.Size(11, 16);
			this.pluslabel.TabIndex = 22;
			this.pluslabel.Text = "+";
			// 
			// minusLabel
			// 
			this.minusLabel.AutoSize = true;
			this.minusLabel.Location = new System.Drawing.Point(112, 136);
			this.minusLabel.Name = "minusLabel";
			this.minusLabel.Size = new System.Drawing.Size(8, 16);
			this.minusLabel.TabIndex = 21;
			this.minusLabel.Text = "-";
			// 
			// _guideColorButton
			// 
			this._guideColorButton.Location = new System.Drawing.Point(120, 196);
			this._guideColorButton.Name = "_guideColorButton";
			this._guideColorButton.Size = new System.Drawing.Size(105, 30);
			this._guideColorButton.TabIndex = 20;
			this._guideColorButton.Text = "Change Guide Color";
			this._guideColorButton.Click += new System.EventHandler(this._guideColorButton_Click);
			// 
			// vGridLabel
			// 
			this.vGridLabel.AutoSize = true;
			this.vGridLabel.Location = new System.Drawing.Point(24, 64);
			this.vGridLabel.Name = "vGridLabel";
			this.vGridLabel.Size = new System.Drawing.Size(111, 16);
			this.vGridLabel.TabIndex = 19;
			this.vGridLabel.Text = "Vertical Grid Spacing";
			// 
			// GridGravLabel
			// 
			this.GridGravLabel.AutoSize = true;
			this.GridGravLabel.Location = new System.Drawing.Point(20, 136);
			this.GridGravLabel.Name = "GridGravLabel";
			this.GridGravLabel.Size = new System.Drawing.Size(65, 16);
			this.GridGravLabel.TabIndex = 18;
			this.GridGravLabel.Text = "Grid Gravity";
			// 
			// _gridGravityTrackBar
			// 
			this._gridGravityTrackBar.LargeChange = 1;
			this._gridGravityTrackBar.Location = new System.Drawing.Point(120, 136);
			this._gridGravityTrackBar.Maximum = 49;
			this._gridGravityTrackBar.Minimum = 1;
			this._gridGravityTrackBar.Name = "_gridGravityTrackBar";
			this._gridGravityTrackBar.Size = new System.Drawing.Size(120, 42);
			this._gridGravityTrackBar.TabIndex = 17;
			this._gridGravityTrackBar.TickFrequency = 5;
			this._gridGravityTrackBar.Value = 5;
			this._gridGravityTrackBar.Leave += new System.EventHandler(this._gridGravityTrackBar_Leave);
			// 
			// _showGuidesCheckBox
			// 
			this._showGuidesCheckBox.Location = new System.Drawing.Point(8, 196);
			this._showGuidesCheckBox.Name = "_showGuidesCheckBox";
			this._showGuidesCheckBox.Size = new System.Drawing.Size(92, 16);
			this._showGuidesCheckBox.TabIndex = 16;
			this._showGuidesCheckBox.Text = "Show Guides";
			this._showGuidesCheckBox.CheckedChanged += new System.EventHandler(this._showGuidesCheckBox_CheckedChanged);
			// 
			// label1Label
			// 
			this.label1Label.AutoSize = true;
			this.label1Label.Location = new System.Drawing.Point(24, 32);
			this.label1Label.Name = "label1Label";
			this.label1Label.Size = new System.Drawing.Size(124, 16);
			this.label1Label.TabIndex = 15;
			this.label1Label.Text = "Horizontal Grid Spacing";
			// 
			// _xSpacingUpDown
			// 
			this._xSpacingUpDown.Increment = new System.Decimal(new int[] {
																			  5,
																			  0,
																			  0,
																			  0});
			this._xSpacingUpDown.Location = new System.Drawing.Point(152, 32);
			this._xSpacingUpDown.Minimum = new System.Decimal(new int[] {
																			1,
																			0,
																			0,
																			0});
			this._xSpacingUpDown.Name = "_xSpacingUpDown";
			this._xSpacingUpDown.Size = new System.Drawing.Size(68, 20);
			this._xSpacingUpDown.TabIndex = 12;
			this._xSpacingUpDown.Value = new System.Decimal(new int[] {
																		  1,
																		  0,
																		  0,
																		  0});
			this._xSpacingUpDown.Leave += new System.EventHandler(this._xSpacingUpDown_Leave);
			// 
			// _showGridCheckBox
			// 
			this._showGridCheckBox.Location = new System.Drawing.Point(8, 8);
			this._showGridCheckBox.Name = "_showGridCheckBox";
			this._showGridCheckBox.Size = new System.Drawing.Size(92, 16);
			this._showGridCheckBox.TabIndex = 11;
			this._showGridCheckBox.Text = "Show Grid";
			this._showGridCheckBox.CheckedChanged += new System.EventHandler(this._showGridCheckBox_CheckedChanged);
			// 
			// _snapToGridCheckBox
			// 
			this._snapToGridCheckBox.Location = new System.Drawing.Point(8, 104);
			this._snapToGridCheckBox.Name = "_snapToGridCheckBox";
			this._snapToGridCheckBox.Size = new System.Drawing.Size(92, 16);
			this._snapToGridCheckBox.TabIndex = 10;
			this._snapToGridCheckBox.Text = "Snap To Grid";
			this._snapToGridCheckBox.CheckedChanged += new System.EventHandler(this._snapToGridCheckBox_CheckedChanged);
			// 
			// _ySpacingUpDown
			// 
			this._ySpacingUpDown.Increment = new System.Decimal(new int[] {
																			  5,
																			  0,
																			  0,
																			  0});
			this._ySpacingUpDown.Location = new System.Drawing.Point(152, 56);
			this._ySpacingUpDown.Minimum = new System.Decimal(new int[] {
																			1,
																			0,
																			0,
																			0});
			this._ySpacingUpDown.Name = "_ySpacingUpDown";
			this._ySpacingUpDown.Size = new System.Drawing.Size(68, 20);
			this._ySpacingUpDown.TabIndex = 13;
			this._ySpacingUpDown.Value = new System.Decimal(new int[] {
																		  1,
																		  0,
																		  0,
																		  0});
			this._ySpacingUpDown.Leave += new System.EventHandler(this._ySpacingUpDown_Leave);
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(20, 136);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(65, 16);
			this.label2.TabIndex = 14;
			this.label2.Text = "Grid Gravity";
			// 
			// _okButton
			// 
			this._okButton.Location = new System.Drawing.Point(32, 284);
			this._okButton.Name = "_okButton";
			this._okButton.TabIndex = 2;
			this._okButton.Text = "OK";
			this._okButton.Click += new System.EventHandler(this._okButton_Click);
			// 
			// _cancelButton
			// 
			this._cancelButton.Location = new System.Drawing.Point(128, 284);
			this._cancelButton.Name = "_cancelButton";
			this._cancelButton.TabIndex = 3;
			this._cancelButton.Text = "Cancel";
			this._cancelButton.Click += new System.EventHandler(this._cancelButton_Click);
			// 
			// _applyButton
			// 
			this._applyButton.Enabled = false;
			this._applyButton.Location = new System.Drawing.Point(224, 284);
			this._applyButton.Name = "_applyButton";
			this._applyButton.TabIndex = 4;
			this._applyButton.Text = "Apply";
			this._applyButton.Click += new System.EventHandler(this._applyButton_Click);
			// 
			// imageList1
			// 
			this.imageList1.ImageSize = new System.Drawing.Size(16, 16);
			this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			this.imageList1.TransparentColor = System.Drawing.Color.Fuchsia;
			// 
			// OptionsDialog
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(306, 316);
			this.Controls.Add(this._applyButton);
			this.Controls.Add(this._cancelButton);
			this.Controls.Add(this._okButton);
			this.Controls.Add(this._optionsTab);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "OptionsDialog";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Options";
			this._optionsTab.ResumeLayout(false);
			this._generalTab.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this._maxFilesUpDown)).EndInit();
			this._gridsTab.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this._gridGravityTrackBar)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._xSpacingUpDown)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._ySpacingUpDown)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		private void _guideColorButton_Click(object sender, System.EventArgs e)
		{
			// AllowFullOpen false keeps the custom colour panel closed; the chosen colour only
			// counts as a change when it differs from the current one.
			ColorDialog colorDialog = new ColorDialog();
			colorDialog.Color = _guideColor;
			colorDialog.AllowFullOpen=false;
			colorDialog.ShowDialog(this);
			Color result = colorDialog.Color;
			if(!_guideColor.Equals(result))
			{
				_isDirty = true;
				_applyButton.Enabled = true;
				_guideColor = result;
			}
			colorDialog.Dispose();
		}

		private void _showGridCheckBox_CheckedChanged(object sender, System.EventArgs e)
		{
			_gridVisible = _showGridCheckBox.Checked;
			if(_gridVisible != _gridInfo.Visible)
			{
				_isDirty = true;
				_applyButton.Enabled = true;
			}
		}

		private void _snapToGridCheckBox_CheckedChanged(object sender, System.EventArgs e)
		{
			_snapToGrid = _snapToGridCheckBox.Checked;
			if ( _snapToGrid != _gridInfo.SnapToGrid)
			{
				_isDirty = true;
				_applyButton.Enabled = true;
			}
		}

		private void _showGuidesCheckBox_CheckedChanged(object sender, System.EventArgs e)
		{
			_guideVisible = _showGuidesCheckBox.Checked;
			if(_guideVisible != _guideInfo.Visible)
			{
				_isDirty = true;
				_applyButton.Enabled = true;
			}
		}

		/// <summary>
		/// The value is read only when focus leaves the track bar, so dragging it alone changes
		/// nothing until then.
		/// </summary>
		private void _gridGravityTrackBar_Leave(object sender, System.EventArgs e)
		{
			// Converts back from hundredths, so 25 becomes 0.25; a loaded 0.257 returns as 0.25
			// and counts as a change.
			_gravity = Convert.ToSingle(_gridGravityTrackBar.Value*0.01);
			if(_gravity!=_gridInfo.Gravity)
			{
				_isDirty = true;
				_applyButton.Enabled = true;
			}
		}

		private void UpdateData()
		{
			// The shared GridInfo and GuideInfo objects are changed in place, so the caller sees
			// the new values at once.
			_userSettings.MaxRecentFiles = _maxFiles;
			_gridInfo.Gravity = _gravity;
			_gridInfo.SnapToGrid = _snapToGrid;
			_gridInfo.Visible = _gridVisible;
			_gridInfo.XInterval = _XInterval;
			_gridInfo.YInterval = _YInterval;
			_guideInfo.Color = _guideColor;
			_guideInfo.Visible = _guideVisible;
			
			// The same values are stored as text under fixed keys, with the guide colour kept as
			// its ARGB integer.
			_userSettings["GridX"]=_gridInfo.XInterval.ToString();
			_userSettings["GridY"]=_gridInfo.YInterval.ToString();
			_userSettings["ShowGrid"]=_gridInfo.Visible.ToString();
			_userSettings["SnapToGrid"]=_gridInfo.SnapToGrid.ToString();
			_userSettings["ShowGuides"]=_guideInfo.Visible.ToString();
			_userSettings["GuideColor"]=_guideInfo.Color.ToArgb().ToString();

		}

		private void _applyButton_Click(object sender, System.EventArgs e)
		{
			UpdateData();
			_userSettings.Save();
			// Apply disables itself but leaves the dirty flag set, so a later OK saves again.
			_applyButton.Enabled = false;
		}

		private void _okButton_Click(object sender, System.EventArgs e)
		{
			// Without any detected change OK closes without touching the shared objects or the
			// saved settings.
			if(_isDirty)
			{
				UpdateData();
				_userSettings.Save();
			}
	
			Close();
		}

		private void _cancelButton_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		private void _xSpacingUpDown_Leave(object sender, System.EventArgs e)
		{
			// Like the other up-downs, the spacing is read only on Leave; converting the decimal
			// gives a whole number of at least 1.
			_XInterval = Convert.ToInt32(_xSpacingUpDown.Value);
			if(_XInterval != _gridInfo.XInterval)
			{
				_isDirty = true;
				_applyButton.Enabled=true;
			}
		}

		private void _ySpacingUpDown_Leave(object sender, System.EventArgs e)
		{
			_YInterval = Convert.ToInt32(_ySpacingUpDown.Value);
			if(_YInterval != _gridInfo.YInterval)
			{
				_isDirty = true;
				_applyButton.Enabled=true;
			}
		}

		private void _maxFilesUpDown_Leave(object sender, System.EventArgs e)
		{
			_maxFiles = Convert.ToInt32(_maxFilesUpDown.Value);
			if(_maxFiles!=_userSettings.MaxRecentFiles)
			{
				_isDirty = true;
				_applyButton.Enabled=true;
			}
		}

	}
}
