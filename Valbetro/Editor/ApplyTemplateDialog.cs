using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Valbetro.Model;

namespace Valbetro.Editor
{
	/// <summary>
	/// ApplyTemplateDialog presents a list of templates the user can choose
	/// from to apply.
	/// </summary>
	public sealed class ApplyTemplateDialog : Form
	{
		/// <summary>
		/// A Windows.Forms.Button that would cancel the template dialog.
		/// </summary>
		private Button					_cancelButton;

		/// <summary>
		/// A Windows.Forms.Button that would accept the template selection.
		/// </summary>
		private Button					_OKButton;

		/// <summary>
		/// A Windows.Forms.Label that is the caption for the template listbox.
		/// </summary>
		private Label					_templatesLabel;

		/// <summary>
		/// A Windows.Forms.ListBox that displays the list of templates.
		/// </summary>
		private ListBox					_templatesListBox;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// The constructor.
		/// </summary>
		public ApplyTemplateDialog()
		{
			InitializeComponent();
		}


		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Managed components are released only on an explicit dispose, not from the finalizer.
			if ( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}


		/// <summary>
		/// Retrieves the template chosen by the user.
		/// </summary>
		/// <value>
		/// A Template that is the user-chosen template.
		/// </value>
		public Template SelectedTemplate
		{
			// Null when no item is selected. Items come from Template.List(), so each is cast back
			// to Template.
			get { return (Template)_templatesListBox.SelectedItem; }
		}


		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new
				System.Resources.ResourceManager(typeof(ApplyTemplateDialog));
			this._cancelButton = new System.Windows.Forms.Button();
			this._OKButton = new System.Windows.Forms.Button();
			this._templatesListBox = new System.Windows.Forms.ListBox();
			this._templatesLabel = new System.Windows.Forms.Label();
			this.SuspendLayout();

			// 
			// _cancelButton
			// 
			this._cancelButton.DialogResult =
				System.Windows.Forms.DialogResult.Cancel;
			this._cancelButton.Location = new System.Drawing.Point(192, 136);
			this._cancelButton.Name = "_cancelButton";
			this._cancelButton.TabIndex = 0;
			this._cancelButton.Text = "&Cancel";

			// 
			// _OKButton
			//
			this._OKButton.DialogResult = DialogResult.OK;
			this._OKButton.Location = new System.Drawing.Point(104, 136);
			this._OKButton.Name = "_OKButton";
			this._OKButton.TabIndex = 1;
			this._OKButton.Text = "&OK";

			//
			//_templatesListBox
			//
			this._templatesListBox.DisplayMember = "TemplateName";
			this._templatesListBox.Location = new System.Drawing.Point(8, 32);
			this._templatesListBox.Name = "_templatesListBox";
			this._templatesListBox.Size = new System.Drawing.Size(264, 95);
			this._templatesListBox.TabIndex = 2;

			//
			//_templatesLabel
			//
			this._templatesLabel.AutoSize = true;
			this._templatesLabel.Location = new System.Drawing.Point(8, 8);
			this._templatesLabel.Name = "_templatesLabel";
			this._templatesLabel.Size = new System.Drawing.Size(60, 16);
			this._templatesLabel.TabIndex = 3;
			this._templatesLabel.Text = "&Templates:";

			//
			//ApplyTemplateDialog
			//
			this.AcceptButton = this._OKButton;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this._cancelButton;
			this.ClientSize = new System.Drawing.Size(282, 176);
			this.Controls.Add(this._templatesLabel);
			this.Controls.Add(this._templatesListBox);
			this.Controls.Add(this._OKButton);
			this.Controls.Add(this._cancelButton);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.HelpButton = true;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ApplyTemplateDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Apply Template";
			this.Load += new System.EventHandler(this.ApplyTemplateDialog_Load);

			this.ResumeLayout(false);
		}
		#endregion


		/// <summary>
		/// The list is bound on Load rather than in the constructor, so it is fetched each time the
		/// dialog is loaded. DisplayMember "TemplateName" must name a property of those items.
		/// </summary>
		private void ApplyTemplateDialog_Load(object sender, System.EventArgs e)
		{
			_templatesListBox.DataSource = Template.List();
		}
	}
}
