/*
 * A colour-picker dialog that keeps one colour in step across a palette control, three
 * red/green/blue sliders with matching text boxes, and two preview boxes. Each input path funnels
 * into SelectedColor, either directly or through the Red, Green and Blue setters. The setter
 * paints either the outer box and the test area's background or the inner box and the test area's
 * text, depending on ForeColorActive. It then copies the channels back into the shared _red,
 * _green and _blue fields and their controls. The form opens narrowed to the palette, where one
 * pick confirms and closes the dialog. More Colors widens it to the full layout, where OK or
 * Cancel end the dialog.
 */
namespace Valbetro.Editor
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    
    public sealed class ColorPickerSF : System.Windows.Forms.Form
    {
        /// <summary>
        /// Shown by the error provider beside a channel box both for text that is not a number and
        /// for numbers outside the byte range.
        /// </summary>
        private const string BadInput = "Input must between 0 and 255.";
        /// <summary>
        /// Backing field for SelectedColor; the caller reads the chosen colour through the property
        /// once the dialog returns.
        /// </summary>
        private System.Drawing.Color _selectedColor;

        /// <summary>
        /// Setting this paints the swatch for the active box, then copies R, G and B into the
        /// channel fields and controls. It writes the fields directly because the Red, Green and
        /// Blue setters call back into this one.
        /// </summary>
        public System.Drawing.Color SelectedColor
        {
            get
          {
              return _selectedColor;
          }
            set
            {
                _selectedColor = value;
                // The small swatch beside the active-box label follows every change, whichever box
                // is being edited.
                this.lblActiveColorSelection.BackColor = _selectedColor;
                // ForeColorActive decides which box the colour goes to. Set it before assigning so
                // the right box is painted.
                if (this.ForeColorActive)
                {
                    this.rtfTestArea.ForeColor = _selectedColor;
                    this.pictColor.BackColor = _selectedColor;
                }
                else
                {
                    this.pictBorder.BackColor = _selectedColor;
                    this.rtfTestArea.BackColor = _selectedColor;
                }
                // Draws a border on the inner box when both boxes share a colour, so the inner box
                // stays visible.
                this.pictColor.BorderStyle = BorderStyle.None;
                if (this.pictColor.BackColor == this.pictBorder.BackColor)
                {
                    this.pictColor.BorderStyle = BorderStyle.FixedSingle;
                }
                // Colour channels are bytes, so each TrackBar value stays within its 0 to 255
                // range and cannot throw.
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
    
        private Syncfusion.Windows.Forms.ColorUIControl colorUIControl;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.TrackBar tbBlue;
        private System.Windows.Forms.TrackBar tbRed;
        private System.Windows.Forms.TrackBar tbGreen;
        private System.Windows.Forms.TextBox txtRedValue;
        private System.Windows.Forms.TextBox txtGreenValue;
        private System.Windows.Forms.TextBox txtBlueValue;
        private System.Windows.Forms.ErrorProvider errProvider;
        private System.Windows.Forms.PictureBox pictColor;
        private System.Windows.Forms.PictureBox pictBorder;
        private System.Windows.Forms.Label lblInformation;
        private System.Windows.Forms.RichTextBox rtfTestArea;
        private System.Windows.Forms.Label lblRedZero;
        private System.Windows.Forms.Label lblBlueZero;
        private System.Windows.Forms.Label lblGreenZero;
        private System.Windows.Forms.Label lblRed255;
        private System.Windows.Forms.Label lblGreen255;
        private System.Windows.Forms.Label lblBlue255;
        /// <summary>
        /// False, the default, sends colours to the outer box and the test area's background,
        /// matching the designer's initial "Outer Color Box is Active" text; true sends them to the
        /// inner box and the test text.
        /// </summary>
        private bool ForeColorActive;
        /// <summary>
        /// Compared with Size in colorUIControl_Click to tell whether the dialog is still in its
        /// narrow, palette-only form.
        /// </summary>
        private System.Drawing.Size minSize;
        /// <summary>
        /// The full designed size, kept so the More Colors link can restore the sliders and
        /// previews hidden by the constructor.
        /// </summary>
        private System.Drawing.Size maxSize;
        /// <summary>
        /// Scratch value shared by all three text-box handlers; it holds only the most recently
        /// parsed number.
        /// </summary>
        private int tmpInt;
        private System.Windows.Forms.LinkLabel linkMoreColors;
        private System.Windows.Forms.Label lblActiveColor;
        private System.Windows.Forms.Label lblActiveColorSelection;
        private System.Windows.Forms.CheckBox chkMakeTransparent;
        /// <summary>
        /// The TransparencyKey in force before the checkbox was checked, put back when it is
        /// unchecked.
        /// </summary>
        private Color origTransparentColor;
        
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Opens on the palette alone, where a pick is the answer; More Colors opens the rest.
        /// </summary>
        public ColorPickerSF()
        {
            InitializeComponent();
            // Read before the width is narrowed, so it still holds the full layout's size.
            maxSize = Size;
            // The width becomes the palette's right edge plus its left margin, so the margin is
            // equal on both sides: 8 + 232 + 8 = 248. The height is kept.
            ClientSize = new System.Drawing.Size(colorUIControl.Right + colorUIControl.Left, ClientSize.Height);
            // Taken once shown, when the window has the least size the platform gives it.
            Load += delegate { minSize = Size; };
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Wires the palette's ColorSelected event to colorUIControl_Click. It makes Cancel the
        /// form's CancelButton, so Escape also ends the dialog. It hooks each channel text box to
        /// Leave and KeyUp rather than TextChanged.
        /// </summary>
        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ColorPickerSF));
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
            this.linkMoreColors = new System.Windows.Forms.LinkLabel();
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
            this.colorUIControl.Size = new System.Drawing.Size(232, 336);
            this.colorUIControl.TabIndex = 0;
            this.colorUIControl.Text = "colorUIControl1";
            this.colorUIControl.ColorSelected += new System.EventHandler(this.colorUIControl_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.BackColor = System.Drawing.Color.WhiteSmoke;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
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
            this.tbBlue.Location = new System.Drawing.Point(288, 320);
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
            this.tbRed.Location = new System.Drawing.Point(288, 240);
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
            this.tbGreen.Location = new System.Drawing.Point(288, 280);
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
            this.txtRedValue.Location = new System.Drawing.Point(648, 248);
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
            this.txtGreenValue.Location = new System.Drawing.Point(648, 288);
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
            this.txtBlueValue.Location = new System.Drawing.Point(648, 328);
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
            this.lblRedZero.Location = new System.Drawing.Point(272, 248);
            this.lblRedZero.Name = "lblRedZero";
            this.lblRedZero.Size = new System.Drawing.Size(16, 16);
            this.lblRedZero.TabIndex = 18;
            this.lblRedZero.Text = "0";
            // 
            // lblBlueZero
            // 
            this.lblBlueZero.Location = new System.Drawing.Point(272, 328);
            this.lblBlueZero.Name = "lblBlueZero";
            this.lblBlueZero.Size = new System.Drawing.Size(16, 16);
            this.lblBlueZero.TabIndex = 19;
            this.lblBlueZero.Text = "0";
            // 
            // lblGreenZero
            // 
            this.lblGreenZero.Location = new System.Drawing.Point(272, 288);
            this.lblGreenZero.Name = "lblGreenZero";
            this.lblGreenZero.Size = new System.Drawing.Size(16, 16);
            this.lblGreenZero.TabIndex = 20;
            this.lblGreenZero.Text = "0";
            // 
            // lblRed255
            // 
            this.lblRed255.Location = new System.Drawing.Point(592, 248);
            this.lblRed255.Name = "lblRed255";
            this.lblRed255.Size = new System.Drawing.Size(32, 16);
            this.lblRed255.TabIndex = 22;
            this.lblRed255.Text = "255";
            // 
            // lblGreen255
            // 
            this.lblGreen255.Location = new System.Drawing.Point(592, 288);
            this.lblGreen255.Name = "lblGreen255";
            this.lblGreen255.Size = new System.Drawing.Size(32, 16);
            this.lblGreen255.TabIndex = 23;
            this.lblGreen255.Text = "255";
            // 
            // lblBlue255
            // 
            this.lblBlue255.Location = new System.Drawing.Point(592, 328);
            this.lblBlue255.Name = "lblBlue255";
            this.lblBlue255.Size = new System.Drawing.Size(32, 16);
            this.lblBlue255.TabIndex = 24;
            this.lblBlue255.Text = "255";
            // 
            // linkMoreColors
            // 
            this.linkMoreColors.Location = new System.Drawing.Point(80, 352);
            this.linkMoreColors.Name = "linkMoreColors";
            this.linkMoreColors.Size = new System.Drawing.Size(72, 16);
            this.linkMoreColors.TabIndex = 25;
            this.linkMoreColors.TabStop = true;
            this.linkMoreColors.Text = "More Colors";
            this.linkMoreColors.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkMoreColors_LinkClicked);
            // 
            // lblActiveColor
            // 
            this.lblActiveColor.Location = new System.Drawing.Point(344, 208);
            this.lblActiveColor.Name = "lblActiveColor";
            this.lblActiveColor.Size = new System.Drawing.Size(136, 16);
            this.lblActiveColor.TabIndex = 26;
            this.lblActiveColor.Text = "Outer Color Box is Active";
            // 
            // lblActiveColorSelection
            // 
            this.lblActiveColorSelection.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblActiveColorSelection.Location = new System.Drawing.Point(312, 208);
            this.lblActiveColorSelection.Name = "lblActiveColorSelection";
            this.lblActiveColorSelection.Size = new System.Drawing.Size(24, 16);
            this.lblActiveColorSelection.TabIndex = 27;
            // 
            // chkMakeTransparent
            // 
            this.chkMakeTransparent.Location = new System.Drawing.Point(560, 200);
            this.chkMakeTransparent.Name = "chkMakeTransparent";
            this.chkMakeTransparent.Size = new System.Drawing.Size(184, 32);
            this.chkMakeTransparent.TabIndex = 28;
            this.chkMakeTransparent.Text = "Make BackGround Transparent";
            this.chkMakeTransparent.CheckedChanged += new System.EventHandler(this.chkMakeTransparent_CheckedChanged);
            // 
            // ColorPickerSF
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.BackColor = System.Drawing.Color.Silver;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(774, 398);
            this.ControlBox = false;
            this.Controls.Add(this.chkMakeTransparent);
            this.Controls.Add(this.lblActiveColorSelection);
            this.Controls.Add(this.lblActiveColor);
            this.Controls.Add(this.linkMoreColors);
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
            this.MaximumSize = new System.Drawing.Size(776, 400);
            this.MinimizeBox = false;
            this.Name = "ColorPickerSF";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Text = "Valbetro Custom Color";
            this.TopMost = true;
            ((System.ComponentModel.ISupportInitialize)(this.tbBlue)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbRed)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbGreen)).EndInit();
            this.ResumeLayout(false);
        }
  
        /// <summary>
        /// DialogResult is set before Close, so the caller reads OK once the dialog returns.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
            this.SaveCustomColors();
            this.Close();
        }

        /// <summary>
        /// SelectedColor is not rolled back here, so after Cancel it still holds the last previewed
        /// colour; callers must check DialogResult before using it.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.SaveCustomColors();
            this.Close();
        }
  
        /// <summary>
        /// Raised on ColorSelected. When the form is at minSize, a palette pick also confirms the
        /// dialog and closes it.
        /// </summary>
        private void colorUIControl_Click(object sender, EventArgs e)
        {
            // Goes through the SelectedColor setter, so the active box, swatch, channel fields,
            // sliders and text boxes all take the palette colour.
            SelectedColor = this.colorUIControl.SelectedColor;
            // Only true before More Colors has been clicked, because that link sets Size to
            // maxSize. In the wide layout a pick just previews the colour.
            if (this.Size == this.minSize)
            {
                this.DialogResult = DialogResult.OK;
                SaveCustomColors();
                this.Close();
            }
            this.SetSliderAndText();
        }

        private void linkMoreColors_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            // After this, Size no longer matches minSize, so later palette picks update the
            // preview without closing the dialog.
            this.Size = this.maxSize;
        }

        private void pictBorder_Click(object sender, EventArgs e)
        {
            // Cleared before SelectedColor is assigned so the setter paints the outer box. Loading
            // that box's current colour moves the sliders to it.
            this.ForeColorActive = false;
            SelectedColor = this.pictBorder.BackColor;
            this.lblActiveColor.Text = "Outer Color Box is Active";
            this.lblActiveColorSelection.BackColor = SelectedColor;
        }

        private void pictColor_Click(object sender, EventArgs e)
        {
            this.ForeColorActive = true;
            // The inner box's colour is read from the test area's ForeColor, which the setter
            // keeps equal to pictColor.BackColor.
            SelectedColor = this.rtfTestArea.ForeColor;
            this.lblActiveColor.Text = "Inner Color Box is Active";
            this.lblActiveColorSelection.BackColor = SelectedColor;
        }

        /// <summary>
        /// Remembers the previous TransparencyKey so unchecking can restore it. The key is the test
        /// area's back colour at the moment of checking, so later colour changes do not move it.
        /// </summary>
        private void chkMakeTransparent_CheckedChanged(object sender, System.EventArgs e)
        {
            System.Windows.Forms.CheckBox s = sender as System.Windows.Forms.CheckBox;
            if (s.CheckState == CheckState.Checked)
            {
                origTransparentColor = this.TransparencyKey;
                // With a TransparencyKey set, the form shows anything painted in that colour,
                // including the test area's background, as see-through.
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

        /// <summary>
        /// Red channel shared with the SelectedColor setter, which overwrites it whenever the
        /// colour is set as a whole; it is 0 until the first assignment.
        /// </summary>
        int _red;
        /// <summary>
        /// Each channel setter rebuilds the colour from all three fields. For example, Red = 200
        /// with green 10 and blue 30 gives FromArgb(200, 10, 30) with alpha 255.
        /// </summary>
        private int Red
        {
            get 
          { return _red; }
            set
            {
                // The field is stored first so that FromArgb below sees the new red value
                // alongside the current green and blue.
                _red = value;
                this.txtRedValue.Text = _red.ToString();
                // A programmatic Value change raises ValueChanged, not Scroll, so this does not
                // re-enter tbRed_Scroll.
                this.tbRed.Value = _red;
                SelectedColor = Color.FromArgb(_red, _green, _blue);
            }
        }

        private void tbRed_Scroll(object sender, EventArgs e)
        {
            // Clears any typed-value error, since a slider can only hold 0 to 255.
            errProvider.SetError(txtRedValue, "");
            // The slider's 0 to 255 range means Red never receives an out-of-range value from this
            // path.
            Red = this.tbRed.Value;
        }

        /// <summary>
        /// Wired to Leave, not TextChanged, so the Text written by the Red setter does not run this
        /// again. MaxLength 3 caps typed input at 999, and the range check rejects anything from
        /// 256 up, as well as negatives.
        /// </summary>
        private void txtRedValue_TextChanged(object sender, EventArgs e)
        {
            errProvider.SetError(txtRedValue, "");
            try
            {
                                    // Base-10 parsing: "42" gives 42 and passes; "300" parses but
                                    // fails the range check; "-5" parses and is rejected as
                                    // negative; "abc" throws FormatException.
                                    this.tmpInt = Convert.ToInt32(this.txtRedValue.Text, 10);
                if ((this.tmpInt < 0) || (this.tmpInt > 255))
                {
                    errProvider.SetError(txtRedValue, BadInput);
                    return;
                }
                // Only a value that passed the range check reaches the setter, so the slider
                // assignment inside it cannot go out of range.
                this.Red = this.tmpInt;
            }
            catch (System.FormatException)
            {
                errProvider.SetError(txtRedValue, BadInput);
            }
            catch (Exception exception)
            {
                // Any other parse failure shows the exception's own message instead of BadInput,
                // and the colour stays unchanged.
                errProvider.SetError(txtRedValue, exception.Message);
            }
        }

        private void txtRedValue_KeyUp(object sender, KeyEventArgs e)
        {
            // Runs the same check as leaving the field whenever the key data has the Return bits
            // set.
            if (((int)e.KeyData & (int)Keys.Return) == (int)Keys.Return)
            {
                // The key arguments are passed on as plain EventArgs; the handler ignores its
                // arguments and reads the text box directly.
                this.txtRedValue_TextChanged(sender, e);
            }
        }

        private int _green;
        /// <summary>
        /// Same pattern as Red: store the field, update the box and slider, then rebuild the colour
        /// from all three fields.
        /// </summary>
        private int Green
        {
            get { return _green; }
            set
            {
                _green = value;
                this.txtGreenValue.Text = _green.ToString();
                this.tbGreen.Value = _green;
                SelectedColor = Color.FromArgb(_red, _green, _blue);
            }
        }

        private void tbGreen_Scroll(object sender, EventArgs e)
        {
                            errProvider.SetError(txtGreenValue, "");
            // Like the red slider, this path cannot produce a value outside 0 to 255, so no range
            // check is needed.
            Green = this.tbGreen.Value;
        }

        private void txtGreenValue_TextChanged(object sender, EventArgs e)
        {
            errProvider.SetError(txtGreenValue, "");
            try
            {
                                    // Same parse and range rules as the red box; for example "256"
                                    // is rejected and leaves the current green in place.
                                    this.tmpInt = Convert.ToInt32(this.txtGreenValue.Text, 10);
                if ((this.tmpInt < 0) || (this.tmpInt > 255))
                {
                    errProvider.SetError(txtGreenValue, BadInput);
                    return;
                }
                // Reached only with a value from 0 to 255.
                this.Green = this.tmpInt;
            }
            catch (System.FormatException)
            {
                errProvider.SetError(txtGreenValue, BadInput);
            }
            catch (Exception exception)
            {
                errProvider.SetError(txtGreenValue, exception.Message);
            }
        }

        private void txtGreenValue_KeyUp(object sender, KeyEventArgs e)
        {
            if (((int)e.KeyData & (int)Keys.Return) == (int)Keys.Return)
            {
                this.txtGreenValue_TextChanged(sender, e);
            }
        }

        private int _blue;
        /// <summary>
        /// Same pattern as Red and Green; with red 200 and green 10, Blue = 30 gives FromArgb(200,
        /// 10, 30).
        /// </summary>
        private int Blue
        {
            get { return _blue; }
            set
            {
                _blue = value;
                this.txtBlueValue.Text = _blue.ToString();
                this.tbBlue.Value = _blue;
                SelectedColor = Color.FromArgb(_red, _green, _blue);
            }
        }

        private void tbBlue_Scroll(object sender, EventArgs e)
        {
                            errProvider.SetError(txtBlueValue, "");
            Blue = this.tbBlue.Value;
        }

        private void txtBlueValue_TextChanged(object sender, EventArgs e)
        {
            errProvider.SetError(txtBlueValue, "");
            try
            {
                // Same parse and range rules as the other two boxes; text that fails leaves _blue
                // and the previews unchanged.
                this.tmpInt = Convert.ToInt32(this.txtBlueValue.Text, 10);
                if ((this.tmpInt < 0) || (this.tmpInt > 255))
                {
                    errProvider.SetError(txtBlueValue, BadInput);
                    return;
                }
                this.Blue = this.tmpInt;
            }
            catch (System.FormatException)
            {
                errProvider.SetError(txtBlueValue, BadInput);
            }
            catch (Exception exception)
            {
                // Shows the exception's own message for failures other than FormatException.
                errProvider.SetError(txtBlueValue, exception.Message);
            }
        }

        private void txtBlueValue_KeyUp(object sender, KeyEventArgs e)
        {
            // Same Return-key check as the red and green boxes.
            if (((int)e.KeyData & (int)Keys.Return) == (int)Keys.Return)
            {
                this.txtBlueValue_TextChanged(sender, e);
            } 
        }

        /// <summary>
        /// Pushes the channel fields to the text boxes and sliders without changing SelectedColor.
        /// </summary>
        private void SetSliderAndText()
        {
            // Writing Text here does not start validation, because the boxes listen only to Leave
            // and KeyUp. Setting Value does not raise Scroll, so no setter runs again.
            this.txtRedValue.Text = _red.ToString();
            this.tbRed.Value = this._red;
            this.txtGreenValue.Text = _green.ToString();
            this.tbGreen.Value = this._green;
            this.txtBlueValue.Text = _blue.ToString();
            this.tbBlue.Value = this._blue;
        }
    }
}
