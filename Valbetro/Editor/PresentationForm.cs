/*
 * A Windows Forms MDI child window that shows one presentation in a slide view control. The
 * constructor titles the window by the file's read-only attribute, pairs the presentation with
 * this form in a context, and sizes the view to the presentation's screen dimensions. On load it
 * hooks the view to the parent editor and registers the context. On close it offers to save
 * changes, then unregisters the context.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;

namespace Valbetro.Editor
{
	public sealed class PresentationForm : Form
	{
		Widget.SlideViewWidget mSlideViewWidget;
		Valbetro.Model.Context mContext;
		private System.ComponentModel.Container components = null;

		public PresentationForm(Model.Presentation presentation)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// The file must already exist, because GetAttributes throws when it does not.
			System.IO.FileAttributes fa = System.IO.File.GetAttributes( presentation.Filename );

			// Masking isolates the ReadOnly flag, so other attribute bits such as Archive do not
			// change the title.
			if ( ( fa & System.IO.FileAttributes.ReadOnly ) == System.IO.FileAttributes.ReadOnly )
			{
				Text = String.Format( "{0} : Read Only", presentation.Filename );
			}
			else
			{
				Text = presentation.Filename;
			}

			mContext = new Model.Context( presentation, this );

			mSlideViewWidget = new Widget.SlideViewWidget( mContext );

			mSlideViewWidget.Location = new Point(0, 0);
			// The view takes the presentation's screen size rather than the form's, and AutoScroll
			// lets a larger slide scroll.
			mSlideViewWidget.Size = new Size(mContext.Presentation.ScreenWidth, mContext.Presentation.ScreenHeight);
			mSlideViewWidget.Name = "SlideViewWidget";

			Controls.Add( mSlideViewWidget );
		}

		private void PresentationForm_Load(object sender, System.EventArgs e)
		{
			// Hooking waits for Load because MdiParent is only set after construction, and the
			// cast requires that parent to be a TabbedEditor.
			mSlideViewWidget.HookEvents((TabbedEditor)MdiParent);
			Model.ContextHandler.Instance.Add( this, mContext, true );
		}

		#region Accessor Methods

		public Model.Context Context
		{
			get { return mContext; }
		}

		public Valbetro.Editor.Widget.SlideViewWidget SlideViewWidget
		{
			get { return mSlideViewWidget; }
		}

		#endregion

		#region Clean Up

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
			base.Dispose(disposing);
		}

		#endregion
			
		#region Designer code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(PresentationForm));
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(752, 427);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "PresentationForm";
			this.Text = "PresentationForm";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.PresentationForm_Closing);
			this.Load += new System.EventHandler(this.PresentationForm_Load);
			this.Closed += new System.EventHandler(this.PresentationForm_Closed);

		}
		#endregion 

		private void PresentationForm_Closing(object sender, CancelEventArgs e)
		{
			if ( mContext.Presentation.ShouldSave )
			{
				DialogResult result = MessageBox.Show( this, "Do you want to save the changes to " + mContext.Presentation.Filename + "?",
														"Valbetro Editor", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1 );

				// Yes saves and closes, No closes without saving, and Cancel or any other result
				// keeps the window open.
				switch ( result )
				{
					case DialogResult.No:
						break;
					case DialogResult.Yes:
						mContext.Presentation.Save( );
						return;
					default:
						e.Cancel = true;
						break;
				}
			}
		}

		/// <summary>
		/// Closed fires only if Closing was not cancelled, so the context is removed only when the
		/// window really goes away.
		/// </summary>
		private void PresentationForm_Closed(object sender, System.EventArgs e)
		{
			Model.ContextHandler.Instance.Remove( this, mContext );
		}
	}
}
