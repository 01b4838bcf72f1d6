/*
 * A modal dialog for editing the parameters of a presentation command. Setting CommandTemplate
 * rebuilds the parameter editors in the panel and then fills them. Setting CommandInstance only
 * refills the editors that already exist. The _editors list is kept in the same order as the
 * template's Params, and filling, retrieval and validation all rely on index i meaning the same
 * parameter in both. Closing with OK validates the edited command against the active context and,
 * unless the user backs out, stores it as CommandInstance.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Globalization;
using Valbetro.Model;

namespace Valbetro.Editor
{
	public sealed class PresentationCommandParametersWizard : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button cancelButton;
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.StatusBar statusBar;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label commandSyntax;
		private System.Windows.Forms.Label CommandSyntaxLabel;
		private System.Windows.Forms.Label lblDescription;
		private System.Windows.Forms.RichTextBox commandDescription;
		private System.Windows.Forms.Button btnValidate;
		private System.Windows.Forms.Panel pnlParams;
		private Syncfusion.Windows.Forms.Tools.FlowLayout flowLayout1;

		private PresentationCommand     _commandTemplate;
		private PresentationCommand     _commandInstance;
		/// <summary>
		/// Holds IPCParameterEditorBase editors, one per template parameter, in template order.
		/// </summary>
		private ArrayList               _editors = new ArrayList();

		public PresentationCommandParametersWizard()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		public PresentationCommand CommandTemplate
		{
			get {return _commandTemplate;}
			// Rebuilds the editors and then refills them, so an instance set earlier is shown
			// against the new template.
			set {_commandTemplate = value; buildParameterGrid(); populateParameterGrid();}
		}

		public PresentationCommand CommandInstance
		{
			get {return _commandInstance;}
			set {_commandInstance = value; populateParameterGrid();}
		}

		private void buildParameterGrid()
		{
			statusBar.Text = string.Empty;
			pnlParams.Controls.Clear();
			_editors.Clear();
			if (_commandTemplate == null)
			{
				commandSyntax.Text = string.Empty;
				commandDescription.Text = string.Empty;
				return;
			}
			else
			{
				commandSyntax.Text = _commandTemplate.Command;
				commandDescription.Text = _commandTemplate.Description;
			}

			// The match ignores case, so "gotopage" also gets the linked slide and layer editors
			// instead of the generic ones.
			if (string.Compare(_commandTemplate.Name, "GoToPage", true, new CultureInfo("en-US", false)) == 0)
			{
				CreateGoToPageEditors();
			}
			else
			{
				CreateParameterEditors();
			}
		}

		private void CreateParameterEditors()
		{
			for(int i = 0; i < _commandTemplate.Params.Count; ++i)
			{
				string parameter = _commandTemplate.Params[i];

                IPCParameterEditorBase parameterEditor;
                // A parameter named ActorName, in any case, gets the actor editor; every other
                // name gets a plain text editor.
                if (String.Compare(parameter,"ActorName",true,new CultureInfo("en-US", false))==0)
                {
                    parameterEditor = new PCActorParameterEditor();
                }
                else
                {
                    parameterEditor= new PCTextParameterEditor();
                }
				
				parameterEditor.ParameterName = parameter;
                _editors.Add(parameterEditor);
				pnlParams.Controls.Add(parameterEditor.Control);
			}
		}

		/// <summary>
		/// Expects at least four template parameters: a slide and a layer for the target, then a
		/// slide and a layer for the link.
		/// </summary>
		private void CreateGoToPageEditors()
		{
			PCLayerParameterEditor target, link;

			PCSlideParameterEditor sleTarget = new PCSlideParameterEditor();
			sleTarget.ParameterName = _commandTemplate.Params[0];

			target = new PCLayerParameterEditor();
			target.ParameterName = _commandTemplate.Params[1];

			// A change of the target slide is passed to the target layer editor's SlideChanged.
			sleTarget.ParameterValueChanged += new ParameterValueChangedHandler(target.SlideChanged);
                        

			PCSlideParameterEditor sleLink = new PCSlideParameterEditor();
			sleLink.ParameterName = _commandTemplate.Params[2];

			link = new PCLayerParameterEditor();
			link.ParameterName = _commandTemplate.Params[3];

			sleLink.ParameterValueChanged += new ParameterValueChangedHandler(link.SlideChanged);
			
			_editors.Add(sleTarget);
			_editors.Add(target);
			_editors.Add(sleLink);
			_editors.Add(link);

			pnlParams.Controls.Add(sleTarget.Control);
			pnlParams.Controls.Add(target.Control);
			pnlParams.Controls.Add(sleLink.Control);
			pnlParams.Controls.Add(link.Control);
		}

		private void populateParameterGrid()
		{
			statusBar.Text = string.Empty;
			for(int i = 0; i < _editors.Count; ++i)
			{
				IPCParameterEditorBase parameterEditor = _editors[i] as IPCParameterEditorBase;
				// Editors with no matching instance parameter, or all editors when there is no
				// instance, are blanked.
				if (_commandInstance != null && i < _commandInstance.Params.Count)
				{
					// An instance value equal to the template's placeholder counts as unfilled:
					// template "ActorName" with instance "ActorName" shows an empty editor.
					if (_commandInstance.Params[i].CompareTo(_commandTemplate.Params[i]) == 0)
					{
						parameterEditor.ParameterValue = string.Empty;
					}
					else
					{
						parameterEditor.ParameterValue = _commandInstance.Params[i];
					}
				}
				else
				{
					parameterEditor.ParameterValue = string.Empty;
				}
			}
		}

		private PresentationCommand retrieveFromParameterGrid()
		{
			// Starts from a command built from the template, then overwrites its Params with the
			// editor values.
			PresentationCommand command = new PresentationCommand(_commandTemplate);

			// strip empty param values
			int nListLen = command.Params.Count;
			// Trailing empty editors are dropped, so the command ends at its last filled
			// parameter. Values "A", "", "B", "" give three params, and the middle one stays
			// empty.
			while (nListLen > 0 && (_editors[nListLen - 1] as IPCParameterEditorBase).ParameterValue.Length == 0)
			{
				command.Params.RemoveAt(--nListLen);
			}

			for(int i = 0; i < command.Params.Count; ++i)
			{
				IPCParameterEditorBase parameterEditor = _editors[i] as IPCParameterEditorBase;
				command.Params[i] = parameterEditor.ParameterValue;
			}			

			return command;
		}

		/// <summary>
		/// Returns true only when the validator leaves Error empty; otherwise the error text goes
		/// to the status bar.
		/// </summary>
		private bool ValidateParameters()
		{
			PresentationCommand command = retrieveFromParameterGrid();

			using (CommandLinksValidator validator = new CommandLinksValidator())
			{
				CommandLinksValidator.ValidationContext context = new CommandLinksValidator.ValidationContext();
				context.Presentation = ContextHandler.Instance.ActiveContext.Presentation;
				context.Slide = ContextHandler.Instance.ActiveContext.Selection.Slide;
				// Asset is set only when something is selected, and then it is the first selected
				// asset.
				if (ContextHandler.Instance.ActiveContext.Selection.Assets.Count > 0)
				{
					context.Asset = ContextHandler.Instance.ActiveContext.Selection.Assets[0];
				}
				context.Command = command;
				validator.ValidatePresentationCommand(context);

				if (context.Error.Length.Equals(0))
				{
					statusBar.Text = "Event command is OK.";
					return true;
				}
				else
				{
					statusBar.Text = context.Error;
				}
				if (context.ErrorParam >= 0 && context.ErrorParam < _editors.Count)
				{
					Control ctrl = _editors[context.ErrorParam] as Control;
					ctrl.Focus();
				}
			}

			return false;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if (disposing)
			{
				_editors.Clear();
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
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(PresentationCommandParametersWizard));
            this.cancelButton = new System.Windows.Forms.Button();
            this.okButton = new System.Windows.Forms.Button();
            this.statusBar = new System.Windows.Forms.StatusBar();
            this.btnValidate = new System.Windows.Forms.Button();
            this.commandSyntax = new System.Windows.Forms.Label();
            this.CommandSyntaxLabel = new System.Windows.Forms.Label();
            this.lblDescription = new System.Windows.Forms.Label();
            this.commandDescription = new System.Windows.Forms.RichTextBox();
            this.pnlParams = new System.Windows.Forms.Panel();
            this.flowLayout1 = new Syncfusion.Windows.Forms.Tools.FlowLayout(this.components);
            this.SuspendLayout();
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(368, 392);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.TabIndex = 5;
            this.cancelButton.Text = "Ca&ncel";
            // 
            // okButton
            // 
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Location = new System.Drawing.Point(280, 392);
            this.okButton.Name = "okButton";
            this.okButton.TabIndex = 6;
            this.okButton.Text = "&OK";
            // 
            // statusBar
            // 
            this.statusBar.Location = new System.Drawing.Point(0, 432);
            this.statusBar.Name = "statusBar";
            this.statusBar.Size = new System.Drawing.Size(450, 24);
            this.statusBar.TabIndex = 7;
            // 
            // btnValidate
            // 
            this.btnValidate.Location = new System.Drawing.Point(192, 392);
            this.btnValidate.Name = "btnValidate";
            this.btnValidate.TabIndex = 4;
            this.btnValidate.Text = "&Validate";
            this.btnValidate.Click += new System.EventHandler(this.btnValidate_Click);
            // 
            // commandSyntax
            // 
            this.commandSyntax.Location = new System.Drawing.Point(16, 40);
            this.commandSyntax.Name = "commandSyntax";
            this.commandSyntax.Size = new System.Drawing.Size(424, 24);
            this.commandSyntax.TabIndex = 1;
            // 
            // CommandSyntaxLabel
            // 
            this.CommandSyntaxLabel.AutoSize = true;
            this.CommandSyntaxLabel.Location = new System.Drawing.Point(8, 16);
            this.CommandSyntaxLabel.Name = "CommandSyntaxLabel";
            this.CommandSyntaxLabel.Size = new System.Drawing.Size(97, 16);
            this.CommandSyntaxLabel.TabIndex = 0;
            this.CommandSyntaxLabel.Text = "Command Syntax:";
            // 
            // lblDescription
            // 
            this.lblDescription.AutoSize = true;
            this.lblDescription.Location = new System.Drawing.Point(8, 80);
            this.lblDescription.Name = "lblDescription";
            this.lblDescription.Size = new System.Drawing.Size(119, 16);
            this.lblDescription.TabIndex = 2;
            this.lblDescription.Text = "Command Description:";
            // 
            // commandDescription
            // 
            this.commandDescription.BackColor = System.Drawing.SystemColors.Control;
            this.commandDescription.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.commandDescription.Location = new System.Drawing.Point(16, 104);
            this.commandDescription.Name = "commandDescription";
            this.commandDescription.ReadOnly = true;
            this.commandDescription.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.Vertical;
            this.commandDescription.Size = new System.Drawing.Size(424, 104);
            this.commandDescription.TabIndex = 3;
            this.commandDescription.TabStop = false;
            this.commandDescription.Text = "";
            // 
            // pnlParams
            // 
            this.pnlParams.Location = new System.Drawing.Point(8, 208);
            this.pnlParams.Name = "pnlParams";
            this.pnlParams.Size = new System.Drawing.Size(432, 176);
            this.pnlParams.TabIndex = 8;
            // 
            // flowLayout1
            // 
            this.flowLayout1.AutoLayout = false;
            this.flowLayout1.ContainerControl = this.pnlParams;
            // 
            // PresentationCommandParametersWizard
            // 
            this.AcceptButton = this.okButton;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(450, 456);
            this.Controls.Add(this.pnlParams);
            this.Controls.Add(this.commandDescription);
            this.Controls.Add(this.lblDescription);
            this.Controls.Add(this.CommandSyntaxLabel);
            this.Controls.Add(this.commandSyntax);
            this.Controls.Add(this.btnValidate);
            this.Controls.Add(this.statusBar);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PresentationCommandParametersWizard";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Command Parameters Wizard";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.PresentationCommandParamsWizard_Closing);
            this.ResumeLayout(false);

        }
		#endregion

		/// <summary>
		/// Only reports the result in the status bar and changes no state.
		/// </summary>
		private void btnValidate_Click(object sender, System.EventArgs e)
		{
			ValidateParameters();
		}

		private void PresentationCommandParamsWizard_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Only an OK close validates; Cancel closes without touching CommandInstance.
			if (DialogResult == DialogResult.OK)
			{
				if (!ValidateParameters())
				{
					// Answering No cancels the close and keeps the dialog open for correction.
					if (MessageBox.Show("Command parameters have error(s). Do you want to proceed anyway?", this.Text, MessageBoxButtons.YesNo) == DialogResult.No)
					{
						e.Cancel = true;
					}
				}

				// The edited command is stored both when validation passed and when the user chose
				// to proceed despite errors.
				if (!e.Cancel)
				{
					_commandInstance = retrieveFromParameterGrid();
				}
			}
		}
	}
}
