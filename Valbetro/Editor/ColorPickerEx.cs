/*
 * A color chooser that hosts a ColorPicker grid above an "Other Colors..." link and closes its
 * containing form once a color is chosen. Picking a swatch stores that swatch's color. The link
 * instead opens a ColorPickerSF dialog seeded with the current color and keeps the dialog's result
 * only on OK.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Valbetro.Editor
{
	public sealed class ColorPickerEx : System.Windows.Forms.UserControl
	{
        private System.Windows.Forms.Panel pnlPicker;
        private ColorPicker _picker;
        private System.Drawing.Color _color;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.LinkLabel btnDlg;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public ColorPickerEx()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

            _picker = new ColorPicker();
            _picker.SwatchSelectedEvent += new ColorPicker.SwatchSelected(swatchSelected);

            Size s = this.Size;

            // Resizes this control by the difference between the picker and its panel. With the
            // picker's initial 136 by 88 and the panel's 240 by 144, the deltas are -104 and -56,
            // so the control goes from 240 by 144 to 136 by 88.
            int deltaWidth =     _picker.Size.Width - pnlPicker.Size.Width;
            int deltaHeight =    _picker.Size.Height - pnlPicker.Size.Height;
            
            s.Width +=  deltaWidth;
            s.Height += deltaHeight;

            this.Size = s;

            this.pnlPicker.Controls.Add(_picker);
		}

        public System.Drawing.Color SelectedColor
        {
            get
            {
                return _color;
            }
            set
            {
                // The field is set directly as well, because the picker only selects colors
                // already in its map and otherwise clears its selection.
                _color = value;
                
                this._picker.SelectedColor = value;
            }
        }

        private void swatchSelected(ColorSwatch sender, int index)
        {
            // Closing the hosting form ends the pick; a control that is not yet on a form just
            // keeps the color.
            _color = sender.SwatchColor;

            Form f = this.FindForm();

            if (f != null)
                f.Close();
        }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.pnlPicker = new System.Windows.Forms.Panel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnDlg = new System.Windows.Forms.LinkLabel();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlPicker
            // 
            this.pnlPicker.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlPicker.Location = new System.Drawing.Point(0, 0);
            this.pnlPicker.Name = "pnlPicker";
            this.pnlPicker.Size = new System.Drawing.Size(240, 144);
            this.pnlPicker.TabIndex = 1;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btnDlg);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 120);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(240, 24);
            this.panel1.TabIndex = 2;
            // 
            // btnDlg
            // 
            this.btnDlg.Dock = System.Windows.Forms.DockStyle.Top;
            this.btnDlg.Location = new System.Drawing.Point(0, 0);
            this.btnDlg.Name = "btnDlg";
            this.btnDlg.Size = new System.Drawing.Size(240, 24);
            this.btnDlg.TabIndex = 0;
            this.btnDlg.TabStop = true;
            this.btnDlg.Text = "Other Colors...";
            this.btnDlg.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnDlg.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.btnDlg_LinkClicked);
            // 
            // ColorPickerEx
            // 
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.pnlPicker);
            this.Name = "ColorPickerEx";
            this.Size = new System.Drawing.Size(240, 144);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
		}
		#endregion

        private void btnDlg_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            Form f = this.FindForm();
            Valbetro.Editor.ColorPickerSF dlg = new ColorPickerSF();

            dlg.SelectedColor = _color;

            DialogResult res = dlg.ShowDialog(this);
            // Any result other than OK leaves the earlier color in place.
            if (res.Equals(DialogResult.OK))
            {
                _color = dlg.SelectedColor;
            }

            f.Close();
            // A form shown with ShowDialog is not disposed when it closes, so it is released here.
            dlg.Dispose();
        }
	}
}
