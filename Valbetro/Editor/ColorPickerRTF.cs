/*
 * Runs a fixed-size dialog that picks one colour for either the text or the background of a sample
 * rich text box. Colours arrive from the Syncfusion colour control, the three trackbars or the
 * three text boxes, and every path ends in the SelectedColor setter. That setter paints the
 * preview controls and writes the colour's R, G and B back into the sliders, text boxes and cached
 * channel fields. ForeColorActive is the shared switch that decides whether the preview's fore or
 * back colour receives each change. OK and Cancel set DialogResult before closing, so the caller
 * of ShowDialog can read it.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Windows.Forms;

namespace Valbetro.Editor
{
	public sealed class ColorPickerRtf : Form
	{
		private Syncfusion.Windows.Forms.ColorUIControl colorUIControl;
		private Button btnCancel;
		private Button btnOK;
		private TrackBar tbBlue;
		private TrackBar tbRed;
		private TrackBar tbGreen;
		private TextBox txtRedValue;
		private TextBox txtGreenValue;
		private TextBox txtBlueValue;
		private ErrorProvider errProvider;
		/// <summary>
		/// Last colour chosen by any input; the getter returns it unchanged.
		/// </summary>
		private Color _selectedColor = Color.White;
		private PictureBox pictColor;
		private PictureBox pictBorder;
		private Label lblInformation;
		private RichTextBox rtfTestArea;
		private Label lblRedZero;
		private Label lblBlueZero;
		private Label lblGreenZero;
		private Label lblRed255;
		private Label lblGreen255;
		private Label lblBlue255;
		private System.ComponentModel.Container components = null;
		private const string BadInput = "Input must between 0 and 255.";
		/// <summary>
		/// True routes SelectedColor to the text colour and the inner box; false routes it to the
		/// background and the outer box.
		/// </summary>
		private bool ForeColorActive;
		/// <summary>
		/// Scratch value shared by the three text-box validators.
		/// </summary>
		private int tmpInt;
		private Label lblActiveColor;
		private Label lblActiveColorSelection;
		private CheckBox chkMakeTransparent;
		/// <summary>
		/// Form TransparencyKey saved when the transparency box is ticked, restored when it is
		/// cleared.
		/// </summary>
		private Color origTransparentColor;
		/// <summary>
		/// Cached channels; the Red, Green and Blue setters rebuild the colour from all three, so
		/// they must match the sliders.
		/// </summary>
		private int _red;
		private int _green;
		private int _blue;

		public ColorPickerRtf()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			errProvider = new ErrorProvider();
			SetCustomColors();
			colorUIControl.CustomTabName = "Valbetro";
			colorUIControl.SelectedColorGroup = Syncfusion.Windows.Forms.ColorUISelectedGroup.CustomColors;
			pictBorder.BackColor = Color.White;
			// ForeColorActive is still false here, so this first assignment takes the background
			// branch; the flag is set next so the following line targets the text colour.
			SelectedColor = Color.Empty;
			ForeColorActive = true;
			SelectedColor = rtfTestArea.ForeColor;
			lblActiveColor.Text = "Inner Color Box is Active";
			lblActiveColorSelection.BackColor = SelectedColor;
		}

		/// <summary>
		/// Sets the sample's text colour and inner box directly, bypassing SelectedColor, so
		/// sliders and text boxes are not refreshed.
		/// </summary>
		public Color RtfForeColor
		{
			get
			{
				return rtfTestArea.ForeColor;
			}
			set
			{
				rtfTestArea.ForeColor = value;
				pictColor.BackColor = value;
			}
		}

		/// <summary>
		/// Same as RtfForeColor but for the background and outer box; neither setter changes
		/// ForeColorActive.
		/// </summary>
		public Color RtfBackColor
		{
			get
			{
				return rtfTestArea.BackColor;
			}
			set
			{
				pictBorder.BackColor = value;
				rtfTestArea.BackColor = value;
			}
		}

		public Color SelectedColor
		{
			get
			{
				return _selectedColor;
			}
			set
			{
				// Colour channels are bytes, so the trackbar assignments below always stay within
				// their 0–255 range.
				_selectedColor = value;
				lblActiveColorSelection.BackColor = _selectedColor;
				if (ForeColorActive)
				{
					rtfTestArea.ForeColor = _selectedColor;
					pictColor.BackColor = _selectedColor;
				}
				else
				{
					pictBorder.BackColor = _selectedColor;
					rtfTestArea.BackColor = _selectedColor;
				}
				// When text and background colours match, a single border keeps the inner box
				// visible against the outer one.
				pictColor.BorderStyle = BorderStyle.None;
				if (pictColor.BackColor == pictBorder.BackColor)
				{
					pictColor.BorderStyle = BorderStyle.FixedSingle;
				}
				_green = value.G;
				this.txtGreenValue.Text = _green.ToString();
				this.tbGreen.Value = _green;
				_red = value.R;
				this.txtRedValue.Text = _red.ToString();
				this.tbRed.Value = _red;
				_blue = value.B;
				this.txtBlueValue.Text = _blue.ToString();
				this.tbBlue.Value = _blue;
			}
		}

		protected override void Dispose( bool disposing )
		{
			if (disposing && (components != null) )
			{
				components.Dispose();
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ColorPickerRtf));
			this.colorUIControl = new Syncfusion.Windows.Forms.ColorUIControl();
			this.btnCancel = new System.Windows.Forms.Button();
			this.pictColor = new System.Windows.Forms.PictureBox();
			this.tbBlue = new System.Windows.Forms.TrackBar();
			this.tbRed = new System.Windows.Forms.TrackBar();
			this.tbGreen = new System.Windows.Forms.TrackBar();
			this.txtRedValue = new System.Windows.Forms.TextBox();
			this.txtGreenValue = new System.Windows.Forms.TextBox();
			this.txtBlueValue = new System.Windows.Forms.TextBox();
			this.btnOK = new System.Windows.Forms.Button();
			this.errProvider = new System.Windows.Forms.ErrorProvider();
			this.pictBorder = new System.Windows.Forms.PictureBox();
			this.lblInformation = new System.Windows.Forms.Label();
			this.rtfTestArea = new System.Windows.Forms.RichTextBox();
			this.lblRedZero = new System.Windows.Forms.Label();
			this.lblBlueZero = new System.Windows.Forms.Label();
			this.lblGreenZero = new System.Windows.Forms.Label();
			this.lblRed255 = new System.Windows.Forms.Label();
			this.lblGreen255 = new System.Windows.Forms.Label();
			this.lblBlue255 = new System.Windows.Forms.Label();
			this.lblActiveColor = new System.Windows.Forms.Label();
			this.lblActiveColorSelection = new System.Windows.Forms.Label();
			this.chkMakeTransparent = new System.Windows.Forms.CheckBox();
			((System.ComponentModel.ISupportInitialize)(this.tbBlue)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.tbRed)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.tbGreen)).BeginInit();
			this.SuspendLayout();
			// 
			// colorUIControl
			// 
			this.colorUIControl.BackColor = System.Drawing.Color.WhiteSmoke;
			this.colorUIControl.Location = new System.Drawing.Point(8, 8);
			this.colorUIControl.Name = "colorUIControl";
			this.colorUIControl.Size = new System.Drawing.Size(232, 344);
			this.colorUIControl.TabIndex = 0;
			this.colorUIControl.Text = "colorUIControl1";
			this.colorUIControl.ColorSelected += new System.EventHandler(this.colorUIControl_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.BackColor = System.Drawing.Color.WhiteSmoke;
			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(648, 8);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(56, 23);
			this.btnCancel.TabIndex = 3;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// pictColor
			// 
			this.pictColor.Cursor = System.Windows.Forms.Cursors.Default;
			this.pictColor.Location = new System.Drawing.Point(336, 72);
			this.pictColor.Name = "pictColor";
			this.pictColor.Size = new System.Drawing.Size(160, 88);
			this.pictColor.TabIndex = 4;
			this.pictColor.TabStop = false;
			this.pictColor.Click += new System.EventHandler(this.pictColor_Click);
			// 
			// tbBlue
			// 
			this.tbBlue.BackColor = System.Drawing.Color.Blue;
			this.tbBlue.Location = new System.Drawing.Point(288, 312);
			this.tbBlue.Maximum = 255;
			this.tbBlue.Name = "tbBlue";
			this.tbBlue.Size = new System.Drawing.Size(304, 42);
			this.tbBlue.TabIndex = 6;
			this.tbBlue.TickFrequency = 10;
			this.tbBlue.Scroll += new System.EventHandler(this.tbBlue_Scroll);
			// 
			// tbRed
			// 
			this.tbRed.BackColor = System.Drawing.Color.Red;
			this.tbRed.Location = new System.Drawing.Point(288, 232);
			this.tbRed.Maximum = 255;
			this.tbRed.Name = "tbRed";
			this.tbRed.Size = new System.Drawing.Size(304, 42);
			this.tbRed.TabIndex = 7;
			this.tbRed.TickFrequency = 10;
			this.tbRed.Scroll += new System.EventHandler(this.tbRed_Scroll);
			// 
			// tbGreen
			// 
			this.tbGreen.BackColor = System.Drawing.Color.Lime;
			this.tbGreen.Location = new System.Drawing.Point(288, 272);
			this.tbGreen.Maximum = 255;
			this.tbGreen.Name = "tbGreen";
			this.tbGreen.Size = new System.Drawing.Size(304, 42);
			this.tbGreen.TabIndex = 8;
			this.tbGreen.TickFrequency = 10;
			this.tbGreen.Scroll += new System.EventHandler(this.tbGreen_Scroll);
			// 
			// txtRedValue
			// 
			this.txtRedValue.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.txtRedValue.Location = new System.Drawing.Point(648, 240);
			this.txtRedValue.MaxLength = 3;
			this.txtRedValue.Name = "txtRedValue";
			this.txtRedValue.Size = new System.Drawing.Size(40, 26);
			this.txtRedValue.TabIndex = 9;
			this.txtRedValue.Text = "";
			this.txtRedValue.Leave += new System.EventHandler(this.txtRedValue_TextChanged);
			this.txtRedValue.KeyUp += new System.Windows.Forms.KeyEventHandler(this.txtRedValue_KeyUp);
			// 
			// txtGreenValue
			// 
			this.txtGreenValue.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.txtGreenValue.Location = new System.Drawing.Point(648, 280);
			this.txtGreenValue.MaxLength = 3;
			this.txtGreenValue.Name = "txtGreenValue";
			this.txtGreenValue.Size = new System.Drawing.Size(40, 26);
			this.txtGreenValue.TabIndex = 10;
			this.txtGreenValue.Text = "";
			this.txtGreenValue.Leave += new System.EventHandler(this.txtGreenValue_TextChanged);
			this.txtGreenValue.KeyUp += new System.Windows.Forms.KeyEventHandler(this.txtGreenValue_KeyUp);
			// 
			// txtBlueValue
			// 
			this.txtBlueValue.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.txtBlueValue.Location = new System.Drawing.Point(648, 320);
			this.txtBlueValue.MaxLength = 3;
			this.txtBlueValue.Name = "txtBlueValue";
			this.txtBlueValue.Size = new System.Drawing.Size(40, 26);
			this.txtBlueValue.TabIndex = 11;
			this.txtBlueValue.Text = "";
			this.txtBlueValue.Leave += new System.EventHandler(this.txtBlueValue_TextChanged);
			this.txtBlueValue.KeyUp += new System.Windows.Forms.KeyEventHandler(this.txtBlueValue_KeyUp);
			// 
			// btnOK
			// 
			this.btnOK.BackColor = System.Drawing.Color.WhiteSmoke;
			this.btnOK.ForeColor = System.Drawing.Color.Black;
			this.btnOK.Location = new System.Drawing.Point(560, 8);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(56, 23);
			this.btnOK.TabIndex = 12;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// errProvider
			// 
			this.errProvider.ContainerControl = this;
			// 
			// pictBorder
			// 
			this.pictBorder.BackColor = System.Drawing.Color.White;
			this.pictBorder.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pictBorder.Cursor = System.Windows.Forms.Cursors.Default;
			this.pictBorder.Location = new System.Drawing.Point(304, 48);
			this.pictBorder.Name = "pictBorder";
			this.pictBorder.Size = new System.Drawing.Size(232, 136);
			this.pictBorder.TabIndex = 15;
			this.pictBorder.TabStop = false;
			this.pictBorder.Click += new System.EventHandler(this.pictBorder_Click);
			// 
			// lblInformation
			// 
			this.lblInformation.Location = new System.Drawing.Point(320, 8);
			this.lblInformation.Name = "lblInformation";
			this.lblInformation.Size = new System.Drawing.Size(200, 32);
			this.lblInformation.TabIndex = 16;
			this.lblInformation.Text = " Click on Rectangle to Switch Between Back and Fore Ground Colors";
			// 
			// rtfTestArea
			// 
			this.rtfTestArea.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.rtfTestArea.Location = new System.Drawing.Point(552, 48);
			this.rtfTestArea.MaxLength = 100;
			this.rtfTestArea.Name = "rtfTestArea";
			this.rtfTestArea.Size = new System.Drawing.Size(160, 136);
			this.rtfTestArea.TabIndex = 17;
			this.rtfTestArea.Text = "Enter Test Text Here";
			// 
			// lblRedZero
			// 
			this.lblRedZero.Location = new System.Drawing.Point(272, 240);
			this.lblRedZero.Name = "lblRedZero";
			this.lblRedZero.Size = new System.Drawing.Size(16, 16);
			this.lblRedZero.TabIndex = 18;
			this.lblRedZero.Text = "0";
			// 
			// lblBlueZero
			// 
			this.lblBlueZero.Location = new System.Drawing.Point(272, 320);
			this.lblBlueZero.Name = "lblBlueZero";
			this.lblBlueZero.Size = new System.Drawing.Size(16, 16);
			this.lblBlueZero.TabIndex = 19;
			this.lblBlueZero.Text = "0";
			// 
			// lblGreenZero
			// 
			this.lblGreenZero.Location = new System.Drawing.Point(272, 280);
			this.lblGreenZero.Name = "lblGreenZero";
			this.lblGreenZero.Size = new System.Drawing.Size(16, 16);
			this.lblGreenZero.TabIndex = 20;
			this.lblGreenZero.Text = "0";
			// 
			// lblRed255
			// 
			this.lblRed255.Location = new System.Drawing.Point(592, 240);
			this.lblRed255.Name = "lblRed255";
			this.lblRed255.Size = new System.Drawing.Size(32, 16);
			this.lblRed255.TabIndex = 22;
			this.lblRed255.Text = "255";
			// 
			// lblGreen255
			// 
			this.lblGreen255.Location = new System.Drawing.Point(592, 280);
			this.lblGreen255.Name = "lblGreen255";
			this.lblGreen255.Size = new System.Drawing.Size(32, 16);
			this.lblGreen255.TabIndex = 23;
			this.lblGreen255.Text = "255";
			// 
			// lblBlue255
			// 
			this.lblBlue255.Location = new System.Drawing.Point(592, 320);
			this.lblBlue255.Name = "lblBlue255";
			this.lblBlue255.Size = new System.Drawing.Size(32, 16);
			this.lblBlue255.TabIndex = 24;
			this.lblBlue255.Text = "255";
			// 
			// lblActiveColor
			// 
			this.lblActiveColor.Location = new System.Drawing.Point(344, 200);
			this.lblActiveColor.Name = "lblActiveColor";
			this.lblActiveColor.Size = new System.Drawing.Size(136, 16);
			this.lblActiveColor.TabIndex = 26;
			this.lblActiveColor.Text = "Outer Color Box is Active";
			// 
			// lblActiveColorSelection
			// 
			this.lblActiveColorSelection.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lblActiveColorSelection.Location = new System.Drawing.Point(312, 200);
			this.lblActiveColorSelection.Name = "lblActiveColorSelection";
			this.lblActiveColorSelection.Size = new System.Drawing.Size(24, 16);
			this.lblActiveColorSelection.TabIndex = 27;
			// 
			// chkMakeTransparent
			// 
			this.chkMakeTransparent.Location = new System.Drawing.Point(560, 192);
			this.chkMakeTransparent.Name = "chkMakeTransparent";
			this.chkMakeTransparent.Size = new System.Drawing.Size(184, 32);
			this.chkMakeTransparent.TabIndex = 28;
			this.chkMakeTransparent.Text = "Make BackGround Transparent";
			this.chkMakeTransparent.CheckedChanged += new System.EventHandler(this.chkMakeTransparent_CheckedChanged);
			// 
			// ColorPickerRtf
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.Color.Silver;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(778, 390);
			this.ControlBox = false;
			this.Controls.Add(this.chkMakeTransparent);
			this.Controls.Add(this.lblActiveColorSelection);
			this.Controls.Add(this.lblActiveColor);
			this.Controls.Add(this.lblBlue255);
			this.Controls.Add(this.lblGreen255);
			this.Controls.Add(this.lblRed255);
			this.Controls.Add(this.lblGreenZero);
			this.Controls.Add(this.lblBlueZero);
			this.Controls.Add(this.lblRedZero);
			this.Controls.Add(this.rtfTestArea);
			this.Controls.Add(this.lblInformation);
			this.Controls.Add(this.txtBlueValue);
			this.Controls.Add(this.txtGreenValue);
			this.Controls.Add(this.txtRedValue);
			this.Controls.Add(this.tbGreen);
			this.Controls.Add(this.tbRed);
			this.Controls.Add(this.tbBlue);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.pictColor);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.colorUIControl);
			this.Controls.Add(this.pictBorder);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MaximumSize = new System.Drawing.Size(780, 392);
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(780, 392);
			this.Name = "ColorPickerRtf";
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.Text = "Valbetro Custom Color";
			this.TopMost = true;
			((System.ComponentModel.ISupportInitialize)(this.tbBlue)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.tbRed)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.tbGreen)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			// DialogResult is set before Close so ShowDialog returns OK rather than the Cancel set
			// on btnCancel.
			this.DialogResult = DialogResult.OK;
			SaveCustomColors();
			this.Close();
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
			SaveCustomColors();
			this.Close();
		}
		private void colorUIControl_Click(object sender, System.EventArgs e)
		{
			// The setter already refreshes the cached channels, so SetSliderAndText rewrites the
			// controls from those fresh values.
			this.SelectedColor = colorUIControl.SelectedColor;
			SetSliderAndText();
		}

		private void pictBorder_Click(object sender, System.EventArgs e)
		{
			ForeColorActive = false;
			// Reloads the current background into SelectedColor so the sliders show its channels;
			// the preview itself is repainted with the same colour.
			this.SelectedColor = pictBorder.BackColor;
			lblActiveColor.Text = "Outer Color Box is Active";
			lblActiveColorSelection.BackColor = SelectedColor;
		}

		private void pictColor_Click(object sender, System.EventArgs e)
		{
			ForeColorActive = true;
			this.SelectedColor = rtfTestArea.ForeColor;
			lblActiveColor.Text = "Inner Color Box is Active";
			lblActiveColorSelection.BackColor = SelectedColor;
		}

		private void chkMakeTransparent_CheckedChanged(object sender, System.EventArgs e)
		{
			CheckBox chktmp = sender as CheckBox;
			if (chktmp.CheckState == CheckState.Checked)
			{
				// Pixels of the sample's background colour become see-through on the form; the
				// previous key is kept for unchecking.
				origTransparentColor = this.TransparencyKey;
				this.TransparencyKey = rtfTestArea.BackColor;
			}
			else
			{
				this.TransparencyKey = origTransparentColor;
			}
		}

		private void SaveCustomColors()
		{
		}

		private void SetCustomColors()
		{
		}

		private int Red 
		{
			get
			{return _red;}
			set
			{
				_red=value;
				this.txtRedValue.Text = _red.ToString();
				tbRed.Value = _red;
				// FromArgb with three arguments gives an opaque colour; e.g. Red=255 with cached
				// green 128 and blue 0 yields (255,128,0).
				SelectedColor = System.Drawing.Color.FromArgb(_red,_green, _blue);
			}
		}
		
		private void tbRed_Scroll(object sender, System.EventArgs e)
		{
			this.errProvider.SetError(txtRedValue, "");
			this.Red = tbRed.Value;
		}

		private void txtRedValue_TextChanged(object sender, System.EventArgs e)
		{
			errProvider.SetError(txtRedValue, "");			
			try
			{
				// Runs on Leave or Enter. "300" fails the range check and "abc" throws
				// FormatException; both show BadInput and leave the colour unchanged. A leading
				// minus such as "-5" parses and is rejected by the range check.
				tmpInt = Convert.ToInt32(this.txtRedValue.Text, 10);
				if ((tmpInt < 0) || (tmpInt > 0xff))
				{
					errProvider.SetError(txtRedValue, BadInput);
					return;
				}
				this.Red = tmpInt;
			}
			catch (FormatException){errProvider.SetError(txtRedValue, BadInput);}
			catch (Exception ex){errProvider.SetError(txtRedValue, ex.Message);}
		}

		private void txtRedValue_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Enter runs the same validation that leaving the box does, so a typed value applies
			// without moving focus.
			if ((e.KeyData & Keys.Enter) == Keys.Enter)
				txtRedValue_TextChanged(sender, e);			
		}

		private int Green
		{
			get
			{return _green;}
			set
			{
				_green=value;
				this.txtGreenValue.Text = _green.ToString();
				tbGreen.Value = _green;
				SelectedColor = System.Drawing.Color.FromArgb(_red,_green, _blue);
			}
		}

		private void tbGreen_Scroll(object sender, System.EventArgs e)
		{
			this.errProvider.SetError(txtGreenValue, "");
			this.Green = tbGreen.Value;
		}

		private void txtGreenValue_TextChanged(object sender, System.EventArgs e)
		{
			errProvider.SetError(txtGreenValue, "");			
			try
			{
				tmpInt = Convert.ToInt32(this.txtGreenValue.Text, 10);
				if ((tmpInt < 0) || (tmpInt > 0xff))
				{
					errProvider.SetError(txtGreenValue, BadInput);
					return;
				}
				this.Green = tmpInt;
			}
			catch (FormatException){errProvider.SetError(txtGreenValue, BadInput);}
			catch (Exception ex){errProvider.SetError(txtGreenValue, ex.Message);}
		}

		private void txtGreenValue_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if ((e.KeyData & Keys.Enter) == Keys.Enter)
			{
				txtGreenValue_TextChanged(sender, e);			
			}
		}

		private int Blue
		{
			get
			{return _blue;}
			set
			{
				_blue=value;
				this.txtBlueValue.Text = _blue.ToString();
				tbBlue.Value = _blue;
				SelectedColor = System.Drawing.Color.FromArgb(_red,_green, _blue);
			}
		}

		private void tbBlue_Scroll(object sender, System.EventArgs e)
		{
			this.errProvider.SetError(txtBlueValue, "");
			this.Blue = tbBlue.Value;
		}

		private void txtBlueValue_TextChanged(object sender, System.EventArgs e)
		{
			errProvider.SetError(txtBlueValue, "");			
			try
			{
				tmpInt = Convert.ToInt32(this.txtBlueValue.Text, 10);
				if ((tmpInt < 0) || (tmpInt > 0xff))
				{
					errProvider.SetError(txtBlueValue, BadInput);
					return;
				}
				this.Blue = tmpInt;
			}
			catch (FormatException){errProvider.SetError(txtBlueValue, BadInput);}
			catch (Exception ex){errProvider.SetError(txtBlueValue, ex.Message);}
		}

		private void txtBlueValue_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if ((e.KeyData & Keys.Enter) == Keys.Enter)
			{
				txtBlueValue_TextChanged(sender, e);				
			}
		}

		/// <summary>
		/// Copies the cached channels into both the text boxes and the trackbars without touching
		/// SelectedColor.
		/// </summary>
		private void SetSliderAndText()
		{
			this.txtRedValue.Text = _red.ToString();
			tbRed.Value = _red;
			this.txtGreenValue.Text = _green.ToString();
			tbGreen.Value = _green;
			this.txtBlueValue.Text = _blue.ToString();
			tbBlue.Value = _blue;
		}
	}
}
