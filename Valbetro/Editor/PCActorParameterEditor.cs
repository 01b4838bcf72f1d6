/*
 * A parameter editor that lets the user pick an actor name from a combo box beside a label showing
 * the parameter name. The list starts with "Me" and, when a presentation is active, adds the name
 * of each asset on the selected slide. The value read and written is the combo box text.
 * ParameterValueChanged is raised with that text whenever the selected item changes.
 */
using System;
using System.Runtime.CompilerServices;

namespace Valbetro.Editor
{
	public sealed class PCActorParameterEditor : System.Windows.Forms.UserControl, IPCParameterEditorBase
	{
        private System.Windows.Forms.ComboBox cbActorName;
        private System.Windows.Forms.Label lblName;
        private string _paramName;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public PCActorParameterEditor()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

            // "Me" is added before the context check, so it is present even without an active
            // presentation.
            cbActorName.Items.Add("Me");
            if (Valbetro.Model.ContextHandler.Instance.ActiveContext != null && Valbetro.Model.ContextHandler.Instance.ActiveContext.Presentation != null)
            {
                Valbetro.Model.Asset cot;
                Valbetro.Model.AssetCollection.AssetEnumerator p = Valbetro.Model.ContextHandler.Instance.ActiveContext.Selection.Slide.Assets.GetEnumerator();
                while (p.MoveNext())
                {
                    cot = p.Current;

                    cbActorName.Items.Add(cot.Name);
                }
            }
        }

        #region IPCParameterEditorBase Members

        /// <summary>
        /// Returns the editor itself so the host can place it in its layout.
        /// </summary>
        public System.Windows.Forms.Control Control
        {
            get
            {
                return this;
            }
        }

        public string ParameterName
        {
            get
            {
                return _paramName;
            }
            set
            {
                _paramName = value;
                // The label shows the name followed by a colon; for example, "Speed" becomes
                // "Speed:".
                this.lblName.Text = _paramName + ":";
            }
        }

        public string ParameterValue
        {
            get
            {
                // Returns the text rather than the selected item, so a typed name is returned as
                // well.
                return this.cbActorName.Text;
            }
            set
            {
                this.cbActorName.Text = value;
            }
        }

        public event ParameterValueChangedHandler ParameterValueChanged { [MethodImpl(MethodImplOptions.Synchronized)] add { OnParameterValueChanged += value; } [MethodImpl(MethodImplOptions.Synchronized)] remove { OnParameterValueChanged -= value; } }

        private ParameterValueChangedHandler OnParameterValueChanged;

        #endregion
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
            this.cbActorName = new System.Windows.Forms.ComboBox();
            this.lblName = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // cbActorName
            // 
            this.cbActorName.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.cbActorName.Location = new System.Drawing.Point(192, 10);
            this.cbActorName.Name = "cbActorName";
            this.cbActorName.Size = new System.Drawing.Size(200, 21);
            this.cbActorName.TabIndex = 1;
            this.cbActorName.SelectedIndexChanged += new System.EventHandler(this.cbActorName_SelectedIndexChanged);
            // 
            // lblName
            // 
            this.lblName.Location = new System.Drawing.Point(8, 8);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(176, 24);
            this.lblName.TabIndex = 0;
            this.lblName.Text = "label1";
            this.lblName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // PCActorParameterEditor
            // 
            this.Controls.Add(this.lblName);
            this.Controls.Add(this.cbActorName);
            this.Name = "PCActorParameterEditor";
            this.Size = new System.Drawing.Size(400, 40);
            this.ResumeLayout(false);
		}
		#endregion

        private void cbActorName_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Only a change of list selection raises the event; typing into the box does not.
            if (OnParameterValueChanged != null)
                this.OnParameterValueChanged(this.ParameterValue);
        }
	}
}
