/*
 * A modal picker that lists the layers of the slide in the active selection and returns the one
 * the user chooses. The list is filled once, when the dialog is constructed. OK and Cancel close
 * it through their DialogResult values. SelectedLayer reads the choice afterwards or sets an
 * initial one before showing.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Valbetro.Model;

namespace Valbetro.Editor
{
	public sealed class LayerPickerDialog : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button OKButton;
		private System.Windows.Forms.ListBox layersListBox;
		private System.Windows.Forms.Button cancelButton;
		private System.ComponentModel.Container components = null;

		public LayerPickerDialog()
		{
			InitializeComponent();
			// The list holds the Layer objects themselves, so SelectedLayer can cast SelectedItem
			// straight back to Layer.
			layersListBox.Items.AddRange( ContextHandler.Instance.ActiveContext.Selection.Slide.Layers.ToArray() );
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(LayerPickerDialog));
			this.OKButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.layersListBox = new System.Windows.Forms.ListBox();
			this.SuspendLayout();
			// 
			// OKButton
			// 
			this.OKButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.OKButton.Location = new System.Drawing.Point(112, 192);
			this.OKButton.Name = "OKButton";
			this.OKButton.TabIndex = 1;
			this.OKButton.Text = "&OK";
			// 
			// cancelButton
			// 
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Location = new System.Drawing.Point(200, 192);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.TabIndex = 2;
			this.cancelButton.Text = "&Cancel";
			// 
			// layersListBox
			// 
			this.layersListBox.Location = new System.Drawing.Point(8, 8);
			this.layersListBox.Name = "layersListBox";
			this.layersListBox.Size = new System.Drawing.Size(264, 173);
			this.layersListBox.TabIndex = 3;
			this.layersListBox.DoubleClick += new System.EventHandler(this.layersListBox_DoubleClick);
			// 
			// LayerPickerDialog
			// 
			this.AcceptButton = this.OKButton;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(292, 230);
			this.ControlBox = false;
			this.Controls.Add(this.layersListBox);
			this.Controls.Add(this.cancelButton);
			this.Controls.Add(this.OKButton);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "LayerPickerDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Layers";
			this.Load += new System.EventHandler(this.LayerPickerDialog_Load);
			this.ResumeLayout(false);

		}
		#endregion

		private void layersListBox_DoubleClick(object sender, System.EventArgs e)
		{
			// A double-click acts like pressing OK, which closes the dialog with DialogResult.OK.
			OKButton.PerformClick();
		}

		private void LayerPickerDialog_Load(object sender, System.EventArgs e)
		{
		
		}

		public Layer SelectedLayer
		{
			get
			{
				// Returns null when no row is selected.
				return (Layer)layersListBox.SelectedItem;
			}
			set
			{
				// A layer that is not in the list gives IndexOf -1, which clears the selection.
				layersListBox.SelectedIndex = layersListBox.Items.IndexOf( value );
			}
		}
	}
}
