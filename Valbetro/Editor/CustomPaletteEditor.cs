/*
 * Shows a fixed dialog that hosts a colour picker and copies the picker's colours into a
 * presentation's custom colour table when the dialog closes. The constructor builds the picker and
 * resizes the form to fit it. The Closing handler decides whether to copy, based on how the dialog
 * was dismissed and on mColorsChanged. If the user cancelled with changes pending, it asks first.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using Valbetro.Model;


namespace Valbetro.Editor
{
	/// <summary>
	/// Dialog for editing the custom colour palette of a presentation.
	/// </summary>
	public sealed class CustomPaletteEditor : System.Windows.Forms.Form
	{
        /// <summary>
        /// Gates every copy on close; updatePresentation resets it so the colours are not copied a
        /// second time.
        /// </summary>
        private bool mColorsChanged = false;
        private Button btnOK;
        private Button btnCancel;
        private Panel pnlPicker;
        private Panel pnlBottom;
        private Panel pnlButtons;
        private Presentation mPresentation;
        private ColorPicker mPicker;
        /// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public CustomPaletteEditor(Presentation presentation)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

            mPresentation = presentation;

            mPicker = new ColorPicker();
            mPicker.SwatchSelectedEvent += new ColorPicker.SwatchSelected(this.picker_SwatchSelectionChanged);

            // adjust window size to accomodate colour picker
            Size size = Size;
            // The sizes are measured before the picker is added, while pnlPicker still has its
            // designer size of 242x174. pnlPicker is docked Fill, so growing the form by the
            // difference makes the panel exactly fit the picker.
            Size panelSize = pnlPicker.Size;
            Size pickerSize = mPicker.Size;
            int widthDelta = pickerSize.Width - panelSize.Width;
            int heightDelta = pickerSize.Height - panelSize.Height;

            // The form is never made narrower than the button panel. For example, a 250-wide form
            // and a 100-wide picker give a delta of -142. Since 108 is less than 200, the width
            // becomes 200.
            if (size.Width + widthDelta < pnlButtons.Size.Width) size.Width = pnlButtons.Size.Width;
            else size.Width += widthDelta;
                
            size.Height += heightDelta;

            this.Size = size;

            // The picker is added only after resizing, so it lands in a panel that already has the
            // right size.
            pnlPicker.Controls.Add(mPicker);
		}

        private void picker_SwatchSelectionChanged(ColorSwatch sender, int index)
        {
        }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
                // Drops the reference to the edited presentation so the disposed form no longer
                // holds it.
                mPresentation = null;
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
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(CustomPaletteEditor));
            pnlBottom = new System.Windows.Forms.Panel();
            pnlButtons = new System.Windows.Forms.Panel();
            btnCancel = new System.Windows.Forms.Button();
            btnOK = new System.Windows.Forms.Button();
            pnlPicker = new System.Windows.Forms.Panel();
            pnlBottom.SuspendLayout();
            pnlButtons.SuspendLayout();
            SuspendLayout();
            // 
            // pnlBottom
            // 
            pnlBottom.Controls.Add(pnlButtons);
            pnlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            pnlBottom.Location = new System.Drawing.Point(0, 174);
            pnlBottom.Name = "pnlBottom";
            pnlBottom.Size = new System.Drawing.Size(242, 48);
            pnlBottom.TabIndex = 1;
            // 
            // pnlButtons
            // 
            pnlButtons.Controls.Add(btnCancel);
            pnlButtons.Controls.Add(btnOK);
            pnlButtons.Dock = System.Windows.Forms.DockStyle.Right;
            pnlButtons.Location = new System.Drawing.Point(42, 0);
            pnlButtons.Name = "pnlButtons";
            pnlButtons.Size = new System.Drawing.Size(200, 48);
            pnlButtons.TabIndex = 1;
            // 
            // btnCancel
            // 
            btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            btnCancel.Location = new System.Drawing.Point(112, 16);
            btnCancel.Name = "btnCancel";
            btnCancel.TabIndex = 1;
            btnCancel.Text = "&Cancel";
            // 
            // btnOK
            // 
            btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            btnOK.Location = new System.Drawing.Point(16, 16);
            btnOK.Name = "btnOK";
            btnOK.TabIndex = 0;
            btnOK.Text = "&OK";
            // 
            // pnlPicker
            // 
            pnlPicker.Dock = System.Windows.Forms.DockStyle.Fill;
            pnlPicker.Location = new System.Drawing.Point(0, 0);
            pnlPicker.Name = "pnlPicker";
            pnlPicker.Size = new System.Drawing.Size(242, 174);
            pnlPicker.TabIndex = 2;
            // 
            // CustomPaletteEditor
            // 
            AcceptButton = btnOK;
            AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            CancelButton = btnCancel;
            ClientSize = new System.Drawing.Size(242, 222);
            Controls.Add(pnlPicker);
            Controls.Add(pnlBottom);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "CustomPaletteEditor";
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = "Custom Palette";
            Closing += new System.ComponentModel.CancelEventHandler(this.CustomPaletteEditor_Closing);
            pnlBottom.ResumeLayout(false);
            pnlButtons.ResumeLayout(false);
            ResumeLayout(false);

        }
		#endregion

        private void CustomPaletteEditor_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // A modal form closed with Cancel, Escape or the close box has DialogResult Cancel.
            // Only that path asks the user: Yes saves, No closes and discards, and Cancel keeps
            // the dialog open through e.Cancel.
            if (this.DialogResult.Equals(DialogResult.Cancel) && mColorsChanged)
            {
                DialogResult result = MessageBox.Show(this, "Custom palette has been changed. Do you want to save it?", "Custom palette changed", MessageBoxButtons.YesNoCancel );
                switch (result)
                {
                    case DialogResult.Yes: updatePresentation(); break;
                    case DialogResult.Cancel: e.Cancel = true; break;
                }
            }
            else
            {
                if (mColorsChanged) updatePresentation();
            }
        }

        private void updatePresentation()
        {
            // Keys are merged one by one. Existing entries in the presentation are overwritten,
            // and keys the picker lacks are left untouched.
            IDictionary colors = mPicker.Colors;
            IDictionary pres = mPresentation.CustomColors;
            foreach (object key in colors.Keys)
            {
                pres[key] = colors[key];
            }
            mColorsChanged = false;
        }
    }
}
