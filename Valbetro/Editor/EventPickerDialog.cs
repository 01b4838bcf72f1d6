/*
 * Lets the user choose a command from the active presentation's stored command templates and edit
 * its code text. Choosing an entry in the list fills the description, syntax and code fields
 * through CommandTemplateSelected. For GoToPage commands and commands with an ActorName parameter,
 * choosing also enables the Advanced button. That button opens a parameters wizard seeded with the
 * template and the current code. SelectedEvent is how a caller passes a command text in and reads
 * the edited text back out.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Valbetro.Model;
using Crownwood.Magic.Docking;
using System.Globalization;

namespace Valbetro.Editor
{
	/// <summary>
	/// Summary description for EventPickerDialog.
	/// </summary>
	public class EventPickerDialog : System.Windows.Forms.Form
	{
        /// <summary>
        /// Classifies the selected template. Any value other than Other enables the Advanced
        /// parameters wizard.
        /// </summary>
        protected enum PresentationCommandType
        {
            Other,
            GoToPage,
            WithActorParameter,
        }

		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.RichTextBox commandDescription;
		private System.Windows.Forms.GroupBox eventDescriptionGroupBox;
		private System.Windows.Forms.Label commandCodeLabel;
		private System.Windows.Forms.Label CommandSyntaxLabel;
        private System.Windows.Forms.Button btnAdvanced;
        private Hashtable paramLookupControls = new Hashtable();
		/// <summary>
		/// Remembered so btnAdvanced_Click can hand the wizard the template behind the current
		/// code.
		/// </summary>
		private PresentationCommand currentCommandTemplate = null;
		private PresentationCommandType currentCommandType = PresentationCommandType.Other;
        private System.Windows.Forms.RichTextBox commandCode;
        private System.Windows.Forms.Label commandSyntax;
        private ListBox commandsListBox;

		private void CommandTemplateSelected(PresentationCommand cmd, PresentationCommandType ct)
		{
			this.currentCommandTemplate = cmd;
			this.currentCommandType = ct;
			// A null template, such as when nothing is selected, clears all three text fields and
			// disables Advanced.
			if (cmd == null)
			{
				this.commandDescription.Text = string.Empty;
				this.commandSyntax.Text = string.Empty;
				this.commandCode.Text = string.Empty;
				this.btnAdvanced.Enabled = false;
			}
			else
			{
				// Both branches fill the same fields from the template. They differ only in
				// whether Advanced is enabled.
				if (ct == PresentationCommandType.Other)
				{
					this.commandDescription.Text = cmd.Description;
					this.commandSyntax.Text = cmd.Command;
					this.commandCode.Text = cmd.Command;
					this.btnAdvanced.Enabled = false;
				}
				else
				{
					this.commandDescription.Text = cmd.Description;
					this.commandSyntax.Text = cmd.Command;
					this.commandCode.Text = cmd.Command;
					this.btnAdvanced.Enabled = true;
				}
			}
		}

		public EventPickerDialog()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

            // add stored commands from context to command choice list
			if (ContextHandler.Instance.ActiveContext != null && ContextHandler.Instance.ActiveContext.Presentation != null)
			{
				// When there is no active context or presentation, the list stays empty and
				// nothing can be selected.
				foreach (PresentationCommand cmd in ContextHandler.Instance.ActiveContext.Presentation.PresentationCommands)
				{
					this.commandsListBox.Items.Add(cmd);
				}
			}
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(EventPickerDialog));
            this.eventDescriptionGroupBox = new System.Windows.Forms.GroupBox();
            this.commandDescription = new System.Windows.Forms.RichTextBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.commandsListBox = new System.Windows.Forms.ListBox();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.commandCodeLabel = new System.Windows.Forms.Label();
            this.CommandSyntaxLabel = new System.Windows.Forms.Label();
            this.commandSyntax = new System.Windows.Forms.Label();
            this.commandCode = new System.Windows.Forms.RichTextBox();
            this.btnAdvanced = new System.Windows.Forms.Button();
            this.eventDescriptionGroupBox.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // eventDescriptionGroupBox
            // 
            this.eventDescriptionGroupBox.Controls.Add(this.commandDescription);
            this.eventDescriptionGroupBox.Location = new System.Drawing.Point(208, 8);
            this.eventDescriptionGroupBox.Name = "eventDescriptionGroupBox";
            this.eventDescriptionGroupBox.Size = new System.Drawing.Size(304, 200);
            this.eventDescriptionGroupBox.TabIndex = 1;
            this.eventDescriptionGroupBox.TabStop = false;
            this.eventDescriptionGroupBox.Text = "Command Description";
            // 
            // commandDescription
            // 
            this.commandDescription.BackColor = System.Drawing.SystemColors.Control;
            this.commandDescription.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.commandDescription.Dock = System.Windows.Forms.DockStyle.Fill;
            this.commandDescription.Location = new System.Drawing.Point(3, 16);
            this.commandDescription.Name = "commandDescription";
            this.commandDescription.ReadOnly = true;
            this.commandDescription.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.Vertical;
            this.commandDescription.Size = new System.Drawing.Size(298, 181);
            this.commandDescription.TabIndex = 8;
            this.commandDescription.TabStop = false;
            this.commandDescription.Text = "";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.commandsListBox);
            this.groupBox2.Location = new System.Drawing.Point(8, 8);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(192, 200);
            this.groupBox2.TabIndex = 0;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "&Command Choices";
            // 
            // commandsListBox
            // 
            this.commandsListBox.DisplayMember = "Name";
            this.commandsListBox.Location = new System.Drawing.Point(12, 24);
            this.commandsListBox.Name = "commandsListBox";
            this.commandsListBox.Size = new System.Drawing.Size(168, 160);
            this.commandsListBox.TabIndex = 0;
            this.commandsListBox.SelectedIndexChanged += new System.EventHandler(this.commandListBox_SelectedIndexChanged);
            // 
            // okButton
            // 
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Location = new System.Drawing.Point(344, 360);
            this.okButton.Name = "okButton";
            this.okButton.TabIndex = 8;
            this.okButton.Text = "&OK";
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(432, 360);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.TabIndex = 7;
            this.cancelButton.Text = "Ca&ncel";
            // 
            // commandCodeLabel
            // 
            this.commandCodeLabel.AutoSize = true;
            this.commandCodeLabel.Location = new System.Drawing.Point(8, 272);
            this.commandCodeLabel.Name = "commandCodeLabel";
            this.commandCodeLabel.Size = new System.Drawing.Size(90, 16);
            this.commandCodeLabel.TabIndex = 4;
            this.commandCodeLabel.Text = "Command &Code:";
            // 
            // CommandSyntaxLabel
            // 
            this.CommandSyntaxLabel.AutoSize = true;
            this.CommandSyntaxLabel.Location = new System.Drawing.Point(8, 224);
            this.CommandSyntaxLabel.Name = "CommandSyntaxLabel";
            this.CommandSyntaxLabel.Size = new System.Drawing.Size(97, 16);
            this.CommandSyntaxLabel.TabIndex = 2;
            this.CommandSyntaxLabel.Text = "Command Syntax:";
            // 
            // commandSyntax
            // 
            this.commandSyntax.Location = new System.Drawing.Point(120, 224);
            this.commandSyntax.Name = "commandSyntax";
            this.commandSyntax.Size = new System.Drawing.Size(392, 24);
            this.commandSyntax.TabIndex = 3;
            // 
            // commandCode
            // 
            this.commandCode.Location = new System.Drawing.Point(8, 296);
            this.commandCode.Name = "commandCode";
            this.commandCode.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.Vertical;
            this.commandCode.Size = new System.Drawing.Size(408, 48);
            this.commandCode.TabIndex = 5;
            this.commandCode.Text = "";
            // 
            // btnAdvanced
            // 
            this.btnAdvanced.Enabled = false;
            this.btnAdvanced.Location = new System.Drawing.Point(432, 309);
            this.btnAdvanced.Name = "btnAdvanced";
            this.btnAdvanced.TabIndex = 6;
            this.btnAdvanced.Text = "&Advanced...";
            this.btnAdvanced.Click += new System.EventHandler(this.btnAdvanced_Click);
            // 
            // EventPickerDialog
            // 
            this.AcceptButton = this.okButton;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(522, 392);
            this.Controls.Add(this.btnAdvanced);
            this.Controls.Add(this.commandCode);
            this.Controls.Add(this.commandSyntax);
            this.Controls.Add(this.CommandSyntaxLabel);
            this.Controls.Add(this.commandCodeLabel);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.eventDescriptionGroupBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "EventPickerDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Events";
            this.eventDescriptionGroupBox.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.ResumeLayout(false);

		}


		#endregion

		#region Accessing Properties

		public string SelectedEvent
		{
			// Returns the code box text, including any manual edits or wizard output.
			get { return this.commandCode.Text; }
			set
			{
				// An empty string only clears the code box and leaves the list selection
				// unchanged.
				if (value.Length > 0)
				{
					// parse empty command template from string to determine command name
					PresentationCommand cmd = new PresentationCommand(value);

					// find the correspondent command template in the list
					foreach (PresentationCommand entry in commandsListBox.Items)
					{
						// Names are compared case-insensitively under en-US rules, so "gotopage"
						// matches "GoToPage".
						if (string.Compare(entry.Name, cmd.Name, true, new System.Globalization.CultureInfo("en-US", false)) == 0)
						{
							// select it
							this.commandsListBox.SelectedIndex = this.commandsListBox.Items.IndexOf(entry);
							break;
						}
					}

					// set the command instance
					this.commandCode.Text = cmd.Command;
				}
				else
				{
					this.commandCode.Text = value;
				}
			}
		}

		#endregion

		#region Events

		private void commandListBox_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			PresentationCommand cmd = this.commandsListBox.SelectedItem as PresentationCommand;
			PresentationCommandType ct = PresentationCommandType.Other;
			if (cmd != null)
			{
				// deal with special command presets
				if (String.Compare(cmd.Name, "GoToPage", true, new System.Globalization.CultureInfo("en-US", false)) == 0)
				{
					// The template is cloned before trimming so the stored presentation command
					// keeps all its parameters. With 6 params, the loop removes index 5, then 4,
					// leaving 0 to 3. Removing from the end keeps the remaining indices valid.
					ct = PresentationCommandType.GoToPage;
					// clone the command template
					cmd = new PresentationCommand(cmd);
					// truncate params beyond the first four
					if (cmd.Params.Count > 4)
						for (int i = cmd.Params.Count - 1; i >= 4; i--)
							cmd.Params.RemoveAt(i);
				}
				else if (cmd.Params.ContainsParam("ActorName"))
				{
					ct = PresentationCommandType.WithActorParameter;
				}
			}
			this.CommandTemplateSelected(cmd, ct);
		}

		private void btnAdvanced_Click(object sender, System.EventArgs e)
		{
			try
			{
				// The wizard is disposed on both OK and cancel.
				using (PresentationCommandParametersWizard wizard = new PresentationCommandParametersWizard())
				{
					wizard.CommandTemplate = this.currentCommandTemplate;
					// The wizard starts from the code box text as currently edited, not from the
					// template. Only an OK result writes its output back.
					wizard.CommandInstance = new PresentationCommand(this.commandCode.Text);

					if (wizard.ShowDialog(this) == DialogResult.OK)
					{
						this.commandCode.Text = wizard.CommandInstance.Command;
					}
				}
			}
			catch (Exception ex)
			{
				// Any failure, such as code text that cannot be parsed, is reported in an error
				// dialog titled with this handler's name instead of being propagated.
				Util.Command.DefaultCatch error = new Util.Command.DefaultCatch();
				error.ErrorMsg = ex.Message;
				error.StackTraceMsg = ex.StackTrace;
				error.Title = "btnAdvanced_Click";
				error.ShowDialog();
				error.Dispose();
			}
		}

		#endregion
	}
}
