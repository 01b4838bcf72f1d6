/*
 * Draws the selected slide's background, assets, grid and guide lines at a zoom factor, and turns
 * mouse and keyboard input into editing commands. Slide and selection notifications rebuild or
 * patch a Hashtable from each visible asset to its display adapter, and painting, hit testing and
 * rubber-band selection all read that table. A mouse gesture starts at a stored start stimulus.
 * MouseMove erases and redraws an XOR preview frame, and MouseUp erases the last preview, applies
 * grid and guide snapping, and commits a move, resize, guide move or selection. Mouse coordinates
 * are divided by the zoom into model units before any test. Arrow keys nudge the selection, and
 * the edit-menu events are routed to the cut, copy, paste, delete and select-all handlers.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;

using Crownwood.Magic.Docking;

using Syncfusion.Windows.Forms.Tools;
using Syncfusion.Windows.Forms.Tools.XPMenus;

using Valbetro.Model;
using Valbetro.Editor;
using Valbetro.Editor.Command;
using Valbetro.Controls;

namespace Valbetro.Editor.Widget
{
	public sealed partial class SlideViewWidget : BaseWidget
	{
		#region Enums
		/// <summary>
		/// Hit zones of an asset's bounds as returned by GetAssetEdgeAtPoint: None for a miss, nine
		/// handle zones, and Forbidden for a border hit on an asset whose edges may not be grabbed.
		/// CursorForEdge and sizingDirectionForEdge map these values on.
		/// </summary>
		enum AssetEdge
		{
			None,
			TopLeft,
			TopCenter,
			TopRight,
			MiddleLeft,
			MiddleCenter,
			MiddleRight,
			BottomLeft,
			BottomCenter,
			BottomRight,
			Forbidden
		}

		/// <summary>
		/// The gesture running between mouse down and mouse up. PaintReversibleGesture and MouseUp
		/// switch on it, and while it is None, MouseMove only updates the cursor.
		/// </summary>
		enum GestureType
		{
			None,
			ResizingAsset,
			MovingAsset,
			Rubberbanding,
			MovingGuide,
		}

		/// <summary>
		/// Which sides a resize drags. GetResizedBounds moves the left edge for the three West
		/// values and the right edge for the three East values, and handles the top and bottom
		/// edges the same way with the North and South values.
		/// </summary>
		enum ResizingDirection
		{
			None,
			NorthWest,
			North,
			NorthEast,
			East,
			SouthEast,
			South,
			SouthWest,
			West
		}
		#endregion

		/// <summary>
		/// An immutable structure representing an action on the SVW.
		/// </summary>
		internal struct Stimulus
		{
			/// <summary>
			/// All fields are zero. MouseUp, Escape and DoubleClick reset the gesture stimuli to
			/// this value. Because Stimulus is a struct, Equals compares all six fields.
			/// </summary>
			public static readonly Stimulus Empty = new Stimulus();
			public readonly MouseButtons Button;
			public readonly int          Clicks;
			public readonly int          Delta;
			public readonly int          X;
			public readonly int          Y;
			public readonly Keys         ModifierKeys;

			public Stimulus (MouseButtons button_, int clicks_, int delta_, int x_, int y_, Keys modifierKeys_)
			{
				Button       = button_;
				Clicks       = clicks_;
				Delta        = delta_;
				X            = x_;
				Y            = y_;
				ModifierKeys = modifierKeys_;
			}

			/// <summary>
			/// MouseEventArgs carries no modifier state, so the modifiers are sampled from
			/// Control.ModifierKeys when this runs. Callers pass args that are already scaled to
			/// model units.
			/// </summary>
			public Stimulus (MouseEventArgs mea_)
			{
				Button       = mea_.Button;
				Clicks       = mea_.Clicks;
				Delta        = mea_.Delta;
				X            = mea_.X;
				Y            = mea_.Y;
				ModifierKeys = Control.ModifierKeys;
			}

			public System.Drawing.Point Point {
				get { return new Point(X, Y); }
			}
		}

		/// <summary>
		/// Width in model pixels of the border band in which a hit counts as an edge rather than
		/// the middle.
		/// </summary>
		private const int RESIZE_BOUNDARY = 7 ;
		/// <summary>
		/// A point or rectangle edge snaps to a guide only when it is strictly less than this many
		/// model pixels away.
		/// </summary>
		private const int GUIDE_GRAVITY   = 10 ;
		/// <summary>
		/// Arrow-key step when no digits were typed. Shift uses LARGE_NUDGE_DISTANCE instead.
		/// </summary>
		private const int NUDGE_DISTANCE  = 1 ;
		private const int LARGE_NUDGE_DISTANCE = 10 ;

		#region Private Members

		/// <summary>
		/// Digits typed before an arrow key, read as the nudge distance. Cleared after a nudge, on
		/// Escape and on Leave.
		/// </summary>
		private string              moveAssetValue        = String.Empty ;
		/// <summary>
		/// Start of the current gesture in model units. It is also the point where the context
		/// menu's guide items act.
		/// </summary>
		private Stimulus            _initialStimulus ;
		/// <summary>
		/// Position of the preview currently on screen. Reversible frames are XOR drawn, so drawing
		/// again at this stimulus erases that preview.
		/// </summary>
		private Stimulus            _lastProcessedStimulus ;
		/// <summary>
		/// Last pointer position in model units, used as the pick point for ShowPixelColor.
		/// </summary>
		private Stimulus            LastMouseMoveStimulus;
		
		private PopupMenu           _popupMenu;
		private ParentBarItem       _parentBarItem;
		private BarItem             _addHorizontalGuideBarItem;
		private BarItem             _addVerticalGuideBarItem;
		private BarItem             _removeGuideBarItem;
		private BarItem             _cutBarItem;
		private BarItem             _copyBarItem;
		private BarItem             _pasteBarItem;
		private BarItem             _cancelBarItem;
		private PopupMenusManager   _popupMenusManager;

		private StatusBar _statusBar;

		/// <summary>
		/// Flips whether MouseMove writes coordinates to the status bar, and clears the text when
		/// turned off. StatusBar must be assigned before this is used.
		/// </summary>
		public void ShowPixelInfoToggle() {
			_ShowPixelInfo = !_ShowPixelInfo;
			if(!_ShowPixelInfo) {
				_statusBar.Text = string.Empty;
			}
		}

		public StatusBar StatusBar {
			get { return _statusBar; }
			set { _statusBar = value; }
		}

		/// <summary>
		/// Maps Asset to AssetDisplayAdapter. OnSelectionChanged fills it with the assets on the
		/// selected layer or on the all-layers layer. OnSlideChanged adds inserted assets and
		/// removes deleted ones.
		/// </summary>
		private Hashtable _assetToDisplayAdapter = new Hashtable() ;
		/// <summary>
		/// Owned by this widget. It is disposed before any replacement.
		/// </summary>
		private Image _backgroundImage   = null ; 
		private GestureType _currentGestureType      = GestureType.None ;
		private ResizingDirection _currentResizingDirection = ResizingDirection.None ;
		private AssetCollection _SelectedAssets = new AssetCollection();

		private System.ComponentModel.Container components = null;
		private bool _ShowPixelInfo = false;
		private Color _guideColor = GuideLine.DefaultColor ;
		private static string _mediaPathFolder = String.Empty ;
		#endregion

		#region Public Members

		public SlideViewWidget ()
		{
		}

		/// <summary>
		/// UserPaint, AllPaintingInWmPaint and DoubleBuffer together give flicker-free drawing, and
		/// ResizeRedraw repaints on every size change. AllowDrop is set to false after
		/// InitializeComponent, overriding the true set there.
		/// </summary>
		public SlideViewWidget (Context activeContext) : base (activeContext)
		{
			//  This call is required by the Windows.Forms Designer.
			InitializeComponent();

			SetStyle(ControlStyles.UserPaint, true) ;
			SetStyle(ControlStyles.AllPaintingInWmPaint, true ) ;
			SetStyle(ControlStyles.DoubleBuffer, true) ;
			SetStyle(ControlStyles.ResizeRedraw, true ) ;

			_popupMenusManager.SetXPContextMenu(this, _popupMenu);
			this.AllowDrop = false;
		}

		/// <summary>
		/// Runs just before each popup. Items are enabled against the point where the menu was
		/// opened and against the current selection and clipboard state.
		/// </summary>
		private void _parentBarItem_BeforePopup(object sender, CancelEventArgs e)
		{
			_removeGuideBarItem.Enabled = GetGuideLineAtPoint(_initialStimulus.Point) != null;
			_cutBarItem.Enabled   = CanCut(sender, e);
			_copyBarItem.Enabled  = CanCopy(sender, e);
			_pasteBarItem.Enabled = CanPaste(sender, e);
		}

		private void _addHorizontalGuideBarItem_Click(object sender, EventArgs e)
		{
			_addGuide(_initialStimulus.Y, GuideLineAxis.Horizontal);
		}

		private void _addVerticalGuideBarItem_Click(object sender, EventArgs e)
		{
			_addGuide(_initialStimulus.X, GuideLineAxis.Vertical);
		}

		/// <summary>
		/// location_ is a model coordinate on the axis's perpendicular direction. The pointer is
		/// then moved back to the click point, converted to screen, which lies on the new guide.
		/// </summary>
		private void _addGuide(int location_, GuideLineAxis axis_)
		{
			GuideLine guide = new GuideLine (ActiveContext.Presentation, location_, axis_);
			ActiveContext.Presentation.Add(guide);
			Cursor.Position = PointToScreen(_modelToScreen(new Point(_initialStimulus.X, _initialStimulus.Y)));
			Invalidate(false);
		}

		private void _removeGuideBarItem_Click(object sender, EventArgs e)
		{
			// The guide is flagged rather than removed from the collection, and
			// GetGuideLineAtPoint skips flagged guides.
			GuideLine guide = GetGuideLineAtPoint(_initialStimulus.Point);
			if (guide != null)
				guide.IsRemoved = true;
			Invalidate(false);
		}

		private void _cutBarItem_Click(object sender, EventArgs e)
		{
			Cut(sender, e);
		}

		private void _copyBarItem_Click(object sender, EventArgs e)
		{
			Copy(sender, e);
		}

		private void _pasteBarItem_Click(object sender, EventArgs e)
		{
			Paste(sender, e);
		}
		
		private void ShowPixelColor()
		{
			// The pick point is stored in model units. It equals the control-pixel position only
			// when the zoom is 1.
			if (_zoom != 1) {
				MessageBox.Show("Show Pixel Color does not work when zoom is not at 100%");
				return;
			}
			
			using (ColorPixelPicker colorPicker = new ColorPixelPicker(this, _modelToScreen(Width), _modelToScreen(Height))) {
				// The transparent link is offered when anything is selected, and then turned off
				// if any selected asset's file extension is exactly ".png" (a case-sensitive
				// compare).
				if (ActiveContext.Selection.Assets.Count > 0) {
					colorPicker.EnableTransparentLink();
				}

				foreach(Asset asset in ActiveContext.Selection.Assets) {
					if(asset.File.Extension == ".png") {
						colorPicker.DisableTransparentLink = true;
						break;
					}
				}

				colorPicker.PickPoint = new Point(LastMouseMoveStimulus.X, LastMouseMoveStimulus.Y);
				colorPicker.ShowDialog();

				// Every selected asset gets the picked color, and a Property selection change is
				// fired so that other views refresh.
				if (colorPicker.ColorChanged) {
					foreach (Asset asset in ActiveContext.Selection.Assets) {
						asset.TransparentColor = colorPicker.PixelColor;
					}
					ActiveContext.Selection.FireSelectionChanged("", SelectionChangeTypes.Property);
				}
				colorPicker.Dispose();
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		protected override void WndProc(ref Message m)
		{
			// Returning before base.WndProc keeps the focus message from being processed. Every
			// other message passes through.
			if (m.Msg == 0x7) { // 07  Window receives keyboard focus
				// Don't allow Focus. Stay
				return ;
			}
			base.WndProc (ref m);
		}

		/// <summary>
		/// Builds the seven-item context menu and wires the mouse, paint, key, double-click and
		/// leave handlers. Cancel gets no Click handler. AllowDrop set here is overridden by the
		/// constructor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components                 = new System.ComponentModel.Container();
			this._popupMenu                 = new Syncfusion.Windows.Forms.Tools.XPMenus.PopupMenu(this.components) ;
			this._parentBarItem             = new Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItem() ;
			this._addHorizontalGuideBarItem = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem() ;
			this._addVerticalGuideBarItem   = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem() ;
			this._removeGuideBarItem        = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem() ;
			this._cutBarItem                = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem() ;
			this._copyBarItem               = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem() ;
			this._pasteBarItem              = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem() ;
			this._cancelBarItem             = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem() ;
			this._popupMenusManager         = new Syncfusion.Windows.Forms.Tools.XPMenus.PopupMenusManager(components);

			// 
			// _menu
			// 
			this._popupMenu.ParentBarItem = this._parentBarItem;
			// 
			// _parentBarItem
			// 
			this._parentBarItem.CategoryIndex = -1;
			this._parentBarItem.ID = "";
			this._parentBarItem.Items.AddRange(new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem[] {
																										this._addHorizontalGuideBarItem,
																										this._addVerticalGuideBarItem,
																										this._removeGuideBarItem,
																										this._cutBarItem,
																										this._copyBarItem,
																										this._pasteBarItem,
																										this._cancelBarItem});
			this._parentBarItem.SeparatorIndices.AddRange(new int[] {3,
																		6});
			this._parentBarItem.BeforePopup += new CancelEventHandler(_parentBarItem_BeforePopup);
			// 
			// _addHorizontalGuideBarItem
			// 
			this._addHorizontalGuideBarItem.CategoryIndex = -1;
			this._addHorizontalGuideBarItem.ID = "Add Horizontal Guide";
			this._addHorizontalGuideBarItem.Text = "Add Horizontal Guide";
			this._addHorizontalGuideBarItem.Click += new System.EventHandler(this._addHorizontalGuideBarItem_Click);
			// 
			// _addVerticalGuideBarItem
			// 
			this._addVerticalGuideBarItem.CategoryIndex = -1;
			this._addVerticalGuideBarItem.ID = "Add Vertical Guide";
			this._addVerticalGuideBarItem.Text = "Add Vertical Guide";
			this._addVerticalGuideBarItem.Click += new System.EventHandler(this._addVerticalGuideBarItem_Click);
			// 
			// _removeGuideBarItem
			// 
			this._removeGuideBarItem.CategoryIndex = -1;
			this._removeGuideBarItem.ID = "Remove Guide";
			this._removeGuideBarItem.Text = "Remove Guide";
			this._removeGuideBarItem.Click += new System.EventHandler(this._removeGuideBarItem_Click);
			// 
			// _cutBarItem
			// 
			this._cutBarItem.CategoryIndex = -1;
			this._cutBarItem.ID = "Cut";
			this._cutBarItem.Text = "Cut";
			this._cutBarItem.Click += new System.EventHandler(this._cutBarItem_Click);
			// 
			// _copyBarItem
			// 
			this._copyBarItem.CategoryIndex = -1;
			this._copyBarItem.ID = "Copy";
			this._copyBarItem.Text = "Copy";
			this._copyBarItem.Click += new System.EventHandler(this._copyBarItem_Click);
			// 
			// _pasteBarItem
			// 
			this._pasteBarItem.CategoryIndex = -1;
			this._pasteBarItem.ID = "Paste";
			this._pasteBarItem.Text = "Paste";
			this._pasteBarItem.Click += new System.EventHandler(this._pasteBarItem_Click);
			// 
			// _cancelBarItem
			// 
			this._cancelBarItem.CategoryIndex = -1;
			this._cancelBarItem.ID = "Cancel";
			this._cancelBarItem.Text = "Cancel";
			this.AllowDrop = true;
			this.BackColor = System.Drawing.Color.Black;
			this.Name = "SlideViewWidget";
			this.Size = new System.Drawing.Size(792, 520);
			this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.SlideViewWidget_MouseUp);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.SlideViewWidget_Paint);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.SlideViewWidget_KeyDown);
			this.DoubleClick += new System.EventHandler(this.SlideViewWidget_DoubleClick);
			this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.SlideViewWidget_MouseMove);
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.SlideViewWidget_MouseDown);
			this.Leave += new System.EventHandler(this.SlideViewWidget_Leave);
		}
		#endregion

		#region Overrides

		/// <summary>
		/// Diagonal cursors pair opposite corners: TopLeft and BottomRight give NWSE, and TopRight
		/// and BottomLeft give NESW. None falls through to Default.
		/// </summary>
		private static Cursor CursorForEdge(AssetEdge edge)
		{
			switch (edge)
			{
				case AssetEdge.BottomLeft:
					return Cursors.SizeNESW;
				case AssetEdge.BottomCenter:
					return Cursors.SizeNS;
				case AssetEdge.BottomRight:
					return Cursors.SizeNWSE;
				case AssetEdge.MiddleLeft:
					return Cursors.SizeWE;
				case AssetEdge.MiddleCenter:
					return Cursors.SizeAll;
				case AssetEdge.MiddleRight:
					return Cursors.SizeWE;
				case AssetEdge.TopLeft:
					return Cursors.SizeNWSE;
				case AssetEdge.TopCenter:
					return Cursors.SizeNS;
				case AssetEdge.TopRight:
					return Cursors.SizeNESW;
				case AssetEdge.Forbidden:
					return Cursors.No;
			}
			return Cursors.Default;
		}

		/// <summary>
		/// MiddleCenter, None and Forbidden all map to None, so only border zones start a resize.
		/// </summary>
		private static ResizingDirection sizingDirectionForEdge(AssetEdge edge)
		{
			switch(edge)
			{
				case AssetEdge.TopLeft:
					return ResizingDirection.NorthWest;
				case AssetEdge.TopCenter:
					return ResizingDirection.North;
				case AssetEdge.TopRight:
					return ResizingDirection.NorthEast;
				case AssetEdge.MiddleLeft:
					return ResizingDirection.West;
				case AssetEdge.MiddleRight:
					return ResizingDirection.East;
				case AssetEdge.BottomLeft:
					return ResizingDirection.SouthWest;
				case AssetEdge.BottomCenter:
					return ResizingDirection.South;
				case AssetEdge.BottomRight:
					return ResizingDirection.SouthEast;
			}
			return ResizingDirection.None;
		}

		protected override void OnContextSelected()
		{
			// A newly selected context is treated as a slide selection, which rebuilds the adapter
			// table and background.
			OnSelectionChanged(SelectionChangeTypes.Slide);
		}

		/// <summary>
		/// Collects one region to repaint. It starts from invalidArea_, adds the whole client area
		/// on Update after reloading the background, and adds each affected asset's bounds scaled
		/// to screen. For example, bounds (10,10,100,50) inflated by 2 give (8,8,104,54), which at
		/// zoom 2 become (16,16,208,108).
		/// </summary>
		protected override void OnSlideChanged(Slide slide_, AssetCollection assets_, LayerCollection layers_, SlideChangeType type_, Rectangle invalidArea_)
		{
			if (slide_ != ActiveContext.Selection.Slide)
			{
				return; // We only care about the selected slide
			}

			using (Region invalid = new Region(invalidArea_))
			{
				if (type_ == SlideChangeType.Update)
				{
					_updateBackground(slide_);
					invalid.Union(ClientRectangle);
				}

				foreach (Asset asset in assets_)
				{
					// On Insert the adapter is created first, so the new asset's bounds can be
					// read just below.
					if (type_ == SlideChangeType.Insert)
					{
						_assetToDisplayAdapter[asset] = AssetDisplayAdapter.For(asset);
					}
		
					AssetDisplayAdapter ada = _assetToDisplayAdapter[asset] as AssetDisplayAdapter;
					if (ada == null)
					{
						// Assets without an adapter are skipped, for example assets on another
						// layer.
						continue ;
					}
					Rectangle bounds;
					using (Graphics gfx = CreateGraphics())
					{
						bounds = ada.GetBounds(gfx);
					}
					bounds.Inflate(2, 2); // Just for stuff on the outsize edge
					invalid.Union(_modelToScreen(bounds));
				}

				// Adapters are removed only after their bounds were added to the region, so the
				// area a deleted asset covered still gets repainted.
				if (type_ == SlideChangeType.Delete)
				{
					foreach (Asset asset_ in assets_)
					{
						_assetToDisplayAdapter.Remove(asset_);
					}
				}
				Invalidate(invalid, true);
			}
		}

		/// <summary>
		/// Disposes the old image first. A new image is loaded only when the background asset has
		/// both a file name and a file, and a null slide leaves no image.
		/// </summary>
		private void _updateBackground(Slide slide)
		{
			if (_backgroundImage != null)
			{
				_backgroundImage.Dispose();
				_backgroundImage = null;
			}
			if (slide == null)
			{
				_backgroundImage = null;
				return;
			}
			Asset background = slide.Background;
			if(background != null && background.FileName != null && background.File != null) {
				_backgroundImage = Image.FromFile(background.File.FullName);
			}
			else {
				_backgroundImage = null;			
			}
		}

		protected override void OnSelectionChanged(SelectionChangeTypes type_)
		{
			// The flags are tested separately, so a single call can rebuild the table and then
			// update the selection marks.
			if ((type_ & SelectionChangeTypes.Slide) == SelectionChangeTypes.Slide ||
				(type_ & SelectionChangeTypes.Layer) == SelectionChangeTypes.Layer)
			{
				if (_backgroundImage != null)
					_backgroundImage.Dispose();
				_backgroundImage = null;
				_assetToDisplayAdapter.Clear();
				Slide slide = ActiveContext.Selection.Slide;
				// With no slide, this returns with an empty table and no background, and without
				// invalidating.
				if(slide == null) {
					return;
				}
				Layer layer = ActiveContext.Selection.Layer;
				_updateBackground(slide);

				_assetToDisplayAdapter.Clear();
				foreach (Asset asset in slide.Assets)
				{
					foreach(Layer slayer in asset.Layers) {
						if(slayer.Name == Layer.ALL_NAME  || slayer == layer) {
							try {
								// A failure to create an adapter is shown in a message box, and
								// that asset stays out of the table.
								_assetToDisplayAdapter[asset] = AssetDisplayAdapter.For(asset);
							}
							catch(Exception e_) {
								MessageBox.Show(e_.Message, "Display Asset",
									MessageBoxButtons.OK, MessageBoxIcon.Error);
							}
						}
					}
				}
				Invalidate(false);
			}
			// Only adapters whose Selected state differs from membership in the selection are
			// changed. Each change repaints the bounds inflated by 4 so that marks drawn outside
			// the bounds are covered.
			if ((type_ & SelectionChangeTypes.Selection) == SelectionChangeTypes.Selection)
			{
				foreach (Asset asset in _assetToDisplayAdapter.Keys)
				{
					AssetDisplayAdapter ada = _assetToDisplayAdapter[asset] as AssetDisplayAdapter;
					Rectangle bounds;
					using (Graphics gfx = CreateGraphics())
					{
						bounds = ada.GetBounds(gfx);
					}
					if (ActiveContext.Selection.Assets.Contains(asset))
					{
						if (ada.Selected == false)
						{
							ada.Selected = true;
							Rectangle invalidArea = bounds;
							invalidArea.Inflate(4, 4);
							Invalidate(_modelToScreen(invalidArea));
						}
					}
					else
					{
						if (ada.Selected == true)
						{
							ada.Selected = false;
							Rectangle invalidArea = bounds;
							invalidArea.Inflate(4, 4);
							Invalidate(_modelToScreen(invalidArea));
						}
					}
				}
			}
		}

		#region Zoom Functions
		/// <summary>
		/// The casts truncate toward zero. At zoom 0.5, 7 becomes 3. In the other direction, at
		/// zoom 2 a screen value of 15 becomes 7, so a round trip is not exact.
		/// </summary>
		private int _modelToScreen (int i)                      { return (int)(i * _zoom); }
		private Size _modelToScreen (Size s)                    { 
			return new Size(_modelToScreen(s.Width), _modelToScreen(s.Height));
		}
		private Point _modelToScreen (Point p)                  {
			return new Point(_modelToScreen(p.X), _modelToScreen(p.Y));
		}
		private Rectangle _modelToScreen (Rectangle r)          {
			return new Rectangle(_modelToScreen(r.X), _modelToScreen(r.Y), 
				_modelToScreen(r.Width), _modelToScreen(r.Height));
		}
		private int _screenToModel (int i)                      { return (int)(i / _zoom); }
		/// <summary>
		/// Only the position is scaled. Button, clicks and wheel delta are kept.
		/// </summary>
		private MouseEventArgs _screenToModel(MouseEventArgs e) {
			return new MouseEventArgs(e.Button, e.Clicks, _screenToModel(e.X), _screenToModel(e.Y), e.Delta);
		}
		#endregion

		public void AddGuide(GuideLine guide)
		{
			ActiveContext.Presentation.Add(guide);
			Invalidate(false);
		}

		/// <summary>
		/// delta is relative to the guide's current position.
		/// </summary>
		public void MoveGuide(GuideLine guide, int delta)
		{
			guide.Move(delta);
			Invalidate(false);
		}

		public Color GuideColor {
			get {
				return _guideColor;
			}
			// Returns early when the color is unchanged. Note that painting with guides visible
			// reloads _guideColor from GuidesInfo.Color.
			set {
				if ( _guideColor.Equals(value)) return ;
				_guideColor = value ;
				// Change all available guideline widgets
				foreach (GuideLine guide in ActiveContext.Presentation.Guides) {
					guide.Color = _guideColor;
				}				
				Invalidate(false);
			}
		}

		/// <summary>
		/// Order matters. The grid is drawn in screen units before the scale transform, then the
		/// assets are drawn in model units under the transform, then the guides are drawn on top.
		/// </summary>
		private void SlideViewWidget_Paint(object sender, PaintEventArgs e)
		{
			if (ActiveContext.Selection.Slide == null)
				return;

			Presentation presentation = ActiveContext.Presentation;
			// Show grid if requested
			if (ActiveContext.Presentation.GridInfo.Visible)
				ControlPaint.DrawGrid(e.Graphics, e.ClipRectangle, _modelToScreen(new Size(
					presentation.GridInfo.XInterval, presentation.GridInfo.YInterval)), Color.Empty);                

			e.Graphics.ScaleTransform(_zoom, _zoom, MatrixOrder.Prepend);
			// The keys are copied so that sorting uses Asset's own ordering without touching the
			// Hashtable, whose enumeration order is not defined.
			ArrayList list = new ArrayList(_assetToDisplayAdapter.Keys);
			list.Sort();

			foreach (Asset asset in list) {
				AssetDisplayAdapter ada = (AssetDisplayAdapter)_assetToDisplayAdapter[asset];
				ada.Paint(e.Graphics, ShowBuildOrder);
			}

			// Next we paint Guides
			// Add the first default guides
			if (ActiveContext.Presentation.GuidesInfo.Visible)
			{
				// With guides visible and none present, two default guides are added at the screen
				// center, for example 400 and 300 for an 800 by 600 presentation. AddGuide
				// invalidates, which schedules another paint.
				if (presentation.Guides.Count == 0)
				{
					Presentation pres = ActiveContext.Presentation;
					GuideLine xGuide = new GuideLine(pres, pres.ScreenWidth/2, GuideLineAxis.Vertical);
					GuideLine yGuide = new GuideLine(pres, pres.ScreenHeight/2, GuideLineAxis.Horizontal);
					AddGuide(xGuide);
					AddGuide(yGuide);
				}

				// First set the guide color;
				_guideColor = ActiveContext.Presentation.GuidesInfo.Color;
			
				foreach (GuideLine guide in presentation.Guides)
				{
					guide.Color = _guideColor;
					guide.Draw(e.Graphics);
				}
			}
		}

		/// <summary>
		/// Fills only the presentation area, ScreenWidth by ScreenHeight in model units, scaled by
		/// the zoom. The same transform stretches the background image to that area.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs pEvent)
		{
			if (DesignMode)
				return;
			
			// Fill the whole control in the specified background color.
			using (SolidBrush b = new SolidBrush(BackColor))
			{
				pEvent.Graphics.ScaleTransform(_zoom, _zoom, MatrixOrder.Prepend);
				pEvent.Graphics.FillRectangle(b, new Rectangle(0, 0,
					ActiveContext.Presentation.ScreenWidth, 
					ActiveContext.Presentation.ScreenHeight));
			}

			if (_backgroundImage != null)
				pEvent.Graphics.DrawImage(_backgroundImage, 
					new Rectangle(0, 0, ActiveContext.Presentation.ScreenWidth, 
					ActiveContext.Presentation.ScreenHeight));
		}

		/// <summary>
		/// Clamps a screen point to the control's screen rectangle. The rectangle keeps its left
		/// and top but has its width and height trimmed to the parent form's client size, so
		/// reversible drawing stays within that area.
		/// </summary>
		private Point _boundPoint(Point p)
		{
			Rectangle bounds = RectangleToScreen(ClientRectangle);
			if (bounds.Width > ParentForm.ClientRectangle.Width)
				bounds.Width = ParentForm.ClientRectangle.Width;
			if (bounds.Height > ParentForm.ClientRectangle.Height)
				bounds.Height = ParentForm.ClientRectangle.Height;

			p.X = Math.Max(p.X, bounds.Left);
			p.X = Math.Min(p.X, bounds.Right);

			p.Y = Math.Max(p.Y, bounds.Top);
			p.Y = Math.Min(p.Y, bounds.Bottom);

			return p;
		}

		/// <summary>
		/// Reversible frames use screen pixels, so each model point is scaled by the zoom and then
		/// mapped to screen. Drawing the same frame twice restores the pixels, so every preview
		/// draw must later be repeated identically.
		/// </summary>
		private void PaintReversibleRectangle(Point p1, Point p2)
		{
			p1 = _boundPoint(PointToScreen(_modelToScreen(p1)));
			p2 = _boundPoint(PointToScreen(_modelToScreen(p2)));

			Rectangle r = Util.Windows.Drawing.GetRectangle(p1, p2);
			ControlPaint.DrawReversibleFrame(r, Color.Empty, FrameStyle.Thick);
		}

		private void PaintReversibleRectangle(Rectangle r)
		{
			PaintReversibleRectangle(new Point(r.Left, r.Top), new Point(r.Right, r.Bottom));
		}

		private void PaintReversibleLine(Point p1, Point p2)
		{
			p1 = PointToScreen(_modelToScreen(p1));
			p2 = PointToScreen(_modelToScreen(p2));

			p1 = _boundPoint(p1);
			p2 = _boundPoint(p2);
			ControlPaint.DrawReversibleLine(p1, p2, Color.Pink);
		}


		private void PaintReversibleRubberbanding(Stimulus end_)
		{
			// The rectangle runs from the unsnapped start to the snapped end.
			Point pt = GetSnapAdjustedPoint(end_);
			PaintReversibleRectangle(new Point(_initialStimulus.X, _initialStimulus.Y), pt);
		}

		private void PaintReversibleMovingGuide(Stimulus end_)
		{
			// Report the initial and end locations
			Point delta = new Point(end_.X - _initialStimulus.X, end_.Y - _initialStimulus.Y);
			// A guide must lie at the start point. Only the coordinate across the guide's axis is
			// shifted by the drag.
			GuideLine guide = GetGuideLineAtPoint(_initialStimulus.Point);

			if (guide.Axis == GuideLineAxis.Vertical)
			{
				PaintReversibleLine(
					new Point(guide.Start.X + delta.X, guide.Start.Y),
					new Point(guide.End.X + delta.X, guide.End.Y));
			}
			else
			{
				PaintReversibleLine(
					new Point(guide.Start.X, guide.Start.Y + delta.Y),
					new Point(guide.End.X, guide.End.Y + delta.Y));
			}
		}

		/// <summary>
		/// Takes the union of the selected assets' bounds, shifts it by the drag, and snaps it as
		/// one rectangle. For example, (10,10,20,20) and (50,40,10,10) give (10,10)-(60,50), and a
		/// drag of (+5,+3) moves it to (15,13).
		/// </summary>
		private void PaintReversibleMovingAsset(Stimulus end_)
		{
			int minX = int.MaxValue;
			int minY = int.MaxValue;
			int maxX = -1;
			int maxY = -1;
			Rectangle bounds;

			foreach (Asset asset in ActiveContext.Selection.Assets)
			{
				using (Graphics gfx = CreateGraphics())
				{
					bounds = ((AssetDisplayAdapter)_assetToDisplayAdapter[asset]).GetBounds(gfx);
				}
				minX = Math.Min(minX, bounds.Left);
				minY = Math.Min(minY, bounds.Top);
				maxX = Math.Max(maxX, bounds.Right);
				maxY = Math.Max(maxY, bounds.Bottom);
			}
			Rectangle r = Util.Windows.Drawing.GetRectangle(new Point(minX, minY), new Point(maxX, maxY));
			r.Offset(new Point(end_.X - _initialStimulus.X, end_.Y - _initialStimulus.Y)); // Calculate the delta based on the intital and end, and move the rect
			
			PaintReversibleRectangle(GetSnapAdjustedRectangle(end_, r));
		}

		/// <summary>
		/// Assets whose AutoSize is AutosizeNone return their model bounds unchanged. For the rest,
		/// the snapped end minus the start is the delta. For East, with bounds (100,100,200,50) and
		/// a drag from X 300 to 340, the width becomes 240. For West with delta -20, X becomes 80
		/// and the width 220, so the right edge stays at 300.
		/// </summary>
		private Rectangle GetResizedBounds(Stimulus end_, Asset asset_)
		{
			if (asset_.AutoSize == AutosizeMode.AutosizeNone) {
				return asset_.Bounds;
			}

			Point pt = GetSnapAdjustedPoint(end_);
			Point delta = new Point(pt.X - _initialStimulus.X, pt.Y - _initialStimulus.Y);

			bool keepProportionate = ((end_.ModifierKeys & Keys.Shift) != 0);
			Rectangle resizedBounds;
				
			using (Graphics gfx = CreateGraphics()) {
				resizedBounds = 
					((AssetDisplayAdapter)_assetToDisplayAdapter[asset_]).GetBounds(gfx);
			}
			
			Rectangle resized = resizedBounds;
				
			// Do left/right resize
			switch (_currentResizingDirection) {
				case ResizingDirection.NorthWest:
				case ResizingDirection.SouthWest:
				case ResizingDirection.West:
					resized.Offset(delta.X, 0);
					resized.Width -= delta.X;
					break;

				case ResizingDirection.NorthEast:
				case ResizingDirection.East:
				case ResizingDirection.SouthEast:
					resized.Width += delta.X;
					break;
			}

			// Now for top/bottom resize
			switch (_currentResizingDirection) {
				case ResizingDirection.NorthWest:
				case ResizingDirection.North:
				case ResizingDirection.NorthEast:
					resized.Offset(0, delta.Y);
					resized.Height -= delta.Y;
					break;
			
				case ResizingDirection.SouthEast:
				case ResizingDirection.South:
				case ResizingDirection.SouthWest:
					resized.Height += delta.Y;
					break;
			}
				
			// Implement the proportional resizing if requested
			if (keepProportionate) {
				int xDenominator = 0, yDenominator = 0;

				// Do left/right resize
				switch (_currentResizingDirection) {
					case ResizingDirection.NorthWest:
					case ResizingDirection.SouthWest:
					case ResizingDirection.West:
						xDenominator = Math.Abs(end_.X - resizedBounds.Right);
						break;

					case ResizingDirection.NorthEast:
					case ResizingDirection.East:
					case ResizingDirection.SouthEast:
						xDenominator = Math.Abs(end_.X - resizedBounds.Left);
						break;
				}

				// Now for top/bottom resize
				switch (_currentResizingDirection) {
					case ResizingDirection.NorthWest:
					case ResizingDirection.North:
					case ResizingDirection.NorthEast:
						yDenominator = Math.Abs(end_.Y - resizedBounds.Bottom);
						break;
			
					case ResizingDirection.SouthEast:
					case ResizingDirection.South:
					case ResizingDirection.SouthWest:
						yDenominator = Math.Abs(end_.Y - resizedBounds.Top);
						break;
				}
					
				if ((1.0 * xDenominator)/resizedBounds.Width >
					(1.0 * yDenominator)/resizedBounds.Height) {	// We use the X resize co-ordinate

					resized.Height = resizedBounds.Height +
						(int)((1.0 * (resized.Width - resizedBounds.Width)/resizedBounds.Width) 
						* resizedBounds.Height);
				}
				else {
					resized.Width = resizedBounds.Width +
						(int)((1.0 * (resized.Height - resizedBounds.Height)/resizedBounds.Height) 
						* resizedBounds.Width);
				}
			}

			return resized;
		}

		private void PaintReversibleResizingAsset(Stimulus end_)
		{
			// Each selected asset gets its own preview frame.
			foreach (Asset asset_ in ActiveContext.Selection.Assets)
			{
				PaintReversibleRectangle(GetResizedBounds(end_, asset_));
			}
		}

		private void PaintReversibleGesture(Stimulus end_)
		{
			// None draws nothing, which keeps the paired erase and redraw calls harmless when no
			// gesture runs.
			switch (_currentGestureType)
			{
				case GestureType.Rubberbanding:
					PaintReversibleRubberbanding(end_);
					break;
				
				case GestureType.MovingGuide:
					PaintReversibleMovingGuide(end_);
					break;

				case GestureType.ResizingAsset:
					PaintReversibleResizingAsset(end_);
					break;

				case GestureType.MovingAsset:
					PaintReversibleMovingAsset(end_);
					break;
			}
		}

		#region Hit Testing
		/// <summary>
		/// Rectangle.Contains excludes the right and bottom edges. Points more than RESIZE_BOUNDARY
		/// inside every edge are MiddleCenter. The left and right bands are tested before the top
		/// and bottom ones, so corners win.
		/// </summary>
		private AssetEdge GetAssetEdgeAtPoint(AssetDisplayAdapter ada_, Point pt_)
		{
			Rectangle bounds;
			using (Graphics gfx = CreateGraphics())
			{
				bounds = ada_.GetBounds(gfx);
			}
			if (!bounds.Contains(pt_))
			{
				return AssetEdge.None;
			}
			if (pt_.X > bounds.Left + RESIZE_BOUNDARY && pt_.X < bounds.Right - RESIZE_BOUNDARY &&
				pt_.Y > bounds.Top + RESIZE_BOUNDARY && pt_.Y < bounds.Bottom - RESIZE_BOUNDARY)
			{
				return AssetEdge.MiddleCenter;
			}
			// A border hit on an asset of type "GR" yields Forbidden, so it gets the No cursor and
			// no resize direction.
			if (ada_.Asset.AssetType == "GR") {
				return AssetEdge.Forbidden;
			}
			if (pt_.X < bounds.Left + RESIZE_BOUNDARY) // Left edge
			{
				if (pt_.Y < bounds.Top + RESIZE_BOUNDARY)
				{
					return AssetEdge.TopLeft;
				}
				else if (pt_.Y > bounds.Bottom - RESIZE_BOUNDARY)
				{
					return AssetEdge.BottomLeft;
				}
				else
				{
					return AssetEdge.MiddleLeft;
				}
			}
			else if (pt_.X > bounds.Right - RESIZE_BOUNDARY) // Right edge
			{
				if (pt_.Y < bounds.Top + RESIZE_BOUNDARY)
				{
					return AssetEdge.TopRight;
				}
				else if (pt_.Y > bounds.Bottom - RESIZE_BOUNDARY)
				{
					return AssetEdge.BottomRight;
				}
				else
				{
					return AssetEdge.MiddleRight;
				}
			}

			// A point exactly 7 inside an edge is neither interior nor in a band. With bounds
			// (0,0,100,50), the point (7,25) falls through to the final MiddleCenter.
			if (pt_.Y < bounds.Top + RESIZE_BOUNDARY)
			{
				return AssetEdge.TopCenter;
			}
			else if (pt_.Y > bounds.Bottom - RESIZE_BOUNDARY)
			{
				return AssetEdge.BottomCenter;
			}

			return AssetEdge.MiddleCenter;
		}

		/// <summary>
		/// Among the adapters in the table, the hit asset with the highest Order wins. Ties keep
		/// the first one met in Hashtable enumeration, and no hit gives None.
		/// </summary>
		private AssetEdge GetAssetEdgeAtPoint(Point pt_)
		{
			AssetEdge edge = AssetEdge.None;
			Asset zOrderAsset = null;
			foreach (Asset asset in _assetToDisplayAdapter.Keys)
			{
				AssetEdge assetEdge = GetAssetEdgeAtPoint((AssetDisplayAdapter) _assetToDisplayAdapter[asset], pt_);
				if (assetEdge != AssetEdge.None)
				{
					if (zOrderAsset == null || asset.Order > zOrderAsset.Order)
					{
						edge = assetEdge;
						zOrderAsset = asset;
					}
				}
			}
			return edge;
		}

		/// <summary>
		/// Returns null when guides are hidden. Otherwise it returns the first guide, in collection
		/// order, whose Position exactly equals the point's coordinate, or that matches one of the
		/// comparisons against the control's Top, Bottom, Left and Right for points beyond them.
		/// </summary>
		private GuideLine GetGuideLineAtPoint(Point pt_)
		{
			if (!ActiveContext.Presentation.GuidesInfo.Visible)
				return null;

            foreach (GuideLine guide in ActiveContext.Presentation.Guides)
			{
				if (guide.IsRemoved)
					continue;
				if (guide.Axis == GuideLineAxis.Horizontal)
				{
					if (pt_.Y == guide.Position)
						return guide;
					if (pt_.Y < Top && guide.Position == Top + 1)
						return guide;
					if (pt_.Y > Bottom && guide.Position == Bottom - 1)
						return guide;
				}
				if (guide.Axis == GuideLineAxis.Vertical)
				{
					if (pt_.X == guide.Position)
						return guide;
					if (pt_.X < Left && guide.Position == Left + 1)
						return guide;
					if (pt_.X > Right && guide.Position == Right - 1)
						return guide;
				}				
			}

			return null;
		}
		#endregion

		#region Snapping
		private Point GetSnapAdjustedPoint(Stimulus stimulus_)
		{
			// Holding Alt turns off all snapping. The grid is applied first, and then guides, so a
			// guide within gravity overrides the grid result.
			bool bSnap = (stimulus_.ModifierKeys & Keys.Alt) == 0;
			Point newPt = new Point(stimulus_.X, stimulus_.Y);

			// Check point against grid, snap appropriately
			if (bSnap &&  ActiveContext.Presentation.GridInfo.SnapToGrid)
				newPt = GetGridSnappedPoint(newPt);
			
			// Check point against guides, snap appropriately
			if (bSnap)
				newPt = GetGuideSnappedPoint(newPt);

			return newPt;
		}

		private Rectangle GetSnapAdjustedRectangle(Stimulus stimulus_, Rectangle r)
		{
			bool bSnap = (stimulus_.ModifierKeys & Keys.Alt) == 0;

			// Check point against grid, snap appropriately
			if (bSnap && ActiveContext.Presentation.GridInfo.SnapToGrid)
				r = GetGridSnappedRectangle(r);
			
			// Check point against guides, snap appropriately
			if (bSnap)
				r = GetGuideSnappedRectangle(r);

			return r;
		}

		/// <summary>
		/// Snaps each axis to the nearer grid line when the remainder lies within Gravity of it.
		/// With XInterval 20 and Gravity 0.25, xGrav1 is 5 and xGrav2 is 15: 43 becomes 40, 57
		/// becomes 60, and 50 stays. A negative coordinate gives a negative remainder and takes the
		/// first branch, so -3 becomes 0.
		/// </summary>
		private Point GetGridSnappedPoint(Point pt)
		{
			// Do nothing if grid is not visible
			if (!ActiveContext.Presentation.GridInfo.Visible)
				return pt;

			Point snap = new System.Drawing.Point( 0, 0);
			
			// See if we are near a grid value
			int x = pt.X % ActiveContext.Presentation.GridInfo.XInterval;
			int y = pt.Y % ActiveContext.Presentation.GridInfo.YInterval;
			
			// The point within which the snap will have effect
			int xGrav1 = (int)System.Math.Floor(
				ActiveContext.Presentation.GridInfo.XInterval 
				* ActiveContext.Presentation.GridInfo.Gravity);
			int yGrav1 = (int)System.Math.Floor(
				ActiveContext.Presentation.GridInfo.YInterval 
				* ActiveContext.Presentation.GridInfo.Gravity);
			int xGrav2 = ActiveContext.Presentation.GridInfo.XInterval - xGrav1;
			int yGrav2 = ActiveContext.Presentation.GridInfo.YInterval - yGrav1;

			// Check for X snap
			if (x < xGrav1)
				snap.X = pt.X - x;
			else if (x > xGrav2)
				snap.X = pt.X - x + ActiveContext.Presentation.GridInfo.XInterval;
			else
				snap.X = pt.X;

			// Check for Y snap
			if (y < yGrav1)
				snap.Y = pt.Y - y;
			else if (y > yGrav2)
				snap.Y = pt.Y - y + ActiveContext.Presentation.GridInfo.YInterval;
			else
				snap.Y = pt.Y;

			return snap;
		}

		private Rectangle GetGridSnappedRectangle(Rectangle r)
		{
			// Do nothing if grid is not visible
			if (!ActiveContext.Presentation.GridInfo.Visible)
				return r;
			// Each edge's remainder is reduced to its distance to the nearest line. The nearer of
			// left and right is snapped through GetGridSnappedPoint and the size is kept, so if
			// that edge is outside gravity it stays where it is. Equal distances leave the axis
			// unchanged.
			int cx = r.Left % ActiveContext.Presentation.GridInfo.XInterval;
			int cxr = r.Right % ActiveContext.Presentation.GridInfo.XInterval;
			int cy = r.Top % ActiveContext.Presentation.GridInfo.YInterval;
			int cyb = r.Bottom % ActiveContext.Presentation.GridInfo.YInterval;

			// Choose the best distance
			cx = Math.Min(cx, ActiveContext.Presentation.GridInfo.XInterval - cx);
			cxr = Math.Min(cxr, ActiveContext.Presentation.GridInfo.XInterval - cxr);
			cy = Math.Min(cy, ActiveContext.Presentation.GridInfo.YInterval - cy);
			cyb = Math.Min(cyb, ActiveContext.Presentation.GridInfo.YInterval - cyb);

			int xNew = r.X;
			if (cx < cxr)
			{
				xNew = GetGridSnappedPoint(new Point(r.Left, 0)).X;
			}
			else if (cxr < cx)
			{
				xNew = GetGridSnappedPoint(new Point(r.Right, 0)).X - r.Width;
			}
			
			int yNew = r.Y;
			if (cy < cyb)
			{
				yNew = GetGridSnappedPoint(new Point(0, r.Top)).Y;
			}
			else if (cyb < cy)
			{
				yNew = GetGridSnappedPoint(new Point(0, r.Bottom)).Y - r.Height;
			}			

			return new Rectangle(new Point(xNew, yNew), r.Size);
		}

		/// <summary>
		/// The nearest vertical guide and the nearest horizontal guide within GUIDE_GRAVITY are
		/// chosen independently, so X and Y can each snap or stay.
		/// </summary>
		private Point GetGuideSnappedPoint(Point pt)
		{
			if (!ActiveContext.Presentation.GuidesInfo.Visible)
				return pt;

			// Find the closest matching vertical and horizontal guide
			// Then combine the to make one new point to return
			GuideLine currVerticalGuide = null; // X axis, moves right/left
			GuideLine currHorizontalGuide = null; // Y axis, moves up/down
			int currVerticalDistance = int.MaxValue;
			int currHorizontalDistance = int.MaxValue;
			int distance;

			foreach(GuideLine guide in ActiveContext.Presentation.Guides)
			{
				switch (guide.Axis)
				{
					case GuideLineAxis.Horizontal :
						distance = Math.Abs(guide.Position - pt.Y);
						if (distance < GUIDE_GRAVITY && distance < currHorizontalDistance)
						{
							currHorizontalGuide = guide;
							currHorizontalDistance = distance;
						}
						break ;
					case GuideLineAxis.Vertical :
						distance = Math.Abs(guide.Position - pt.X);
						if (distance < GUIDE_GRAVITY && distance < currVerticalDistance)
						{
							currVerticalGuide = guide;
							currVerticalDistance = distance;
						}	
						break ;
				}
			}

			int xPos = currVerticalGuide != null ? currVerticalGuide.Position : pt.X;
			int yPos = currHorizontalGuide != null ? currHorizontalGuide.Position : pt.Y;

			return new Point(xPos, yPos);
		}

		/// <summary>
		/// Both edges on each axis are tested against every guide, and the guide closest to either
		/// edge is kept. The rectangle then moves so that its nearer edge lies on that guide, with
		/// the size unchanged.
		/// </summary>
		private Rectangle GetGuideSnappedRectangle(Rectangle r)
		{
			if (!ActiveContext.Presentation.GuidesInfo.Visible)
				return r;

			// Find the closest matching vertical and horizontal guide
			// Then combine the to make one new point to return
			GuideLine currVerticalGuide = null; // X axis, moves right/left
			GuideLine currHorizontalGuide = null; // Y axis, moves up/down
			int currVerticalDistance = int.MaxValue;
			int currHorizontalDistance = int.MaxValue;
			int distance;

			foreach(GuideLine guide in ActiveContext.Presentation.Guides)
			{
				switch (guide.Axis)
				{
					case GuideLineAxis.Horizontal :
						distance = Math.Abs(guide.Position - r.Top);
						if (distance < GUIDE_GRAVITY && distance < currHorizontalDistance)
						{
							currHorizontalGuide = guide;
							currHorizontalDistance = distance;
						}
						distance = Math.Abs(guide.Position - r.Bottom);
						if (distance < GUIDE_GRAVITY && distance < currHorizontalDistance)
						{
							currHorizontalGuide = guide;
							currHorizontalDistance = distance;
						}
						break ;
					case GuideLineAxis.Vertical :
						distance = Math.Abs(guide.Position - r.Left);
						if (distance < GUIDE_GRAVITY && distance < currVerticalDistance)
						{
							currVerticalGuide = guide;
							currVerticalDistance = distance;
						}	
						distance = Math.Abs(guide.Position - r.Right);
						if (distance < GUIDE_GRAVITY && distance < currVerticalDistance)
						{
							currVerticalGuide = guide;
							currVerticalDistance = distance;
						}	
						break ;
				}
			}

			// Now move the rectangle
			int xPos = r.X;
			// Equal distances put the right edge on the guide. For a guide at 100 and a rectangle
			// with Left 95 and Width 30, the left distance 5 beats 25, so X becomes 100.
			if (currVerticalGuide != null)
			{
				int leftDist = Math.Abs(r.Left - currVerticalGuide.Position);
				int  rightDist = Math.Abs(r.Right - currVerticalGuide.Position);
				if (leftDist < rightDist)
					xPos = currVerticalGuide.Position;
				else
					xPos = currVerticalGuide.Position - r.Width;
			}

			int yPos = r.Y;
			if (currHorizontalGuide != null)
			{
				int topDist = Math.Abs(r.Top - currHorizontalGuide.Position);
				int bottomDist = Math.Abs(r.Bottom - currHorizontalGuide.Position);
				if (topDist < bottomDist)
					yPos = currHorizontalGuide.Position;
				else
					yPos = currHorizontalGuide.Position - r.Height;
			}			

			return new Rectangle(new Point(xPos, yPos), r.Size);
		}
		#endregion

		private void SlideViewWidget_MouseMove(object sender, MouseEventArgs e)
		{
			// Converting to model units first keeps the status text, the hit tests and the
			// previews all in the same units.
			e = _screenToModel(e);
			Stimulus stimulus = new Stimulus(e);
			if(_ShowPixelInfo) {
				_statusBar.Text = String.Format(" X:{0} Y:{1}", stimulus.X.ToString(), stimulus.Y.ToString());
			}
			if (_currentGestureType == GestureType.None)
			{
				if (GetGuideLineAtPoint(stimulus.Point) != null)
				{
					Cursor.Current = Cursors.Hand;
				}
				else
				{
					Cursor.Current = CursorForEdge(GetAssetEdgeAtPoint(stimulus.Point));
				}
			}
			else
			{
				// The old preview is erased before the new one is drawn. Reversing this order
				// would leave stale XOR frames on screen.
				PaintReversibleGesture(_lastProcessedStimulus);
				PaintReversibleGesture(stimulus);
			}
			_lastProcessedStimulus = stimulus;
			LastMouseMoveStimulus = stimulus;
		}

		private void SlideViewWidget_MouseUp(object sender, MouseEventArgs args)
		{
			args = _screenToModel(args);
			Stimulus endStimulus = new Stimulus(args);
			// Computed up front because the rubber band uses the snapped end.
			Point snapPoint = GetSnapAdjustedPoint(endStimulus);
			
			// The end equals the start only when position, button, clicks and modifiers all match.
			// The preview is erased and only the gesture type is cleared, returning before the
			// full reset below.
			if (endStimulus.Equals(_initialStimulus))
			{
				// Clear the current stimulus - else it shows as a selection rectangle
				PaintReversibleGesture(_initialStimulus);
				_currentGestureType = GestureType.None;
				return ;
			}
			
			// Note that we want to undraw the last one, since the end of a gesture does not mean
			// the cursor is done moving (e.g., you might press the shift key after you let go--
			// this would change the calculations).
			if (_currentGestureType != GestureType.None)
			{
				PaintReversibleGesture(_lastProcessedStimulus);
			}

			switch(_currentGestureType)
			{
				case GestureType.Rubberbanding:
					{
						Rectangle rubberBand = Util.Windows.Drawing.GetRectangle(_initialStimulus.Point, snapPoint);
						AssetCollection newSelectedAssets = new AssetCollection();
						foreach (Asset asset in _assetToDisplayAdapter.Keys)
						{
							Rectangle bounds;
							using (Graphics gfx = CreateGraphics())
							{
								bounds = ((AssetDisplayAdapter)_assetToDisplayAdapter[asset]).GetBounds(gfx);
							}
							// The new selection holds assets that intersect the band, plus, with
							// Shift held, the assets already selected. It replaces the selection.
							if (((ActiveContext.Selection.Assets.Contains(asset)) 
								&& ((endStimulus.ModifierKeys & Keys.Shift) != 0)) || 
								bounds.IntersectsWith(rubberBand))
							{
								newSelectedAssets.Add(asset);
							}
						}
						_SelectedAssets = newSelectedAssets;
						ActiveContext.Selection.Select(sender, newSelectedAssets);
					}
					break;
				case GestureType.MovingGuide:
					{
						GuideLine guide = GetGuideLineAtPoint(_initialStimulus.Point);
						// The delta is taken from the guide's current position, so the guide lands
						// on the unsnapped pointer coordinate.
						if (guide.Axis == GuideLineAxis.Vertical)
							MoveGuide(guide, endStimulus.X - guide.Position);
						else
							MoveGuide(guide, endStimulus.Y - guide.Position);
					}
					break;
				case GestureType.ResizingAsset:
					{
						// One rectangle per selected asset, in the enumeration order of
						// Selection.Assets, passed under "Bounds".
						ArrayList newDeltas = new ArrayList();
						foreach (Asset asset in ActiveContext.Selection.Assets)
						{
							newDeltas.Add(GetResizedBounds(endStimulus, asset));
						}

						Hashtable parameters = new System.Collections.Hashtable();
						parameters["Bounds"] = newDeltas.ToArray(typeof(Rectangle)) as Rectangle[] ;
						ActiveContext.CommandManager.Do(sender, typeof(ResizeAssetCommand),
							parameters);
					}
					break;
				case GestureType.MovingAsset:
					{
						Point delta ;
						// Without Alt, the delta is the snapped union rectangle's origin minus the
						// original origin, so the group moves as one and the edge that was snapped
						// lands on the grid or guide. With Alt, the raw drag is used.
						if ((endStimulus.ModifierKeys & Keys.Alt) == 0)
						{
							int minX = int.MaxValue;
							int minY = int.MaxValue;
							int maxX = -1;
							int maxY = -1;
							Rectangle bounds;
							foreach (Asset asset in ActiveContext.Selection.Assets)
							{
								using (Graphics gfx = CreateGraphics())
								{
									bounds = ((AssetDisplayAdapter)_assetToDisplayAdapter[asset]).GetBounds(gfx);
								}
								minX = Math.Min(minX, bounds.Left);
								minY = Math.Min(minY, bounds.Top);
								maxX = Math.Max(maxX, bounds.Right);
								maxY = Math.Max(maxY, bounds.Bottom);
							}
							Rectangle orignial = Util.Windows.Drawing.GetRectangle(new Point(minX, minY), new Point(maxX, maxY));
							Rectangle snap = orignial;
							snap.Offset(new Point(endStimulus.X - _initialStimulus.X, endStimulus.Y - _initialStimulus.Y)); // Calculate the delta based on the intital and end, and move the rect
							
							snap = GetSnapAdjustedRectangle(endStimulus, snap);
							delta = new Point(snap.X - orignial.X, snap.Y - orignial.Y);

						}
						else
						{
							delta = new Point(endStimulus.X - _initialStimulus.X, endStimulus.Y - _initialStimulus.Y);
						}

						Hashtable parameters = new System.Collections.Hashtable();
						parameters["Delta"] = delta;
						ActiveContext.CommandManager.Do(sender, typeof(MoveAssetCommand), parameters);
					}
					break;
			}
			// Repaints everything and clears all gesture state, so the next MouseMove only updates
			// the cursor.
			Invalidate();
			_currentGestureType = GestureType.None;
			_currentResizingDirection = ResizingDirection.None;
			_initialStimulus = Stimulus.Empty;
			_lastProcessedStimulus = Stimulus.Empty;
		}

		protected override bool IsInputKey(Keys key)
		{
			Keys[] inputKeys = new Keys[] {
				Keys.Up,
				Keys.Down,
				Keys.Left,
				Keys.Right,
				Keys.D0,
				Keys.D1,
				Keys.D2,
				Keys.D3,
				Keys.D4,
				Keys.D5,
				Keys.D6,
				Keys.D7,
				Keys.D8,
				Keys.D9,
				Keys.Divide,
				Keys.OemQuestion,
				Keys.Z
			};
			foreach (Keys inputKey in inputKeys)
			{
				// A bitwise containment test, so a key combined with modifier flags, such as Shift
				// with Up, still counts as an input key.
				if ((key & inputKey) == inputKey)
					return true;
			}
			return base.IsInputKey(key);
		}

		private void SlideViewWidget_KeyDown(object sender, KeyEventArgs e)
		{
			switch(e.KeyCode) {
				// Erases the on-screen preview, cancels the gesture and drops any typed digits.
				case Keys.Escape:
					moveAssetValue = String.Empty;
					PaintReversibleGesture(_lastProcessedStimulus);
					_currentGestureType = GestureType.None;
					_currentResizingDirection = ResizingDirection.None;
					_initialStimulus = Stimulus.Empty;
					_lastProcessedStimulus = Stimulus.Empty;	
					break;
				case Keys.Up:
				case Keys.Down:
				case Keys.Left:
				case Keys.Right:
				{
					Point pt = new Point(0, 0);					
					int delta = 0;
					// Typed digits set the distance: typing 2 then 5 then pressing Left moves by
					// -25. Without digits, the step is 1, or 10 with Shift.
					if(moveAssetValue.Length != 0) {
						delta = Convert.ToInt32(moveAssetValue);
					}
					else {
						delta = e.Shift? LARGE_NUDGE_DISTANCE: NUDGE_DISTANCE;
					}
					switch (e.KeyCode) {
						case Keys.Left:					
							pt.X -= delta;
							break;
						case Keys.Right:
							pt.X += delta;
							break;
						case Keys.Up:					
							pt.Y -= delta;
							break;
						case Keys.Down:
							pt.Y += delta;
							break;
					}
					Hashtable parameters = new Hashtable();
					parameters["Delta"] = pt ;
					ActiveContext.CommandManager.Do(sender, typeof(MoveAssetCommand), parameters);
					moveAssetValue = String.Empty;
					Invalidate(true);
					break;
				}
				// Only the top-row digit keys add to the pending distance.
				case Keys.D0: 
					moveAssetValue += "0";
					break;
				case Keys.D1:
					moveAssetValue += "1";
					break;
				case Keys.D2: 
					moveAssetValue += "2";
					break;
				case Keys.D3:
					moveAssetValue += "3";
					break;
				case Keys.D4: 
					moveAssetValue += "4";
					break;
				case Keys.D5:
					moveAssetValue += "5";
					break;
				case Keys.D6: 
					moveAssetValue += "6";
					break;
				case Keys.D7:
					moveAssetValue += "7";
					break;
				case Keys.D8: 
					moveAssetValue += "8";
					break;
				case Keys.D9:
					moveAssetValue += "9";
					break;
				// These three keys open the pixel color picker.
				case Keys.Divide:
				case Keys.OemQuestion:
				case Keys.Z:
					ShowPixelColor();
					break;
			}
		}

		private float _zoom = 1.0f;
		public float Zoom {
			get {
				return _zoom;
			}
			// Resizes the control to the presentation size times the zoom, truncated. 800 by 600
			// at 1.5 gives 1200 by 900.
			set {
				_zoom = value;
				Width = (int)(_zoom * ActiveContext.Presentation.ScreenWidth);
				Height = (int)(_zoom * ActiveContext.Presentation.ScreenHeight);
				Invalidate(true);
			}
		}
		#endregion

		/// <summary>
		/// Connects the tabbed editor's edit-menu queries and actions to the handlers below.
		/// </summary>
		public override void HookEvents(TabbedEditor parent_)
		{
			parent_.CanEditCut += new CanEventHandler(CanCut);
			parent_.EditCut += new EventHandler(Cut);
			parent_.CanEditCopy += new CanEventHandler(CanCopy);
			parent_.EditCopy += new EventHandler(Copy);
			parent_.CanEditPaste += new CanEventHandler(CanPaste);
			parent_.EditPaste += new EventHandler(Paste);
			parent_.CanEditSelectAll += new CanEventHandler(CanSelectAll);
			parent_.EditSelectAll += new EventHandler(SelectAll);
			parent_.CanEditDelete += new CanEventHandler(CanDelete);
			parent_.EditDelete += new EventHandler(Delete);
		}

		#region Cut/Copy/Paste/SelectAll

		/// <summary>
		/// True only when a context exists and its selection is non-empty. CanCut and CanDelete
		/// apply the same test.
		/// </summary>
		private bool CanCopy(object sender, EventArgs e)
		{
			if(ActiveContext == null) {
				return false;
			}
			return (ActiveContext.Selection.Assets != null) && 
				(ActiveContext.Selection.Assets.Count > 0);
		}

		/// <summary>
		/// Copies the asset references into a new collection and puts it on the clipboard.
		/// </summary>
		private void Copy(object sender, EventArgs e)
		{
			AssetCollection copy = new AssetCollection();
			foreach(Asset asset in ActiveContext.Selection.Assets) {
				copy.Add(asset);
			}
			Clipboard.SetDataObject(copy);
		}

		private bool CanDelete(object sender, EventArgs e)
		{
			if(ActiveContext == null) {
				return false;
			}

			if ((ActiveContext.Selection.Assets != null) && 
				(ActiveContext.Selection.Assets.Count > 0)) {
				return true;
			}
			return false;
		}

		private void Delete(object sender, EventArgs e)
		{
			ActiveContext.CommandManager.Do(sender, typeof(DeleteAssetsCommand), null);
		}

		private bool CanCut(object sender, EventArgs e)
		{
			if(ActiveContext == null) {
				return false;
			}
			return (ActiveContext.Selection.Assets != null) && 
				(ActiveContext.Selection.Assets.Count > 0);
		}

		private void Cut(object sender, EventArgs e)
		{
			// Copy runs before Delete, so the clipboard holds the assets before the command
			// removes them.
			Copy(sender, e);
			Delete(sender, e);
		}

		private bool CanPaste(object sender, EventArgs e)
		{
			// Depends only on the clipboard holding an AssetCollection.
			return Clipboard.GetDataPresent(typeof(AssetCollection));
		}

		/// <summary>
		/// Passes the clipboard collection to PasteAssetsCommand under "Assets".
		/// </summary>
		private void Paste(object sender, EventArgs e)
		{
			AssetCollection assets = (AssetCollection)Clipboard.GetData();
			Hashtable parameters = new Hashtable();
			parameters["Assets"] = assets;
			ActiveContext.CommandManager.Do(sender, typeof(PasteAssetsCommand), parameters);
		}

		private bool CanSelectAll(object sender, EventArgs e)
		{
			return true;
		}

		/// <summary>
		/// Selects every asset on the slide whose layers include the current layer's name or the
		/// all-layers name. The break keeps each asset from being added twice. With no slide,
		/// nothing changes.
		/// </summary>
		private void SelectAll(object sender, EventArgs e)
		{
			Slide slide = ActiveContext.Selection.Slide;
			Layer curLayer = ActiveContext.Selection.Layer;

			if(slide == null) {
				return;
			}
			AssetCollection assets = new AssetCollection();
			foreach(Asset asset in slide.Assets) {
				foreach(Layer layer in asset.Layers) {
					if(layer.Name == Layer.ALL_NAME || layer.Name == curLayer.Name) {
						assets.Add(asset);
						break;
					}
				}
			}
			ActiveContext.Selection.Select(sender, assets);
		}
		#endregion

		#region Properties

		/// <summary>
		/// Passed to each adapter's Paint call. Setting it repaints the view.
		/// </summary>
		public bool ShowBuildOrder {
			get { return _showBuildOrder; }
			set {
				_showBuildOrder = value;
				Invalidate(false);
			}
		}

		bool _showBuildOrder = false;
		#endregion

		private void SlideViewWidget_DoubleClick(object sender, System.EventArgs e)
		{
			// Acts only when exactly one asset is selected, using the singleton context. The type
			// code chooses the command, and any type not listed opens ChangeFileCommand.
			if(ContextHandler.Instance.ActiveContext.Selection.Assets.Count == 1) {
				Asset asset = ContextHandler.Instance.ActiveContext.Selection.Assets[0 ];
				if(asset.AssetType.Equals("RT")) {				
					ContextHandler.Instance.ActiveContext.CommandManager.Do(sender, typeof(ModifyRichTextCommand));
				}
				else if(asset.AssetType.Equals("TX")) {
					ContextHandler.Instance.ActiveContext.CommandManager.Do(sender, typeof(ModifyCaptionCommand));
				}
				else if(asset.AssetType.Equals("IM")) {
					// For "IM" assets, ChangeFileCommand runs when there is no highlight file name
					// or when a file name is present. Otherwise a message points the user to the
					// property grid.
					if(asset.HighlightFileName.Length.Equals(0) || asset.FileName.Length > 0) {
						ContextHandler.Instance.ActiveContext.CommandManager.Do(sender, typeof(ChangeFileCommand));
					}
					else {
						MessageBox.Show("Please use property grid to change file name for highlight asset",
							"DoubleClick on Highlight Image Asset");				
					}
				}
				else {
					ContextHandler.Instance.ActiveContext.CommandManager.Do(sender, typeof(ChangeFileCommand));
				}
			}
			// Clears any gesture state left by the clicks that made up the double click.
			_currentGestureType = GestureType.None;
			_currentResizingDirection = ResizingDirection.None;
			_initialStimulus = Stimulus.Empty;
			_lastProcessedStimulus = Stimulus.Empty;
						
		}

		private void SlideViewWidget_Leave(object sender, System.EventArgs e)
		{
			// Drops pending digits so that they do not carry into a later nudge.
			moveAssetValue = String.Empty ;
		}
	}
}
