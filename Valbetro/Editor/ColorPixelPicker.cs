/*
 * Shows the color of one screen pixel, in decimal and hex, beside an enlarged 11x11 view of its
 * surroundings, so the user can pick a transparent color for an asset or clear it. The constructor
 * stores the screen through the ScreenCapture helper, and each later PickPoint assignment reads
 * the pixel and its neighbours from that capture. checkPixels counts the distinct colors around
 * the point and, when there is more than one or the transparent link has been disabled, enlarges
 * the form to reveal the error group and disables the make-transparent link. The two link handlers
 * record that a change was made before closing.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace Valbetro.Editor
{
 
	public sealed class ColorPixelPicker : System.Windows.Forms.Form 
	{
		private System.Windows.Forms.TextBox RedDecimalValue;
		private System.Windows.Forms.TextBox BlueDecimalText;
		private System.Windows.Forms.TextBox GreenDecimalText;
		private System.Windows.Forms.TextBox GreenHexText;
		private System.Windows.Forms.TextBox BlueHexText;
		private System.Windows.Forms.TextBox RedHexText;
		private System.Windows.Forms.Label DecimalLabel;
		private System.Windows.Forms.Label HexLabel;
		private System.Windows.Forms.Label RedLabel;
		private System.Windows.Forms.Label BlueLabel;
		private System.Windows.Forms.Label GreenLabel;
		private System.Windows.Forms.Button CloseButton;
		private System.Windows.Forms.LinkLabel MakeTransparentLink;
		
		/// <summary>
		/// Holds the captured screen; every color read in this form goes through it, so SaveScreen
		/// must run before any PickPoint assignment.
		/// </summary>
		private Util.Windows.ScreenCapture sc = new Util.Windows.ScreenCapture(); 
		
		// Required designer variable.
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.PictureBox pixelBox;
		private System.Windows.Forms.GroupBox ErrorBox;
		private System.Windows.Forms.TextBox errorText;

		private Color mColor;
		/// <summary>
		/// Becomes true only in the two link handlers; the Close button leaves it false.
		/// </summary>
		private bool mColorChanged;
		private Point mPickPoint;
		/// <summary>
		/// Read only by checkPixels, so it must be set before PickPoint to affect the message and
		/// link state.
		/// </summary>
		private bool mDisableTransparentLink = false;

		/// <summary>
		/// A struct, so before any mouse move has been recorded its X and Y are 0.
		/// </summary>
		private Stimulus LastMouseMoveStimulus;
		private System.Windows.Forms.Label PixelLabel;
		private System.Windows.Forms.TextBox XYBox;
		private System.Windows.Forms.LinkLabel ClearColorLink;

		public ColorPixelPicker(Control view, int Width, int Height)
		{
			InitializeComponent();

			mColorChanged = false;

			// Captures first, since PickPoint and checkPixels read pixels from this capture rather
			// than from the live screen.
			sc.SaveScreen(view,Width,Height);

			this.MakeTransparentLink.Enabled = false;
			this.ClearColorLink.Enabled = false;
			// mColor still holds the default Color here, so the boxes show 0 and 00.
			this.DisplayColor();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
				if (components != null) 
					components.Dispose();

			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ColorPixelPicker));
			this.RedLabel = new System.Windows.Forms.Label();
			this.RedDecimalValue = new System.Windows.Forms.TextBox();
			this.BlueDecimalText = new System.Windows.Forms.TextBox();
			this.BlueLabel = new System.Windows.Forms.Label();
			this.GreenDecimalText = new System.Windows.Forms.TextBox();
			this.GreenLabel = new System.Windows.Forms.Label();
			this.GreenHexText = new System.Windows.Forms.TextBox();
			this.BlueHexText = new System.Windows.Forms.TextBox();
			this.RedHexText = new System.Windows.Forms.TextBox();
			this.DecimalLabel = new System.Windows.Forms.Label();
			this.HexLabel = new System.Windows.Forms.Label();
			this.CloseButton = new System.Windows.Forms.Button();
			this.MakeTransparentLink = new System.Windows.Forms.LinkLabel();
			this.pixelBox = new System.Windows.Forms.PictureBox();
			this.ErrorBox = new System.Windows.Forms.GroupBox();
			this.errorText = new System.Windows.Forms.TextBox();
			this.PixelLabel = new System.Windows.Forms.Label();
			this.XYBox = new System.Windows.Forms.TextBox();
			this.ClearColorLink = new System.Windows.Forms.LinkLabel();
			this.ErrorBox.SuspendLayout();
			this.SuspendLayout();
			// 
			// RedLabel
			// 
			this.RedLabel.Location = new System.Drawing.Point(64, 8);
			this.RedLabel.Name = "RedLabel";
			this.RedLabel.Size = new System.Drawing.Size(40, 23);
			this.RedLabel.TabIndex = 1;
			this.RedLabel.Text = "Red";
			// 
			// RedDecimalValue
			// 
			this.RedDecimalValue.Location = new System.Drawing.Point(64, 40);
			this.RedDecimalValue.Name = "RedDecimalValue";
			this.RedDecimalValue.ReadOnly = true;
			this.RedDecimalValue.Size = new System.Drawing.Size(40, 20);
			this.RedDecimalValue.TabIndex = 2;
			this.RedDecimalValue.Text = "0";
			// 
			// BlueDecimalText
			// 
			this.BlueDecimalText.Location = new System.Drawing.Point(160, 40);
			this.BlueDecimalText.Name = "BlueDecimalText";
			this.BlueDecimalText.ReadOnly = true;
			this.BlueDecimalText.Size = new System.Drawing.Size(40, 20);
			this.BlueDecimalText.TabIndex = 4;
			this.BlueDecimalText.Text = "0";
			// 
			// BlueLabel
			// 
			this.BlueLabel.Location = new System.Drawing.Point(160, 8);
			this.BlueLabel.Name = "BlueLabel";
			this.BlueLabel.Size = new System.Drawing.Size(40, 23);
			this.BlueLabel.TabIndex = 3;
			this.BlueLabel.Text = "Blue";
			// 
			// GreenDecimalText
			// 
			this.GreenDecimalText.Location = new System.Drawing.Point(112, 40);
			this.GreenDecimalText.Name = "GreenDecimalText";
			this.GreenDecimalText.ReadOnly = true;
			this.GreenDecimalText.Size = new System.Drawing.Size(40, 20);
			this.GreenDecimalText.TabIndex = 6;
			this.GreenDecimalText.Text = "0";
			// 
			// GreenLabel
			// 
			this.GreenLabel.Location = new System.Drawing.Point(112, 8);
			this.GreenLabel.Name = "GreenLabel";
			this.GreenLabel.Size = new System.Drawing.Size(40, 23);
			this.GreenLabel.TabIndex = 5;
			this.GreenLabel.Text = "Green";
			// 
			// GreenHexText
			// 
			this.GreenHexText.Location = new System.Drawing.Point(112, 72);
			this.GreenHexText.Name = "GreenHexText";
			this.GreenHexText.ReadOnly = true;
			this.GreenHexText.Size = new System.Drawing.Size(40, 20);
			this.GreenHexText.TabIndex = 9;
			this.GreenHexText.Text = "00";
			// 
			// BlueHexText
			// 
			this.BlueHexText.Location = new System.Drawing.Point(160, 72);
			this.BlueHexText.Name = "BlueHexText";
			this.BlueHexText.ReadOnly = true;
			this.BlueHexText.Size = new System.Drawing.Size(40, 20);
			this.BlueHexText.TabIndex = 8;
			this.BlueHexText.Text = "00";
			// 
			// RedHexText
			// 
			this.RedHexText.Location = new System.Drawing.Point(64, 72);
			this.RedHexText.Name = "RedHexText";
			this.RedHexText.ReadOnly = true;
			this.RedHexText.Size = new System.Drawing.Size(40, 20);
			this.RedHexText.TabIndex = 7;
			this.RedHexText.Text = "00";
			// 
			// DecimalLabel
			// 
			this.DecimalLabel.Location = new System.Drawing.Point(8, 40);
			this.DecimalLabel.Name = "DecimalLabel";
			this.DecimalLabel.Size = new System.Drawing.Size(48, 16);
			this.DecimalLabel.TabIndex = 10;
			this.DecimalLabel.Text = "Decimal:";
			// 
			// HexLabel
			// 
			this.HexLabel.Location = new System.Drawing.Point(8, 72);
			this.HexLabel.Name = "HexLabel";
			this.HexLabel.Size = new System.Drawing.Size(40, 16);
			this.HexLabel.TabIndex = 11;
			this.HexLabel.Text = "Hex:";
			// 
			// CloseButton
			// 
			this.CloseButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.CloseButton.Location = new System.Drawing.Point(312, 136);
			this.CloseButton.Name = "CloseButton";
			this.CloseButton.TabIndex = 1;
			this.CloseButton.Text = "Close";
			this.CloseButton.Click += new System.EventHandler(this.CloseButton_Click);
			// 
			// MakeTransparentLink
			// 
			this.MakeTransparentLink.Location = new System.Drawing.Point(16, 136);
			this.MakeTransparentLink.Name = "MakeTransparentLink";
			this.MakeTransparentLink.Size = new System.Drawing.Size(184, 23);
			this.MakeTransparentLink.TabIndex = 0;
			this.MakeTransparentLink.TabStop = true;
			this.MakeTransparentLink.Text = "Make Color Transparent For Asset";
			this.MakeTransparentLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.MakeTransparentLink_LinkClicked);
			// 
			// pixelBox
			// 
			this.pixelBox.Location = new System.Drawing.Point(248, 24);
			this.pixelBox.Name = "pixelBox";
			this.pixelBox.Size = new System.Drawing.Size(78, 78);
			this.pixelBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pixelBox.TabIndex = 40;
			this.pixelBox.TabStop = false;
			// 
			// ErrorBox
			// 
			this.ErrorBox.Controls.Add(this.errorText);
			this.ErrorBox.Location = new System.Drawing.Point(16, 208);
			this.ErrorBox.Name = "ErrorBox";
			this.ErrorBox.Size = new System.Drawing.Size(360, 72);
			this.ErrorBox.TabIndex = 41;
			this.ErrorBox.TabStop = false;
			this.ErrorBox.Text = "Error:";
			// 
			// errorText
			// 
			this.errorText.Dock = System.Windows.Forms.DockStyle.Top;
			this.errorText.Location = new System.Drawing.Point(3, 16);
			this.errorText.Multiline = true;
			this.errorText.Name = "errorText";
			this.errorText.ReadOnly = true;
			this.errorText.Size = new System.Drawing.Size(354, 48);
			this.errorText.TabIndex = 0;
			this.errorText.Text = "";
			// 
			// PixelLabel
			// 
			this.PixelLabel.Location = new System.Drawing.Point(8, 106);
			this.PixelLabel.Name = "PixelLabel";
			this.PixelLabel.Size = new System.Drawing.Size(40, 16);
			this.PixelLabel.TabIndex = 42;
			this.PixelLabel.Text = "Pixel:";
			// 
			// XYBox
			// 
			this.XYBox.Location = new System.Drawing.Point(64, 104);
			this.XYBox.Name = "XYBox";
			this.XYBox.ReadOnly = true;
			this.XYBox.Size = new System.Drawing.Size(136, 20);
			this.XYBox.TabIndex = 43;
			this.XYBox.Text = "textBox1";
			// 
			// ClearColorLink
			// 
			this.ClearColorLink.Location = new System.Drawing.Point(16, 160);
			this.ClearColorLink.Name = "ClearColorLink";
			this.ClearColorLink.Size = new System.Drawing.Size(184, 23);
			this.ClearColorLink.TabIndex = 44;
			this.ClearColorLink.TabStop = true;
			this.ClearColorLink.Text = "Clear Transparent Color";
			this.ClearColorLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.ClearColorLink_LinkClicked);
			// 
			// ColorPixelPicker
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.CloseButton;
			this.ClientSize = new System.Drawing.Size(400, 189);
			this.ControlBox = false;
			this.Controls.Add(this.ClearColorLink);
			this.Controls.Add(this.XYBox);
			this.Controls.Add(this.GreenHexText);
			this.Controls.Add(this.BlueHexText);
			this.Controls.Add(this.RedHexText);
			this.Controls.Add(this.GreenDecimalText);
			this.Controls.Add(this.BlueDecimalText);
			this.Controls.Add(this.RedDecimalValue);
			this.Controls.Add(this.PixelLabel);
			this.Controls.Add(this.ErrorBox);
			this.Controls.Add(this.pixelBox);
			this.Controls.Add(this.MakeTransparentLink);
			this.Controls.Add(this.CloseButton);
			this.Controls.Add(this.HexLabel);
			this.Controls.Add(this.DecimalLabel);
			this.Controls.Add(this.GreenLabel);
			this.Controls.Add(this.BlueLabel);
			this.Controls.Add(this.RedLabel);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(408, 200);
			this.Name = "ColorPixelPicker";
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "Color Pixel Picker";
			this.Load += new System.EventHandler(this.ColorPixelPicker_Load);
			this.ErrorBox.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		public bool DisableTransparentLink
		{
			set 
			{
				mDisableTransparentLink = value; 
			}
		}

		public Color PixelColor { get { return mColor; } }

		public bool ColorChanged { get { return mColorChanged; } }	// Does the color need updating?

		// Position of mouse on the screen.
		public Point PickPoint
		{
			set
			{
				mPickPoint=value;
				XYBox.Text = string.Format("X:{0} Y:{1}",mPickPoint.X,mPickPoint.Y);
				// Reads the single picked pixel; the 11x11 neighbourhood is then read separately
				// by checkPixels.
				mColor = sc.GetPixel(mPickPoint);
				checkPixels();
			}
		}

		// Draw a picture of the area the user want to choose from.
		private void checkPixels()
		{
			// Maps each distinct Color to the number of neighbourhood pixels that had it; only the
			// number of keys is used afterwards.
			Hashtable colorList = new Hashtable(10);

			// a bitmap 11x11 pixels.
			Bitmap b = new Bitmap(11,11);

			// Each screen pixel around the pick point is copied into the 11x11 image.
			int i = -1;
			// i and j are the bitmap column and row. For a pick at (100,50), x runs 95 to 105 and
			// y 45 to 55, so i and j each go 0 to 10.
			int j = -1;

			for(int x=mPickPoint.X-5;x<mPickPoint.X+6;x++)
			{
				i++;
				j=-1;
				for(int y=mPickPoint.Y-5;y<mPickPoint.Y+6;y++)
				{
					j++;
					Color pixelColor;
					// Try/catch it blind.
					try 
					{
						pixelColor=sc.GetPixel(x,y);
						if(colorList.ContainsKey(pixelColor))
						{
							colorList[pixelColor]=(int)colorList[pixelColor]+1;
						}
						else	// Found a new color
						{
							colorList.Add(pixelColor,1);
						}
					} 
					catch 
					{
						// A failed read, for example at a screen edge, is drawn black and is not
						// counted as a color.
						pixelColor=Color.Black;
					} 
					
					// Add the pixel to the image.
					b.SetPixel(i,j,pixelColor);
				}
			}

			// Display the image.
			pixelBox.Image=b;

			// Check for shades.
			// If the color counter returns more than one, this means that some colors of the image are approximations.
			if(colorList.Count>1)	// There are more than one color in the control area.
			{
				// The taller size brings the error group, placed at y 208, into view; the plain
				// case below uses 216, which leaves it mostly hidden.
				this.Size=new Size(408,320);
				
				// Build the errors if any.
				System.Text.StringBuilder err = new System.Text.StringBuilder(100);
				err.Append("Please choose a true color for transparency.");
				err.Append(Environment.NewLine);
				err.Append("The chosen color is a shade, not a true color.");
				err.Append(Environment.NewLine);
				err.Append("To make a true color, save the image with a higher color depth.");
				errorText.Text=err.ToString();
				// Any second distinct color in the 121 pixels blocks picking, even if only edge
				// pixels differ.
				MakeTransparentLink.Enabled=false;
			}
			else if(mDisableTransparentLink)
			{
				this.Size=new Size(408,320);

				// Build the errors if any.
				System.Text.StringBuilder err = new System.Text.StringBuilder(100);
				err.Append("The asset(s) that was chosen can not have the");
				err.Append(Environment.NewLine);
				err.Append("transparent color set.");
				err.Append(Environment.NewLine);

				errorText.Text=err.ToString();
				MakeTransparentLink.Enabled=false;
			}
			else
			{
				this.Size=new Size(408,216);
			}


			// Lets the form see key presses before its child controls; the closing handlers turn
			// it off again.
			KeyPreview = true;
		}

		private void CloseButton_Click(object sender, System.EventArgs e)
		{
			KeyPreview=false;
			Close();
		}

		/// <summary>
		/// Enables both links; a later PickPoint can disable the make-transparent link again
		/// through checkPixels.
		/// </summary>
		public void EnableTransparentLink()
		{
			MakeTransparentLink.Enabled=true;
			this.ClearColorLink.Enabled=true;
		}

		/// <summary>
		/// Displays the current color
		/// </summary>
		private void DisplayColor()
		{
			RedDecimalValue.Text	= this.mColor.R.ToString();
			BlueDecimalText.Text		= this.mColor.B.ToString();
			GreenDecimalText.Text	= this.mColor.G.ToString();
			// Format x2 gives two lowercase hex digits, so 10 shows as 0a and 255 as ff.
			RedHexText.Text			= this.mColor.R.ToString("x2");
			BlueHexText.Text		= this.mColor.B.ToString("x2");
			GreenHexText.Text		= this.mColor.G.ToString("x2");
		}

		private void ColorPixelPicker_Load(object sender, System.EventArgs e)
		{
			this.DisplayColor();
		}

		private void MakeTransparentLink_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			// ColorChanged=true if and only if the user made a change.
			mColorChanged=true;

			KeyPreview=false;
			Close();
		}

		private void ColorPixelPicker_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			switch (e.KeyCode)
			{
				case Keys.Z:
				case Keys.Divide:
				case Keys.OemQuestion:
					// Re-picks at the last recorded mouse position, in the client coordinates that
					// Stimulus stores.
					PickPoint = new Point(LastMouseMoveStimulus.X,LastMouseMoveStimulus.Y);
					break;
				default:
					break;
			}

		}

		/// <summary>
		/// Returns a new copy of the event arguments with the same values.
		/// </summary>
		private static System.Windows.Forms.MouseEventArgs _screenToModel(System.Windows.Forms.MouseEventArgs e)
		{
			// Additional logic is added here to map screen coordinates to model coordinates if necessary
			return new System.Windows.Forms.MouseEventArgs(e.Button, e.Clicks , e.X, e.Y, e.Delta);
		}

		private void ColorPixelPicker_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			e = _screenToModel(e);
			LastMouseMoveStimulus = new Stimulus(e);
		}

		private void ClearColorLink_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			// ColorChanged=true if and only if the user made a change.
			mColorChanged=true;

			KeyPreview=false;
            // Together with ColorChanged being true, Color.Empty lets the caller tell a cleared
            // color from a picked one.
            mColor = System.Drawing.Color.Empty;
			Close();
		}

		#region Internal Struture

		internal struct Stimulus 
		{
			public readonly MouseButtons Button;
			public readonly int Clicks;
			public readonly int Delta;		// WheelDelta
			public readonly int X;			// in client cordinates
			public readonly int Y;			// in client cordinates
            public readonly Keys ModifierKeys;
			public static readonly Stimulus Empty = new Stimulus(0,0,0,0,0,0);

			public Stimulus(MouseButtons button_, int clicks_, int delta_, int x_, int y_, Keys modifierKeys_) 
			{
				Button        = button_;
				Clicks        = clicks_;
				Delta         = delta_;
				X             = x_;
				Y             = y_;
				ModifierKeys  = modifierKeys_;
			}

			public Stimulus(MouseEventArgs mea_) 
			{
				Button        = mea_.Button;
				Clicks        = mea_.Clicks;
				Delta         = mea_.Delta;
				X             = mea_.X;
				Y             = mea_.Y;
				// Reads the modifier keys at the moment the struct is built, not when the original
				// event was raised.
				ModifierKeys  = Control.ModifierKeys;
			}

			public Point Point {get {return new Point(X, Y);}}
		}
		#endregion

    }


}
