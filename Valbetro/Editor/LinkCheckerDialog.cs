/*
 * Steps through the invalid command links found by CommandLinksValidator, one per Next click. The
 * first click runs _init, which validates either the current slide or the whole presentation,
 * depending on the radio buttons, and keeps the resulting list. Each later click shows the next
 * entry and selects its slide and asset in the active context. After the last entry, the state
 * resets so the next click validates again. Clicking the command text opens EventPickerDialog so
 * the user can replace the broken command.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Valbetro.Model;

namespace Valbetro.Editor
{
	public sealed class LinkCheckerDialog : System.Windows.Forms.Form
	{
		private System.Windows.Forms.GroupBox mFindInGroup;
		private System.Windows.Forms.RadioButton mCurrentPresRadio;
		private System.Windows.Forms.RadioButton mCurrentSlideRadio;
		private System.Windows.Forms.Button mProceedButton;
		/// <summary>
		/// Index of the entry the next click will show; it is reset to 0 after the end is reached.
		/// </summary>
		private int mCurrentErrorIndex;
		private System.Windows.Forms.Label mWarningLabel;
		private IList mInvalidCommands;
		private System.Windows.Forms.LinkLabel mErrorTextLabel;
		private CommandLinksValidator.ValidationContext mCurrentError;
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// While false, the next Next click re-runs validation, which is the only time the radio
		/// choice is read.
		/// </summary>
		private bool mInitialized = false;

		public LinkCheckerDialog()
		{
			InitializeComponent();
			this.mCurrentErrorIndex = 0;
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(LinkCheckerDialog));
			this.mFindInGroup = new System.Windows.Forms.GroupBox();
			this.mCurrentPresRadio = new System.Windows.Forms.RadioButton();
			this.mCurrentSlideRadio = new System.Windows.Forms.RadioButton();
			this.mProceedButton = new System.Windows.Forms.Button();
			this.mWarningLabel = new System.Windows.Forms.Label();
			this.mErrorTextLabel = new System.Windows.Forms.LinkLabel();
			this.mFindInGroup.SuspendLayout();
			this.SuspendLayout();
			// 
			// mFindInGroup
			// 
			this.mFindInGroup.Controls.Add(this.mCurrentPresRadio);
			this.mFindInGroup.Controls.Add(this.mCurrentSlideRadio);
			this.mFindInGroup.Location = new System.Drawing.Point(16, 8);
			this.mFindInGroup.Name = "mFindInGroup";
			this.mFindInGroup.Size = new System.Drawing.Size(288, 76);
			this.mFindInGroup.TabIndex = 5;
			this.mFindInGroup.TabStop = false;
			this.mFindInGroup.Text = "Find In:";
			// 
			// mCurrentPresRadio
			// 
			this.mCurrentPresRadio.Location = new System.Drawing.Point(12, 44);
			this.mCurrentPresRadio.Name = "mCurrentPresRadio";
			this.mCurrentPresRadio.Size = new System.Drawing.Size(128, 20);
			this.mCurrentPresRadio.TabIndex = 2;
			this.mCurrentPresRadio.Text = "Current Presentation";
			// 
			// mCurrentSlideRadio
			// 
			this.mCurrentSlideRadio.Checked = true;
			this.mCurrentSlideRadio.Location = new System.Drawing.Point(12, 20);
			this.mCurrentSlideRadio.Name = "mCurrentSlideRadio";
			this.mCurrentSlideRadio.Size = new System.Drawing.Size(128, 20);
			this.mCurrentSlideRadio.TabIndex = 1;
			this.mCurrentSlideRadio.TabStop = true;
			this.mCurrentSlideRadio.Text = "Current Slide";
			// 
			// mProceedButton
			// 
			this.mProceedButton.Location = new System.Drawing.Point(228, 204);
			this.mProceedButton.Name = "mProceedButton";
			this.mProceedButton.TabIndex = 9;
			this.mProceedButton.Text = "&Next";
			this.mProceedButton.Click += new System.EventHandler(this._proceedButton_Click);
			// 
			// mWarningLabel
			// 
			this.mWarningLabel.ForeColor = System.Drawing.SystemColors.ControlText;
			this.mWarningLabel.Location = new System.Drawing.Point(16, 88);
			this.mWarningLabel.Name = "mWarningLabel";
			this.mWarningLabel.Size = new System.Drawing.Size(288, 52);
			this.mWarningLabel.TabIndex = 11;
			// 
			// mErrorTextLabel
			// 
			this.mErrorTextLabel.AutoSize = true;
			this.mErrorTextLabel.LinkColor = System.Drawing.Color.Blue;
			this.mErrorTextLabel.Location = new System.Drawing.Point(16, 148);
			this.mErrorTextLabel.Name = "mErrorTextLabel";
			this.mErrorTextLabel.Size = new System.Drawing.Size(0, 16);
			this.mErrorTextLabel.TabIndex = 13;
			this.mErrorTextLabel.VisitedLinkColor = System.Drawing.Color.Red;
			this.mErrorTextLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this._errorTextLabel_LinkClicked);
			// 
			// LinkCheckerDialog
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(310, 236);
			this.Controls.Add(this.mErrorTextLabel);
			this.Controls.Add(this.mWarningLabel);
			this.Controls.Add(this.mProceedButton);
			this.Controls.Add(this.mFindInGroup);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "LinkCheckerDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Link Checker";
			this.mFindInGroup.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void _proceedButton_Click(object sender, System.EventArgs e)
		{
			if (!this.mInitialized)
				this._init();

			// With nothing found, validation reruns on the next click, so fixes made elsewhere are
			// picked up.
			if (this.mInvalidCommands.Count == 0)
			{
				MessageBox.Show("No Invalid Links Found.");
				mInitialized = false;
				return;
			}

			CommandLinksValidator.ValidationContext c;
			
			if (this.mCurrentErrorIndex < this.mInvalidCommands.Count)
			{
				c = this.mInvalidCommands[this.mCurrentErrorIndex] as CommandLinksValidator.ValidationContext;
				this.mWarningLabel.Text = "Invalid Link found: " + c.Error;
				this.mWarningLabel.Text += "\r\nSlide: " + c.Slide.Name;
				this.mWarningLabel.Text += "\r\nAset: " + c.Asset.Name;
				this.mErrorTextLabel.Text = c.Command.Command;

				ContextHandler.Instance.ActiveContext.Selection.Select(sender, c.Slide);
				ContextHandler.Instance.ActiveContext.Selection.Select(sender, c.Asset);

				this.mErrorTextLabel.Enabled = true;
				this.mCurrentError = c;
				// For example, with 2 errors the clicks show index 0, then 1, and the third click
				// takes the else branch.
				this.mCurrentErrorIndex++;
			}
			else
			{
				// Resetting both fields makes the next click start over with fresh validation.
				mCurrentErrorIndex = 0;
				mInitialized = false;
				this.mWarningLabel.Text = string.Empty;
				this.mErrorTextLabel.Text = string.Empty;
				string msg = "End of ";

				if (this.mCurrentPresRadio.Checked)
					msg += "Presentation";
				else
					msg += "Slide";

				msg += " reached.";
				MessageBox.Show(msg);
				this.mCurrentError = null;
				// mCurrentError is now null, so the link is disabled because its click handler
				// dereferences that field.
				this.mErrorTextLabel.Enabled = false;
			}
		}

		private void _init()
		{
			this.mInvalidCommands = null;

			// Only the returned list is kept; the validator is disposed when the block ends.
			using (CommandLinksValidator v = new CommandLinksValidator())
			{
				if (this.mCurrentPresRadio.Checked)
				{
					Presentation p = ContextHandler.Instance.ActiveContext.Presentation;
					mInvalidCommands = v.ValidatePresentation(p);
				}
				else
				{
					Slide s = ContextHandler.Instance.ActiveContext.Selection.Slide;
					mInvalidCommands = v.ValidateSlide(s);
				}
			}

			this.mInitialized = true;
		}

		private void _errorTextLabel_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			EventPickerDialog d = new EventPickerDialog();
			// Preselects the current command so the picker opens on it.
			d.SelectedEvent = mCurrentError.Command.Command;
			d.ShowDialog(this);

			if (d.DialogResult == DialogResult.OK)
			{
				// Writes the chosen event into the current context, then refreshes the shown text.
				mCurrentError.Command = new PresentationCommand(d.SelectedEvent, "");
				mCurrentError.UpdateAssetEvent();
				this.mErrorTextLabel.Text = mCurrentError.Command.Command;
			}
			
			// Forms shown with ShowDialog are not disposed on close, so this is done here.
			d.Dispose();
		}
	}
}
