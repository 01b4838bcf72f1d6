/*
 * Grid and guide settings for a modal WinForms dialog. The settings live in private fields, and
 * the property setters copy them into the controls, so the caller sets properties after
 * construction and before ShowDialog. The OK handler is the only place that reads the controls
 * back into the fields. The guide colour button keeps its own pending colour and round-trips the
 * colour dialog's custom palette through the user settings loaded in the constructor.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Valbetro.Model;
using Util.Configuration;

namespace Valbetro.Editor
{
	/// <summary>
	/// Edits grid spacing, grid gravity and guide display. The backing fields change only through
	/// the property setters or the OK button, so after Cancel they still hold what the caller set.
	/// </summary>
	public sealed class GridsGuidesDialog : System.Windows.Forms.Form
	{
		private System.ComponentModel.Container components = null;

		private System.Windows.Forms.Button _OKButton;
		private System.Windows.Forms.Button _cancelButton;

		private System.Windows.Forms.CheckBox _showGridCheckBox;
		private System.Windows.Forms.NumericUpDown _xSpacingUpDown;
		private System.Windows.Forms.NumericUpDown _ySpacingUpDown;
		private System.Windows.Forms.Label label1Label;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.CheckBox _showGuidesCheckBox;
		private System.Windows.Forms.TrackBar _gridGravityTrackBar;
		private System.Windows.Forms.Label GridGravLabel;
		private System.Windows.Forms.Label vGridLabel;
		private System.Windows.Forms.Button _guideColorButton;
		private System.Windows.Forms.CheckBox _snapToGridCheckBox;
		/// <summary>
		/// Committed colour returned by GuideColor; it changes only from the setter or when OK
		/// copies the pending colour over it.
		/// </summary>
		private Color _guideColor;
		/// <summary>
		/// Holds the colour-dialog pick until OK, so closing this dialog with Cancel discards a
		/// chosen colour.
		/// </summary>
		private Color _pendingGuideColor;
		private bool _showGrid;
		private bool _snapToGrid;
		private bool _showGuides;
		/// <summary>
		/// Default gravity 0.4 corresponds to track bar position 40.
		/// </summary>
		private float _gridSticky = 0.4f;
		/// <summary>
		/// Default spacing of 20 lies inside the up-down range of 1 to 100.
		/// </summary>
		private int _xInterval = 20;
		private int _yInterval = 20;
		/// <summary>
		/// Loaded once here and used only by the colour button handler to read and save the custom
		/// palette.
		/// </summary>
		private UserSettings _userSettings;

		public Color GuideColor
		{
			get
			{
				return _guideColor;
			}
			set
			{
				_guideColor = value;
				// Resetting the pending colour too means a new value discards any unconfirmed
				// pick.
				_pendingGuideColor = value;
			}
		}
		public bool ShowGrid
		{
			get
			{
				return _showGrid;
			}
			set
			{
				_showGrid = value;
				// The checkbox must mirror the field so the dialog opens showing the caller's
				// value, because only OK reads the checkbox back.
				_showGridCheckBox.Checked = value;
			}
		}

		public bool SnapToGrid
		{
			get
			{
				return _snapToGrid;
			}
			set
			{
				_snapToGrid = value;
				_snapToGridCheckBox.Checked = value;
			}
		}

		public bool ShowGuides
		{
			get
			{
				return _showGuides;
			}
			set
			{
				_showGuides = value;
				_showGuidesCheckBox.Checked = value;
			}
		}

		/// <summary>
		/// Gravity is kept as a fraction of the track bar's range. With Minimum 1 and Maximum 49 it
		/// is clamped to 0.01–0.49, so 0.75 becomes 0.49 and the bar shows 49.
		/// </summary>
		public float GridGravity
		{
			get
			{
				return _gridSticky;
			}
			set
			{
				// The bounds are compared as doubles; for example 0.005 is below 0.01, so it
				// becomes 0.01 and the bar shows 1.
				if (value < _gridGravityTrackBar.Minimum * 0.01)
					_gridSticky = Convert.ToSingle(_gridGravityTrackBar.Minimum * 0.01);
				else if(value > _gridGravityTrackBar.Maximum * 0.01)
					_gridSticky = Convert.ToSingle(_gridGravityTrackBar.Maximum * 0.01);
				else
					_gridSticky = value;

				// Floor truncates, so 0.405 puts the bar at 40.
				this._gridGravityTrackBar.Value = Convert.ToInt32(Math.Floor(_gridSticky * 100));
			}
		}

		public int XInterval
		{
			get
			{
				return _xInterval;
			}
			set
			{
				// NumericUpDown.Value throws outside Minimum..Maximum (1 to the default 100 here),
				// so the caller must pass a value in that range.
				_xInterval = value;
				_xSpacingUpDown.Value = value;
			}
		}

		public int YInterval
		{
			get
			{
				return _yInterval;
			}
			set
			{
				_yInterval = value;
				// Same range rule as XInterval: the up-down accepts only 1 to 100.
				_ySpacingUpDown.Value = value;
			}
		}
		public GridsGuidesDialog()
		{
			InitializeComponent();

			// Without an active context the controls keep the designer values (spacing 1, gravity
			// 5) until the properties are set.
			Context c = ContextHandler.Instance.ActiveContext;
			_userSettings = UserSettings.GetUserSettings();

			if (c != null)
			{
				_xSpacingUpDown.Value = _xInterval;
				_ySpacingUpDown.Value = _yInterval;
				_showGridCheckBox.Checked = _showGrid;
				_snapToGridCheckBox.Checked = _snapToGrid;
				_showGuidesCheckBox.Checked = _showGuides;
				// 0.4 gives 40 on the bar.
				_gridGravityTrackBar.Value = Convert.ToInt32(Math.Floor(this._gridSticky * 100));
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Managed components are released only on an explicit Dispose; base.Dispose runs in
			// both cases.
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(GridsGuidesDialog));
			this._OKButton = new System.Windows.Forms.Button();
			this._cancelButton = new System.Windows.Forms.Button();
			this._showGridCheckBox = new System.Windows.Forms.CheckBox();
			this._snapToGridCheckBox = new System.Windows.Forms.CheckBox();
			this._xSpacingUpDown = new System.Windows.Forms.NumericUpDown();
			this._ySpacingUpDown = new System.Windows.Forms.NumericUpDown();
			this.label1Label = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this._showGuidesCheckBox = new System.Windows.Forms.CheckBox();
			this._gridGravityTrackBar = new System.Windows.Forms.TrackBar();
			this.GridGravLabel = new System.Windows.Forms.Label();
			this.vGridLabel = new System.Windows.Forms.Label();
			this._guideColorButton = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this._xSpacingUpDown)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._ySpacingUpDown)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._gridGravityTrackBar)).BeginInit();
			this.SuspendLayout();
			// 
			// _OKButton
			// 
			this._OKButton.Location = new System.Drawing.Point(95, 365);
			this._OKButton.Name = "_OKButton";
			this._OKButton.Size = new System.Drawing.Size(72, 24);
			this._OKButton.TabIndex = 0;
			this._OKButton.Text = "OK";
			this._OKButton.Click += new System.EventHandler(this._OKButton_Click);
			// 
			// _cancelButton
			// 
			this._cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this._cancelButton.Location = new System.Drawing.Point(170, 365);
			this._cancelButton.Name = "_cancelButton";
			this._cancelButton.TabIndex = 1;
			this._cancelButton.Text = "Cancel";
			this._cancelButton.Click += new System.EventHandler(this._cancelButton_Click);
			// 
			// _showGridCheckBox
			// 
			this._showGridCheckBox.Location = new System.Drawing.Point(16, 12);
			this._showGridCheckBox.Name = "_showGridCheckBox";
			this._showGridCheckBox.Size = new System.Drawing.Size(92, 16);
			this._showGridCheckBox.TabIndex = 2;
			this._showGridCheckBox.Text = "Show Grid";
			this._showGridCheckBox.CheckedChanged += new System.EventHandler(this._showGridCheckBox_CheckedChanged);
			// 
			// _snapToGridCheckBox
			// 
			this._snapToGridCheckBox.Location = new System.Drawing.Point(16, 100);
			this._snapToGridCheckBox.Name = "_snapToGridCheckBox";
			this._snapToGridCheckBox.Size = new System.Drawing.Size(92, 16);
			this._snapToGridCheckBox.TabIndex = 2;
			this._snapToGridCheckBox.Text = "Snap To Grid";
			this._snapToGridCheckBox.CheckedChanged += new System.EventHandler(this._snapToGridCheckBox_CheckedChanged);
			// 
			// _xSpacingUpDown
			// 
			this._xSpacingUpDown.Increment = new System.Decimal(new int[] {
																			  5,
																			  0,
																			  0,
																			  0});
			this._xSpacingUpDown.Location = new System.Drawing.Point(160, 32);
			this._xSpacingUpDown.Minimum = new System.Decimal(new int[] {
																			1,
																			0,
																			0,
																			0});
			this._xSpacingUpDown.Name = "_xSpacingUpDown";
			this._xSpacingUpDown.Size = new System.Drawing.Size(68, 20);
			this._xSpacingUpDown.TabIndex = 3;
			this._xSpacingUpDown.Value = new System.Decimal(new int[] {
																		  1,
																		  0,
																		  0,
																		  0});
			// 
			// _ySpacingUpDown
			// 
			this._ySpacingUpDown.Increment = new System.Decimal(new int[] {
																			  5,
																			  0,
																			  0,
																			  0});
			this._ySpacingUpDown.Location = new System.Drawing.Point(160, 60);
			this._ySpacingUpDown.Minimum = new System.Decimal(new int[] {
																			1,
																			0,
																			0,
																			0});
			this._ySpacingUpDown.Name = "_ySpacingUpDown";
			this._ySpacingUpDown.Size = new System.Drawing.Size(68, 20);
			this._ySpacingUpDown.TabIndex = 3;
			this._ySpacingUpDown.Value = new System.Decimal(new int[] {
																		  1,
																		  0,
																		  0,
																		  0});
			// 
			// label1Label
			// 
			this.label1Label.AutoSize = true;
			this.label1Label.Location = new System.Drawing.Point(32, 36);
			this.label1Label.Name = "label1Label";
			this.label1Label.Size = new System.Drawing.Size(124, 16);
			this.label1Label.TabIndex = 4;
			this.label1Label.Text = "Horizontal Grid Spacing";
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(32, 150);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(65, 16);
			this.label1.TabIndex = 4;
			this.label1.Text = "Grid Gravity";
			// 
			// _showGuidesCheckBox
			// 
			this._showGuidesCheckBox.Location = new System.Drawing.Point(16, 225);
			this._showGuidesCheckBox.Name = "_showGuidesCheckBox";
			this._showGuidesCheckBox.Size = new System.Drawing.Size(92, 16);
			this._showGuidesCheckBox.TabIndex = 5;
			this._showGuidesCheckBox.Text = "Show Guides";
			// 
			// _gridGravityTrackBar
			// 
			this._gridGravityTrackBar.LargeChange = 1;
			this._gridGravityTrackBar.Location = new System.Drawing.Point(160, 150);
			this._gridGravityTrackBar.Maximum = 49;
			this._gridGravityTrackBar.Minimum = 1;
			this._gridGravityTrackBar.Name = "_gridGravityTrackBar";
			this._gridGravityTrackBar.Size = new System.Drawing.Size(120, 42);
			this._gridGravityTrackBar.TabIndex = 6;
			this._gridGravityTrackBar.TickFrequency = 5;
			this._gridGravityTrackBar.Value = 5;
			// 
			// GridGravLabel
			// 
			this.GridGravLabel.AutoSize = true;
			this.GridGravLabel.Location = new System.Drawing.Point(32, 150);
			this.GridGravLabel.Name = "GridGravLabel";
			this.GridGravLabel.Size = new System.Drawing.Size(65, 16);
			this.GridGravLabel.TabIndex = 7;
			this.GridGravLabel.Text = "Grid Gravity";
			// 
			// vGridLabel
			// 
			this.vGridLabel.AutoSize = true;
			this.vGridLabel.Location = new System.Drawing.Point(32, 65);
			this.vGridLabel.Name = "vGridLabel";
			this.vGridLabel.Size = new System.Drawing.Size(111, 16);
			this.vGridLabel.TabIndex = 8;
			this.vGridLabel.Text = "Vertical Grid Spacing";
			// 
			// _guideColorButton
			// 
			this._guideColorButton.Location = new System.Drawing.Point(130, 225);
			this._guideColorButton.Name = "_guideColorButton";
			this._guideColorButton.Size = new System.Drawing.Size(105, 30);
			this._guideColorButton.TabIndex = 9;
			this._guideColorButton.Text = "Change Guide Color";
			this._guideColorButton.Click += new System.EventHandler(this._guideColorButton_Click);
			// 
			// GridsGuidesDialog
			// 
			this.AcceptButton = this._OKButton;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this._cancelButton;
			this.ClientSize = new System.Drawing.Size(434, 423);
			this.Controls.Add(this._guideColorButton);
			this.Controls.Add(this.vGridLabel);
			this.Controls.Add(this.GridGravLabel);
			this.Controls.Add(this._gridGravityTrackBar);
			this.Controls.Add(this._showGuidesCheckBox);
			this.Controls.Add(this.label1Label);
			this.Controls.Add(this._xSpacingUpDown);
			this.Controls.Add(this._showGridCheckBox);
			this.Controls.Add(this._cancelButton);
			this.Controls.Add(this._OKButton);
			this.Controls.Add(this._snapToGridCheckBox);
			this.Controls.Add(this._ySpacingUpDown);
			this.Controls.Add(this.label1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.HelpButton = true;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "GridsGuidesDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Grids And Guides";
			this.Load += new System.EventHandler(this.GridsGuidesDialog_Load);
			((System.ComponentModel.ISupportInitialize)(this._xSpacingUpDown)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._ySpacingUpDown)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._gridGravityTrackBar)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion

		private void _OKButton_Click(object sender, System.EventArgs e)
		{
			_showGrid = _showGridCheckBox.Checked;
			// The up-downs show no decimal places, so the conversion yields the whole number on
			// screen, for example 25.
			_xInterval = Convert.ToInt32(_xSpacingUpDown.Value);
			_yInterval = Convert.ToInt32(_ySpacingUpDown.Value);
			_snapToGrid = _snapToGridCheckBox.Checked;
			_showGuides = _showGuidesCheckBox.Checked;
			_guideColor = _pendingGuideColor;
			// Bar value 40 reads back as 0.4. The result is always a multiple of 0.01.
			_gridSticky = Convert.ToSingle(_gridGravityTrackBar.Value * .01);

			// Setting DialogResult closes the modal form.
			this.DialogResult = DialogResult.OK;
		}

		private void _cancelButton_Click(object sender, System.EventArgs e)
		{
			// The fields keep their earlier values because only OK copies the controls into them.
			this.DialogResult = DialogResult.Cancel;
		}

		private void GridsGuidesDialog_Load(object sender, System.EventArgs e)
		{
		}

		private void _showGridCheckBox_CheckedChanged(object sender, System.EventArgs e)
		{
		
		}

		private void _snapToGridCheckBox_CheckedChanged(object sender, System.EventArgs e)
		{
		
		}

		/// <summary>
		/// Custom colours are stored as semicolon-separated integers under
		/// "GuideColorCustomColors".
		/// </summary>
		private void _guideColorButton_Click(object sender, System.EventArgs e)
		{
			ColorDialog d = new ColorDialog();
			string[] colorStrs;
			int[] customColors;
			DialogResult r;

			d.Color = _pendingGuideColor;

			try
			{
				// If reading or parsing throws, the catch below swallows it and the colour dialog
				// opens with its default palette; for example "255;65280" parses to {255, 65280}.
				colorStrs = _userSettings["GuideColorCustomColors"].Split(';');
				customColors = new int[colorStrs.Length];

				for (int i = 0; i < colorStrs.Length; i++)
					customColors[i] = Convert.ToInt32(colorStrs[i]);

				// Assigned only after every entry parses, so a partly parsed list never reaches
				// the dialog.
				d.CustomColors = customColors;
			}
			catch {}
			
			// Passing this form as owner keeps the colour dialog modal over it.
			r = d.ShowDialog(this);

			if(r == DialogResult.OK)
			{
				// The guide colour changes only on OK. A cancelled colour dialog also leaves the
				// stored custom colours untouched.
				_pendingGuideColor = d.Color;

				try
				{
					string[] customColorArray = new string[d.CustomColors.Length];

					for (int i = 0; i < d.CustomColors.Length; i++)
						customColorArray[i] = d.CustomColors[i].ToString();

					// Written in the same semicolon format read above, so the next open restores
					// the palette; a failed save is ignored.
					_userSettings["GuideColorCustomColors"] = String.Join(";", customColorArray);
					_userSettings.Save();
				}
				catch
				{}
			}
			
			// Reached after both outcomes, so the colour dialog is released whether or not OK was
			// chosen.
			d.Dispose();
		}
	}
}
