namespace Valbetro.Editor.Widget
{
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;
	using Valbetro.Model;
	using System.Runtime;

	/// <summary>
	/// Summary description for BaseWidget.
	/// </summary>
	public class BaseWidget : System.Windows.Forms.UserControl
	{
		#region Private Members

		private Context mActiveContext;
		private static object syncObj = new object();
		private SlideChangedEventHandler mSlideChangedEventHandler;
		private PresentationChangedEventHandler _presentationChangedEventHandler;
		private SelectionChangeEventHandler _selectionChangedEventHandler;
		#endregion

		#region Accessors

		protected Context ActiveContext
		{
			get{ return mActiveContext; }
		}

		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="BaseWidget"/> class.
		/// </summary>
		public BaseWidget()
		{
			InitializeComponent();

			// Event hooks follow the window handle lifetime, so a widget without a handle never
			// holds presentation events.
			this.HandleCreated += new EventHandler(Widget_HandleCreated);
			this.HandleDestroyed += new EventHandler(Widget_HandleDestroyed);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="BaseWidget"/> class.
		/// </summary>
		/// <param name="activeContext">The active context.</param>
		public BaseWidget(Context activeContext) : this()
		{
			mActiveContext = activeContext;
		}

		#endregion

		#region Event Handling

		/// <summary>
		/// Handles the HandleCreated event of the Widget control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="T:System.EventArgs"/> instance containing the event data.</param>
		private void Widget_HandleCreated(object sender, EventArgs e)
		{
			// A widget constructed without a context stays idle until OnActiveContextChanged
			// supplies one.
			if (mActiveContext != null)
			{
				OnContextSelected();
				_hookEvents();
			}
		}

		/// <summary>
		/// Handles the HandleDestroyed event of the Widget control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="T:System.EventArgs"/> instance containing the event data.</param>
		private void Widget_HandleDestroyed(object sender, EventArgs e)
		{
			if (mActiveContext != null)
			{
				OnContextDeselected();
				_unhookEvents();
			}
		}

		#endregion

		#region Component Designer generated code
		private System.ComponentModel.Container components = null;
		#endregion

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			// 
			// Widget
			// 
			this.Name = "Widget";

		}
		#endregion

		#region Virtual Methods

		/*
		 * Methods to be implemented by subclasses of Widget
		 *
		 */

		public virtual void HookEvents(TabbedEditor parent)
		{
		}
		protected virtual void OnContextSelected()
		{
		}

		protected virtual void OnContextDeselected()
		{
		}

		protected virtual void OnSlideAdded(Slide slide, bool onlyFromHierarchy)
		{
		}

		protected virtual void OnSlideRemoved(Slide slide, bool onlyFromHierarchy)
		{
		}

		protected virtual void OnSlideChanged(Slide slide, AssetCollection assets, LayerCollection layers, SlideChangeType type, Rectangle invalidArea)
		{
		}

		protected virtual void OnSelectionChanged(SelectionChangeTypes type)
		{
		}

		#endregion

		#region Private Methods
		/// <summary>
		/// Slides added later are hooked in _OnPresentationChanged; only SlideRoomCreated adds a
		/// hook, masters are not hooked.
		/// </summary>
		private void _hookEvents()
		{
			_selectionChangedEventHandler = new SelectionChangeEventHandler(_OnSelectionChanged);
			mActiveContext.Selection.SelectionChanged += _selectionChangedEventHandler;

			mSlideChangedEventHandler = new SlideChangedEventHandler(_OnSlideChanged);

			foreach(Slide slide in mActiveContext.Presentation.Slides)
			{
				slide.SlideChanged += mSlideChangedEventHandler;
			}

			_presentationChangedEventHandler = new PresentationChangedEventHandler(_OnPresentationChanged);
			mActiveContext.Presentation.PresentationChanged += _presentationChangedEventHandler;
		}

		/// <summary>
		/// Must run against the same context that was hooked, so callers unhook before
		/// mActiveContext is replaced.
		/// </summary>
		private void _unhookEvents()
		{
			//Rather than always try and -= use the member variables in the unhook to avoid
			//removing non existing delegate handlers
			mActiveContext.Presentation.PresentationChanged -= _presentationChangedEventHandler;

			foreach(Slide slide in mActiveContext.Presentation.Slides)
			{
				slide.SlideChanged -= mSlideChangedEventHandler;
			}

			mActiveContext.Selection.SelectionChanged -= _selectionChangedEventHandler;
		}

		#endregion

		#region Public Methods
		public void OnActiveContextChanged(object sender, ActiveChangedEventArgs e)
		{
			// Unhook and hook run only with a live handle; without one, HandleCreated performs the
			// hook later for the new context.
			if (mActiveContext != null && this.IsHandleCreated)
			{
				OnContextDeselected();
				_unhookEvents();
			}

			// A null context leaves the widget unhooked until a non-null one arrives.
			mActiveContext = e.Context;

			if (mActiveContext != null && this.IsHandleCreated)
			{
				OnContextSelected();
				_hookEvents();
			}
		}

		#endregion

		#region Presenter Notification Handlers
		private void _OnPresentationChanged(object sender, PresentationChangeEventArgs e)
		{
			switch (e.Type)
			{
				case PresentationChangeType.SlideRoomCreated:
					// The subclass is notified before the slide's change events are hooked, so
					// changes raised during the callback are not seen here.
					OnSlideAdded(e.Slide, false);
					//Here we need to hook into slide.slideChanged
					e.Slide.SlideChanged += mSlideChangedEventHandler;
					break;
				case PresentationChangeType.SlideMasterCreated:
					OnSlideAdded(e.Slide, true);
					break;
				case PresentationChangeType.SlideRoomRemoved:
					OnSlideRemoved(e.Slide, false);
					//Here we need to unlink the slide.slidechanged
					e.Slide.SlideChanged -= mSlideChangedEventHandler;
					break;
				case PresentationChangeType.SlideMasterRemoved:
					OnSlideRemoved(e.Slide, true);
					break;
			}
		}

		private void _OnSlideChanged(object sender, SlideChangeArgs e)
		{
			//sender refers to the slide which has been changed
			Slide s = sender as Slide;
			// Changes raised by a sender that is not a Slide are ignored.
			if (s != null)
				OnSlideChanged(s, e.Assets, e.Layers, e.Type, e.InvalidArea);
		}

		private void _OnSelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			OnSelectionChanged(e.SelectionChangeTypes);
		}
		#endregion
	}
}
