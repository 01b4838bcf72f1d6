/*
 * A parameter editor for choosing a slide target from a combo box beside a label showing the
 * parameter name. With an active presentation, the list holds the four words up, down, left and
 * right, followed by every slide that is not marked removed; otherwise the list stays empty. The
 * value is the combo box text, and ParameterValueChanged reports it when the selection changes.
 */
using System;
using System.Runtime.CompilerServices;

namespace Valbetro.Editor
{
	public sealed class PCSlideParameterEditor : System.Windows.Forms.UserControl, IPCParameterEditorBase
	{
        private System.Windows.Forms.ComboBox cbSlide;
        private System.Windows.Forms.Label lblName;
        private string _paramName;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public PCSlideParameterEditor()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

            if (Valbetro.Model.ContextHandler.Instance.ActiveContext != null
                && Valbetro.Model.ContextHandler.Instance.ActiveContext.Presentation != null)
            {
                // The direction words come first, before any slide.
                cbSlide.Items.Add("up");
                cbSlide.Items.Add("down");
                cbSlide.Items.Add("left");
                cbSlide.Items.Add("right");

                Valbetro.Model.Slide theSlide;
                Valbetro.Model.SlideSolution.SlideEnumerator ite = Valbetro.Model.ContextHandler.Instance.ActiveContext.Presentation.Slides.GetEnumerator();
                while (ite.MoveNext())
                {
                    theSlide = ite.Current;

                    if (!theSlide.IsRemoved)
                        cbSlide.Items.Add(theSlide);
                }
            }
        }

        #region IPCParameterEditorBase Members

        public System.Windows.Forms.Control Control
        {
            get 
            {
                return this;
            }
        }

        public string ParameterValue
        {
            get
            {
                return this.cbSlide.Text;
            }
            set
            {
                // The value is plain text, so it need not match a listed item.
                this.cbSlide.Text = value;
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
                // The label shows the name plus a colon; for example, "Target" becomes "Target:".
                this.lblName.Text = _paramName + ":";
            }
        }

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
            this.cbSlide = new System.Windows.Forms.ComboBox();
            this.lblName = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // cbSlide
            // 
            this.cbSlide.Location = new System.Drawing.Point(192, 10);
            this.cbSlide.Name = "cbSlide";
            this.cbSlide.Size = new System.Drawing.Size(200, 21);
            this.cbSlide.TabIndex = 1;
            this.cbSlide.SelectedIndexChanged += new System.EventHandler(this.cbSlide_SelectedIndexChanged);
            // 
            // lblName
            // 
            this.lblName.Location = new System.Drawing.Point(8, 8);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(176, 24);
            this.lblName.TabIndex = 2;
            this.lblName.Text = "label1";
            this.lblName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // PCSlideParameterEditor
            // 
            this.Controls.Add(this.lblName);
            this.Controls.Add(this.cbSlide);
            this.Name = "PCSlideParameterEditor";
            this.Size = new System.Drawing.Size(400, 40);
            this.ResumeLayout(false);
		}
		#endregion
        public event ParameterValueChangedHandler ParameterValueChanged { [MethodImpl(MethodImplOptions.Synchronized)] add { OnParameterValueChanged += value; } [MethodImpl(MethodImplOptions.Synchronized)] remove { OnParameterValueChanged -= value; } }
        
        private ParameterValueChangedHandler OnParameterValueChanged;
        private void cbSlide_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Fires only when the list selection changes; text typed into the box raises nothing.
            if (OnParameterValueChanged != null)
                this.OnParameterValueChanged(this.ParameterValue);
        }
	}
}
