using System;
using System.Windows; 
using System.Data;
using System.Data.OleDb;
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Globalization;
using Util.Data;
using Util; 


namespace Valbetro.Model
{
	/// <summary>
	/// Base class for all assets.  This class contains all properties for all assets.
	/// Sub-class this class in order to create an asset that persists to the database.
	/// </summary>
	public class Asset : IPersistentNode, ICloneable, IComparable
	{
		private static CultureInfo UsaCultureInfo = new CultureInfo("en-US", false); // application culture info object to formatting date contant according to US standart.

		private IAssetContainer _parent;
		private IAssetContainer _parent_orig;
		private Presentation _presentation;
		private string _pageName;
		private string _pageName_orig;
		private string _name;
		private string _name_orig;
		private string _comment;
		private string _comment_orig;
		private bool _isUsed;
		private bool _isUsed_orig;
		private short _order;
		private short _order_orig;
		private PresentationMode _displayedIn;
		private PresentationMode _displayedIn_orig;
		private PresentationMode _enabledIn;
		private PresentationMode _enabledIn_orig;
		private short _highlightGroup;
		private short _highlightGroup_orig;
		private System.Drawing.Rectangle _bounds;
		private System.Drawing.Rectangle _bounds_orig;
		private AutosizeMode _autoSize;
		private AutosizeMode _autoSize_orig;
		private uint _timerInterval;
		private uint _timerInterval_orig;
		private uint _repeatTimer;
		private uint _repeatTimer_orig;
		private LayerCollection _layers;
		private LayerCollection _layers_orig;
		private short _delay;
		private short _delay_orig;
		private Effect _effect;
		private Effect _effect_orig;
		private short _grain;
		private short _grain_orig;
		private System.Drawing.Font _font;
		private System.Drawing.Font _font_orig;
		private System.Drawing.Color _foreColor;
		private System.Drawing.Color _foreColor_orig;
		private System.Drawing.Color _backColor;
		private System.Drawing.Color _backColor_orig;
		private short _loops;
		private short _loops_orig;
		private bool _showQTControls;
		private bool _showQTControls_orig;
		private short _startFrame;
		private short _startFrame_orig;
		private MediaPath _mediaPath;
		private MediaPath _mediaPath_orig;
		private bool _isDithered;
		private bool _isDithered_orig;
		private short _lineSpacing;
		private short _lineSpacing_orig;
		private System.Drawing.Color _highlightForeColor;
		private System.Drawing.Color _highlightForeColor_orig;
		private System.Drawing.Color _highlightBackColor;
		private System.Drawing.Color _highlightBackColor_orig;
		private System.Windows.Forms.HorizontalAlignment _alignment;
		private System.Windows.Forms.HorizontalAlignment _alignment_orig;
		private Style _style;
		private Style _style_orig;
		private int _inAmount;
		private int _inAmount_orig;
		private int _outAmount;
		private int _outAmount_orig;
		private string _nameInDataBase;
		private System.Drawing.Color mTransparentColor;
		private System.Drawing.Color mTransparentColor_orig;

		public SlideChangedEventHandler SlideChangeEventHandler;
	
		System.Collections.ArrayList mColorList;
		public System.Collections.ArrayList ColorList
		{
			get { return mColorList; }
			set { mColorList = value; }
		}

		protected void NotifyChange() 
		{
			NotifyChange( System.Drawing.Rectangle.Empty );
		}

		protected void NotifyChange( System.Drawing.Rectangle invalidArea ) 
		{
			if ( Parent is Valbetro.Model.Slide )
			{
				Valbetro.Model.Slide s = (Valbetro.Model.Slide)Parent;
				s.FireAssetChanged( new SlideChangeArgs( this, 
					SlideChangeType.AssetPropertyChange, invalidArea ) );
			}
		}

		/// <summary>
		/// Delegate used to notify other components when changes are made to this asset.
		/// </summary>
		public event AssetChangedEventHandler AssetChanged;

		private void FireAssetChanged()
		{
			if (AssetChanged!=null)
			{
				AssetChanged(this,new AssetChangeArgs());
			}
		}

		private void FireAssetChanged(string[] propertiesChanged)
		{
			if (AssetChanged!=null)
			{
				AssetChanged(this,new AssetChangeArgs(propertiesChanged));
			}
		}

		// Error Recording routines

		public void ErrorMsgCollectionAdd(string assetType, string error)
		{
			//assetType can be "ColorGenerator" or "BackgroundFileName"
			i_errorMsgCollection.Add(assetType, error, true);
		}

		/// <summary>
		/// get method returns a Util.Collections.MultMap object.
		/// </summary>
		public Util.Collections.MultMap ErrorMsgCollection
		{
			get{ return i_errorMsgCollection; }
		}//get property ErrorMsgCollection

		public void ErrorMsgCollectionClear()
		{
			i_errorMsgCollection.Clear();
		}//method

		public string Text
		{
			get
			{
				return mText;
			}
			set
			{
				mText = value;
			}
		}

		public string NameInDataBase
		{
			get { return _nameInDataBase; }
			set{ _nameInDataBase = value; }
		}// set property NameInDataBase
		

		///<summary>
		/// Get or set Name of the Asset
		///</summary>
		public string Name 
		{
			get{ return _name; }
			set
			{
				_name = value;
				NotifyChange();
				FireAssetChanged( new string[1] {"Name"} );
			}
		}// set property Name



		/// <summary>
		/// Get the Name with which the Asset object was created for
		/// </summary>
		public string NameOrig 
		{
			get 
			{ 
				return _name_orig;
			}
		}


		///<summary>
		/// Get or set comments   
		///</summary>
		public string Comment 
		{
			get 
			{ 
				if (_comment.Length>0) return _comment;
				else
				{
					_comment = "None";
					return _comment;
				}
			
			}
			set
			{
				_comment = value;
				NotifyChange();
				FireAssetChanged( new string[1] {"Comment"} );
			}
		}//set property Comment
		

		///<summary>
		///The IsUsed property indicates whether the user wishes to
		///use this asset in the current presentation. 
		/// </summary>
		public bool IsUsed 
		{
			get
			{
				return _isUsed;
			}
			set
			{
				_isUsed = value;
				NotifyChange();
				FireAssetChanged( new string[1] {"IsUsed"} );
			}
		}// set property IsUsed


		///<summary>
		/// Get or set the order in which this Asset is displayed
		///</summary>
		public short Order
		{
			get
			{
				return _order;
			}
			set
			{
				_order = value;
				NotifyChange();
				FireAssetChanged( new string[1] {"Order"} );
			}
		}// set property Order


		///<summary>
		/// Get or set the display mode in which this Asset will be displayed.
		/// Note that this property and the EnabledIn property work together 
		/// to provide for an animation sequence
		/// 
		///    DisplayedIn EnabledIn Description
		///       B           I     Static Image (Default)
		///       B           B     Button
		///       A           I     Animation
		///       B           A     Background Animation
		///       A           B     Not an allowable combination.
		///       A           A     Animation not Interactive.
		///       
		///</summary>
		public PresentationMode DisplayedIn 
		{
			get{ return _displayedIn; }
			set
			{
				_displayedIn = value;
				NotifyChange();
				FireAssetChanged( new string[1] {"DisplayedIn"} );
			}
		}// set property DisplayedIn
		
		///<summary>
		/// Get or set the display mode in which user interactions with this Asset will be displayed.
		/// Note that this property and the DisplayedIn property work together 
		/// to provide for an animation sequence
		/// </summary>
		public PresentationMode EnabledIn 
		{
			get{ return _enabledIn; }
			set
			{
				_enabledIn = value;
				NotifyChange();
				FireAssetChanged( new string[1] {"EnabledIn"} );
			}
		}// set property EnableIn
		
		///<summary>
		/// For a collection of assets which all share the same HighlightGroup, when moving
		/// the cursor over any asset in the group, any asset in which the cursor is currently
		/// on or has just left will be displayed with the highlighted state. 
		/// </summary>
		public short HighlightGroup
		{
			get 
			{ return _highlightGroup; }
			set 
			{ 
				_highlightGroup = value;
				NotifyChange();
				FireAssetChanged( new string[1] {"HighlightGroup"} );
			}
		}// set property HighlightGroup

		/// <summary>
		/// When an asset is loaded execute this VBScript, if this is not set, execute the
		/// OnLoad script of the presentation, to continue executing the scripts of the presentation. Ex. 
		/// Presentation.Load,Slide.Load,Asset1.Load,Asset2.Load
		/// </summary>
		public string OnLoad 
		{
			get
			{
				if (_onLoad == null)
					_onLoad = string.Empty;
				return _onLoad;
			}
			set
			{
				_onLoad = value;
				NotifyChange();
				FireAssetChanged( new string[1] {"Onload"} );
			}
		}
             
		/// <summary>
		/// When an asset is turned off, execute this VBScript
		/// </summary>
		public string OnHide 
		{
			get
			{
				if (_onHide == null)
					_onHide = string.Empty;
				return _onHide;
			}
			set
			{
				_onHide = value;
				NotifyChange();
				FireAssetChanged( new string[1] {"OnHide"} );
			}
		}// set property OnHide

		
		/// <summary>
		/// When an asset is displayed, execute this VBScript
		/// </summary>
		public string OnShow 
		{
			get
			{
				if (_onShow == null)
					_onShow = string.Empty;
				return _onShow;
			}
			set
			{
				_onShow = value;
				NotifyChange();
				FireAssetChanged( new string[1] {"OnShow"} );
			}
		}// set property OnShow

		
		/// <summary>
		/// When the left mouse button clicked on any portion of the asset, then
		/// execute this VBScript.
		/// </summary>
		public string OnLeftClick 
		{
			get
			{
				if (_onLeftClick == null)
					_onLeftClick = string.Empty;
				return _onLeftClick;
			}
			set
			{
				_onLeftClick = value;
				NotifyChange();
				FireAssetChanged( new string[1] {"OnLeftClick"} );
			}
		}// set property OnLeftClick

		
		/// <summary>
		/// When the right mouse button clicks on any portion of the asset, then
		/// execute this VBScript.
		/// </summary>
		public string OnRightClick 
		{
			get
			{
				if (_onRightClick == null)
					_onRightClick = string.Empty;
				return _onRightClick;
			}
			set
			{
				_onRightClick = value;
				NotifyChange();
				FireAssetChanged( new string[1] {"OnRightClick"} );
			}
		}// set property OnRightClick

		
		/// <summary>
		/// When the cursor rolls over any portion of the asset, then execute this VBScript.
		/// </summary>
		public string OnRollover 
		{
			get
			{
				if (_onRollover == null)
					_onRollover = string.Empty;
				return _onRollover;
			}
			set
			{
				_onRollover = value;
				NotifyChange();
				FireAssetChanged( new string[1] {"OnRollover"} );
			}
		}// set property OnRollover

		///<summary>
		/// Get or set the text to display on the tool tip for this Asset.
		///</summary>
		public string ToolTipText 
		{
			get
			{
				return _toolTipText;
			}
			set
			{
				_toolTipText = value;
				NotifyChange();
				FireAssetChanged( new string[1] {"ToolTipText"} );
			}
		}// set property ToolTipText
		
		/// <summary>
		/// Not currently used. Intended as a means to execute a function at a
		/// recurring interval. 
		/// </summary>
		public string OnTimer 
		{
			get{ return _onTimer; }
			set
			{
				_onTimer = value;
				NotifyChange();
				FireAssetChanged( new string[1] {"OnTimer"} );
			}
		}// set property OnTimer

		
		/// <summary>
		/// Not currently used. Intended to indicate the time delay before invoking
		/// the OnTimer function.
		/// </summary>
		public uint TimerInterval
		{
			get{ return _timerInterval; }
			set
			{
				_timerInterval = value;
				NotifyChange();
				FireAssetChanged( new string[1] {"TimerInterval"} );
			}
		}// set property TimerInterval

		
		/// <summary>
		/// Not currently used. Intented to indicate the number of times to repeat
		/// the OnTimer repeat.
		/// </summary>
		public uint RepeatTimer
		{
			get{ return _repeatTimer; }
			set
			{
				_repeatTimer = value;
				NotifyChange();
				FireAssetChanged( new string[1] {"RepeatTimer"} );
			}
		}// set property RepeatTimer

		///<summary>
		///The Geometrical relation
		///</summary> 
		public System.Drawing.Rectangle Bounds 
		{
			get
			{
				// A group has no stored extent of its own: its bounds are the union of its live
				// members' bounds.
				if (this.AssetType == "GR")
				{
					int left = Int32.MaxValue;
					int top = Int32.MaxValue;
					int right = Int32.MinValue;
					int bottom = Int32.MinValue;
					
					foreach (Asset child in this.GroupItems) 
					{
						if (child.Bounds.Left < left)
							left = child.Bounds.Left;
						if (child.Bounds.Top < top)
							top = child.Bounds.Top;
						if (child.Bounds.Right > right)
							right = child.Bounds.Right;
						if (child.Bounds.Bottom > bottom)
							bottom = child.Bounds.Bottom;
					}
					
					
					// With no live members the extremes never move, so the width and height
					// overflow; callers should not read Bounds on an empty group.
					return new Rectangle (left, top, right-left, bottom-top);
				}
				return _bounds;
			}
			set
			{
				//Forbid the asset to get too small
				if (value.Height <= 0 || value.Width <= 0)
					return ;
				
				//All the graphicals assets in the group will get moved/resize
				System.Drawing.Rectangle oldBounds = _bounds;
				if (this.AssetType == "GR")
				{	//Moving the group assets
					// The shift is measured against the group's computed union, not _bounds, so
					// moving a group by (10, 5) offsets every member by (10, 5) and leaves their
					// sizes alone.
					int leftShift = value.Location.X - this.Bounds.Location.X;
					int topShift = value.Location.Y - this.Bounds.Location.Y;
					
					foreach (Asset child in this.GroupItems) 
					{
						System.Drawing.Rectangle NewChildBounds = child.Bounds;
						NewChildBounds.Offset(leftShift, topShift);
						child.Bounds = NewChildBounds;
					}
				}//if
				
				// _bounds is stored even for a group, but the getter above never returns it for
				// groups.
				_bounds = value;
				// The old rectangle is passed so the slide can repaint the area the asset has just
				// left.
				NotifyChange(oldBounds);
				FireAssetChanged( new string[1] {"Bounds"} );
			}
		}// get/set property Bounds

		///<summary>
		/// Move only the assets location relative to the left,top corner of presentation
		///</summary> 
		public void Move(Point location)
		{
			// Unlike the Bounds setter, this moves only this asset, not group members, and it
			// skips the size check.
			System.Drawing.Rectangle oldBounds = _bounds;
			_bounds.Location = location;
			NotifyChange(oldBounds);
			FireAssetChanged( new string[1] {"Bounds"} );
		}//method Move ()
		
		///<summary>
		/// Strategy to use in response to Presentation resizing.
		///</summary> 
		public AutosizeMode AutoSize 
		{
			get
			{
				return _autoSize;
			}
			set
			{
				// Autosize changes how the asset is drawn, so the area it covered before is
				// invalidated.
				System.Drawing.Rectangle oldBounds = Bounds;
				_autoSize = value;
				NotifyChange(oldBounds);
				FireAssetChanged( new string[1] {"AutoSize"} );		
			}
		}// get/set property AutoSize
		
		///<summary>
		///Associate another Layer with this Asset.  The layer and this
		///asset must belong to the same Parent container
		///</summary>
		public void AddLayerName(Valbetro.Model.Layer l)
		{
			// Throws ArgumentException when the layer does not belong to the parent or is already
			// on this asset; nothing is added and no event is raised in either case.
			if(!Parent.Layers.Contains(l))
			{
				string msg = string.Format("Parent does not contain the supplied Layer '{0}', Add it to Parent '{1}' first",l.Name,Parent.Presentation);
				throw new ArgumentException(msg);
			}
			if(_layers.Contains(l))
			{
				string msg = string.Format("Layer Collection already Layer '{0}' for Parent '{1}",l.Name,Parent.Presentation);
				throw new ArgumentException(msg);
			}
			_layers.Add(l);
		}//method AddLayerName ()
		
		///<summary>
		///Associate another Layer with this Asset.  The layer and this
		///asset must belong to the same Parent container.  The slide will fire
		///a 'SlideChanged' event and the asset is added to the layer. 
		///</summary>
		public void AddToLayer(Valbetro.Model.Layer addLayer)
		{
			string strMsg;

			if(!Parent.Layers.Contains(addLayer))
			{
				strMsg = string.Format("Parent does not contain the supplied Layer '{0}', Add it to Parent '{1}' first", addLayer.Name, Parent.Presentation);
				throw new ArgumentException(strMsg);
			}//if
			// Unlike AddLayerName, adding a layer the asset already has is not an error here, but
			// the AssetAdded event is still raised.
			if(! _layers.Contains(addLayer))
			{
				_layers.Add(addLayer);
			}//if

			//notify the hosting UI that something changed
			if (this.Parent is Slide)
				((Slide)(Parent)).FireAssetChanged(new SlideChangeArgs(this, SlideChangeType.AssetAdded));
		}//method Add ()

		///<summary>
		///Remove a Layer name tags to this Asset.  The layer and this
		///asset must belong to the same Parent container.  The slide will fire
		///a 'SlideChanged' event and the asset is removed from the layer. 
		///</summary>
		public void RemoveFromLayer(Valbetro.Model.Layer rmvLayer)
		{
			// Both checks run before removal, so a failed call leaves the layer list unchanged.
			if(!_layers.Contains(rmvLayer))
			{
				throw new ArgumentException("Not on the supplied Layer.");
			}
			if(!Parent.Layers.Contains(rmvLayer))
			{
				throw new ArgumentException("Parent does not contain the supplied Layer.");
			}
			_layers.Remove(rmvLayer);

			//notify the hosting UI that something changed
			if (this.Parent is Slide)
				((Slide)(Parent)).FireAssetChanged(new SlideChangeArgs(this, SlideChangeType.AssetRemoved));
		}//method Remove ()

		///<summary>
		///The Layers collection associate this AssetName with the predefined Layers. 
		///</summary>
		public LayerCollection Layers
		{
			get
			{
				return _layers;
			}
		}// get property Layer
		
		/// <summary>
		/// The assignment "Layer = Layer.All;"  takes the place of "Layers.Add(Layer.All);"
		/// </summary>
		public Layer NewLayer
		{	
			set
			{
				// Replaces every existing layer with the single given one.
				_layers.Clear();
				_layers.Add(value);
			}
		} // set property Layer


		///<summary>
		///The type code of this asset.
		/// </summary>
		public string AssetType
		{
			get
			{
				return _assetType;
			}
		}// get property AssetType
		

		///<summary>
		///Get or Set the delay before animations or different 'Actions' begin in hundred of millisecond
		/// </summary>
		public short Delay
		{
			get{ return _delay; }
			set
			{
				_delay = value;
				NotifyChange();
				FireAssetChanged( new string[1] {"Delay"} );
			}
		}// set property Delay
		
		///<summary>
		///Get or Set the effect applied
		///</summary>
		public Effect Effect
		{
			get{ return _effect; }
			set
			{
				_effect = value;
				NotifyChange();
				FireAssetChanged( new string[1] {"Effect"} );
			}
		}// set property Effect
		
		///<summary>
		///Get or Set the grain of the effect applied
		///</summary>
		public short Grain
		{
			get
			{
				return _grain;
			}
			set
			{
				if (value > 0 && value < 256) 
				{
					_grain = value;
					NotifyChange();
					FireAssetChanged( new string[1] {"Grain"} );
				}
				else
				{
					throw new ArgumentException ("Grain must be > 0 and < 255");
				}
			}
		}//set property Grain

		///<summary>
		///Get or Set the font of this asset
		///</summary>
		public System.Drawing.Font Font
		{
			get{ return _font; }
			set
			{
				System.Drawing.Rectangle oldBounds = Bounds;
				_font = value;
				NotifyChange(oldBounds);
				FireAssetChanged( new string[1] {"Font"} );
			}
		}// set property Font
		
		///<summary>
		///Get or Set the foreground color of this asset
		///</summary>
		public System.Drawing.Color ForeColor
		{
			get{ return _foreColor; }
			set
			{
				_foreColor = value;
				NotifyChange();
				FireAssetChanged( new string[1] {"ForeColor"} );
			}
		}// set property ForeColor
		
		///<summary>
		///Get or Set the background color of this asset
		///</summary>
		public System.Drawing.Color BackColor
		{
			get{ return _backColor; }
			set
			{
				_backColor = value;
				NotifyChange();
				FireAssetChanged( new string[1] {"BackColor"} );
			}
		}// set property BackColor
		
		///<summary>
		///Get or Set the MediaPath to be associated with a file element.
		///</summary>
		public MediaPath MediaPath
		{
			get { return _mediaPath; }
			set
			{
				_mediaPath = value;
				NotifyChange();
				FireAssetChanged( new string[1] {"MediaPath"}  );
			}
		}// get/set property MediaPath

		///<summary>
		///Get or Set whether dithering is turned on for the asset
		///</summary>
		public bool IsDithered
		{
			get{ return _isDithered; }
			set
			{
				_isDithered = value;
				NotifyChange();
				FireAssetChanged( new string[1] {"Dither"} );
			}
		}// set property IsDithered
		
		/// <summary>
		/// Is this asset transparent (ie the back color is fuchsia)
		/// </summary>
		public bool IsTransparent
		{
			get			
			{
				if(_colorsEqual(_backColor,Color.Fuchsia))
					return true;
				else
					return false;
			}//get
		}//property IsTransparent

		///<summary>
		///Get the file name as it appears in the database, it may not correspond
		///to an actual file.  Add ',n' at the end where n is a number (0-based) to specify which
		///image frame to use.
		///</summary>
		public string RawFileName
		{
			get
			{
				return _fileName;
			}
		}//get read only RawFileName

		///<summary>
		/// Method returns instance of 'System.IO.FileInfo', or null if the file could not be
		/// resolved uniquely; throws Asset.EmptyFileNameException for an empty file name.
		/// All Assets which use function must call this method with proper arguments.
		///</summary>
		public System.IO.FileInfo FileCheck(string VarName, string VarData)
		{
			// Resolves a name against the media path through the presentation. Returns the file
			// only when exactly one match is found; zero or many matches return null and log a
			// message under VarName. An empty or blank name throws EmptyFileNameException.
			string strMsg;			//used again and again for message strings.

			VarData = VarData.Trim();
			if (VarData.Length == 0)
			{
				throw new Asset.EmptyFileNameException();
			}//if
			
			// The presentation is taken lazily from the parent, so the parent must be set before
			// the first file lookup.
			if (_presentation == null)
			{
				_presentation = this.Parent.Presentation;
			}//if

			ArrayList paths = new ArrayList(2);
			paths.Add(_mediaPath);
			paths.Add(VarData);

			ArrayList fileinfo = new ArrayList(10);
			fileinfo = _presentation.GetFileInfo(paths);
			
			// The first entry returned is the media path, so the match count is one less than the
			// list size; one file found gives a count of 1.
			int itemcount = fileinfo.Count - 1;			//doesn't count the media path

			switch(itemcount)
			{
				// errProperties is static and shared by all assets, so a name already reported by
				// any asset is not reported again.
				case 0:
					//prevent repeated messages for asset.
					if(errProperties.Contains(VarData))
						return null;
					strMsg = string.Format("Unable to find or access file '{0}'.", VarData, VarName);
					i_errorMsgCollection.Add(VarName, strMsg, true);		//'true' to allow dup keys.
					return null;

				case 1:
					//No problem - we found the file.
					errProperties.Remove(VarData);
					// An asset without a media path adopts the one the lookup found, so later
					// relative names resolve against it.
					if(_mediaPath==null)
					{
						_mediaPath =(MediaPath)fileinfo[0];
					}//if
					return (System.IO.FileInfo)fileinfo[1];

				default:
					//Multiple files selected -- can't decide which one to delegate...
					//prevent repeated messages for asset.
					if(errProperties.Contains(VarData))
						return null;
					strMsg = string.Format("File Name must be unique." + "\nFound '{0}' copies.", itemcount.ToString(), VarName);
					// The list of found paths is appended after the count so the user can see
					// which copies clash.
					for(int j=1; j<fileinfo.Count; j++)
						strMsg += fileinfo[j];
					i_errorMsgCollection.Add(VarName, strMsg, true);		//'true' to allow dup keys.
					//prevent repeated messages for asset properties.
					errProperties.Add(VarData);
					return null;
			}//switch
		}// method FileCheck

		///<summary>
		/// Returns 'System.IO.FileInfo' object, bears exactly same behavior as singnature 'set FileName',
		/// that is you can set any asset properties like: file independently without any worries about dependencies
		/// behind it.
		///</summary>
		public System.IO.FileInfo CheckFileName(string fin)
		{
			// Validates a file name and returns its FileInfo or null. An empty name clears
			// _fileName, raises change events and then throws EmptyFileNameException; names
			// shorter than three characters throw ArgumentException.
			if (_presentation == null)
			{
				_presentation = this.Parent.Presentation;
			}//if

			fin = fin.Trim();

			FileInfo fi;
			
			//...........................................................................
			//Length is zero essentially
			if (fin.Length == 0)
			{
				_fileName = "";
				NotifyChange(Bounds);
				FireAssetChanged( new string[1] {"FileName"} );
				throw new EmptyFileNameException();
			}
			else if (fin.Length < 3) 
			{
				throw new ArgumentException("File Name length is less than three characters",fin);
			}//if
			
			//...........................................................................
			//Try with the drive letter.  It may be invalid if the file came from
			//a somewhere else
			fi = null;
			// A name with a drive letter at position 1 is an absolute path; it is converted back
			// to a media-relative name when it differs from the stored full path.
			if (fin.Substring(1, 2) == @":\") 
			{
				//Let's see if the medie path still matches, if it does,
				//we don't need to inform the user that they should use
				//a relative path.
				if (_mediaPath.Path.Length != 0) 
				{
					// MediaFileName gives the name relative to the media path, which is what
					// _fileName stores; only the full path is kept in _fileNameFullPath.
					string mediaRelativeName = _presentation.MediaFileName(_mediaPath, fin);
					if (mediaRelativeName != _fileNameFullPath) 
					{
						fi = FileCheck("FileName", fin);
						if (fi == null) 
						{
							return null;
						}//if
						_fileNameFullPath = fi.FullName;
						_fileName = _presentation.MediaFileName(_mediaPath, _fileNameFullPath);
						
						//send notification
						NotifyChange(Bounds);
						FireAssetChanged( new string[1] {"FileName"} );
					}//if
				}//if
				bool issue = false;
				try 
				{
					fi = new System.IO.FileInfo(fin);
				} 
				catch(Exception drvEx) 
				{
					string strMsg = String.Format("Unable to find file '{0}'; Reason: '{1}'", fin, drvEx.Message);
					i_errorMsgCollection.Add("FileName", strMsg, true);
					issue = true;
				}//catch
				if ((fi == null)&& !issue) 
				{
					string strMsg = String.Format("Unable to find or access file '{0}'", fin);
					i_errorMsgCollection.Add("FileName", strMsg, true);
					issue = true;
				}//if
				if (issue) 
				{
					return null;
				}//if
			}//if
			
			//...........................................................................
			//No drive letter, let's move on.
			fi = FileCheck("FileName", fin);
			
			return fi;
		}// method CheckFileName()
		
		/// <summary>
		/// Get or set the file name with which this asset is associated.
		/// </summary>
		public string FileName 
		{
			// The stored name may carry text after an invalid path character or a '!'; that tail
			// is cut off for the lookup and appended again afterwards, so for "clip.gif!2" the
			// lookup sees "clip.gif" and the result keeps "!2".
			get 
			{
				//Catch where the caller got an empty string
				if (_fileName.Length == 0)
					return "";
				
				// The full path is resolved only once; after that the stored relative name is
				// returned without touching the file system.
				if (_fileNameFullPath.Length == 0) 
				{
					//Get the full path.
					string fileName = _fileName;
					string fileNameOrig = fileName;

					// Bad file path stored in db checkvaluesin file names
					// Added little bit of code for INFORMATION/FILE names for checking crap
					string fileNameTail = string.Empty;
					// safe bet
					int i = _fileName.IndexOfAny(Path.InvalidPathChars);
					if (i != -1)
					{
						fileName = _fileName.Substring(0,i);
						fileNameTail = _fileName.Substring(i);
					}
					// Find files with '!' chars
					i = _fileName.IndexOf('!');
					if (i != -1)
					{
						fileName = _fileName.Substring(0,i);
						fileNameTail = _fileName.Substring(i);
					}
					
					CheckFileName(fileName);
					// When the lookup rewrote the name, the old and new locations are logged so
					// the user can see the file was relinked.
					if (fileNameOrig != _fileName) 
					{
						string strMsg = "Old file location '" + fileNameOrig + fileNameTail + "'" +
							"New file location '" + _fileName + fileNameTail + "'";
						i_errorMsgCollection.Add("FileName", strMsg, true);
						_fileName = _fileName + fileNameTail;
					
					}//if
				}//if					
				
				return _fileName;
			}// get
			set 
			{
				//Catch where the caller set an empty string.
				string sznt = value.Trim();
				// A blank value clears the file name and raises events, but leaves
				// _fileNameFullPath as it was.
				if (sznt.Length == 0) 
				{
					_fileName = string.Empty;
					NotifyChange();
					FireAssetChanged( new string[1] {"FileName"} );
					return;
				}//if
				
				// Bad file path stored in db checkvaluesin file names
				// Parse out file paths with invalid chars and strip
				string fileNameTail = string.Empty;
				// Text from the first invalid path character onward is kept aside and stored after
				// the resolved full path.
				int i = sznt.IndexOfAny(Path.InvalidPathChars);
				if (i != -1)
				{
					sznt = value.Substring(0,i);
					fileNameTail = value.Substring(i);
				}

				System.IO.FileInfo fi = null;
				try 
				{
					fi = CheckFileName(sznt);
					
				} 
				catch(EmptyFileNameException) 
				{
					_fileName = string.Empty;
					return;
				}//catch
				
				//guard against NullReferenceException
				if (fi != null)
				{
					_fileNameFullPath = fi.FullName + fileNameTail;
					_fileName = _presentation.MediaFileName(_mediaPath, _fileNameFullPath);

					//send notification
					NotifyChange();
					FireAssetChanged( new string[1] {"FileName"} );
				}//if
			}// set
		}// set property FileName
		
		public System.IO.FileInfo File
		{
			get
			{	//Catch where the caller got an empty string
				if (_fileName.Length == 0)
				{
					return null;
				}//if
				
				// Resolving the path here also rewrites _fileName and raises change events, so
				// even reading this property can mark the asset changed and repaint it.
				if (_fileNameFullPath.Length == 0) 
				{
					//Get the full path.
					string fileNameTail = string.Empty;			//File Path after an invalid path char
					// The tail after an invalid character is cut from _fileName itself and kept
					// only on the full path.
					int i = _fileName.IndexOfAny(Path.InvalidPathChars);
					if (i != -1)
					{
						fileNameTail = _fileName;
						_fileName = _fileName.Substring(0,i);
						fileNameTail = fileNameTail.Substring(i);
					}//if
					
					FileInfo fi = FileCheck("File", _fileName);
					if (fi == null) 
					{
						return null;
					}//if
					_fileNameFullPath = fi.FullName + fileNameTail;
					_fileName = _presentation.MediaFileName(_mediaPath, _fileNameFullPath);

					//send notification
					NotifyChange(Bounds);
					FireAssetChanged( new string[1] {"FileName"} );
					return fi;
				} 
				else 
				{
					// Once the full path is known, a new FileInfo is built from it each time
					// without checking that the file still exists.
					return new System.IO.FileInfo(_fileNameFullPath);
				}//if
			}
		}// get property File


		///<summary>
		/// Get or set the asset address that controls the handling of mouse rollovers. 
		/// if there is no rollover cursor, the cursor is their default.
		///</summary>
		public string RolloverCursorFileName 
		{
			get 
			{
				//Catch where the caller got an empty string
				if (_rolloverCursorFileName.Length == 0)
					return "";
				
				// The same resolve-once pattern is used by every file-name property below: an
				// empty name gives "" or null, the first read resolves and caches the full path,
				// normalises the stored name and raises change events, and an unresolved name
				// gives "" or null without changing anything.
				if (_rolloverCursorFileNameFullPath.Length == 0) 
				{
					//Get the full path.
					System.IO.FileInfo fi = FileCheck("RolloverCursorFileName", _rolloverCursorFileName);
					if (fi == null) 
					{
						return "";
					}//if
					_rolloverCursorFileNameFullPath = fi.FullName;
					_rolloverCursorFileName = _presentation.MediaFileName(_mediaPath, _rolloverCursorFileNameFullPath);

					//send notification
					NotifyChange();
					FireAssetChanged( new string[1] {"RolloverCursorFileName"} );
				}//if					
				
				return _rolloverCursorFileName;
			}// get
			set 
			{
				//Catch where the caller set an empty string.
				string sznt = value.Trim();
				if (sznt.Length == 0) 
				{
					_rolloverCursorFileName = string.Empty;
					NotifyChange();
					FireAssetChanged( new string[1] {"RolloverCursorFileName"} );
					return;
				}//if

				System.IO.FileInfo fi = FileCheck("RolloverCursorFileName", sznt);
				if (fi == null) 
				{
					return ;
				}//if
				_rolloverCursorFileNameFullPath = fi.FullName;
				_rolloverCursorFileName = _presentation.MediaFileName(_mediaPath, _rolloverCursorFileNameFullPath);

				//send notification
				NotifyChange();
				FireAssetChanged( new string[1] {"RolloverCursorFileName"} );
			}// set
		}// set property RolloverCursorFileName

		///<summary>
		/// Return windows forms cursor object assoiciated with Rollover cursor file name. 
		///</summary>
		public System.Windows.Forms.Cursor RolloverCursor 
		{
			get 
			{
				//Catch where the caller got an empty string
				if (_rolloverCursorFileName.Length == 0)
					return Cursors.Default;
				
				if (_rolloverCursorFileNameFullPath.Length == 0) 
				{
					//Get the full path.
					FileInfo fi = FileCheck("RolloverCursor", _rolloverCursorFileName);
					if (fi == null) 
					{
						return Cursors.Default;
					}//if
					_rolloverCursorFileNameFullPath = fi.FullName;
					_rolloverCursorFileName = _presentation.MediaFileName(_mediaPath, _rolloverCursorFileNameFullPath);

					//send notification
					NotifyChange();
					FireAssetChanged( new string[1] {"RolloverCursorFileName"} );
				}//if					
				
				// A new Cursor is loaded from the file on every read, so callers own each returned
				// cursor.
				return new Cursor ( _rolloverCursorFileNameFullPath );
			}// get
		}// set property RolloverCursor

		///<summary>
		/// Get or set the file name with which this asset is associated with Hotspost.
		///</summary>
		public string HotSpotFileName 
		{
			get 
			{
				//Catch where the caller got an empty string
				if (_hotSpotFileName.Length == 0)
					return "";
				
				if (_hotSpotFileNameFullPath.Length == 0) 
				{
					//Get the full path.
					System.IO.FileInfo fi = FileCheck("HotSpotFileName", _hotSpotFileName);
					if (fi == null) 
					{
						return "";
					}//if
					_hotSpotFileNameFullPath = fi.FullName;
					_hotSpotFileName = _presentation.MediaFileName(_mediaPath, _hotSpotFileNameFullPath);

					//send notification
					NotifyChange();
					FireAssetChanged( new string[1] {"HotSpotFileName"} );
				}//if					
				
				return _hotSpotFileName;
			}// get
			set 
			{
				//Catch where the caller set an empty string.
				string sznt = value.Trim();
				if (sznt.Length == 0) 
				{
					_hotSpotFileName = string.Empty;
					NotifyChange();
					FireAssetChanged( new string[1] {"HotSpotFileName"} );
					return;
				}//if

				System.IO.FileInfo fi = FileCheck("HotSpotFileName", sznt);
				if (fi == null) 
				{
					return ;
				}//if
				_hotSpotFileNameFullPath = fi.FullName;
				_hotSpotFileName = _presentation.MediaFileName(_mediaPath, _hotSpotFileNameFullPath);

				//send notification
				NotifyChange();
				FireAssetChanged( new string[1] {"HotSpotFileName"} );
			}// set
		}// set property HotSpotFileName
		
		/// <summary>
		/// Return 'System.IO.FileInfo' object associated with HotSpotFileName 
		/// False is store in the database.
		/// </summary>
		public System.IO.FileInfo HotSpotFile
		{
			get
			{	//Catch where the caller got an empty string
				if (_hotSpotFileName.Length == 0)
				{
					return null;
				}//if
				
				if (_hotSpotFileNameFullPath.Length == 0) 
				{
					//Get the full path.
					System.IO.FileInfo fi = FileCheck("HotSpotFile", _hotSpotFileName);
					if (fi == null) 
					{
						return null;
					}//if
					_hotSpotFileNameFullPath = fi.FullName;
					_hotSpotFileName = _presentation.MediaFileName(_mediaPath, _hotSpotFileNameFullPath);

					//send notification
					NotifyChange();
					FireAssetChanged( new string[1] {"HotSpotFileName"} );
					return fi;
				} 
				else 
				{
					return new System.IO.FileInfo(_hotSpotFileNameFullPath);
				}//if
			}
		}// get property HotSpotFile

		//-------------------------------------------------------------------------------------
		/// <summary>
		/// Get or set the file from which highlight images are drawn.(Not used Webcontrolset part)
		/// </summary>
		public string HighlightFileName 
		{
			get 
			{
				//Catch where the caller got an empty string
				if (_highlightFileName.Length == 0)
					return "";
				
				if (_highlightFileNameFullPath.Length == 0) 
				{
					//Get the full path.
					System.IO.FileInfo fi = FileCheck("HighlightFileName", _highlightFileName);
					if (fi == null) 
					{
						return "";
					}//if
					_highlightFileNameFullPath = fi.FullName;
					_highlightFileName = _presentation.MediaFileName(_mediaPath, _highlightFileNameFullPath);

					//send notification
					NotifyChange();
					FireAssetChanged( new string[1] {"HighlightFileName"} );
				}//if					
				
				return _highlightFileName;
			}// get
			set 
			{
				//Catch where the caller set an empty string.
				string sznt = value.Trim();
				if (sznt.Length == 0) 
				{
					_highlightFileName = string.Empty;
					NotifyChange();
					FireAssetChanged( new string[1] {"HighlightFileName"} );
					return;
				}//if

				System.IO.FileInfo fi = FileCheck("HighlightFileName", sznt);
				if (fi == null) 
				{
					return ;
				}//if
				_highlightFileNameFullPath = fi.FullName;
				_highlightFileName = _presentation.MediaFileName(_mediaPath, _highlightFileNameFullPath);

				//send notification
				NotifyChange();
				FireAssetChanged( new string[1] {"HighlightFileName"} );
			}// set
		}// set property HighlightFileName
		
		/// <summary>
		/// Return 'System.IO.FileInfo' object associated with HighlightFileName 
		/// False is store in the database.
		/// </summary>
		public System.IO.FileInfo HighlightFile
		{
			get
			{	//Catch where the caller got an empty string
				if (_highlightFileName.Length == 0)
				{
					return null;
				}//if
				
				if (_highlightFileNameFullPath.Length == 0) 
				{
					//Get the full path.
					System.IO.FileInfo fi = FileCheck("HighlightFile", _highlightFileName);
					if (fi == null) 
					{
						return null;
					}//if
					_highlightFileNameFullPath = fi.FullName;
					_highlightFileName = _presentation.MediaFileName(_mediaPath, _highlightFileNameFullPath);

					//send notification
					NotifyChange();
					FireAssetChanged( new string[1] {"HighlightFileName"} );
					return fi;
				} 
				else 
				{
					return new System.IO.FileInfo(_highlightFileNameFullPath);
				}//if
			}
		}// get property HighlightFile

		/// <summary>
		/// Get or set the file from which background images are drawn.
		/// </summary>
		public string BackgroundFileName 
		{
			get 
			{
				//Catch where the caller got an empty string
				if (_backgroundFileName.Length == 0)
					return "";
				
				if (_backgroundFileNameFullPath.Length == 0) 
				{
					//Get the full path.
					System.IO.FileInfo fi = FileCheck("BackgroundFileName", _backgroundFileName);
					if (fi == null) 
					{
						return "";
					}//if
					_backgroundFileNameFullPath = fi.FullName;
					_backgroundFileName = _presentation.MediaFileName(_mediaPath, _backgroundFileNameFullPath);

					//send notification
					NotifyChange();
					FireAssetChanged( new string[1] {"BackgroundFileName"} );
				}//if					
				
				return _backgroundFileName;
			}// get
			set 
			{
				//Catch where the caller set an empty string.
				string sznt = value.Trim();
				if (sznt.Length == 0) 
				{
					_backgroundFileName = string.Empty;
					NotifyChange();
					FireAssetChanged( new string[1] {"BackgroundFileName"} );
					return;
				}//if

				System.IO.FileInfo fi = FileCheck("BackgroundFileName", sznt);
				if (fi == null) 
				{
					return ;
				}//if
				_backgroundFileNameFullPath = fi.FullName;
				_backgroundFileName = _presentation.MediaFileName(_mediaPath, _backgroundFileNameFullPath);

				//send notification
				NotifyChange();
				FireAssetChanged( new string[1] {"BackgroundFileName"} );
			}// set
		}// set property BackgroundFileName
		
		/// <summary>
		/// Return 'System.IO.FileInfo' object associated with BackgroundFileName 
		/// False is store in the database.
		/// </summary>
		public System.IO.FileInfo BackgroundFile
		{
			get
			{	//Catch where the caller got an empty string
				if (_backgroundFileName.Length == 0)
				{
					return null;
				}//if
				
				if (_backgroundFileNameFullPath.Length == 0) 
				{
					//Get the full path.
					System.IO.FileInfo fi = FileCheck("BackgroundFile", _backgroundFileName);
					if (fi == null) 
					{
						return null;
					}//if
					_backgroundFileNameFullPath = fi.FullName;
					_backgroundFileName = _presentation.MediaFileName(_mediaPath, _backgroundFileNameFullPath);

					//send notification
					NotifyChange();
					FireAssetChanged( new string[1] {"BackgroundFileName"} );
					return fi;
				} 
				else 
				{
					return new System.IO.FileInfo(_backgroundFileNameFullPath);
				}//if
			}
		}// get property BackgroundFile

		///<summary>
		/// Get or set the file from which dimmed images are drawn.
		///</summary>
		public string DimmedFileName 
		{
			get 
			{
				//Catch where the caller got an empty string
				if (_dimmedFileName.Length == 0)
					return "";
				
				if (_dimmedFileNameFullPath.Length == 0) 
				{
					//Get the full path.
					System.IO.FileInfo fi = FileCheck("DimmedFileName", _dimmedFileName);
					if (fi == null) 
					{
						return "";
					}//if
					_dimmedFileNameFullPath = fi.FullName;
					_dimmedFileName = _presentation.MediaFileName(_mediaPath, _dimmedFileNameFullPath);

					//send notification
					NotifyChange();
					FireAssetChanged( new string[1] {"DimmedFileName"} );
				}//if					
				return _dimmedFileName;
			}// get
			set 
			{
				//Catch where the caller set an empty string.
				string sznt = value.Trim();
				if (sznt.Length == 0) 
				{
					_dimmedFileName = string.Empty;
					NotifyChange();
					FireAssetChanged( new string[1] {"DimmedFileName"} );
					return;
				}//if

				System.IO.FileInfo fi = FileCheck("DimmedFileName", sznt);
				if (fi == null) 
				{
					return ;
				}//if
				_dimmedFileNameFullPath = fi.FullName;
				_dimmedFileName = _presentation.MediaFileName(_mediaPath, _dimmedFileNameFullPath);

				//send notification
				NotifyChange();
				FireAssetChanged( new string[1] {"DimmedFileName"} );
			}// set
		}// set property DimmedFileName
		

		/// <summary>
		/// Return 'System.IO.FileInfo' object associated with DimmedFileName 
		/// False is store in the database.
		/// </summary>
		public System.IO.FileInfo DimmedFile
		{
			get
			{	//Catch where the caller got an empty string
				if (_dimmedFileName.Length == 0)
				{
					return null;
				}//if
				
				// Unlike the other file getters, this one and BottomPressedFile resolve the path
				// without raising change events.
				if (_dimmedFileNameFullPath.Length == 0) 
				{
					//Get the full path.
					System.IO.FileInfo fi = FileCheck("DimmedFileName", _dimmedFileName);
					if (fi == null) 
					{
						return null;
					}//if
					_dimmedFileNameFullPath = fi.FullName;
					_dimmedFileName = _presentation.MediaFileName(_mediaPath, _dimmedFileNameFullPath);
					return fi;
				} 
				else 
				{
					return new System.IO.FileInfo(_dimmedFileNameFullPath);
				}//if
			}
		}// get property DimmedFile

		
		///<summary>
		///Get or set the file from which the scroll bar  background images are drawn.
		///</summary>
		public string RailBackgroundFileName 
		{
			get 
			{
				//Catch where the caller got an empty string
				if (_railBackgroundFileName.Length == 0)
					return "";
				
				if (_railBackgroundFileNameFullPath.Length == 0) 
				{
					//Get the full path.
					System.IO.FileInfo fi = FileCheck("RailBackgroundFileName", _railBackgroundFileName);
					if (fi == null) 
					{
						return "";
					}//if
					_railBackgroundFileNameFullPath = fi.FullName;
					_railBackgroundFileName = _presentation.MediaFileName(_mediaPath, _railBackgroundFileNameFullPath);

					//send notification
					NotifyChange();
					// The change event here reports the property as "RailBackground", not
					// "RailBackgroundFileName", in the getter and the setter alike.
					FireAssetChanged( new string[1] {"RailBackground"} );
				}//if					
				
				return _railBackgroundFileName;
			}// get
			set 
			{
				//Catch where the caller set an empty string.
				string sznt = value.Trim();
				if (sznt.Length == 0) 
				{
					_railBackgroundFileName = string.Empty;
					NotifyChange();
					FireAssetChanged( new string[1] {"RailBackgroundFileName"} );
					return;
				}//if

				System.IO.FileInfo fi = FileCheck("RailBackgroundFileName", sznt);
				if (fi == null) 
				{
					return ;
				}//if
				_railBackgroundFileNameFullPath = fi.FullName;
				_railBackgroundFileName = _presentation.MediaFileName(_mediaPath, _railBackgroundFileNameFullPath);

				//send notification
				NotifyChange();
				FireAssetChanged( new string[1] {"RailBackground"} );
			}// set
		}// set property RailBackgroundFileName
		
		/// <summary>
		/// Return 'System.IO.FileInfo' object associated with RailBackgroundFileName 
		/// False is store in the database.
		/// </summary>
		public System.IO.FileInfo RailBackgroundFile
		{
			get
			{	//Catch where the caller got an empty string
				if (_railBackgroundFileName.Length == 0)
				{
					return null;
				}//if
				
				if (_railBackgroundFileNameFullPath.Length == 0) 
				{
					//Get the full path.
					System.IO.FileInfo fi = FileCheck("RailBackgroundFile", _railBackgroundFileName);
					if (fi == null) 
					{
						return null;
					}//if
					_railBackgroundFileNameFullPath = fi.FullName;
					_railBackgroundFileName = _presentation.MediaFileName(_mediaPath, _railBackgroundFileNameFullPath);

					//send notification
					NotifyChange();
					FireAssetChanged( new string[1] {"RailBackground"} );
					return fi;
				} 
				else 
				{
					return new System.IO.FileInfo(_railBackgroundFileNameFullPath);
				}//if
			}
		}// get property RailBackgroundFile

		
		/// <summary>
		/// Get or set the file from which the bottom button normal images are drawn.
		/// </summary>
		public string BottomNormalFileName 
		{
			get 
			{
				//Catch where the caller got an empty string
				if (_bottomNormalFileName.Length == 0)
					return "";
				
				if (_bottomNormalFileNameFullPath.Length == 0) 
				{
					//Get the full path.
					System.IO.FileInfo fi = FileCheck("BottomNormalFileName", _bottomNormalFileName);
					if (fi == null) 
					{
						return "";
					}//if
					_bottomNormalFileNameFullPath = fi.FullName;
					_bottomNormalFileName = _presentation.MediaFileName(_mediaPath, _bottomNormalFileNameFullPath);

					//send notification
					NotifyChange();
					FireAssetChanged( new string[1] {"BottomNormalFileName"} );
				}//if					
				
				return _bottomNormalFileName;
			}// get
			set 
			{
				//Catch where the caller set an empty string.
				string sznt = value.Trim();
				if (sznt.Length == 0) 
				{
					_bottomNormalFileName = string.Empty;
					NotifyChange();
					FireAssetChanged( new string[1] {"BottomNormalFileName"} );
					return;
				}//if

				System.IO.FileInfo fi = FileCheck("BottomNormalFileName", sznt);
				if (fi == null) 
				{
					return ;
				}//if
				_bottomNormalFileNameFullPath = fi.FullName;
				_bottomNormalFileName = _presentation.MediaFileName(_mediaPath, _bottomNormalFileNameFullPath);

				//send notification
				NotifyChange();
				FireAssetChanged( new string[1] {"BottomNormalFileName"} );
			}// set
		}// set property BottomNormalFileName
		
		/// <summary>
		/// Return 'System.IO.FileInfo' object associated with BottomNormalFileName 
		/// False is store in the database.
		/// </summary>
		public System.IO.FileInfo BottomNormalFile
		{
			get
			{	//Catch where the caller got an empty string
				if (_bottomNormalFileName.Length == 0)
				{
					return null;
				}//if
				
				if (_bottomNormalFileNameFullPath.Length == 0) 
				{
					//Get the full path.
					System.IO.FileInfo fi = FileCheck("BottomNormalFile", _bottomNormalFileName);
					if (fi == null) 
					{
						return null;
					}//if
					_bottomNormalFileNameFullPath = fi.FullName;
					_bottomNormalFileName = _presentation.MediaFileName(_mediaPath, _bottomNormalFileNameFullPath);
					
					//send notification
					NotifyChange();
					FireAssetChanged( new string[1] {"BottomNormalFileName"} );
					return fi;
				} 
				else 
				{
					return new System.IO.FileInfo(_bottomNormalFileNameFullPath);
				}//if
			}
		}// get property BottomNormalFile

		/// <summary>
		/// Get or set the file from which the bottom button pressed images are drawn.
		/// </summary>
		public string BottomPressedFileName 
		{
			get 
			{
				//Catch where the caller got an empty string
				if (_bottomPressedFileName.Length == 0)
					return "";
				
				if (_bottomPressedFileNameFullPath.Length == 0) 
				{
					//Get the full path.
					System.IO.FileInfo fi = FileCheck("BottomPressedFileName", _bottomPressedFileName);
					if (fi == null) 
					{
						return "";
					}//if
					_bottomPressedFileNameFullPath = fi.FullName;
					_bottomPressedFileName = _presentation.MediaFileName(_mediaPath, _bottomPressedFileNameFullPath);

					//send notification
					NotifyChange();
					FireAssetChanged( new string[1] {"BottomPressedFileName"} );
				}//if					
				
				return _bottomPressedFileName;
			}// get
			set 
			{
				//Catch where the caller set an empty string.
				string sznt = value.Trim();
				if (sznt.Length == 0) 
				{
					_bottomPressedFileName = string.Empty;
					NotifyChange();
					FireAssetChanged( new string[1] {"BottomPressedFileName"} );
					return;
				}//if

				System.IO.FileInfo fi = FileCheck("BottomPressedFileName", sznt);
				if (fi == null) 
				{
					return ;
				}//if
				_bottomPressedFileNameFullPath = fi.FullName;
				_bottomPressedFileName = _presentation.MediaFileName(_mediaPath, _bottomPressedFileNameFullPath);
				//send notification
				NotifyChange();
				FireAssetChanged( new string[1] {"BottomPressedFileName"} );
			}// set
		}// set property BottomPressedFileName
		
		/// <summary>
		/// Return 'System.IO.FileInfo' object associated with BottomPressedFileName 
		/// False is store in the database.
		/// </summary>
		public System.IO.FileInfo BottomPressedFile
		{
			get
			{	//Catch where the caller got an empty string
				if (_bottomPressedFileName.Length == 0)
				{
					return null;
				}//if
				
				if (_bottomPressedFileNameFullPath.Length == 0) 
				{
					//Get the full path.
					System.IO.FileInfo fi = FileCheck("BottomPressedFile", _bottomPressedFileName);
					if (fi == null) 
					{
						return null;
					}//if
					_bottomPressedFileNameFullPath = fi.FullName;
					_bottomPressedFileName = _presentation.MediaFileName(_mediaPath, _bottomPressedFileNameFullPath);
					return fi;
				} 
				else 
				{
					return new System.IO.FileInfo(_bottomPressedFileNameFullPath);
				}//if
			}
		}// get property BottomPressedFile

		/// <summary>
		/// Get or set the file from which the bottom button Rollover images are drawn.
		/// </summary>
		public string BottomRolloverFileName 
		{
			get 
			{
				//Catch where the caller got an empty string
				if (_bottomRolloverFileName.Length == 0)
					return "";
				
				if (_bottomRolloverFileNameFullPath.Length == 0) 
				{
					//Get the full path.
					System.IO.FileInfo fi = FileCheck("BottomRolloverFileName", _bottomRolloverFileName);
					if (fi == null) 
					{
						return "";
					}//if
					_bottomRolloverFileNameFullPath = fi.FullName;
					_bottomRolloverFileName = _presentation.MediaFileName(_mediaPath, _bottomRolloverFileNameFullPath);

					//send notification
					NotifyChange();
					FireAssetChanged( new string[1] {"BottomRolloverFileName"} );
				}//if					
				
				return _bottomRolloverFileName;
			}// get
			set 
			{
				//Catch where the caller set an empty string.
				string sznt = value.Trim();
				if (sznt.Length == 0) 
				{
					_bottomRolloverFileName = "";
					NotifyChange();
					FireAssetChanged( new string[1] {"BottomRolloverFileName"} );
					return;
				}//if

				System.IO.FileInfo fi = FileCheck("BottomRolloverFileName", sznt);
				if (fi == null) 
				{
					return ;
				}//if
				_bottomRolloverFileNameFullPath = fi.FullName;
				_bottomRolloverFileName = _presentation.MediaFileName(_mediaPath, _bottomRolloverFileNameFullPath);

				//send notification
				NotifyChange();
				FireAssetChanged( new string[1] {"BottomRolloverFileName"} );
			}// set
		}// set property BottomRolloverFileName
		
		/// <summary>
		/// Return 'System.IO.FileInfo' object associated with BottomRolloverFileName 
		/// False is store in the database.
		/// </summary>
		public System.IO.FileInfo BottomRolloverFile
		{
			get
			{	//Catch where the caller got an empty string
				if (_bottomRolloverFileName.Length == 0)
				{
					return null;
				}//if
				
				if (_bottomRolloverFileNameFullPath.Length == 0) 
				{
					//Get the full path.
					System.IO.FileInfo fi = FileCheck("BottomRolloverFile", _bottomRolloverFileName);
					if (fi == null) 
					{
						return null;
					}//if
					_bottomRolloverFileNameFullPath = fi.FullName;
					_bottomRolloverFileName = _presentation.MediaFileName(_mediaPath, _bottomRolloverFileNameFullPath);

					//send notification
					NotifyChange();
					FireAssetChanged( new string[1] {"BottomRolloverFileName"} );
					return fi;
				} 
				else 
				{
					return new System.IO.FileInfo(_bottomRolloverFileNameFullPath);
				}//if
			}
		}// get property BottomRolloverFile

		/// <summary>
		/// Get or set the file from which the slider normal button images are drawn.
		/// </summary>
		public string SliderNormalFileName 
		{
			get 
			{
				//Catch where the caller got an empty string
				if (_sliderNormalFileName.Length == 0)
					return "";
				
				if (_sliderNormalFileNameFullPath.Length == 0) 
				{
					//Get the full path.
					System.IO.FileInfo fi = FileCheck("SliderNormalFileName", _sliderNormalFileName);
					if (fi == null) 
					{
						return "";
					}//if
					_sliderNormalFileNameFullPath = fi.FullName;
					_sliderNormalFileName = _presentation.MediaFileName(_mediaPath, _sliderNormalFileNameFullPath);

					//send notification
					NotifyChange();
					FireAssetChanged( new string[1] {"SliderNormalFileName"} );
				}//if					
				
				return _sliderNormalFileName;
			}// get
			set 
			{
				//Catch where the caller set an empty string.
				string sznt = value.Trim();
				if (sznt.Length == 0) 
				{
					_sliderNormalFileName = "";
					NotifyChange();
					FireAssetChanged( new string[1] {"SliderNormalFileName"} );
					return;
				}//if

				System.IO.FileInfo fi = FileCheck("SliderNormalFileName", sznt);
				if (fi == null) 
				{
					return ;
				}//if
				_sliderNormalFileNameFullPath = fi.FullName;
				_sliderNormalFileName = _presentation.MediaFileName(_mediaPath, _sliderNormalFileNameFullPath);

				//send notification
				NotifyChange();
				FireAssetChanged( new string[1] {"SliderNormalFileName"} );
			}// set
		}// set property SliderNormalFileName
		
		/// <summary>
		/// Return 'System.IO.FileInfo' object associated with SliderNormalFileName 
		/// False is store in the database.
		/// </summary>
		public System.IO.FileInfo SliderNormalFile
		{
			get
			{	//Catch where the caller got an empty string
				if (_sliderNormalFileName.Length == 0)
				{
					return null;
				}//if
				
				if (_sliderNormalFileNameFullPath.Length == 0) 
				{
					//Get the full path.
					System.IO.FileInfo fi = FileCheck("SliderNormalFile", _sliderNormalFileName);
					if (fi == null) 
					{
						return null;
					}//if
					_sliderNormalFileNameFullPath = fi.FullName;
					_sliderNormalFileName = _presentation.MediaFileName(_mediaPath, _sliderNormalFileNameFullPath);

					//send notification
					NotifyChange();
					FireAssetChanged( new string[1] {"SliderNormalFileName"} );
					return fi;
				} 
				else 
				{
					return new System.IO.FileInfo(_sliderNormalFileNameFullPath);
				}//if
			}
		}// get property SliderNormalFile

		// ---------------

		/// <summary>
		/// Get or set the file from which the slider pressed  images are drawn.
		/// </summary>
		public string SliderPressedFileName 
		{
			get 
			{
				//Catch where the caller got an empty string
				if (_sliderPressedFileName.Length == 0)
					return "";
				
				if (_sliderPressedFileNameFullPath.Length == 0) 
				{
					//Get the full path.
					System.IO.FileInfo fi = FileCheck("SliderPressedFileName", _sliderPressedFileName);
					if (fi == null) 
					{
						return "";
					}//if
					_sliderPressedFileNameFullPath = fi.FullName;
					_sliderPressedFileName = _presentation.MediaFileName(_mediaPath, _sliderPressedFileNameFullPath);

					//send notification
					NotifyChange();
					FireAssetChanged( new string[1] {"SliderPressedFileName"} );
				}//if					
				
				return _sliderPressedFileName;
			}// get
			set 
			{
				//Catch where the caller set an empty string.
				string sznt = value.Trim();
				if (sznt.Length == 0) 
				{
					_sliderPressedFileName = "";
					NotifyChange();
					FireAssetChanged( new string[1] {"SliderPressedFileName"} );
					return;
				}//if

				System.IO.FileInfo fi = FileCheck("SliderPressedFileName", sznt);
				if (fi == null) 
				{
					return ;
				}//if
				_sliderPressedFileNameFullPath = fi.FullName;
				_sliderPressedFileName = _presentation.MediaFileName(_mediaPath, _sliderPressedFileNameFullPath);

				//send notification
				NotifyChange();
				FireAssetChanged( new string[1] {"SliderPressedFileName"} );
			}// set
		}// set property SliderPressedFileName
		
		/// <summary>
		/// Return 'System.IO.FileInfo' object associated with SliderPressedFileName 
		/// False is store in the database.
		/// </summary>
		public System.IO.FileInfo SliderPressedFile
		{
			get
			{	//Catch where the caller got an empty string
				if (_sliderPressedFileName.Length == 0)
				{
					return null;
				}//if
				
				if (_sliderPressedFileNameFullPath.Length == 0) 
				{
					//Get the full path.
					System.IO.FileInfo fi = FileCheck("SliderPressedFile", _sliderPressedFileName);
					if (fi == null) 
					{
						return null;
					}//if
					_sliderPressedFileNameFullPath = fi.FullName;
					_sliderPressedFileName = _presentation.MediaFileName(_mediaPath, _sliderPressedFileNameFullPath);

					//send notification
					NotifyChange();
					FireAssetChanged( new string[1] {"SliderPressedFileName"} );
					return fi;
				} 
				else 
				{
					return new System.IO.FileInfo(_sliderPressedFileNameFullPath);
				}//if
			}
		}// get property SliderPressedFile

		// ------------------------

		/// <summary>
		/// Get or set the file from which the slider Rollover images are drawn.
		/// </summary>
		public string SliderRolloverFileName 
		{
			get 
			{
				//Catch where the caller got an empty string
				if (_sliderRolloverFileName.Length == 0)
					return "";
				
				if (_sliderRolloverFileNameFullPath.Length == 0) 
				{
					//Get the full path.
					System.IO.FileInfo fi = FileCheck("SliderRolloverFileName", _sliderRolloverFileName);
					if (fi == null) 
					{
						return "";
					}//if
					_sliderRolloverFileNameFullPath = fi.FullName;
					_sliderRolloverFileName = _presentation.MediaFileName(_mediaPath, _sliderRolloverFileNameFullPath);
					
					//send notification
					NotifyChange();
					FireAssetChanged( new string[1] {"SliderRolloverFileName"} );
				}//if					
				
				return _sliderRolloverFileName;
			}// get
			set 
			{
				//Catch where the caller set an empty string.
				string sznt = value.Trim();
				if (sznt.Length == 0) 
				{
					_sliderRolloverFileName = "";
					NotifyChange();
					FireAssetChanged( new string[1] {"SliderRolloverFileName"} );
					return;
				}//if

				System.IO.FileInfo fi = FileCheck("SliderRolloverFileName", sznt);
				if (fi == null) 
				{
					return ;
				}//if
				_sliderRolloverFileNameFullPath = fi.FullName;
				_sliderRolloverFileName = _presentation.MediaFileName(_mediaPath, _sliderRolloverFileNameFullPath);

				//send notification
				NotifyChange();
				FireAssetChanged( new string[1] {"SliderRolloverFileName"} );
			}// set
		}// set property SliderRolloverFileName
		
		/// <summary>
		/// Return 'System.IO.FileInfo' object associated with SliderRolloverFileName 
		/// False is store in the database.
		/// </summary>
		public System.IO.FileInfo SliderRolloverFile
		{
			get
			{	//Catch where the caller got an empty string
				if (_sliderRolloverFileName.Length == 0)
				{
					return null;
				}//if
				
				if (_sliderRolloverFileNameFullPath.Length == 0) 
				{
					//Get the full path.
					System.IO.FileInfo fi = FileCheck("SliderRolloverFile", _sliderRolloverFileName);
					if (fi == null) 
					{
						return null;
					}//if
					_sliderRolloverFileNameFullPath = fi.FullName;
					_sliderRolloverFileName = _presentation.MediaFileName(_mediaPath, _sliderRolloverFileNameFullPath);

					//send notification
					NotifyChange();
					FireAssetChanged( new string[1] {"SliderRolloverFileName"} );
					return fi;
				} 
				else 
				{
					return new System.IO.FileInfo(_sliderRolloverFileNameFullPath);
				}//if
			}
		}// get property SliderRolloverFile

		// ----------------------

		/// <summary>
		/// Get or set the file from which the top button normal images are drawn.
		/// </summary>
		public string TopNormalFileName 
		{
			get 
			{
				//Catch where the caller got an empty string
				if (_topNormalFileName.Length == 0)
					return "";
				
				if (_topNormalFileNameFullPath.Length == 0) 
				{
					//Get the full path.
					System.IO.FileInfo fi = FileCheck("TopNormalFileName", _topNormalFileName);
					if (fi == null) 
					{
						return "";
					}//if
					_topNormalFileNameFullPath = fi.FullName;
					_topNormalFileName = _presentation.MediaFileName(_mediaPath, _topNormalFileNameFullPath);

					//send notification
					NotifyChange();
					FireAssetChanged( new string[1] {"TopNormalFileName"} );
				}//if					
				
				return _topNormalFileName;
			}// get
			set 
			{
				//Catch where the caller set an empty string.
				string sznt = value.Trim();
				if (sznt.Length == 0) 
				{
					_topNormalFileName = "";
					NotifyChange();
					FireAssetChanged( new string[1] {"TopNormalFileName"} );
					return;
				}//if

				System.IO.FileInfo fi = FileCheck("TopNormalFileName", sznt);
				if (fi == null) 
				{
					return ;
				}//if
				_topNormalFileNameFullPath = fi.FullName;
				_topNormalFileName = _presentation.MediaFileName(_mediaPath, _topNormalFileNameFullPath);
				NotifyChange();
				FireAssetChanged( new string[1] {"TopNormalFileName"} );
			}// set
		}// set property TopNormalFileName
		
		/// <summary>
		/// Return 'System.IO.FileInfo' object associated with TopNormalFileName 
		/// False is store in the database.
		/// </summary>
		public System.IO.FileInfo TopNormalFile
		{
			get
			{	//Catch where the caller got an empty string
				if (_topNormalFileName.Length == 0)
				{
					return null;
				}//if
				
				if (_topNormalFileNameFullPath.Length == 0) 
				{
					//Get the full path.
					System.IO.FileInfo fi = FileCheck("TopNormalFile", _topNormalFileName);
					if (fi == null) 
					{
						return null;
					}//if
					_topNormalFileNameFullPath = fi.FullName;
					_topNormalFileName = _presentation.MediaFileName(_mediaPath, _topNormalFileNameFullPath);

					//send notification
					NotifyChange();
					FireAssetChanged( new string[1] {"TopNormalFileName"} );
					return fi;
				} 
				else 
				{
					return new System.IO.FileInfo(_topNormalFileNameFullPath);
				}//if
			}
		}// get property TopNormalFile

		// ---------------

		/// <summary>
		/// Get or set the file from which the top button pressed  images are drawn.
		/// </summary>
		public string TopPressedFileName 
		{
			get 
			{
				//Catch where the caller got an empty string
				if (_topPressedFileName.Length == 0)
					return "";
				
				if (_topPressedFileNameFullPath.Length == 0) 
				{
					//Get the full path.
					System.IO.FileInfo fi = FileCheck("TopPressedFileName", _topPressedFileName);
					if (fi == null) 
					{
						return "";
					}//if
					_topPressedFileNameFullPath = fi.FullName;
					_topPressedFileName = _presentation.MediaFileName(_mediaPath, _topPressedFileNameFullPath);

					//send notification
					NotifyChange();
					FireAssetChanged( new string[1] {"TopPressedFileName"} );
				}//if					
				
				return _topPressedFileName;
			}// get
			set 
			{
				//Catch where the caller set an empty string.
				string sznt = value.Trim();
				if (sznt.Length == 0) 
				{
					_topPressedFileName = string.Empty;
					NotifyChange();
					FireAssetChanged( new string[1] {"TopPressedFileName"} );
					return;
				}//if

				System.IO.FileInfo fi = FileCheck("TopPressedFileName", sznt);
				if (fi == null) 
				{
					return ;
				}//if
				_topPressedFileNameFullPath = fi.FullName;
				_topPressedFileName = _presentation.MediaFileName(_mediaPath, _topPressedFileNameFullPath);

				//send notification
				NotifyChange();
				FireAssetChanged( new string[1] {"TopPressedFileName"} );
			}// set
		}// set property TopPressedFileName
		
		/// <summary>
		/// Return 'System.IO.FileInfo' object associated with TopPressedFileName 
		/// False is store in the database.
		/// </summary>
		public System.IO.FileInfo TopPressedFile
		{
			get
			{	//Catch where the caller got an empty string
				if (_topPressedFileName.Length == 0)
				{
					return null;
				}//if
				
				if (_topPressedFileNameFullPath.Length == 0) 
				{
					//Get the full path.
					System.IO.FileInfo fi = FileCheck("TopPressedFile", _topPressedFileName);
					if (fi == null) 
					{
						return null;
					}//if
					_topPressedFileNameFullPath = fi.FullName;
					_topPressedFileName = _presentation.MediaFileName(_mediaPath, _topPressedFileNameFullPath);

					//send notification
					NotifyChange();
					FireAssetChanged( new string[1] {"TopPressedFileName"} );
					return fi;
				} 
				else 
				{
					return new System.IO.FileInfo(_topPressedFileNameFullPath);
				}//if
			}
		}// get property TopPressedFile

		/// <summary>
		/// Get or set the file from which the top button Rollover images are drawn.
		/// </summary>
		public string TopRolloverFileName 
		{
			get 
			{
				//Catch where the caller got an empty string
				if (_topRolloverFileName.Length == 0)
					return "";
				
				if (_topRolloverFileNameFullPath.Length == 0) 
				{
					//Get the full path.
					System.IO.FileInfo fi = FileCheck("TopRolloverFileName", _topRolloverFileName);
					if (fi == null) 
					{
						return "";
					}//if
					_topRolloverFileNameFullPath = fi.FullName;
					_topRolloverFileName = _presentation.MediaFileName(_mediaPath, _topRolloverFileNameFullPath);

					//send notification
					NotifyChange();
					FireAssetChanged( new string[1] {"TopRolloverFileName"} );
				}//if					
				
				return _topRolloverFileName;
			}// get
			set 
			{
				//Catch where the caller set an empty string.
				string sznt = value.Trim();
				if (sznt.Length == 0) 
				{
					_topRolloverFileName = "";
					NotifyChange();
					FireAssetChanged( new string[1] {"TopRolloverFileName"} );
					return;
				}//if

				System.IO.FileInfo fi = FileCheck("TopRolloverFileName", sznt);
				if (fi == null) 
				{
					return ;
				}//if
				_topRolloverFileNameFullPath = fi.FullName;
				_topRolloverFileName = _presentation.MediaFileName(_mediaPath, _topRolloverFileNameFullPath);

				//send notification
				NotifyChange();
				FireAssetChanged( new string[1] {"TopRolloverFileName"} );
			}// set
		}// set property TopRolloverFileName
		
		/// <summary>
		/// Return 'System.IO.FileInfo' object associated with TopRolloverFileName 
		/// False is store in the database.
		/// </summary>
		public System.IO.FileInfo TopRolloverFile
		{
			get
			{	//Catch where the caller got an empty string
				if (_topRolloverFileName.Length == 0)
				{
					return null;
				}//if
				
				if (_topRolloverFileNameFullPath.Length == 0) 
				{
					//Get the full path.
					System.IO.FileInfo fi = FileCheck("TopRolloverFile", _topRolloverFileName);
					if (fi == null) 
					{
						return null;
					}//if
					_topRolloverFileNameFullPath = fi.FullName;
					_topRolloverFileName = _presentation.MediaFileName(_mediaPath, _topRolloverFileNameFullPath);

					//send notification
					NotifyChange();
					FireAssetChanged( new string[1] {"TopRolloverFileName"} );
					return fi;
				} 
				else 
				{
					return new System.IO.FileInfo(_topRolloverFileNameFullPath);
				}//if
			}
		}// get property TopRolloverFile

		// --------------------

		/// <summary>
		/// Get or set the file from which the checked images are drawn.
		/// </summary>
		public string CheckedFileName 
		{
			get 
			{
				//Catch where the caller got an empty string
				if (_checkedFileName.Length == 0)
					return "";
				
				if (_checkedFileNameFullPath.Length == 0) 
				{
					//Get the full path.
					System.IO.FileInfo fi = FileCheck("CheckedFileName", _checkedFileName);
					if (fi == null) 
					{
						return "";
					}//if
					_checkedFileNameFullPath = fi.FullName;
					_checkedFileName = _presentation.MediaFileName(_mediaPath, _checkedFileNameFullPath);

					//send notification
					NotifyChange();
					FireAssetChanged( new string[1] {"CheckedFileName"} );
				}//if					
				
				return _checkedFileName;
			}// get
			set 
			{
				//Catch where the caller set an empty string.
				string sznt = value.Trim();
				if (sznt.Length == 0) 
				{
					_checkedFileName = string.Empty;
					NotifyChange();
					FireAssetChanged( new string[1] {"CheckedFileName"} );
					return;
				}//if

				System.IO.FileInfo fi = FileCheck("CheckedFileName", sznt);
				if (fi == null) 
				{
					return ;
				}//if
				_checkedFileNameFullPath = fi.FullName;
				_checkedFileName = _presentation.MediaFileName(_mediaPath, _checkedFileNameFullPath);

				//send notification
				NotifyChange();
				FireAssetChanged( new string[1] {"CheckedFileName"} );
			}// set
		}// set property CheckedFileName
		
		/// <summary>
		/// Return 'System.IO.FileInfo' object associated with CheckedFileName 
		/// False is store in the database.
		/// </summary>
		public System.IO.FileInfo CheckedFile
		{
			get
			{	//Catch where the caller got an empty string
				if (_checkedFileName.Length == 0)
				{
					return null;
				}//if
				
				if (_checkedFileNameFullPath.Length == 0) 
				{
					//Get the full path.
					System.IO.FileInfo fi = FileCheck("CheckedFile", _checkedFileName);
					if (fi == null) 
					{
						return null;
					}//if
					_checkedFileNameFullPath = fi.FullName;
					_checkedFileName = _presentation.MediaFileName(_mediaPath, _checkedFileNameFullPath);

					//send notification
					NotifyChange();
					FireAssetChanged( new string[1] {"CheckedFileName"} );
					return fi;
				} 
				else 
				{
					return new System.IO.FileInfo(_checkedFileNameFullPath);
				}//if
			}
		}// get property CheckedFile

		/// <summary>
		/// Get or set the file from which the unchecked images are drawn.
		/// </summary>
		public string UncheckedFileName 
		{
			get 
			{
				//Catch where the caller got an empty string
				if (_uncheckedFileName.Length == 0)
					return "";
				
				if (_uncheckedFileNameFullPath.Length == 0) 
				{
					//Get the full path.
					System.IO.FileInfo fi = FileCheck("UncheckedFileName", _uncheckedFileName);
					if (fi == null) 
					{
						return "";
					}//if
					_uncheckedFileNameFullPath = fi.FullName;
					_uncheckedFileName = _presentation.MediaFileName(_mediaPath, _uncheckedFileNameFullPath);

					//send notification
					NotifyChange();
					FireAssetChanged( new string[1] {"UncheckedFileName"} );
				}//if					
				
				return _uncheckedFileName;
			}// get
			set 
			{
				//Catch where the caller set an empty string.
				string sznt = value.Trim();
				if (sznt.Length == 0) 
				{
					_uncheckedFileName = "";
					NotifyChange();
					FireAssetChanged( new string[1] {"UncheckedFileName"} );
					return;
				}//if

				System.IO.FileInfo fi = FileCheck("UncheckedFileName", sznt);
				if (fi == null) 
				{
					return ;
				}//if
				_uncheckedFileNameFullPath = fi.FullName;
				_uncheckedFileName = _presentation.MediaFileName(_mediaPath, _uncheckedFileNameFullPath);

				//send notification
				NotifyChange();
				FireAssetChanged( new string[1] {"UncheckedFileName"} );
			}// set
		}// set property UncheckedFileName
		
		/// <summary>
		/// Return 'System.IO.FileInfo' object associated with UncheckedFileName 
		/// False is store in the database.
		/// </summary>
		public System.IO.FileInfo UncheckedFile
		{
			get
			{	//Catch where the caller got an empty string
				if (_uncheckedFileName.Length == 0)
				{
					return null;
				}//if
				
				if (_uncheckedFileNameFullPath.Length == 0) 
				{
					//Get the full path.
					System.IO.FileInfo fi = FileCheck("UncheckedFile", _uncheckedFileName);
					if (fi == null) 
					{
						return null;
					}//if
					_uncheckedFileNameFullPath = fi.FullName;
					_uncheckedFileName = _presentation.MediaFileName(_mediaPath, _uncheckedFileNameFullPath);

					//send notification
					NotifyChange();
					FireAssetChanged( new string[1] {"UncheckedFileName"} );
					return fi;
				} 
				else 
				{
					return new System.IO.FileInfo(_uncheckedFileNameFullPath);
				}//if
			}
		}// get property UncheckedFile
 

		///<summary>
		///Get or set the minimum number of times this video will play(Not in use)
		/// </summary>
		public short Loops
		{
			get{ return _loops; }
			set
			{
				_loops = value;
				NotifyChange();
				FireAssetChanged( new string[1] {"Loops"} );
			}
		}// set property Loops

		///<summary>
		/// Get or set the vbscript to execute once the video has completed.(Not in use)
		///</summary>
		public string OnPlayToEnd 
		{
			get
			{
				if (_onPlayToEnd == null) _onPlayToEnd = string.Empty;
				return _onPlayToEnd;
			}
			set
			{
				_onPlayToEnd = value;
				NotifyChange();
				FireAssetChanged( new string[1] {"OnPlayToEnd"} );
			}
		}// set property OnPlayToEnd


		///<summary>
		///Get or set whether the player's built in controls should be displayed (Used only in Quicktime Assets)
		/// </summary>
		public bool ShowControls
		{
			get{ return _showQTControls; }
			set
			{
				_showQTControls = value;
				NotifyChange();
				FireAssetChanged( new string[1] {"ShowQTControls"} );
			}
		}// set property ShowControls
		

		///<summary>
		///Get or set the start frame to play from(Not in use)
		/// </summary>
		public short StartFrame
		{
			get{ return _startFrame; }
			set
			{
				_startFrame = value;
				NotifyChange();
				FireAssetChanged( new string[1] {"StartFrame"} );
			}
		}// set property StartFrame
		
		///<summary>
		/// Get or set caption for this asset(used only for check box assets)
		///</summary>
		public string Caption
		{
			get{ return _caption; }
			set
			{
				_caption = value;
				NotifyChange();
				FireAssetChanged( new string[1] {"Caption"} );
			}
		}// set property Caption

		///<summary>
		/// Get or set line spacing for this asset.
		///</summary>
		public short LineSpacing
		{
			get{ return _lineSpacing; }
			set
			{
				_lineSpacing = value;
				NotifyChange();
				FireAssetChanged( new string[1] {"LineSpacing"} );
			}
		}// set property LineSpacing
		

		///<summary>
		/// Get or set the transparent color of the highlight (used only for Images)
		///</summary> 
		public System.Drawing.Color TransparentColor
		{
			get { return mTransparentColor; }
			set
			{
				mTransparentColor = value;
				NotifyChange();
				FireAssetChanged( new string[1] {"Transparent"}  );
			}
		}// get/set property Transparent

		///<summary>
		///Get or set the highlight foreground color of this asset(Not in use)
		///</summary>
		public System.Drawing.Color HighlightForeColor
		{
			get{ return _highlightForeColor; }
			set
			{
				_highlightForeColor = value;
				NotifyChange();
				FireAssetChanged( new string[1] {"HighlightForeColor"} );
			}
		}// set property HighlightForeColor
		
		///<summary>
		/// Get or set the highlight background color of this asset(Not in use)
		///</summary>
		public System.Drawing.Color HighlightBackColor
		{
			get{ return _highlightBackColor; }
			set
			{
				_highlightBackColor = value;
				NotifyChange();
				FireAssetChanged( new string[1] {"HighlightBackColor"} );	
			}
		}// set property HighlightBackColor
		
		///<summary>
		/// Get or set the horizontal alignment of the text of this asset
		///</summary>
		public System.Windows.Forms.HorizontalAlignment Alignment
		{
			get{ return _alignment; }
			set
			{
				_alignment = value;
				NotifyChange();
				FireAssetChanged( new string[1] {"Alignment"} );
			}
		}// set property Alignment

		///<summary>
		///Get or set the Style for the asset
		///</summary>
		public Style Style
		{
			get
			{
				return _style;
			}
			set
			{
				// Setting a style overwrites the asset's back color, fore color and font with the
				// style's values; setting null keeps the current ones.
				_style = value;
				
				//Update other properties based on style
				if (_style != null) 
				{
					_backColor = _style.BackColor;
					_foreColor = _style.ForeColor;
					_font = _style.Font;
				}//if
				NotifyChange();
				FireAssetChanged( new string[1] {"Style"} );
			}//set Style
		}// get/set property Style

		///<summary>
		///Allow setting of the TargetName for scrollable asset.
		///</summary>
		public string TargetName
		{
			get
			{
				return _targetName;	
			}
			set
			{
				_targetName = value;
				NotifyChange();
				FireAssetChanged( new string[1] {"TargetName"} );
			}
		}// set property TargetName

		public Asset Target
		{
			get
			{
				// Matches by name among the parent's assets, but only assets that report
				// IsScrollable count, and that property always returns false here.
				foreach (Asset aa in Parent.Assets)
				{
					if (TargetName.Equals(aa.Name) && aa.IsScrollable)
					{
						return aa;
					}//if
				}//for
				return null;
			}
		}//get property Target

		/// <summary>
		/// Get or set whether the Asset is part of the collection of assets
		/// belonging to a single Group.  This allows for operations to be applied
		/// to all the graphics of a group as a single unit, for eample, to move a
		/// group.
		/// </summary>
		public string GroupName 
		{
			get { return _groupName; }
			set { _groupName = value; }
		}

		///<summary>
		///Create a Graphical Group of Assets.
		///</summary>
		public static Asset CreateGroupAsset(Slide parent, AssetCollection groupItems)
		{
			// The group rectangle starts at the extreme values so the first member sets all four
			// edges; for members at (10,10,20,20) and (50,5,10,10) the group is (10,5,50,25).
			int left = Int32.MaxValue;
			int top = Int32.MaxValue;
			int right = Int32.MinValue;
			int bottom = Int32.MinValue;

			LayerCollection layers = new LayerCollection();
		
			foreach (Asset child in groupItems) 
			{
				// Collect the union of the layers of all grouped assets
				foreach (Layer childLayer in child.Layers) 
				{
					if (! layers.Contains(childLayer)) 
					{
						layers.Add(childLayer); 
					}
				}//foreach

				if (child.Bounds.X < left)
					left = child.Bounds.X;
				if (child.Bounds.Y < top)
					top = child.Bounds.Y;
				if (child.Bounds.Right > right)
					right = child.Bounds.Right;
				if (child.Bounds.Bottom > bottom)
					bottom = child.Bounds.Bottom;
			}//foreach
			
			string group = parent.GenerateAssetName(Valbetro.Model.AssetType.GetDisplayName("GR"));
			Rectangle bounds = new Rectangle(left, top, right - left, bottom - top);

			// Members are tagged with the new group name before being taken off the slide, so they
			// stay linked to the group that now owns them.
			foreach (Asset child in groupItems)
				child.GroupName = group;
			
			// Members are removed from the slide's collection; from then on they are reached only
			// through the group.
			parent.Remove(groupItems, RemoveBehavior.AlwaysRemoveFromCollection );

			return new Asset(parent, group, "", null, "GR",
				true, parent.Assets.MaxZValue,
				PresentationMode.Both, PresentationMode.Both, 0,
				bounds, AutosizeMode.Fit, "", -1,
				"", layers.ToArray(), 0, Valbetro.Model.Effect.NoEffect, 1,
				null, StringToColor(""), System.Drawing.Color.Fuchsia,
				null, "", "", "", false, "", 0, "", "", groupItems);
		}

		/// <summary>
		/// Generates a collection of drop shadows for a collection of text assets,
		/// used expressly by the group command.
		/// </summary>
		/// <param name="parent"></param>
		/// <param name="assets"></param>
		/// <param name="offset"></param>
		/// <param name="color"></param>
		/// <returns></returns>
		public static AssetCollection AddDropShadow(Slide parent, 
			AssetCollection assets, Point offset, Color color)
		{
			AssetCollection shadows = new AssetCollection();
			foreach (Asset a in assets) 
			{
				// Only text assets get a shadow; other assets in the collection are skipped.
				if (a.AssetType.Equals("TX")) 
				{
					Point textLocation;
					textLocation = a.Bounds.Location;
					textLocation.Offset(offset.X, offset.Y);
					Rectangle bounds = new Rectangle(textLocation, a.Bounds.Size);
					string name = parent.GenerateAssetName(Valbetro.Model.AssetType.GetDisplayName("ShadowText"));
					Color foreColor, backColor;
					// A transparent source gets a Fuchsia shadow fore color, so its glyphs stay
					// transparent; otherwise the shadow is gray.
					if (a.IsTransparent) 
					{
						foreColor = Color.Fuchsia;
					} 
					else 
					{
						foreColor = Color.Gray;
					}							
					backColor = color;
					Asset shadow = 
						new Asset(parent, name, "", null, "TX",
						true, parent.Assets.MaxZValue,
						a.DisplayedIn, a.EnabledIn, 0, bounds, a.AutoSize, 
						a.Caption, -1, "", a.Layers.ToArray(), 0, a.Effect, a.Grain,
						a.Font, backColor, foreColor,
						a.MediaPath, a.FileName, a.HotSpotFileName, a.RolloverCursorFileName, a.IsDithered, 
						a.HighlightFileName, a.Loops, a.OnPlayToEnd, "", null);

					shadow.Alignment = a.Alignment;

					// The shadow takes the source's back color, and the source is then made
					// transparent, so the text color shows on the shadow while the source draws on
					// top of it.
					shadow.BackColor = a.BackColor;
					
					a.BackColor = Color.Fuchsia;
					
					shadows.Add(shadow);	
				}
			}
			return shadows;
		}//method AddDropShadow ()


		///<summary>
		///Create a Text Asset from the supplied paramerers, all other parameters
		///are defaults.
		/// </summary>
		///<param name="parent"></param>
		///<param name="text"></param>
		///<param name="layers"></param>
		///<param name="gr">The Graphics object that will allow us to see what the width and the
		///height of the control should be.  That is going to be the same as the image. </param>
		///<returns>Text Asset</returns>
		public static Asset CreateTextAsset (Slide parent, string text, Layer[] layers, Graphics gr)
		{ 
			// Uses the presentation's first style as the default, so at least one style must
			// exist.
			Style style = (Style)parent.Presentation.Styles[0];
			return CreateTextAsset (parent, text, layers, style, gr);	
		}// end CreateTextAsset()


		///<summary>
		/// Create a default text asset given a parent asset, text string (caption), layers and gr
		/// The gr is a Graphics object that will allow us to see what the width and the
		/// height of the control should be. That is going to be the same as the image.
		///
		/// It measures the string
		///
		///</summary>
		public static Asset CreateTextAsset (Slide parent, string text, Layer[] layers, Style style, Graphics gr)
		{
			Rectangle bounds;
			using (StringFormat sf = new StringFormat())
			{
				sf.FormatFlags = StringFormatFlags.MeasureTrailingSpaces;

				// A separate font is built for measuring and disposed straight away; only its name
				// and size come from the style.
				Font font = new Font(style.Font.Name, style.Font.Size);
				// The text is measured against the full screen size, so long text wraps at screen
				// width instead of growing without limit.
				SizeF fsize = new SizeF(((float)parent.Presentation.ScreenWidth)*1.0F, ((float)parent.Presentation.ScreenHeight)*1.0F);
				SizeF ssize = gr.MeasureString(text, font, fsize, sf);
				font.Dispose();

				Point pt = new Point (0,0);
				bounds =  new Rectangle(pt, ssize.ToSize());
			}
			return CreateTextAsset(parent, text, layers, style, bounds);
		}// end CreateTextAsset()


		///<summary>
		///Create a Text Asset from the supplied paramerers, all other parameters
		///are defaults.
		///</summary>
		///<param name="parent"></param> 
		///<param name="text"></param>
		///<param name="layers"></param>
		///<param name="style"></param>
		///<param name="bounds"></param> 
		///<returns></returns>
		public static Asset CreateTextAsset (Slide parent, string text, Layer[] layers, Style style, Rectangle bounds) 
		{
			string name = parent.GenerateAssetName(Valbetro.Model.AssetType.GetDisplayName("TX"));
			Asset textAsset = new Asset (parent, name, "", style, "TX",
				true, parent.Assets.MaxZValue,
				PresentationMode.Both, PresentationMode.Both,0, bounds, AutosizeMode.Stretch,
				text, -1,"", layers, 0, Valbetro.Model.Effect.NoEffect, 1,
				style.Font, style.ForeColor, style.BackColor,
				null, "", "", "", false, "", 0, "", "", null);
			
			//The font may already be disposed - we don't want [slide]closing to crash.
			textAsset.Font = (Font)style.Font.Clone();
			return textAsset;
		}// end CreateTextAsset()
		
		///<summary>
		/// Create a Background Asset
		///</summary>
		///<param name="parent"></param>
		///<param name="file"></param>
		public static Asset CreateBackgroundAsset(Slide parent, FileInfo file, MediaPath mediaPath) 
		{
			// The image is opened only to read its size and is released by the using block; the
			// asset keeps only the file name.
			using (Image img = Image.FromFile(file.FullName)) 
			{
				Rectangle bounds = new Rectangle(new Point(0, 0), img.Size);
				string name = parent.GenerateAssetName(Valbetro.Model.AssetType.GetDisplayName("BK"));
				
				return new Valbetro.Model.Asset(parent, name, "", null, "BK",
					true, 0, PresentationMode.Both, PresentationMode.Both, 
					0,
					bounds, AutosizeMode.Fit, "", -1, "",
					new Layer[] { parent.Layers.FindByName(Layer.ALL_NAME) }, 
					0, Valbetro.Model.Effect.NoEffect, 1, null, StringToColor(""), System.Drawing.Color.Fuchsia,
					mediaPath, file.Name, "", "", false, "", 0, "", "", null);
			}
		}//method CreateBackgroundAsset ()

		///<summary>
		/// Create a Background Asset with size given.
		///</summary>
		///<param name="parent"></param>
		///<param name="file"></param>
		///<param name="mediaPath"></param>
		///<param name="imageSize"></param>
		public static Asset CreateBackgroundAsset(Slide parent, FileInfo file, MediaPath mediaPath, System.Drawing.Size imageSize) 
		{
			using (Image img = Image.FromFile(file.FullName)) 
			{
				Rectangle bounds = new Rectangle(new Point(0, 0), imageSize);
				string name = parent.GenerateAssetName(Valbetro.Model.AssetType.GetDisplayName("BK"));
				
				return new Valbetro.Model.Asset(parent, name, "", null, "BK",
					true, 0, PresentationMode.Both, PresentationMode.Both, 
					0,
					bounds, AutosizeMode.Fit, "", -1, "",
					new Layer[] { parent.Layers.FindByName(Layer.ALL_NAME) }, 
					0, Valbetro.Model.Effect.NoEffect, 1, null, StringToColor(""), System.Drawing.Color.Fuchsia,
					mediaPath, file.Name, "", "", false, "", 0, "", "", null);
			}
		}//method CreateBackgroundAsset ()

		///<summary>
		///Create an Image Asset with mode of 'Normal'.
		///</summary>
		///<param name="parent"></param>
		///<param name="file"></param>
		///<exception cref="System.OutOfMemoryException">Throws System.OutOfMemoryException.</exception>
		public static Asset CreateImageNormalAsset(Slide parent, FileInfo file, 
			Presentation TargetPresentation, MediaPath mediaPath, Layer[] layers) 
		{
			//lock on file to get image descriptor
			using (Image img = Image.FromFile(file.FullName)) 
			{
				// Centers the image on the screen but never lets it start above or left of 1; an
				// 800x600 image on a 640x480 screen is placed at (1,1).
				int x = Math.Max(1, (TargetPresentation.ScreenWidth - img.Width) / 2);
				int y = Math.Max(1, (TargetPresentation.ScreenHeight - img.Height) / 2);
				Rectangle bounds = new Rectangle(new Point(x, y), img.Size);
				string name = parent.GenerateAssetName(Valbetro.Model.AssetType.GetDisplayName("IM"));
				return new Valbetro.Model.Asset(parent, name, "", null, "IM",
					true, parent.Assets.MaxZValue,
					PresentationMode.Both, PresentationMode.Both,
					0, 
					bounds, AutosizeMode.Fit, "", -1, "",  layers, 0, Valbetro.Model.Effect.NoEffect, 1,
					null, StringToColor(""), System.Drawing.Color.Fuchsia, 
					mediaPath, file.Name, "", "",
					false, "", 0, "", "", null);
			}//using
		}//method CreateImageNormalAsset ()

		///<summary>
		///Create an Image Asset with mode of 'Normal' consuming the 'Point' as a
		/// position.
		///</summary>
		///<param name="parent"></param>
		///<param name="file"></param>
		///<param name="_point"></param>
		///<exception cref="System.OutOfMemoryException">Throws System.OutOfMemoryException.</exception>
		public static Asset CreateImageNormalAsset(Slide parent, FileInfo file, Point _point, 
			MediaPath mediaPath, Layer[] layers) 
		{
			//lock on file to get image descriptor
			using (Image img = Image.FromFile(file.FullName)) 
			{
				Rectangle bounds = new Rectangle(_point, img.Size);
				string name = parent.GenerateAssetName(Valbetro.Model.AssetType.GetDisplayName("IM"));
				return new Valbetro.Model.Asset(parent, name, "", null, "IM",
					true, parent.Assets.MaxZValue,
					PresentationMode.Both, PresentationMode.Both,
					0, 
					bounds, AutosizeMode.Fit, "", -1, "", layers, 0, Valbetro.Model.Effect.NoEffect, 1,
					null, StringToColor(""), System.Drawing.Color.Fuchsia, 
					mediaPath, file.Name, "", "",
					false, "", 0, "", "", null);
			}//using
		}// method CreateImageNormalAsset

		///<summary>
		///Create an Image Asset with mode of 'Normal' from PowerPoint presentation.
		///Note: Keep all same arguments to override previous signature.
		///</summary>
		///<param name="parent"></param>
		///<param name="file"></param>
		///<param name="TargetPresentation"></param>
		///<param name="mediaPath"></param>
		///<param name="layers"></param>
		///<param name="shape"></param>
		///<exception cref="System.OutOfMemoryException">Throws System.OutOfMemoryException.</exception>
		public static Asset CreateImageNormalAssetPPT(Slide parent, FileInfo file,
			Presentation TargetPresentation, MediaPath mediaPath, Layer[] layers, PowerPoint.Shape shape) 
		{
			//lock on file to get image descriptor

			using (Image img = Image.FromFile(file.FullName)) 
			{
				int x = Math.Max(1, (TargetPresentation.ScreenWidth - img.Width) / 2);
				int y = Math.Max(1, (TargetPresentation.ScreenHeight - img.Height) / 2);


				Rectangle bounds = new Rectangle(new Point(x, y), img.Size);
				string name = Valbetro.Model.AssetType.GetDisplayNamePPT(shape);
				if (name.Length == 0)
					name = parent.GenerateAssetName(Valbetro.Model.AssetType.GetDisplayName("IM"));
				else
					name = parent.GenerateAssetName(name);
				
				return new Valbetro.Model.Asset(parent, name, "", null, "IM",
					true, parent.Assets.MaxZValue,
					PresentationMode.Both, PresentationMode.Both,
					0, 
					bounds, AutosizeMode.Fit, "", -1, "", layers, 0, Valbetro.Model.Effect.NoEffect, 1,
					null, StringToColor(""), System.Drawing.Color.Fuchsia, 
					mediaPath, file.Name, "", "",
					false, "", 0, "", "", null);
				
			}//using
		}//method CreateImageNormalAssetPPT ()

		/// <summary>
		/// Create an Image Asset with bounds from PowerPoint shape dimension and sizemode of Stretch.
		/// Note: Keep all same arguments to override previous signature.
		/// </summary>
		/// <param name="parent"></param>
		/// <param name="file"></param>
		/// <param name="mediaPath"></param>
		/// <param name="layers"></param>
		/// <param name="shape"></param>
		public static Asset CreateImageNormalAssetPPT(Slide parent, FileInfo file,
			Rectangle bounds, MediaPath mediaPath, Layer[] layers, PowerPoint.Shape shape)
		{
			//lock on file to get image descriptor
			using (Image img = Image.FromFile(file.FullName)) 
			{
				// PowerPoint has top,left coordinates referenced. 
				// Using Shape information for its Left,right
				string name = Valbetro.Model.AssetType.GetDisplayNamePPT(shape);
				if (name.Length == 0)
					name = parent.GenerateAssetName(Valbetro.Model.AssetType.GetDisplayName("IM"));
				else
					name = parent.GenerateAssetName(name);
				
				return new Valbetro.Model.Asset(parent, name, "", null, "IM",
					true, parent.Assets.MaxZValue,
					PresentationMode.Both, PresentationMode.Both,
					0, 
					bounds, AutosizeMode.Stretch, "", -1, "", layers, 0, Valbetro.Model.Effect.NoEffect, 1,
					null, StringToColor(""), System.Drawing.Color.Fuchsia, 
					mediaPath, file.Name, "", "",
					false, "", 0, "", "", null);
				
			}//using
		}//method CreateImageNormalAssetPPT ()


		///<summary>
		/// Create an Image Asset with mode of 'Highlighted'.
		///</summary>
		///<param name="parent"></param>
		///<param name="file"></param>
		///<exception cref="System.OutOfMemoryException">Throws System.OutOfMemoryException.</exception>
		public static Asset CreateImageHighlightAsset(Slide parent, FileInfo file,
			Presentation TargetPresentation, MediaPath mediaPath, Layer[] layers) 
		{
			//lock on file to get image descriptor
			using (Image img = Image.FromFile(file.FullName)) 
			{
				int x = Math.Max(1, (TargetPresentation.ScreenWidth - img.Width) / 2);
				int y = Math.Max(1, (TargetPresentation.ScreenHeight - img.Height) / 2);
				Rectangle bounds = new Rectangle(new Point(x, y), img.Size);
				string name = parent.GenerateAssetName(Valbetro.Model.AssetType.GetDisplayName("IM"));
				return new Valbetro.Model.Asset(parent, name, "", null, "IM",
					true, parent.Assets.MaxZValue,
					PresentationMode.Both, PresentationMode.Both,
					0, 
					bounds, AutosizeMode.Fit, "", -1, "", layers, 0, Valbetro.Model.Effect.NoEffect, 1,
					null, StringToColor(""), System.Drawing.Color.Fuchsia,
					mediaPath, "", "", "", false, 
					file.Name, 0, "", "", null);
			}//using
		}//method CreateImageHightlightAsset ()

		///<summary>
		/// Create an Image Asset with mode of 'Highlighted' consuming the 'Point' as a
		/// position.
		///</summary>
		///<param name="parent"></param>
		///<param name="file"></param>
		///<param name="_point"></param>
		///<exception cref="System.OutOfMemoryException">Throws System.OutOfMemoryException.</exception>
		public static Asset CreateImageHighlightAsset(Slide parent, FileInfo file,
			Point _point, MediaPath mediaPath, Layer[] layers) 
		{
			//lock on file to get image descriptor
			using (Image img = Image.FromFile(file.FullName)) 
			{
				Rectangle bounds = new Rectangle(_point, img.Size);
				string name = parent.GenerateAssetName(Valbetro.Model.AssetType.GetDisplayName("IM"));
				return new Valbetro.Model.Asset(parent, name, "", null, "IM",
					true, parent.Assets.MaxZValue,
					PresentationMode.Both, PresentationMode.Both,
					0, 
					bounds, AutosizeMode.Fit, "", -1, "", layers, 0, Valbetro.Model.Effect.NoEffect, 1,
					null, StringToColor(""), System.Drawing.Color.Fuchsia,
					mediaPath, "", "", "", false, 
					file.Name, 0, "", "", null);
			}//using
		}//method CreateImageHightlightAsset ()
		

		///<summary>
		/// Create an Animation Asset
		///</summary>
		///<param name="parent"></param>
		///<param name="file"></param>
		/// <param name="location"></param>
		///<param name="mediaPath"></param>
		///<param name="layers"></param>
		///<exception cref="System.OutOfMemoryException">Throws System.OutOfMemoryException.</exception>
		public static Asset CreateAnimationAsset(Slide parent, FileInfo file, 
			Point location, MediaPath mediaPath, Layer[] layers) 
		{
			//lock on file to get image descriptor
			using (System.Drawing.Image img = Image.FromFile(file.FullName)) 
			{
				// Only animated GIFs are accepted; anything else shows an error box and returns
				// null, so callers must handle a null result.
				if (!ImageAnimator.CanAnimate(img)) 
				{
					string msg = "This file '" + file.FullName + "' is not an Animation GIF";
					MessageBox.Show(msg, "CreateAnimationAsset", MessageBoxButtons.OK, MessageBoxIcon.Error);
					return null;
				}
				Rectangle bounds = new Rectangle(location, img.Size);
				string name = parent.GenerateAssetName(Valbetro.Model.AssetType.GetDisplayName("GA"));
				return new Asset(parent, name, "", null, "GA",
					true, parent.Assets.MaxZValue,
					PresentationMode.Both, PresentationMode.Both,
					0,
					bounds, AutosizeMode.Fit, "", -1, "", layers,
					0, Valbetro.Model.Effect.NoEffect, 1, null,
					StringToColor(""), System.Drawing.Color.Fuchsia,
					mediaPath, file.Name, "", "", false, "", 0, "", "", null);
			}//using
		}//method CreateAnimationAsset ()

		///<summary>
		///Create a NavigationButton Asset
		/// </summary>
		///<param name="parent"></param>
		///<param name="file"></param>
		///<exception cref="System.OutOfMemoryException">Throws System.OutOfMemoryException.</exception>
		public static Asset CreateNavButtonAsset(Slide parent, FileInfo file, 
			MediaPath mediaPath, Layer[] layers) 
		{
			//lock on file to get image descriptor
			using (Image img = Image.FromFile(file.FullName)) 
			{
				Rectangle bounds = new Rectangle(new Point(0, 0), img.Size);
				string name = parent.GenerateAssetName(Valbetro.Model.AssetType.GetDisplayName("NB"));
				return new Asset(parent, name, "", null, "NB",
					true, parent.Assets.MaxZValue,
					PresentationMode.Both, PresentationMode.Both,
					0, 
					bounds, AutosizeMode.Fit, "", -1, "", layers,
					0, Valbetro.Model.Effect.NoEffect, 1, null,
					StringToColor(""), System.Drawing.Color.Fuchsia,
					mediaPath, file.Name, "", "", false, "", 0, "", "", null);
			}//using
		}//method CreateNavButtonAsset ()

		///<summary>
		///Create a CheckBox Asset
		///</summary>
		///<param name="parent"></param>
		///<param name="file"></param>
		///<exception cref="System.OutOfMemoryException">Throws System.OutOfMemoryException.</exception>
		public static Asset CreateCheckBoxAsset(Slide parent, FileInfo file,
			MediaPath mediaPath, Layer[] layers) 
		{
			//lock on file to get image descriptor
			using (System.Drawing.Image img = System.Drawing.Image.FromFile(file.FullName)) 
			{
				Rectangle bounds = new Rectangle(new Point(0,0), img.Size);
				string name = parent.GenerateAssetName(Valbetro.Model.AssetType.GetDisplayName("CH"));
				return new Asset(parent, name, "", null, "CH",
					true, parent.Assets.MaxZValue,
					PresentationMode.Both, PresentationMode.Both,
					0, 
					bounds, AutosizeMode.Fit, "", -1, "", layers,
					0, Valbetro.Model.Effect.NoEffect, 1, null, StringToColor(""), System.Drawing.Color.Fuchsia,
					mediaPath, file.Name, "", "", false,
					"", 0, "", "", null);
			}//using
		}//method CreateCheckBoxAsset ()

		///<summary>
		///Create a Timer Asset(Not in use)
		///</summary>
		///<param name="parent"></param>
		public static Asset CreateTimerAsset(
			Slide parent, Layer[] layers) 
		{
			Rectangle bounds = new Rectangle(new Point(0, 0), new Size(36, 36));
			string name = parent.GenerateAssetName(Valbetro.Model.AssetType.GetDisplayName("TM"));
			return new Asset(parent, name, "", null, "TM",
				true, parent.Assets.MaxZValue,
				PresentationMode.Both, PresentationMode.Both,
				0, 
				bounds, AutosizeMode.Fit, "", -1, "", layers,
				0, Valbetro.Model.Effect.NoEffect, 1, null,
				StringToColor(""), System.Drawing.Color.White,
				null, "", "", "", false, "", 0, "", "", null);
		}//method CreateTimerAsset ()	

		///<summary>
		///Create a ComboBox Asset(Not in use)
		/// </summary>
		///<param name="parent"></param>
		public static Asset CreateComboBoxAsset(Slide parent, Layer[] layers) 
		{
			Rectangle bounds = new Rectangle(new Point(0, 0), new Size(100, 40));
			string name = parent.GenerateAssetName(Valbetro.Model.AssetType.GetDisplayName("CO"));
			return new Asset(parent, name, "", null, "CO",
				true, parent.Assets.MaxZValue,
				PresentationMode.Both, PresentationMode.Both,
				0,
				bounds, AutosizeMode.Fit, "", -1, "", layers,
				0, Valbetro.Model.Effect.NoEffect, 1,null,
				StringToColor(""), System.Drawing.Color.White,
				null, "", "", "", false, "", 0, "", "", null);
		}//method CreateComoBoxAsset ()

		///<summary>
		///Create a ListBox Asset(Not in use)
		/// </summary>
		///<param name="parent"></param>
		public static Asset CreateListBoxAsset(Slide parent, Layer[] layers) 
		{
			Rectangle bounds = new Rectangle(new Point(0, 0), new Size(100, 200));
			string name = parent.GenerateAssetName(Valbetro.Model.AssetType.GetDisplayName("LB"));
			return new Asset(parent, name, "", null, "LB",
				true, parent.Assets.MaxZValue,
				PresentationMode.Both, PresentationMode.Both,
				0,
				bounds, AutosizeMode.Fit, "", -1, "", layers,
				0, Valbetro.Model.Effect.NoEffect, 1, null,
				StringToColor(""), System.Drawing.Color.White,
				null, "", "", "", false, "", 0, "", "", null);
		}//method CreateListBoxAsset ()

		///<summary>
		/// Create a VerticalScrollBar Asset
		///</summary>
		///<param name="parent"></param>
		public static Asset CreateScrollBarAsset(Slide parent, Layer[] layers) 
		{
			Rectangle bounds = new Rectangle(new Point(0, 0), new Size(20, 100));
			string name = parent.GenerateAssetName(Valbetro.Model.AssetType.GetDisplayName("VS"));
			return new Asset(parent, name, "", null, "VS",
				true, parent.Assets.MaxZValue,
				PresentationMode.Both, PresentationMode.Both,
				0, 
				bounds, AutosizeMode.Fit, "", -1, "", layers,
				0, Valbetro.Model.Effect.NoEffect, 1, null,
				StringToColor(""), Color.White,
				null, "", "", "", false, "", 0, "", "", null);
		}//method CreateScrollBarAsset ()

		///<summary>
		///Create a MEDIA Player (Windows) Asset
		///</summary>
		///<param name="parent"></param>
		///<param name="file"></param>
		public static Asset CreateWmpVideoAsset(Slide parent, FileInfo file, MediaPath mediaPath,Layer[] layers) 
		{
			//Quarter the screen size
			Size size = new Size(parent.Presentation.ScreenWidth / 4,
				parent.Presentation.ScreenHeight / 4);
			Point pt = new Point((parent.Presentation.ScreenWidth - size.Width) / 2,
				(parent.Presentation.ScreenHeight - size.Height) / 2);
			Rectangle bounds = new Rectangle(pt, size);
			string name = parent.GenerateAssetName(Valbetro.Model.AssetType.GetDisplayName("MV"));
			string filename = String.Empty;

			if(file!=null)
				filename = GetUniqueFileName(file.Name,mediaPath.Path);
			Asset asset = new Asset(parent, name, "", null, "MV",
				true, parent.Assets.MaxZValue,PresentationMode.Both, PresentationMode.Both,0, 
				bounds, AutosizeMode.Stretch, "", -1, "", layers,0, Valbetro.Model.Effect.NoEffect, 1, null,
				Color.Empty, System.Drawing.Color.Fuchsia, mediaPath, filename, 
				"", "", false, "", 0, "", "", null);
			asset.OnLeftClick = "PlayPause(me)";
			return asset;
		}//method CreateWmpVideoAsset ()

		///<summary>
		///Create a QuickTime Player Asset
		///</summary>
		///<param name="parent"></param>
		///<param name="file"></param>
		public static Asset CreateQTVideoAsset(Slide parent, FileInfo file, MediaPath mediaPath, Layer[] layers) 
		{
			//Quarter the screen size
			Size size = new Size(parent.Presentation.ScreenWidth / 4,
				parent.Presentation.ScreenHeight / 4);
			Point pt = new Point((parent.Presentation.ScreenWidth - size.Width) / 2,
				(parent.Presentation.ScreenHeight - size.Height) / 2);
			Rectangle bounds = new Rectangle(pt, size);
			string name = parent.GenerateAssetName(Valbetro.Model.AssetType.GetDisplayName("QT"));
			string filename = String.Empty;

			if(file!=null)
				filename = GetUniqueFileName(file.Name,mediaPath.Path);
	
			Asset asset = new Asset(parent, name, "", null, "QT",
				true, parent.Assets.MaxZValue,PresentationMode.Both, PresentationMode.Both,0,
				bounds, AutosizeMode.Stretch, "", -1, "", layers, 0, Valbetro.Model.Effect.NoEffect,
				1, null, Color.Empty, Color.Fuchsia, mediaPath, filename, 
				"", "", false, "", 0, "", "", null);
			asset.OnLeftClick = "PlayPause(me)";

			return asset;
		}// method CreateQTVideoAsset

		///<summary>
		///Create a Sound Asset (Not in use) - Indicated by a moving Speaker Icon while playing.
		///</summary>
		///<param name="parent"></param>
		///<param name="file"></param>
		public static Asset CreateSoundAsset(Slide parent, FileInfo file, MediaPath mediaPath, Layer[] layers) 
		{
			Rectangle bounds = new Rectangle(new Point(0, 0), new Size(36, 36));
			string name = parent.GenerateAssetName(Valbetro.Model.AssetType.GetDisplayName("SN"));
			string filename = string.Empty;

			if (file != null)
				filename = GetUniqueFileName(file.Name,mediaPath.Path);

			return new Asset(parent, name, "", null, "SN",
				true, parent.Assets.MaxZValue,
				PresentationMode.Both, PresentationMode.Both, 0, 
				bounds, AutosizeMode.Fit, "", -1, "", layers,
				0, Valbetro.Model.Effect.NoEffect, 1, null, Color.Empty,
				Color.White, mediaPath, filename, "", "", false,
				"", 0, "", "", null);
		}//method CreateSoundAsset ()

		/// <summary>
		/// Returns a unique file name if the supplied file name exists in the mediaPath. 
		/// Appends a number in such a way that the resulting file name does not exist.
		/// i.e image.png, image1.png, image2.png
		/// </summary>
		public static string GetUniqueFileName(string fileName, string mediaPath)
		{
			// Counts up from 1 until no file with that name exists in the folder, so "image.png"
			// becomes "image1.png", then "image2.png". Only the bare file name is returned.
			string fullPath = Path.Combine(mediaPath, Path.GetFileName(fileName));
			string fullPathWithNoInc = fullPath;
			int index = 1;
			while (System.IO.File.Exists(fullPath))
			{
				fullPath = Path.Combine(Path.GetDirectoryName(fullPathWithNoInc), 
					Path.GetFileNameWithoutExtension(fullPathWithNoInc)) + 
					index.ToString() + Path.GetExtension(fullPathWithNoInc);
				index++;
			}			
			return Path.GetFileName(fullPath);
		}//method GetUniqueFileName

		///<summary>
		///Create a Flash Player Asset (Not in use)
		///</summary>
		///<param name="parent"></param>
		///<param name="file"></param>
		public static Asset CreateFlashAsset(Slide parent, FileInfo file, MediaPath mediaPath,Layer[] layers) 
		{
			//Quarter the screen size
			Size size = new Size(parent.Presentation.ScreenWidth / 4,
				parent.Presentation.ScreenHeight / 4);
			// Unlike the video assets, the Flash asset is placed at a quarter of the screen size,
			// not centered.
			Point pt = new Point(
				parent.Presentation.ScreenWidth / 4,
				parent.Presentation.ScreenHeight / 4);
			Rectangle bounds = new Rectangle(pt, size);
			string name = parent.GenerateAssetName(Valbetro.Model.AssetType.GetDisplayName("FL"));			
			return new Valbetro.Model.Asset(parent, name, "", null, "FL",
				true, parent.Assets.MaxZValue,PresentationMode.Both, PresentationMode.Both,0,
				bounds, AutosizeMode.Stretch, "", -1, "", layers,0, Valbetro.Model.Effect.NoEffect,
				1, null, Color.Empty, System.Drawing.Color.Fuchsia,mediaPath, 
				file.Name, "", "", false, "", 0, "", "", null);
		}// method CreateFlashAsset
		
		///<summary>
		/// Create a Word Asset, it's a kind of Object Linking and Embedding. 
		///</summary>
		///<param name="parent"></param>
		///<param name="file"></param>
		public static Asset CreateMSWordAsset(Slide parent, FileInfo file, MediaPath mediaPath,Layer[] layers) 
		{
			Rectangle bounds = new Rectangle(0, 0, 50,50);
			string name = parent.GenerateAssetName(Valbetro.Model.AssetType.GetDisplayName("MSWord"));
			return new Valbetro.Model.Asset(parent, name, "", null, "OL",
				true, parent.Assets.MaxZValue,PresentationMode.Both, PresentationMode.Both,
				0,bounds, AutosizeMode.Stretch, "", -1, "", layers,0, Valbetro.Model.Effect.NoEffect, 1,
				null, Color.Empty, System.Drawing.Color.Fuchsia,mediaPath, 
				file.Name, "", "", false, "", 0, "", "", null);
		}//method CreateMSWordAsset ()
		
		///<summary>
		/// Create a Excel Asset, it's a kind of Object Linking and Embedding. 
		///</summary>
		///<param name="parent"></param>
		///<param name="fileName"></param>
		public static Asset CreateExcelAsset(Slide parent, string fileName, MediaPath mediaPath,Layer[] layers) 
		{
			Rectangle bounds = new Rectangle(0, 0, 50,50);
			string name = parent.GenerateAssetName(Valbetro.Model.AssetType.GetDisplayName("OLEObject"));
			return new Valbetro.Model.Asset(parent, name, "", null, "OL",
				true, parent.Assets.MaxZValue,PresentationMode.Both, PresentationMode.Both,
				0,
				bounds, AutosizeMode.Stretch, "", -1, "", layers,
				0, Valbetro.Model.Effect.NoEffect, 1, null, Color.Empty,
				System.Drawing.Color.Fuchsia,mediaPath, fileName, "", "",
				false, "", 0, "", "", null);
		}//method CreateExcelAsset ()
		
		///<summary>
		///Create a PowerPoint Asset, it's a kind of Object Linking and Embedding.
		///</summary>
		///<param name="parent"></param>
		///<param name="file"></param>
		public static Asset CreatePowerPointAsset(Slide parent, FileInfo file, MediaPath mediaPath, Layer[] layers) 
		{
			Rectangle bounds = new Rectangle(0, 0, 50,50);
			string name = parent.GenerateAssetName(Valbetro.Model.AssetType.GetDisplayName("MSPowerPoint"));
			return new Valbetro.Model.Asset(parent, name, "", null, "OL",
				true, parent.Assets.MaxZValue,PresentationMode.Both, PresentationMode.Both,
				0,
				bounds, AutosizeMode.Stretch, "", -1, "", layers,
				0, Valbetro.Model.Effect.NoEffect, 1, null, Color.Empty,
				System.Drawing.Color.Fuchsia,mediaPath, file.Name, "", "",
				false, "", 0, "", "", null);
		}//method CreatePowerPointAsset ()
		
		///<summary>
		/// Create a Textbox Asset, it is a kind of Rich Text Box.
		///</summary>
		///<param name="parent"></param>
		///<param name="richText"></param>
		///<param name="BackColor"></param>
		public static Asset CreateRichTextAsset(Slide parent, string richText, System.Drawing.Color BackColor, Layer[] layers) 
		{
			// A throwaway RichTextBox is used to read the size the rich text takes and to get the
			// RTF back from the control.
			RichTextBox rtbTemp = new RichTextBox();
			rtbTemp.AutoSize = true;
			rtbTemp.Rtf = richText;
			Rectangle bounds = new Rectangle(new Point(0,0), 
				new Size(rtbTemp.Width, rtbTemp.Height) );
			string name = parent.GenerateAssetName(Valbetro.Model.AssetType.GetDisplayName("RT"));
			// This font is disposed as soon as this block ends; the constructor receives a copy of it.
			using (Font defaultFont = new Font(FontFamily.GenericSansSerif, 12.0F) ) 
			{
				return new Valbetro.Model.Asset(parent, name, "", null, "RT",
					true, parent.Assets.MaxZValue,PresentationMode.Both, PresentationMode.Both,
					0,
					bounds, AutosizeMode.Stretch, rtbTemp.Rtf, -1, "", layers,
					0, Valbetro.Model.Effect.NoEffect, 1, (Font)defaultFont.Clone(), System.Drawing.Color.White,
					BackColor, null, "", "", "", false, "", 0, "", "", null);
			}
		}//method CreateRichTextAsset ()

		///<summary>
		/// Create a sound Asset from PPT, New Version. Same arguments to override original method.
		///</summary>
		///<param name="parent"></param>
		///<param name="file"></param>
		///<param name="mediaPath"></param>
		///<param name="layers"></param>
		public static Asset CreateSoundAssetPPT(Slide parent, FileInfo file, MediaPath mediaPath, Layer[] layers) 
		{
			Rectangle bounds = new Rectangle(new Point(0, 0), new Size(36, 36));
			string name = parent.GenerateAssetName(Valbetro.Model.AssetType.GetDisplayName("SN"));
			string filename = string.Empty;

			if (file != null)
				filename = GetUniqueFileName(file.Name,mediaPath.Path);

			return new Asset(parent, name, "", null, "SN",
				true, parent.Assets.MaxZValue,
				PresentationMode.Both, PresentationMode.Both, 0, 
				bounds, AutosizeMode.Fit, "", -1, "", layers,
				0, Valbetro.Model.Effect.NoEffect, 1, null, Color.Empty,
				Color.White, mediaPath, filename, "", "", false,
				"", 0, "", "", null);
		}//method CreateSoundAssetPPT ()

		///<summary>
		/// Create a TextBox Asset from PPT, New Version. Same arguments to override original method.
		/// Note: Please use bounds from shape to reflect image offset.
		///</summary>
		///<param name="parent"></param>
		///<param name="richText"></param>
		///<param name="BackColor"></param>
		///<param name="layers"></param>
		///<param name="shape"></param>
		public static Asset CreateRichTextAssetPPT(Slide parent, string richText, 
			System.Drawing.Color BackColor, Layer[] layers, PowerPoint.Shape shape) 
		{
			RichTextBox rtbTemp = new RichTextBox();
			rtbTemp.AutoSize = true;
			rtbTemp.Rtf = richText;
			Rectangle bounds = new Rectangle(new Point(0,0), 
				new Size(rtbTemp.Width, rtbTemp.Height) );
			string name = Valbetro.Model.AssetType.GetDisplayNamePPT(shape);
			if (name.Length == 0)
				name = parent.GenerateAssetName(Valbetro.Model.AssetType.GetDisplayName("IM"));
			else
				name = parent.GenerateAssetName(name);

			using (Font defaultFont = new Font(FontFamily.GenericSansSerif, 12.0F) ) 
			{
				return new Valbetro.Model.Asset(parent, name, "", null, "RT",
					true, parent.Assets.MaxZValue,PresentationMode.Both, PresentationMode.Both,
					0,
					bounds, AutosizeMode.Stretch, rtbTemp.Rtf, -1, "", layers,
					0, Valbetro.Model.Effect.NoEffect, 1, (Font)defaultFont.Clone(), System.Drawing.Color.White,
					BackColor, null, "", "", "", false, "", 0, "", "", null);
			}//using
		}//method CreateRichTextAssetPPT ()

		///<summary>
		/// Another overloaded method to Create a TextBox Asset from PPT, New Version. 
		/// You can use bounds please use bounds from shape to reflect image offset.
		/// You can pass Lock object using rtbTemp.
		///</summary>
		///<param name="parent"></param>
		///<param name="rtbIn"></param>
		///<param name="bounds"></param>
		///<param name="layers"></param>
		///<param name="shape"></param>
		public static Asset CreateRichTextAssetPPT(Slide parent, RichTextBox rtbIn, 
			Rectangle bounds, Layer[] layers, PowerPoint.Shape shape) 
		{
			// The caller's control is changed here: AutoSize is switched on before its RTF is
			// read.
			rtbIn.AutoSize = true;
			
			string name = Valbetro.Model.AssetType.GetDisplayNamePPT(shape);
			if (name.Length == 0)
				name = parent.GenerateAssetName(Valbetro.Model.AssetType.GetDisplayName("IM"));
			else
				name = parent.GenerateAssetName(name);

			using (Font defaultFont = new Font(FontFamily.GenericSansSerif, 12.0F) ) 
			{
				return new Valbetro.Model.Asset(parent, name, "", null, "RT",
					true, parent.Assets.MaxZValue,PresentationMode.Both, PresentationMode.Both,
					0,
					bounds, AutosizeMode.Stretch, rtbIn.Rtf, -1, "", layers,
					0, Valbetro.Model.Effect.NoEffect, 1, (Font)defaultFont.Clone(), System.Drawing.Color.Fuchsia,
					System.Drawing.Color.Fuchsia, null, "", "", "", false, "", 0, "", "", null);
			}//using
		}//method CreateRichTextAssetPPT ()

		// ------------------------------------------------------------------------------------
		// Keeping same arguments with PPT to override method
		public static Asset CreateRichTextAsset(Slide parent, RichTextBox rtbIn, 
			Rectangle bounds, Layer[] layers) 
		{
			string name = parent.GenerateAssetName(Valbetro.Model.AssetType.GetDisplayName("RT"));
			using (Font defaultFont = new Font(FontFamily.GenericSansSerif, 12.0F) ) 
			{
				return new Valbetro.Model.Asset(parent, name, "", null, "RT",
					true, parent.Assets.MaxZValue,PresentationMode.Both, PresentationMode.Both,
					0,
					bounds, AutosizeMode.Stretch, rtbIn.Rtf, -1, "", layers,
					0, Valbetro.Model.Effect.NoEffect, 1, (Font)defaultFont.Clone(), System.Drawing.Color.White,
					rtbIn.BackColor, null, "", "", "", false, "", 0, "", "", null);
			}
		}//method CreateRichTextAsset ()
		// ------------------------------------------------------------------------------------

		///<summary>
		/// Create a Video Asset from PPT, New Version. Same arguments to override original method.
		///</summary>
		///<param name="parent"></param>
		///<param name="file"></param>
		///<param name="mediaPath"></param>
		///<param name="layers"></param>
		public static Asset CreateVideoAssetPPT(Slide parent, FileInfo file, MediaPath mediaPath, Layer[] layers) 
		{
			//Quarter the screen size
			Size size = new Size(parent.Presentation.ScreenWidth / 4,
				parent.Presentation.ScreenHeight / 4);
			Point pt = new Point((parent.Presentation.ScreenWidth - size.Width) / 2,
				(parent.Presentation.ScreenHeight - size.Height) / 2);
			Rectangle bounds = new Rectangle(pt, size);

			string name = parent.GenerateAssetName("PPTVideo");
			string filename = string.Empty;

			if(file != null)
				filename = GetUniqueFileName(file.Name,mediaPath.Path);
			
			// The extension decides the player: ".mov" makes a QuickTime asset, anything else a
			// Windows Media asset.
			string movieType = (Path.GetExtension(filename)).ToLower(UsaCultureInfo).Trim() == ".mov" ? "QT" : "MV";
			
			Asset asset = new Asset(parent, name, "", null, movieType,
				true, parent.Assets.MaxZValue,PresentationMode.Both, PresentationMode.Both,0,
				bounds, AutosizeMode.Stretch, "", -1, "", layers, 0, Valbetro.Model.Effect.NoEffect, 1, null,
				Color.Empty,Color.Fuchsia, mediaPath, filename, "", "", false, "", 0, "", "", null);
			asset.OnLeftClick = "PlayPause(me)";
			
			return asset;
		}//method CreateVideoAssetPPT ()
		
		/// <summary>
		/// Loads the asset from a DataRow object supplied by a Slide object.
		/// </summary>
		internal Asset (IAssetContainer parent, DataRow row)
		{
			// Every failure while reading the row is rethrown as a plain Exception that names the
			// asset and page, so callers see which record failed to load but lose the original
			// exception type.
			try
			{
				// The isTemplate column decides IsNew, so an asset loaded from a template row is
				// treated as new and will be inserted rather than updated on the next save.
				_isNew = Convert.ToBoolean(row["isTemplate"]);
				_parent = _parent_orig = parent;
				_presentation = parent.Presentation;

				// Only a Slide parent raises SlideChanged, so page-name tracking is wired up only
				// for slides; other containers leave the handler unregistered.
				if(_parent is Slide) 
				{
					Slide sl = (Slide)_parent;
					this.SlideChangeEventHandler = new SlideChangedEventHandler(this.OnSlidePropertyChange);
					sl.SlideChanged += SlideChangeEventHandler;
				}//If

				// Both the current and original page names start as the parent's name, because the
				// pair (PageName, Name) is the database key used by Update and Delete.
				_pageName = _pageName_orig = parent.Name;

				// record object initalization

				if (row.IsNull("Name"))
					row["Name"] = Guid.NewGuid().ToString();
				if (row.IsNull("Comment"))
					row["Comment"] = string.Empty;

				_comment = _comment_orig = (string) row["Comment"];

				// Order, Left, Top, Width and Height have no default and stop the load; the
				// remaining columns below are defaulted in the row itself before being read.
				if (row.IsNull("Order"))
				{
					throw new Exception( "Order is required, but it is null for asset \"" +
						(string)row["Name"] + "\"" );
				}
				// Missing modes default to Both for display and Interactive for enabling, which is
				// the static-image combination in the DisplayedIn table.
				if (row.IsNull("DisplayMode"))
					row["DisplayMode"] = Convert.ToInt16(PresentationMode.Both);				
				if (row.IsNull("EnabledMode"))
					row["EnabledMode"] = Convert.ToInt16(PresentationMode.Interactive);		
				_displayedIn = _displayedIn_orig = (PresentationMode) Enum.ToObject(typeof(PresentationMode), row["DisplayMode"]);
				_enabledIn = _enabledIn_orig = (PresentationMode) Enum.ToObject(typeof(PresentationMode), row["EnabledMode"]);
				                   

				if (row.IsNull("HighlightGroup"))
					row["HighlightGroup"] = 0;

				if (row.IsNull("HSpotFileName"))
					row["HSpotFileName"] = string.Empty;

				if (row.IsNull("OnLoad"))
					row["OnLoad"] = string.Empty;
				if (row.IsNull("OnHide"))
					row["OnHide"] = string.Empty;
				if (row.IsNull("OnShow"))
					row["OnShow"] = string.Empty;
				if (row.IsNull("MouseLeftClick"))
					row["MouseLeftClick"] = string.Empty;
				if (row.IsNull("MouseRightClick"))
					row["MouseRightClick"] = string.Empty;
				if (row.IsNull("MouseRollover"))
					row["MouseRollover"] = string.Empty;
				if (row.IsNull("RolloverCursor"))
					row["RolloverCursor"] = string.Empty;
				if (row.IsNull("ToolTip"))
					row["ToolTip"] = string.Empty;

				if(row.IsNull("Left"))
				{
					throw new Exception( "Left is required, but it is null for asset \"" +
						(string)row["Name"] + "\"" );
				}
				if(row.IsNull("Top"))
				{
					throw new Exception( "Top is required, but it is null for asset \"" +
						(string)row["Name"] + "\"" );
				}
				if(row.IsNull("Width"))
				{
					throw new Exception( "Width is required, but it is null for asset \"" +
						(string)row["Name"] + "\"" );
				}
				if(row.IsNull("Height"))
				{
					throw new Exception( "Height is required, but it is null for asset \"" +
						(string)row["Name"] + "\"" );
				}
				if(row.IsNull("AutoSize"))
					row["AutoSize"] = Convert.ToInt16(AutosizeMode.Fit);
				
				// A non-empty Transparent column wins over BackColor, and an empty BackColor also
				// means transparent, so in both cases the back color becomes Fuchsia, the value
				// IsTransparent tests for.
				if ((!row.IsNull("Transparent")) && (Convert.ToString(row["Transparent"]).Trim().Length > 0))
				{
					mTransparentColor = mTransparentColor_orig = StringToColor((string)row["Transparent"]);
				}//if
				if( ((!row.IsNull("Transparent")) && (Convert.ToString(row["Transparent"]).Trim().Length > 0)) ||
					((row.IsNull("BackColor")) || (Convert.ToString(row["BackColor"]).Trim().Length < 1)) )
				{
					_backColor = _backColor_orig = System.Drawing.Color.Fuchsia;
				}//if
				else
				{
					_backColor = _backColor_orig = StringToColor((string)row["BackColor"]);
				}//else
				
				string tempString;
				
				_name = _name_orig = (string) row["Name"];
				_assetType = (string) row["Type"];

				_isUsed = _isUsed_orig = (bool) row["Use"];
				_order = _order_orig = (short) row["Order"];
				_highlightGroup = _highlightGroup_orig = (short) row["HighlightGroup"];

				if(row.IsNull("OnLoad"))
					_onLoad_orig = string.Empty;
				else
					_onLoad_orig = (string) row["OnLoad"];	

				_onLoad = _onLoad_orig;

				_onHide_orig = _onHide = (string) row["OnHide"];
				_onShow_orig = _onShow = (string) row["OnShow"];
				_onLeftClick_orig = _onLeftClick = (string) row["MouseLeftClick"];
				_onRightClick_orig = _onRightClick = (string) row["MouseRightClick"];
				_onRollover_orig = _onRollover = (string) row["MouseRollover"];
				_toolTipText_orig = _toolTipText = (string) row["ToolTip"];
				_onTimer_orig = _onTimer = (string) row["MouseLeftClick"];
				
				if(row.IsNull("Delay"))
					_timerInterval_orig = 1000;
				else
				{
					_timerInterval_orig = Convert.ToUInt32(row["Delay"]);
				}//if
				_timerInterval = _timerInterval_orig;
				
				if(row.IsNull("Loops"))
					_repeatTimer_orig = 1;
				else
				{
					_repeatTimer_orig = Convert.ToUInt32(row["Loops"]);
				}//if
				
				_repeatTimer = _repeatTimer_orig;
				
				// Timer assets are always forced to order 10000, whatever the row says, so they
				// sort after normally ordered assets in CompareTo.
				if(this.AssetType.Equals("TM"))
				{
					_order = _order_orig = 10000;
				}//if
				
				int left = Convert.ToInt32(row["Left"]);
				int top = Convert.ToInt32(row["Top"]);
				int height = Convert.ToInt32(row["Height"]);
				int width = Convert.ToInt32(row["Width"]);
				System.Drawing.Rectangle bounds = new System.Drawing.Rectangle(left,top,width,height);
				_bounds = _bounds_orig = bounds;

				_autoSize = _autoSize_orig = (AutosizeMode) Enum.ToObject (
					typeof(AutosizeMode),
					row["AutoSize"] );
				
				// Layer names are stored comma-separated; each name is resolved against the
				// parent's layers, and a layer the parent lacks is created and added to the parent
				// first, so AddLayerName's containment rule holds afterwards.
				_layers = new LayerCollection();
				_layers_orig = new LayerCollection();
				string temp = (string)row["Layer"];
				string[] layerNames;
				
				layerNames = temp.Split(new char[] { ',' }); 
				foreach (string layerName in layerNames) 
				{
					// The lookup against this asset's own layers skips a name repeated in the
					// stored list, so each layer is held once.
					if(Layers.FindByName(layerName) == null)
					{
						Layer lr = parent.Layers.FindByName(layerName);
						if(lr == null)
						{
							lr = new Layer(parent, layerName);
							parent.Layers.Add(lr);
						}
						_layers.Add(lr);
						_layers_orig.Add(lr);
					}
				}//foreach


				// Null in DB for Assets.Delay needs to handle on load
				if (row.IsNull("Delay")) 
					row["Delay"] = (short) 50 ;
				
				_delay = _delay_orig = (short) row["Delay"];
				_effect = _effect_orig = (Effect) Enum.ToObject(typeof(Effect) ,row["Effect"]);
				_grain = _grain_orig = (short) row["Grain"];

				// Null in DB for Assets.Font needs to handle on load
				if(_assetType.Equals("CH")||_assetType.Equals("CO")||_assetType.Equals("LB")||_assetType.Equals("TX"))
				{
					if (! row.IsNull("FontName") && ((string) row["FontName"]).Trim().Length > 0)
					{
						tempString = (string) row["FontName"];
						// A font that is not installed is logged against the asset and replaced by
						// the generic sans-serif family name, so the Font constructor below is not
						// handed an unknown family.
						if (!Util.Windows.Fonts.IsInSystem(tempString))
						{
							this.ErrorMsgCollectionAdd(_name, "Font is not on PC '" + tempString + "'");
							using (Font defaultFont = new Font(FontFamily.GenericSansSerif, 12.0F) ) 
							{
								tempString = defaultFont.Name;
							}
						}//if
					}
					else 
					{
						using (Font defaultFont = new Font(FontFamily.GenericSansSerif, 12.0F) ) 
						{
							tempString = defaultFont.Name;
						}
					}//if

					float tempFontSize = 12F;
					if (! row.IsNull("FontSize"))
					{ 
						tempFontSize = Convert.ToSingle( row["FontSize"], CultureInfo.InvariantCulture );
					}//if

					// A stored size of zero would give an invalid font, so it falls back to 12
					// points, the same as a null size.
					if (tempFontSize == 0F)
						tempFontSize = 12F;

					FontStyle fs = FontStyle.Regular;
					// Null in DB for Assets.Font needs to handle on load
					if (! row.IsNull("FontBold")) 
						if (((bool) row["FontBold"]) == true) 
						{
							fs = fs | FontStyle.Bold;
						} //if
				
					if (! row.IsNull("FontUnderline")) 
						if (((bool) row["FontUnderline"]) == true) 
						{
							fs = fs | FontStyle.Underline;
						} //if
				
					if (! row.IsNull("FontItalic")) 
						if (((bool) row["FontItalic"]) == true) 
						{
							fs = fs | FontStyle.Italic;
						} //if
				
					_font_orig = _font =  new System.Drawing.Font(tempString, tempFontSize, fs);     
				}//if - asset is CH(CheckBox), CO(ComBobox), LB(ListBox), TEXT
				
				tempString = string.Empty;
				// When StyleName names no existing style, _style_orig stays unset; only a null
				// StyleName falls back to the first presentation style.
				if (! row.IsNull("StyleName"))
				{
					tempString = Convert.ToString(row["StyleName"]);
					foreach (Style curStyle in parent.Presentation.Styles)
					{
						if(curStyle.Name.Equals(tempString))
						{
							_style_orig = curStyle;
						}//if
					}//foreach
				} 
				else 
				{
					_style_orig = (Valbetro.Model.Style)parent.Presentation.Styles[0];
				}//if
				_style = _style_orig;	

				if ((row.IsNull("ForeColor")))
					_foreColor_orig = System.Drawing.Color.Empty;
				else
					_foreColor_orig = StringToColor((string)row["ForeColor"]);

				_foreColor = _foreColor_orig;

				// List boxes keep two file names in the Filename column as "checked,unchecked";
				// Split with a limit of 2 keeps any further commas inside the second name.
				if(_assetType.Equals("LB"))
				{
					layerNames = new string [0];
					if (row["Filename"] != System.DBNull.Value && ((string)row["Filename"]).Trim().Length>0)
					{
						string [] temparray = ((string)row["Filename"]).Trim().Split(new char[]{','},2);
						layerNames = temparray;
					}//if
					if(layerNames.Length>0)
					{
						_checkedFileName_orig = _checkedFileName = layerNames[0];
					}//if
					
					if(layerNames.Length>1)
					{

						_uncheckedFileName_orig = _uncheckedFileName = layerNames[1];
					}//if
				}//if
				else
				{
					if (row.IsNull("FileName"))
						row["FileName"] = string.Empty;
					_fileName_orig = _fileName = (string) row["Filename"];
				}//if

				_hotSpotFileName_orig = _hotSpotFileName = (string) row["HSpotFileName"];
				_rolloverCursorFileName_orig = _rolloverCursorFileName = (string) row["RolloverCursor"];              
				
				if ( row.IsNull("MediaPath") )
					_mediaPath = null;
				else 
				{
					// MediaPath holds a path number; it is matched against the presentation's
					// paths, and an unmatched number leaves _mediaPath null.
					foreach (MediaPath mPath in parent.Presentation.MediaPaths) 
					{
						if (mPath.Number.Equals( Convert.ToInt32( row["MediaPath"] ) ) )
						{
							_mediaPath = _mediaPath_orig = mPath;
							break;
						}//if
					}//for
				}//if

				// Null in DB for Assets.Dither needs to handle on load
				if (row.IsNull("Dither")) 
					row["Dither"] = false;
				
				_isDithered = _isDithered_orig = (bool) row["Dither"];

				// Null in DB for Assets.Loops needs to handle on load
				if (row.IsNull("Loops")) 
					row["Loops"] = (short) 1;
				
				_loops = _loops_orig = (short) row["Loops"];

				// Null in DB for Assets.OnPlayToEnd needs to handle on load
				if (row.IsNull("OnPlayToEnd")) 
					row["OnPlayToEnd"] = string.Empty;
				
				_onPlayToEnd_orig = _onPlayToEnd = (string) row["OnPlayToEnd"];
				// The Data column means different things per type: the background file for SM, the
				// target asset name for VS, "In,n,Out,m" amounts for SB, raw button bar data for
				// BB and the "ShowControls" flag for QT; getNameValuePairs writes it back the same
				// way.
				if(_assetType.Equals("SM"))
				{
					if (row.IsNull("Data"))
						_backgroundFileName_orig = string.Empty;
					else
						_backgroundFileName_orig = (string) row["Data"];

					_backgroundFileName = _backgroundFileName_orig;
				}//if
				else if(_assetType.Equals("VS"))
				{
					// Vertical scroll bars pack four files into Filename in the order slider, top,
					// bottom, rail, and six into Highlight in the order slider rollover, top
					// rollover, bottom rollover, slider pressed, top pressed, bottom pressed;
					// missing positions stay empty.
					string[] filenames= _fileName.Split(new char[]{','});
					if (filenames.Length > 0)
						_sliderNormalFileName_orig=_sliderNormalFileName = filenames[0];

					if (filenames.Length > 1)
						_topNormalFileName_orig=_topNormalFileName = filenames[1];

					if (filenames.Length > 2)
						_bottomNormalFileName_orig=_bottomNormalFileName = filenames[2];

					if (filenames.Length > 3)
						_railBackgroundFileName_orig=_railBackgroundFileName = filenames[3];

					string nameString = string.Empty;
					if (!row.IsNull("Highlight") ) 
					{
						nameString = (string) row["Highlight"];
					} //if
					string[] highlightFiles=nameString.Split(new char[]{','});
					if (highlightFiles.Length > 0)
						_sliderRolloverFileName_orig=_sliderRolloverFileName=highlightFiles[0];

					if (highlightFiles.Length > 1)
						_topRolloverFileName_orig=_topRolloverFileName = highlightFiles[1];

					if (highlightFiles.Length > 2)
						_bottomRolloverFileName_orig=_bottomRolloverFileName = highlightFiles[2];

					if (highlightFiles.Length > 3)
						_sliderPressedFileName_orig=_sliderPressedFileName = highlightFiles[3];

					if (highlightFiles.Length > 4)
						_topPressedFileName_orig=_topPressedFileName = highlightFiles[4];
					
					if (highlightFiles.Length > 5)
						_bottomPressedFileName_orig=_bottomPressedFileName = highlightFiles[5];
					
					if (row.IsNull("Data"))
						row["Data"] = string.Empty;
					
					_targetName_orig = _targetName = row["Data"].ToString();
				}//if
					//fix : SplitButtonBar - couldn't open after save
				else if(_assetType.Equals("SB"))
				{
					try	
					{
						// The SB Data format is "In,<in>,Out,<out>", so indexes 1 and 3 are the
						// numbers; for example "In,40,Out,0" gives an in amount of 40.
						string [] temparray = (row["Data"].ToString()).Split(new char[]{','});
						_inAmount_orig = int.Parse(temparray[1]);
						_outAmount_orig = int.Parse(temparray[3]);

						// The in amount is capped at Left - 1; with Left = 30 a stored 40 becomes
						// 29.
						if (_inAmount_orig > (_bounds.Left - 1))
							_inAmount = _inAmount_orig = _bounds.Left - 1;

						if (_outAmount_orig != 0)
							_outAmount_orig = 0;
					}
					catch 	//Couldn't split as format were changed - resolve based on old format 
					{
						_inAmount_orig = (_bounds.Left - 1);
						_outAmount_orig = 0;
					}
					
					_inAmount = _inAmount_orig;
					_outAmount = _outAmount_orig;
				}
				else if(_assetType.Equals("BB"))
				{
					if (row.IsNull("Data"))
						_buttonbarData = string.Empty;
					else
						_buttonbarData = row["Data"].ToString();
					
					_buttonbarData_orig = _buttonbarData;

				}//if
				else if(_assetType.Equals("QT"))
				{
					if ( (!row.IsNull("Data")) && (row["Data"].ToString()=="ShowControls"))
						_showQTControls = true;
					else
						_showQTControls = false;

					_showQTControls_orig = _showQTControls;
				}//if

				// Null in DB for Assets.DimmedFileName needs to handle on load
				if (row.IsNull("Dim"))
					row["Dim"] = string.Empty;
				
				_dimmedFileName_orig = row["Dim"].ToString();
				_dimmedFileName = _dimmedFileName_orig;

				// Null in DB for Assets.Caption needs to handle on load
				if (row.IsNull("Caption"))
					_caption_orig = string.Empty;
				else
					_caption_orig = (string) row["caption"];

				_caption = _caption_orig;

				if( row.IsNull("Leading"))
					_lineSpacing_orig = -1;
				else
					_lineSpacing_orig = (short) row["Leading"];

				_lineSpacing = _lineSpacing_orig;

				// Null in DB for Assets.Alignment needs to handle on load
				if ( row.IsNull("Alignment") )
					_alignment_orig = HorizontalAlignment.Left;
				else
					_alignment_orig = 
						(HorizontalAlignment) Enum.Parse(
							typeof(HorizontalAlignment), 
							(string) row["Alignment"] );
				
				_alignment = _alignment_orig;

				// Null in DB for Assets.Highlight needs to handle on load
				if(_assetType.Equals("TX"))
				{	//for text assets the highlight field holds a color

					if (row.IsNull("Highlight") ||  ((string)row["Highlight"]).Trim().Length < 1)
						_highlightForeColor_orig = System.Drawing.Color.Empty;
					else
						_highlightForeColor_orig = StringToColor((string)row["Highlight"]);

					_highlightForeColor = _highlightForeColor_orig;

				}//if
				else
				{
					if (row.IsNull("Highlight"))
						_highlightFileName_orig = string.Empty;
					else
						_highlightFileName_orig = (string) row["Highlight"];

					_highlightFileName = _highlightFileName_orig;
				}//if

				if ( row.IsNull("HighBackColor") ||  ((string)row["HighBackColor"]).Trim().Length < 1)
					_highlightBackColor_orig = System.Drawing.Color.Empty;
				else
					_highlightBackColor_orig = StringToColor( (string)row["HighBackColor"]);

				_highlightBackColor = _highlightBackColor_orig;
				
				if (row.IsNull("Group"))
					_groupName_orig = string.Empty;
				else
					_groupName_orig = Convert.ToString(row["Group"]);
				
				_groupName = _groupName_orig;

				// A group asset loads its members with a separate query, and each member is built
				// through this same constructor, so nested groups load recursively.
				if ( _assetType.Equals("GR") )
					this.LoadGroupItems(Convert.ToBoolean(row["IsTemplate"]));
				
				
			} 
			catch (Exception e){
				throw new Exception("Error loading asset '" + _name_orig +
					"' on Page '" + _pageName_orig + "' :\n" + e.Message);
			} //catch
		}
		
		
		/// <summary>
		/// Loads the assets whose Group column holds this asset's name on the same page and
		/// template flag, and indexes them by name.
		/// </summary>
		public void LoadGroupItems(bool isTemplate)
		{
			string sql = "SELECT * FROM Assets WHERE PageName=? and IsTemplate=? and [Group]=?";
			// Parameters are positional in OLE DB, so they must be added in the same order as the
			// question marks: page name, template flag, group.
			OleDbParameter parmPageName = new OleDbParameter("@PageName", this.Parent.Name); 
			OleDbParameter parmIsTemplate = new OleDbParameter("@IsTemplate", isTemplate);
			OleDbParameter parmGroup = new OleDbParameter("@Group", this.Name); 
			OleDbParameter[] orderParms = new OleDbParameter[] { parmPageName,
																 parmIsTemplate,
																 parmGroup };

			// Fill the DataSet.
			DataSet ds = Presentation.GetSqlHelper().ExecuteDataset(
				_presentation._connectString, 
				CommandType.Text, 
				sql,
				orderParms);
				
			DataTable table = ds.Tables[0];
			// Only the DataSet is disposed here; the table taken from it stays usable for the loop
			// below.
			ds.Dispose();
			foreach ( DataRow item in table.Rows)
			{
				Asset curAsset = new Asset(this.Parent, item);
				// A member's name is counted as a top-level asset's is, so a new asset of the slide
				// does not take it.
				string suggestedAssetName;
				if (this.Parent is Slide)
					((Slide)this.Parent).SuggestAssetName(curAsset, out suggestedAssetName);
				try
				{
					// The Hashtable key is the member name, so two members with the same name make
					// Add throw; that is turned into a message asking for the database to be
					// corrected.
					_groupItems.Add(curAsset.Name, curAsset);
				}

				catch
				{
					string error = "The group named \"" + this.Name + 
						"\" has more than one asset named \"" + curAsset.Name 
						+ "\".\nPlease correct this in the database and then try "
						+ "re-opening.";
					throw new Exception(error);
				}

			}
			table.Dispose();
			
		}

		///<summary>
		///The assets of this group that are not marked as removed.
		///</summary>
		public System.Collections.ArrayList GroupItems
		{
			// Built fresh on each read, so callers get a snapshot; removed members are left out,
			// and adding to the returned list does not change the group.
			get
			{
				ArrayList items = new ArrayList();
				foreach (Asset item in _groupItems.Values)
				{
					if (!item.IsRemoved)
					{
						items.Add(item);
					}
				}
				return items;
			}
		}//get property GroupItems
		

		private string _onLoad = string.Empty;
		private string _onLoad_orig = string.Empty;
		private string _onHide = string.Empty;
		private string _onHide_orig = string.Empty;
		private string _onShow = string.Empty;
		private string _onShow_orig = string.Empty;
		private string _onLeftClick = string.Empty;
		private string _onLeftClick_orig = string.Empty;
		private string _onRightClick = string.Empty;
		private string _onRightClick_orig = string.Empty;
		private string _onRollover = string.Empty;
		private string _onRollover_orig = string.Empty;
		private string _toolTipText = string.Empty;
		private string _toolTipText_orig = string.Empty;
		private string _onTimer = string.Empty;
		private string _onTimer_orig = string.Empty;

		private string _assetType = string.Empty;
		private string _onPlayToEnd = string.Empty;
		private string _onPlayToEnd_orig = string.Empty;
		private string _caption = string.Empty;
		private string _caption_orig = string.Empty;
		private string _targetName = string.Empty;
		private string _targetName_orig = string.Empty;
		private string _groupName = string.Empty;
		private string _groupName_orig = string.Empty;
		private string _buttonbarData = string.Empty;
		private string _buttonbarData_orig = string.Empty;

		private string _fileName = string.Empty;
		private string _fileNameFullPath = string.Empty;
		private string _fileName_orig = string.Empty;

		private string _backgroundFileName = string.Empty;
		private string _backgroundFileNameFullPath = string.Empty;
		private string _backgroundFileName_orig = string.Empty;

		private string _rolloverCursorFileName = string.Empty;
		private string _rolloverCursorFileNameFullPath = string.Empty;
		private string _rolloverCursorFileName_orig = string.Empty;

		private string _hotSpotFileName = string.Empty;
		private string _hotSpotFileNameFullPath = string.Empty;
		private string _hotSpotFileName_orig = string.Empty;

		private string _highlightFileName = string.Empty;
		private string _highlightFileNameFullPath = string.Empty;
		private string _highlightFileName_orig = string.Empty;
		
		private string _dimmedFileName = string.Empty;
		private string _dimmedFileNameFullPath = string.Empty;
		private string _dimmedFileName_orig = string.Empty;

		private string _railBackgroundFileName = string.Empty;	//for scrollbars
		private string _railBackgroundFileNameFullPath = string.Empty;
		private string _railBackgroundFileName_orig = string.Empty;

		private string _bottomNormalFileName = string.Empty;
		private string _bottomNormalFileNameFullPath = string.Empty;
		private string _bottomNormalFileName_orig = string.Empty;

		private string _bottomPressedFileName = string.Empty;
		private string _bottomPressedFileNameFullPath = string.Empty;
		private string _bottomPressedFileName_orig = string.Empty;

		private string _bottomRolloverFileName = string.Empty;
		private string _bottomRolloverFileNameFullPath = string.Empty;
		private string _bottomRolloverFileName_orig = string.Empty;

		private string _sliderNormalFileName = string.Empty;
		private string _sliderNormalFileNameFullPath = string.Empty;
		private string _sliderNormalFileName_orig = string.Empty;

		private string _sliderPressedFileName = string.Empty;
		private string _sliderPressedFileNameFullPath = string.Empty;
		private string _sliderPressedFileName_orig = string.Empty;

		private string _sliderRolloverFileName = string.Empty;
		private string _sliderRolloverFileNameFullPath = string.Empty;
		private string _sliderRolloverFileName_orig = string.Empty;

		private string _topNormalFileName = string.Empty;
		private string _topNormalFileNameFullPath = string.Empty;
		private string _topNormalFileName_orig = string.Empty;

		private string _topPressedFileName = string.Empty;
		private string _topPressedFileNameFullPath = string.Empty;
		private string _topPressedFileName_orig = string.Empty;

		private string _topRolloverFileName = string.Empty;
		private string _topRolloverFileNameFullPath = string.Empty;
		private string _topRolloverFileName_orig = string.Empty;

		private string _checkedFileName = string.Empty;
		private string _checkedFileNameFullPath = string.Empty;
		private string _checkedFileName_orig = string.Empty;

		private string _uncheckedFileName = string.Empty;
		private string _uncheckedFileNameFullPath = string.Empty;
		private string _uncheckedFileName_orig = string.Empty;
		
		//To prevent repeated messages to the user.
		private static StringCollection errProperties = new StringCollection();

		//For error handling of asset class specific.
		private Util.Collections.MultMap i_errorMsgCollection = new Util.Collections.MultMap();

		private string mText = string.Empty;

		private Hashtable _groupItems = new Hashtable();

		protected bool _isNew = true;
		private bool _isRemoved = false;

		public Asset(Slide parent, string name, string comment, Style style, string assetType,
			bool isUsed, short order, PresentationMode displayedIn, PresentationMode enabledIn, short highlightGroup,
			Rectangle bounds, AutosizeMode autosizeMode, 
			string caption, short lineSpacing, string toolTipText,
			Layer[] layers, short delay, Effect effect, short grain,
			Font font, Color foreColor, Color backColor,
			MediaPath mediaPath, string fileName,
			string hotSpotFileName, string rolloverCursorFileName, bool isDithered,
			string highlightFileName, short loops, string onPlayToEnd,
			string buttonBarData, AssetCollection groupItems)
		{
			// The handler is attached before the slide subscribes below, so the slide sees
			// OnSlidePropertyChange.
			SlideChangeEventHandler += new SlideChangedEventHandler(this.OnSlidePropertyChange);
			_alignment = _alignment_orig = HorizontalAlignment.Left;

			// The asset type is set only here and in the row constructor; no property changes it
			// later.
			this._assetType = assetType;			// type is given here and cann't be changed further
			this._autoSize = _autoSize_orig = autosizeMode;
			this._backgroundFileName = this._backgroundFileName_orig = string.Empty;
			this._bottomNormalFileName  = this._bottomNormalFileName_orig = string.Empty;
			this._bottomPressedFileName = this._bottomPressedFileName_orig = string.Empty;
			this._bottomRolloverFileName = this._bottomRolloverFileName_orig = string.Empty;
			this._bounds = this._bounds_orig = bounds; 
			this._buttonbarData = this._buttonbarData_orig = buttonBarData;
			this._caption= this._caption_orig=  caption;
			this._checkedFileName = this._checkedFileName_orig = string.Empty;
			this._comment = this._comment_orig = comment; 
			this._delay = this._delay_orig = delay;
			this._dimmedFileName = this._dimmedFileName_orig = string.Empty;
			this._displayedIn = this._displayedIn_orig = displayedIn;
			this._effect = this._effect_orig = effect;
			this._enabledIn = this._enabledIn_orig = enabledIn;
			this._fileName = this._fileName_orig = fileName;
			this._grain = grain;
			this._highlightBackColor = this._highlightBackColor_orig = StringToColor("");
			this._highlightFileName = this._highlightFileName_orig = highlightFileName;
			this._highlightForeColor = this._highlightForeColor_orig = StringToColor("");
			this._highlightGroup = this._highlightGroup_orig = highlightGroup;
			this._hotSpotFileName = this._hotSpotFileName_orig = hotSpotFileName;
			this._isDithered = this._isDithered_orig= isDithered;
			this._isUsed = this._isUsed_orig = isUsed;
			this._layers = new LayerCollection( layers );
			this._layers_orig = new LayerCollection( layers );
			this._lineSpacing = this._lineSpacing_orig = lineSpacing;
			this._loops = this._loops_orig = loops;
			this._mediaPath = this._mediaPath_orig = mediaPath;
			this._name = this._name_orig = name;
			this._onHide_orig = this._onHide =  string.Empty;
			this._onLeftClick_orig = this._onLeftClick = string.Empty;
			this._onLoad = this._onLoad_orig = string.Empty;
			this._onPlayToEnd = this._onPlayToEnd_orig = onPlayToEnd;
			this._onRightClick = this._onRightClick_orig = string.Empty;
			this._onRollover = this._onRollover_orig = string.Empty;
			this._onShow = this._onShow_orig = string.Empty;
			this._onTimer = this._onTimer_orig = string.Empty;
			this._order = this._order_orig = order;
			this._pageName = this._pageName_orig = parent.Name;
			this._parent = this._parent_orig = parent;
			this._railBackgroundFileName = this._railBackgroundFileName_orig=  string.Empty;
			this._repeatTimer = this._repeatTimer_orig = 1;
			this._rolloverCursorFileName = this._rolloverCursorFileName_orig = rolloverCursorFileName;
			this._showQTControls = this._showQTControls_orig = false;
			this._sliderNormalFileName = this._sliderNormalFileName_orig = string.Empty;
			this._sliderPressedFileName = this._sliderPressedFileName_orig = string.Empty;
			this._sliderRolloverFileName=	this._sliderRolloverFileName_orig = string.Empty;
			this._startFrame = this._startFrame_orig = 0; 
			this._style = this._style_orig = style;
			this._targetName = this._targetName_orig = string.Empty;
			this._timerInterval = this._timerInterval_orig = 1000;
			this._toolTipText = this._toolTipText_orig = toolTipText;
			this._topNormalFileName = this._topNormalFileName_orig = string.Empty;
			this._topPressedFileName = this._topPressedFileName_orig = string.Empty;
			this._topRolloverFileName = this._topRolloverFileName_orig = string.Empty;
			this._uncheckedFileName = this._uncheckedFileName_orig = string.Empty;
			this.mTransparentColor = this.mTransparentColor_orig = this.TransparentColor;

			parent.SlideChanged += SlideChangeEventHandler;
			// A style's colors and font override the colors and font arguments.
			if (_style != null) 
			{
				_backColor = _backColor_orig = _style.BackColor;
				_foreColor = _foreColor_orig = _style.ForeColor;
				_font = _font_orig = _style.Font;
			} 
			else 
			{
				_backColor = _backColor_orig = backColor;
				_foreColor = _foreColor_orig = foreColor;
				_font = _font_orig = font;
			}//if
			_backColor = _backColor_orig;
			_foreColor = _foreColor_orig;
			_font = _font_orig;

			// Group members are indexed by name and renamed into this group, so duplicate member
			// names throw from Hashtable.Add.
			_groupItems = new Hashtable();
			if ( groupItems != null ) 
			{
				foreach (Asset newAsset in groupItems) 
				{
					newAsset.GroupName = this.Name;
					_groupItems.Add( newAsset.Name, newAsset );
				}//foreach
			}//if
			_groupName = _groupName_orig = string.Empty;
			SlideChangeEventHandler = new SlideChangedEventHandler(this.OnSlidePropertyChange);
		}
		
		// This method updates the page if the page changes

		public void OnSlidePropertyChange(object sender, SlideChangeArgs args) 
		{
			// Only slide property changes matter here: a renamed slide updates the page name of
			// this asset and of its group members, which changes the current key used for saving.
			if ( args.Type == SlideChangeType.SlidePropertyChange)
			{ 
				Slide s = (Slide) sender;
				_pageName = s.Name;
				if ( _groupItems != null)
				{
					foreach (Asset a in _groupItems.Values) 
					{
						a._pageName = _parent.Name;
					}
				}

			}
		}

		///<summary>
		///Get or set the Parent IAssetContainer object
		///</summary>
		public IAssetContainer Parent 
		{
			get
			{
				return _parent;
			}
			// The asset unsubscribes from the old slide before subscribing to the new one, so it
			// never listens to two slides at once.
			set
			{
				//remove from any previous slide
				if (_parent != null && _parent is Slide) 
				{
					Slide s = (Slide)_parent; //unbox just to remove event handler
					s.SlideChanged -= this.SlideChangeEventHandler; 
				}//if

				_parent = value;

				//register with the new slide
				if (_parent is Slide) 
				{
					Slide s = (Slide)_parent; //unbox just to add event handler
					s.SlideChanged += this.SlideChangeEventHandler;
				}//if

				_pageName = _parent.Name;
				//because we don't have access to the set _pageName routine of
				//the child, we need to also update group items for the parent
				//change event
				if ( GroupItems != null) 
				{
					// Group members move with the group, so their page name follows the new parent
					// too.
					foreach (Asset child in this.GroupItems) 
					{
						child.Parent = value;
					}//foreach
				}//foreach
			}
		}

		///<summary>
		///Create a clone of this object
		///</summary>
		public object Clone() 
		{
			// The copy gets a fresh generated name and its members are cloned recursively and
			// regrouped under it.
			string name = _parent.GenerateAssetName(Valbetro.Model.AssetType.GetDisplayName(_assetType));
			AssetCollection groupItems = new AssetCollection();
			foreach (Asset curAsset in this.GroupItems) 
			{
				Asset newAsset = (Asset)curAsset.Clone();
				newAsset.GroupName = name;
				groupItems.Add(newAsset);
			}//foreach
			// The copy starts with no layers; the layers are added at the end so the copy and its
			// original value both list the same layers.
			Asset retVal = new Asset((Slide) _parent, name, _comment, _style,
				_assetType, _isUsed, _order, _displayedIn, _enabledIn, _highlightGroup,
				_bounds, _autoSize, _caption, _lineSpacing, _toolTipText, new Layer[0], _delay, _effect, _grain,
				_font, _foreColor, _backColor,
				_mediaPath, _fileName, _hotSpotFileName, _rolloverCursorFileName, _isDithered,
				_highlightFileName, _loops, _onPlayToEnd, _buttonbarData, groupItems);

			// File names are copied through the properties so each is resolved against the media
			// path for the new asset; empty names are skipped.
			if (this.BackgroundFileName != null && this.BackgroundFileName.Length != 0)
				retVal.BackgroundFileName = this.BackgroundFileName;

			if (this.BottomNormalFileName != null && this.BottomNormalFileName.Length != 0)			
				retVal.BottomNormalFileName = this.BottomNormalFileName;

			if (this.BottomPressedFileName != null && this.BottomPressedFileName.Length != 0)			
				retVal.BottomPressedFileName = this.BottomPressedFileName;

			if (this.BottomRolloverFileName != null && this.BottomRolloverFileName.Length != 0)			
				retVal.BottomRolloverFileName = this.BottomRolloverFileName;

			if (this.CheckedFileName != null && this.CheckedFileName.Length != 0)			
				retVal.CheckedFileName = this.CheckedFileName;

			if (this.DimmedFileName != null && this.DimmedFileName.Length != 0)		
				retVal.DimmedFileName = this.DimmedFileName;

			if (this.HighlightFileName != null && this.HighlightFileName.Length != 0)	
				retVal.HighlightFileName = this.HighlightFileName;

			if (this.HotSpotFileName != null && this.HotSpotFileName.Length != 0)	
				retVal.HotSpotFileName = this.HotSpotFileName;

			if (this.RailBackgroundFileName != null && this.RailBackgroundFileName.Length != 0)
				retVal.RailBackgroundFileName = this.RailBackgroundFileName;
			
			if (this.RolloverCursorFileName != null && this.RolloverCursorFileName.Length != 0)			
				retVal.RolloverCursorFileName = this.RolloverCursorFileName;

			if (this.SliderNormalFileName != null && this.SliderNormalFileName.Length != 0)			
				retVal.SliderNormalFileName = this.SliderNormalFileName;

			if (this.SliderPressedFileName != null && this.SliderPressedFileName.Length != 0)			
				retVal.SliderPressedFileName = this.SliderPressedFileName;
			
			if (this.SliderRolloverFileName != null && this.SliderRolloverFileName.Length != 0)			
				retVal.SliderRolloverFileName = this.SliderRolloverFileName;

			if (this.TopNormalFileName != null && this.TopNormalFileName.Length != 0)			
				retVal.TopNormalFileName = this.TopNormalFileName;

			if (this.TopPressedFileName != null && this.TopPressedFileName.Length != 0)			
				retVal.TopPressedFileName = this.TopPressedFileName;

			if (this.TopRolloverFileName != null && this.TopRolloverFileName.Length != 0)			
				retVal.TopRolloverFileName = this.TopRolloverFileName;

			if (this.UncheckedFileName != null && this.UncheckedFileName.Length != 0)
				retVal.UncheckedFileName = this.UncheckedFileName;

			retVal.Alignment = this.Alignment;		
			retVal.AutoSize = this.AutoSize;				
			retVal.Delay = this.Delay;				
			retVal.Effect = this.Effect;				
			retVal.Grain = this.Grain;
			retVal.HighlightBackColor = this.HighlightBackColor;
			retVal.HighlightForeColor = this.HighlightForeColor;		
			retVal.HighlightGroup = this.HighlightGroup;		
			retVal.IsDithered = this.IsDithered;		
			retVal.LineSpacing = this.LineSpacing;			
			retVal.Loops = this.Loops;					
			retVal.OnHide = this.OnHide;
			retVal.OnLeftClick = this.OnLeftClick;		
			retVal.OnLoad = this.OnLoad;				
			retVal.OnPlayToEnd = this.OnPlayToEnd;		
			retVal.OnRightClick = this.OnRightClick;	
			retVal.OnRollover = this.OnRollover;		
			retVal.OnShow = this.OnShow;				
			retVal.OnTimer = this.OnTimer;				
			retVal.Order = this.Order;					
			retVal.RepeatTimer = this.RepeatTimer;		
			retVal.StartFrame = this.StartFrame;		
			retVal.TargetName = this.TargetName;	
			retVal.TimerInterval = this.TimerInterval;	
			retVal.ToolTipText = this.ToolTipText;

			// The 'tandem' naming convention makes these routines hard to follow:
			// each line initializes both the current and the original value.
			retVal._backColor_orig = retVal._backColor = this._backColor;
			retVal._font = retVal._font_orig = this._font;
			retVal._foreColor_orig = retVal._foreColor = this._foreColor;
			retVal._inAmount_orig = retVal._inAmount = this._inAmount;
			retVal._outAmount_orig = retVal._outAmount = this._outAmount;
			retVal.mTransparentColor = retVal.mTransparentColor_orig = this.TransparentColor;

			for (int i=0; i< this._layers.Count; i++)
			{
				retVal._layers.Add(this._layers[i]);
				retVal._layers_orig.Add(this._layers[i]);
			}
			return retVal;
		}

		/// <summary>
		/// Copies the asset onto another slide: layers are matched by name there and created when
		/// missing, and the name is kept unless the target slide already has an asset with that
		/// name.
		/// </summary>
		public object Clone(Slide newParent) 
		{
			LayerCollection layers = new LayerCollection ();
			foreach (Layer layer in Layers) 
			{
				Layer newLayer = newParent.Layers.FindByName (layer.Name);
				if (newLayer == null) 
				{
					newLayer = newParent.AddLayer(layer.Name);
				}//if
				layers.Add (newLayer);
			}//foreach

			AssetCollection groupItems = new AssetCollection();
			foreach (Asset curAsset in this.GroupItems) 
			{
				Asset newAsset = (Asset)curAsset.Clone(newParent);
				newAsset.GroupName = _name;
				groupItems.Add(newAsset);
			}//foreach

			string name;
			if (newParent.Assets.FindByName(_name) != null)
				name = newParent.GenerateAssetName(Valbetro.Model.AssetType.GetDisplayName(_assetType));
			else
				name = _name;

			Asset retVal = new Asset(newParent, name, _comment, _style,
				_assetType, _isUsed, _order, _displayedIn, _enabledIn, _highlightGroup,
				_bounds, _autoSize, _caption, _lineSpacing, _toolTipText, layers.ToArray(), _delay, _effect, _grain,
				_font, _foreColor, _backColor,
				_mediaPath, _fileName, _hotSpotFileName, _rolloverCursorFileName, _isDithered,
				_highlightFileName, _loops, _onPlayToEnd, _buttonbarData, groupItems);

			// The 'tandem' naming convention makes these routines hard to follow:
			// each line initializes both the current and the original value.
			retVal.mTransparentColor = retVal.mTransparentColor_orig = this.mTransparentColor;
			retVal._font = retVal._font_orig = this._font;
			retVal._backColor_orig = retVal._backColor = this._backColor;
			retVal._foreColor_orig = retVal._foreColor = this._foreColor;
			retVal._inAmount_orig = retVal._inAmount = this._inAmount;
			retVal._outAmount_orig = retVal._outAmount = this._outAmount;

			retVal.OnHide = this.OnHide;		//This can differ between slides	
			retVal.OnLeftClick = this.OnLeftClick;	//This can differ between slides
			retVal.OnLoad = this.OnLoad;				//This can differ between slides
			retVal.OnPlayToEnd = this.OnPlayToEnd;	//This can differ between slides
			retVal.OnRightClick = this.OnRightClick;	//This can differ between slides
			retVal.OnRollover = this.OnRollover;		//This can differ between slides
			retVal.OnShow = this.OnShow;				//This can differ between slides
			if (this.BackgroundFileName != null && this.BackgroundFileName.Length != 0)
				retVal.BackgroundFileName = this.BackgroundFileName;
			
			if (this.BottomNormalFileName != null && this.BottomNormalFileName.Length != 0) 
				retVal.BottomNormalFileName = this.BottomNormalFileName;

			if (this.BottomPressedFileName != null && this.BottomPressedFileName.Length != 0) 
				retVal.BottomPressedFileName = this.BottomPressedFileName;

			if (this.BottomRolloverFileName != null && this.BottomRolloverFileName.Length != 0) 
				retVal.BottomRolloverFileName = this.BottomRolloverFileName;

			if (this.CheckedFileName != null && this.CheckedFileName.Length != 0) 
				retVal.CheckedFileName = this.CheckedFileName;

			if (this.DimmedFileName != null && this.DimmedFileName.Length != 0) 
				retVal.DimmedFileName = this.DimmedFileName;

			if (this.HighlightFileName != null && this.HighlightFileName.Length != 0) 
				retVal.HighlightFileName = this.HighlightFileName;

			if (this.RailBackgroundFileName != null && this.RailBackgroundFileName.Length != 0) 
				retVal.RailBackgroundFileName = this.RailBackgroundFileName;
			
			if (this.RolloverCursorFileName != null && this.RolloverCursorFileName.Length != 0) 
				retVal.RolloverCursorFileName = this.RolloverCursorFileName;

			if (this.SliderNormalFileName != null && this.SliderNormalFileName.Length != 0) 
				retVal.SliderNormalFileName = this.SliderNormalFileName;

			if (this.SliderPressedFileName != null && this.SliderPressedFileName.Length != 0) 
				retVal.SliderPressedFileName = this.SliderPressedFileName;
			
			if (this.SliderRolloverFileName != null && this.SliderRolloverFileName.Length != 0) 
				retVal.SliderRolloverFileName = this.SliderRolloverFileName;

			if (this.TopNormalFileName != null && this.TopNormalFileName.Length != 0) 
				retVal.TopNormalFileName = this.TopNormalFileName;

			if (this.TopPressedFileName != null && this.TopPressedFileName.Length != 0) 
				retVal.TopPressedFileName = this.TopPressedFileName;

			if (this.TopRolloverFileName != null && this.TopRolloverFileName.Length != 0) 
				retVal.TopRolloverFileName = this.TopRolloverFileName;

			if (this.UncheckedFileName != null && this.UncheckedFileName.Length != 0) 
				retVal.UncheckedFileName = this.UncheckedFileName;

			retVal.Alignment = this.Alignment;		
			retVal.AutoSize = this.AutoSize;				
			retVal.Delay = this.Delay;				
			retVal.Effect = this.Effect;				
			retVal.Grain = this.Grain;
			retVal.HighlightBackColor = this.HighlightBackColor;
			retVal.HighlightForeColor = this.HighlightForeColor;		
			retVal.HighlightGroup = this.HighlightGroup;		
			retVal.IsDithered = this.IsDithered;		
			retVal.LineSpacing = this.LineSpacing;			
			retVal.Loops = this.Loops;					
			retVal.StartFrame = this.StartFrame;		
			retVal.TargetName = this.TargetName;	

			retVal.ToolTipText = this.ToolTipText;

			return retVal;
		}

		///<summary>
		///Is this asset able to move in synch with the scrollBar associated with it (Not in use)
		///</summary>
		public bool IsScrollable
		{
			get
			{
				return false;
			}
		}

		
		//Converters ------------------------------------------
		internal static string ColorToString(System.Drawing.Color col)
		{
			//empty = database reeference to no color assigned
			if (col.Equals(System.Drawing.Color.Empty)) return "";

			//we go fuchsia to transparent and back
			if (col.Equals(System.Drawing.Color.Transparent)) return "FF00FF";
			// Colors are stored with bytes in blue, green, red order; red 255, green 128, blue 0
			// is written as "0080FF".
			string strhtml = BitConverter.ToString(new byte[] { col.B, col.G, col.R });
			return string.Join("", strhtml.Split('-'));
		}
		/// <summary>
		/// Reads the six-digit form written by ColorToString: the first pair is blue and the last
		/// is red. An empty string gives Color.Empty; any other length throws.
		/// </summary>
		internal static System.Drawing.Color StringToColor(string str)
		{
			str = str.Trim();
			if (str.Equals(""))
				return System.Drawing.Color.Empty;
			if (str.Length != 6)
				throw new System.ArgumentException("Can't convert the value '" + str + "' to a Color.  Color values must have exactly 6 characters.");

			int r = Convert.ToInt32(str.Substring(4, 2), 16);
			int g = Convert.ToInt32(str.Substring(2, 2), 16);
			int b = Convert.ToInt32(str.Substring(0, 2), 16);
			return Color.FromArgb(r, g, b);			
		}
		//---------------- 

		private static bool _colorsEqual(Color color1, Color color2)
		{
			// Compares the channels only, so a named color and a plain color with the same values
			// count as equal.
			return (color1.A ==color2.A) 
				&& (color1.R == color2.R)
				&& (color1.G == color2.G)
				&& (color1.B == color2.B);
		}  //method _colorsEqual ()

		public override string ToString()
		{
			switch(AssetType)
			{
				case "GA": case "BK": case "SM":
				case "IM": case "OL": case "MV":
				case "QT": case "SN":
					// Media-based types show their file name; control-like types show the type
					// code followed by the quoted name.
					return _fileName;
				case "BB": case "CH": case "CO":
				case "GR": case "LB": case "NB":
				case "RT": case "SB": case "TX": 
				case "VS": case "TM":
					return AssetType.ToString() + "\"" + Name + "\"";
				default:
					return base.ToString();
			}//end switch
		}//method ToString ()

		/// <summary>
		/// Returns an ArrayList of all file names for this Asset and all child assets
		/// </summary>
		public System.Collections.ArrayList AllFileNames 
		{
			get 
			{
				// Reading these properties can resolve and rewrite file names and raise change
				// events, just as the individual getters do.
				ArrayList fileNames = new ArrayList ();

				// Add all the filenames of this asset
				// Means nulls and zero length strings are skipped

				if (BackgroundFileName != null && BackgroundFileName.Length > 0) 
				{
					fileNames.Add (BackgroundFileName.ToLower(UsaCultureInfo));
				}
				
				if (BottomNormalFileName != null && BottomNormalFileName.Length > 0) 
				{
					fileNames.Add (BottomNormalFileName.ToLower(UsaCultureInfo));
				}
				
				if (BottomPressedFileName != null && BottomPressedFileName.Length > 0) 
				{
					fileNames.Add (BottomPressedFileName.ToLower(UsaCultureInfo));
				}

				if (BottomRolloverFileName != null && BottomRolloverFileName.Length > 0) 
				{
					fileNames.Add (BottomRolloverFileName.ToLower(UsaCultureInfo));
				}
				
				if (CheckedFileName != null && CheckedFileName.Length > 0) 
				{
					fileNames.Add (CheckedFileName.ToLower(UsaCultureInfo));
				}

				if (DimmedFileName != null && DimmedFileName.Length > 0) 
				{
					fileNames.Add (DimmedFileName.ToLower(UsaCultureInfo));
				}
				
				if (FileName != null && FileName.Length > 0) 
				{
					fileNames.Add (FileName.ToLower(UsaCultureInfo));
				}

				if (HighlightFileName != null && HighlightFileName.Length > 0) 
				{
					fileNames.Add (HighlightFileName.ToLower(UsaCultureInfo));
				}
				
				if (HotSpotFileName != null && HotSpotFileName.Length > 0) 
				{
					fileNames.Add (HotSpotFileName.ToLower(UsaCultureInfo));
				}

				if (RailBackgroundFileName != null && RailBackgroundFileName.Length > 0) 
				{
					fileNames.Add (RailBackgroundFileName.ToLower(UsaCultureInfo));
				}
				
				if (RolloverCursorFileName != null && RolloverCursorFileName.Length > 0) 
				{
					fileNames.Add (RolloverCursorFileName.ToLower(UsaCultureInfo));
				}

				if (SliderNormalFileName != null && SliderNormalFileName.Length > 0) 
				{
					fileNames.Add (SliderNormalFileName.ToLower(UsaCultureInfo));
				}
				
				if (SliderPressedFileName != null && SliderPressedFileName.Length > 0) 
				{
					fileNames.Add (SliderPressedFileName.ToLower(UsaCultureInfo));
				}

				if (SliderRolloverFileName != null && SliderRolloverFileName.Length > 0) 
				{
					fileNames.Add (SliderRolloverFileName.ToLower(UsaCultureInfo));
				}
				
				if (TopNormalFileName != null && TopNormalFileName.Length > 0) 
				{
					fileNames.Add (TopNormalFileName.ToLower(UsaCultureInfo));
				}

				if (TopPressedFileName != null && TopPressedFileName.Length > 0) 
				{
					fileNames.Add (TopPressedFileName.ToLower(UsaCultureInfo));
				}
				
				if (TopRolloverFileName != null && TopRolloverFileName.Length > 0) 
				{
					fileNames.Add (TopRolloverFileName.ToLower(UsaCultureInfo));
				}
				
				if (UncheckedFileName != null && UncheckedFileName.Length > 0) 
				{
					fileNames.Add (UncheckedFileName.ToLower(UsaCultureInfo));
				}
				
				foreach (Asset child in this.GroupItems)
				{
					fileNames.AddRange (child.AllFileNames);
				}
				
				fileNames.TrimToSize ();
				
				// Split the elements out of the comma delimited arrays so 
				// the items can be accessed individually


				for (int x= fileNames.Count - 1 ; x > -1 ; x--) 
				{
					string curFileName = (string) fileNames[x];
					if (curFileName.IndexOf(",") > -1) 
					{
						string[] subArray = curFileName.Split(new char[] { ',' });
						foreach (string sub in subArray)
						fileNames.Add(sub);
						fileNames.RemoveAt(x);
					}
				}
				
				return fileNames;
			}
		}

		///<summary>
		///Get a list of the Image FileExtensions
		///</summary>
		public static string[] ImageFileExtensions 
		{
			get 
			{
				return new string[]{"All Image Files(*.bmp;*.eps;*.emf;*.gif;*.jpg;*.jpeg;*.png;*.tif;*.wmf)|*.bmp;*.eps;*.emf;*.gif;*.jpg;*.jpeg;*.png;*.tif;*.wmf",
									   "Bitmap Files(*.bmp)|*.bmp",
									   "Encapsulated Postscript(*.eps)|*.eps",
									   "Enhanced Metafile Format(*.emf)|*.emf",
									   "JPEG Files (*.jpg;*.jpeg)|*.jpg;*.jpeg",
									   "Portable Network Graphics(*.png)|*.png",
									   "Tagged Image File(*.tif)|*.tif",
									   "Windows MetaFile(*.wmf)|*.wmf",
									   "Graphics Interchange Format(*.gif)|*.gif",
									   "All files (*.*)|*.*"};
			}//get
		}//get property ImageFileExtensions 
		
		///<summary>
		///Gets the VideoFileExtensions for Quicktime.
		///</summary>
		public static string[] QTVideoFileExtensions 
		{
			get 
			{
				return new string[]{"QuickTime Files (*.mov)|*.mov",
									   "All files (*.*)|*.*"};
			}//get
		}//get property QtVideoFileExtensions 
		
		///<summary>
		///Gets the VideoFileExtensions for Windows Multimedia player.
		///</summary>
		public static string[] WmpVideoFileExtensions 
		{
			get 
			{
				return new string[]{"Windows Media Files (*.mpg;*.mpeg;*.wmv;*.avi)|*.mpg;*.mpeg;*.wmv;*.avi",
									   "All files (*.*)|*.*"};
			}//get
		}//get property WmpVideoFileExtensions 

		///<summary>
		///Gets the SoundFileExtensions.
		///</summary>
		public static string[] SoundFileExtensions 
		{
			get 
			{
				return new string[]{"Audio Files (*.mp3;*.wav;*.mid)|*.mp3;*.wav;*.mid",
									   "All files (*.*)|*.*"};
			}//get
		}//get property SoundFileExtensions 
		
		///<summary>
		///Gets the Image FileExtensions 
		///</summary>
		public static System.Collections.ArrayList ImageFileExtensionsNames 
		{
			get 
			{
				return new ArrayList(new string[]{ ".bmp",".eps",".emf",".jpg",
													  ".jpeg",".png",".tif",".wmf", ".gif"});
			}//get
		}//get property ImageFileExtensions 
		
		///<summary>
		///Gets the VideoFileExtensionsNames for Quicktime.
		///</summary>
		public static System.Collections.ArrayList QTVideoExtensionsNames 
		{
			get 
			{
				return new ArrayList(new string[]{".mov"});
			}//get
		}//get property QtVideoFileExtensions 
		
		///<summary>
		///Gets the VideoFileExtensionsNames for Windows Multimedia player.
		///</summary>
		public static System.Collections.ArrayList WmpVideoExtensionsNames 
		{
			get 
			{
				return new ArrayList(new string[]{".mpg",".mpeg",".wmv",".avi"});
			}//get
		}//get property WmpVideoFileExtensions 

		///<summary>
		///Gets the SoundFileExtensionsNames.
		///</summary>
		public static System.Collections.ArrayList SoundFileExtensionsNames 
		{
			get 
			{
				return new ArrayList(new string[]{".mp3",".wav",".mid"});
			}//get
		}//get property SoundFileExtensions 

		///<summary>
		///Copies the current values into the original values so the asset
		///is no longer seen as changed.
		///</summary>
		public void Repack()
		{	
			// Marks the current values as saved: after this IsChanged is false until something is
			// edited again.
			_alignment_orig = _alignment;
			_autoSize_orig = _autoSize;
			_backColor_orig = _backColor;
			_backgroundFileName_orig = _backgroundFileName;
			_bottomNormalFileName_orig = _bottomNormalFileName;
			_bottomPressedFileName_orig= _bottomPressedFileName;
			_bottomRolloverFileName_orig= _bottomRolloverFileName;
			_bounds_orig = _bounds;
			_caption_orig = _caption;
			_checkedFileName_orig = _checkedFileName;
			_comment_orig = _comment;
			_delay_orig = _delay;
			_dimmedFileName_orig = _dimmedFileName;
			_displayedIn_orig = _displayedIn;
			_effect_orig = _effect;
			_enabledIn_orig = _enabledIn;
			_fileName_orig = _fileName;
			_font_orig = _font;
			_foreColor_orig = _foreColor;
			_grain_orig = _grain;
			_groupName_orig = _groupName;
			_highlightBackColor_orig = _highlightBackColor;
			_highlightFileName_orig = _highlightFileName;
			_highlightForeColor_orig = _highlightForeColor;
			_highlightGroup_orig = _highlightGroup;
			_hotSpotFileName_orig= _hotSpotFileName;
			_inAmount_orig = _inAmount;
			_isDithered_orig = _isDithered;
			_isUsed_orig = _isUsed;
			_lineSpacing_orig= _lineSpacing;
			_loops_orig = _loops;
			_mediaPath_orig = _mediaPath;
			_name_orig = _name;
			_onHide_orig = _onHide;
			_onLeftClick_orig = _onLeftClick;
			_onLoad_orig = _onLoad;
			_onPlayToEnd_orig = _onPlayToEnd;
			_onRightClick_orig = _onRightClick;
			_onRollover_orig = _onRollover;
			_onShow_orig = _onShow;
			_onTimer_orig= _onTimer;
			_order_orig = _order;
			_outAmount_orig= _outAmount;
			_pageName_orig = _pageName;
			_parent_orig = _parent;
			_railBackgroundFileName_orig= _railBackgroundFileName;
			_repeatTimer_orig= _repeatTimer;	
			_rolloverCursorFileName_orig = _rolloverCursorFileName;
			_showQTControls_orig = _showQTControls;
			_sliderNormalFileName_orig = _sliderNormalFileName;
			_sliderPressedFileName_orig = _sliderPressedFileName;
			_sliderRolloverFileName_orig= _sliderRolloverFileName;
			_startFrame_orig = _startFrame;
			_style_orig= _style;
			_targetName_orig= _targetName;
			_timerInterval_orig = _timerInterval;
			_toolTipText_orig =_toolTipText;
			_topNormalFileName_orig = _topNormalFileName;
			_topPressedFileName_orig = _topPressedFileName;
			_topRolloverFileName_orig = _topRolloverFileName;
			_uncheckedFileName_orig = _uncheckedFileName;
			mTransparentColor_orig = mTransparentColor;

			// A removed asset is marked new again so that, if it is restored, it is inserted
			// rather than updated.
			if (!_isRemoved)
			{
				_isNew = false;
			}
			else
			{
				_isNew = true;
			}//else

			_layers_orig.Clear();
			//NOTE: Shallow copy results in 'Aliasing - Whoops'
			// all layers reference the same instance in memory.
			for (int i=0; i< _layers.Count; i++)
			{
				_layers_orig.Add(_layers[i]);	
			}//for
		}// method Repack()
		
		/// <summary>
		/// The Original key locates the stored row even after a rename or page move; the Current
		/// key is the row's new identity.
		/// </summary>
		protected PrimaryKey getPrimaryKey(DataRowVersion version) 
		{
			PrimaryKey primaryKey = new PrimaryKey();
			switch (version) 
			{
				case DataRowVersion.Original:
				{
					primaryKey.AddNameValuePair("PageName", _pageName_orig);
					primaryKey.AddNameValuePair("Name", _name_orig);
					break;
				}
				case DataRowVersion.Current:
				{
					primaryKey.AddNameValuePair("PageName", _pageName);
					primaryKey.AddNameValuePair("Name", _name);
					break;
				}
				default:
				{
					throw new ArgumentException(
						"The only supported data versions are Original and Current");
				}// case
			}// switch

			return primaryKey;
		}//method getPrimaryKey ()

		protected Hashtable getNameValuePairs() 
		{		
			Hashtable retVal = new Hashtable();
			retVal.Add("Name", _name);
			// The Comment property is used, not the field, so an empty comment is saved as "None".
			retVal.Add("Comment", Comment);
			retVal.Add("Use", _isUsed);
			retVal.Add("Order", _order);
			retVal.Add("Type", _assetType);
			retVal.Add("PageName", _pageName);

			if (_mediaPath != null) 
			{
				retVal.Add("MediaPath", _mediaPath.Number);
			} 
			else 
			{
				// An asset without a media path is saved with path number 0.
				retVal.Add("MediaPath", 0);
			}
			
			if (_style != null) 
			{
				retVal.Add("StyleName", _style.Name);
			} 
			else 
			{
				retVal.Add("StyleName", System.DBNull.Value);
			}

			if (_assetType.Equals("LB"))
			{
				string[] names = {_checkedFileName, _uncheckedFileName};
				string fileNameString = string.Join(",", names);
				retVal.Add("Filename", fileNameString);
			}//if
			else 
			{
				retVal.Add("Filename", _fileName );
			}//if

			retVal.Add("MouseLeftClick", _onLeftClick);
			retVal.Add("MouseRightClick", _onRightClick);
			retVal.Add("MouseRollover", _onRollover);
			retVal.Add("Layer", _layers.ToString());
			retVal.Add("HighlightGroup", _highlightGroup);

			retVal.Add("Left", _bounds.Left);
			retVal.Add("Top", _bounds.Top);
			retVal.Add("Width", _bounds.Width);
			retVal.Add("Height", _bounds.Height);
			retVal.Add("AutoSize", Convert.ToInt16(_autoSize)); // see comment in Load constructor
			retVal.Add("Effect", Convert.ToInt16(_effect));
			retVal.Add("Delay", _delay);
			retVal.Add("Grain", _grain);

			retVal.Add("Caption", _caption);

			if (_font != null) 
			{
				retVal.Add("FontName", _font.Name);
				retVal.Add("FontSize", _font.Size);
				retVal.Add("FontBold", _font.Bold);
				retVal.Add("FontItalic", _font.Italic);
				retVal.Add("FontUnderline", _font.Underline);
			}

			retVal.Add("Alignment", _alignment.ToString());
			retVal.Add("Leading", _lineSpacing);
			retVal.Add("ForeColor", ColorToString(_foreColor));
			
			//Image is two color, so we have a special setting
			//for those cases where we want to be able to make the 
			//image transparent
			if(_assetType == "IM") 
			{ 
				if (mTransparentColor == System.Drawing.Color.Empty) 
				{
					retVal["Transparent"] = ColorToString(System.Drawing.Color.Fuchsia);
				} 
				else 
				{
					retVal["Transparent"] = ColorToString(mTransparentColor);
				}//end if
			}
			else if (this.IsTransparent) 
			{
				// Write to TransparentColor
				retVal.Add("BackColor", ColorToString(System.Drawing.Color.Empty) );
				retVal.Add("Transparent", ColorToString(System.Drawing.Color.Fuchsia));
			}
			else 
			{
				retVal.Add("BackColor", ColorToString(_backColor) );
				retVal.Add("Transparent", 
					ColorToString(System.Drawing.Color.Empty));
			}//end if

			if(_assetType.Equals("TX"))
			{	//the text highlight field holds the highlight color.
				retVal.Add("Highlight", ColorToString(_highlightForeColor));
			}
			else
			{
				retVal.Add("Highlight", _highlightFileName);
			}
			
	
			retVal.Add("HighBackColor", ColorToString(_highlightBackColor));
			retVal.Add("RollOverCursor", _rolloverCursorFileName);			
			retVal.Add("Loops", _loops);		
			retVal.Add("HSpotFilename", _hotSpotFileName);
		
			retVal.Add("DisplayMode", Convert.ToInt16(_displayedIn));		
			retVal.Add("EnabledMode", Convert.ToInt16(_enabledIn));
			retVal.Add("OnLoad", _onLoad);		
			retVal.Add("OnShow", _onShow);
			retVal.Add("OnHide", _onHide);
			retVal.Add("OnPlayToEnd", _onPlayToEnd);

			//Timer (TM) assets are special cases
			if(this.AssetType.Equals("TM"))
			{
				retVal["MouseLeftClick"] = _onTimer;
				retVal["Delay"] = _timerInterval;
				retVal["Loops"] = _repeatTimer;
			}
			
			object param = string.Empty;
			if(_assetType.Equals("SM"))
			{
				if (_backgroundFileName != null) 
				{
					param = _backgroundFileName;
				}//if
			}
			else if(_assetType.Equals("VS"))
			{
				if(_targetName != null)
					param = _targetName;
			}
			else if(_assetType.Equals("SB"))
			{
				param = "In," + _inAmount.ToString()+ ",Out," + _outAmount.ToString();
			}
			else if(_assetType.Equals("BB"))
			{
				param = _buttonbarData;
			}
			else if(this._assetType.Equals("QT"))
			{
				param = _showQTControls ? "ShowControls" : "";		
			}//if

			retVal.Add("Data", param);		
			retVal.Add("ToolTip", _toolTipText);
			retVal.Add("Dither", _isDithered);
			retVal.Add("Dim",_dimmedFileName);

			// Saved rows are always written as non-templates.
			retVal.Add("IsTemplate", false );
			retVal.Add("Group", _groupName );

			return retVal;

		}//method getNameValuePairs ()
		
		///<summary>
		///Write the Asset to the database.
		///</summary>
		///<returns>Assets[]</returns>
		public IDbCommand[] Insert() 
		{
			IDictionary nameValuePairs = getNameValuePairs();

			IDbCommand insertCmd = 
				Presentation.GetSqlHelper().CreateInsertCommand("Assets", nameValuePairs, false);

			return new IDbCommand[] { insertCmd };
		}

		///<summary>
		///Update the database with the asset
		///</summary>
		///<returns>Assets[]</returns>
		public IDbCommand[] Update() 
		{
			IDbCommand updateCmd =
				Presentation.GetSqlHelper().CreateUpdateCommand("Assets",
				getPrimaryKey(DataRowVersion.Original),		//<-These are the only two updateable fields
				getNameValuePairs());

			return new IDbCommand[] { updateCmd };
		}

		///<summary>
		///Remove the asset from the database.
		///</summary>
		///<returns>Asset[]</returns>
		public IDbCommand[] Delete() 
		{
			//delete based on the original key
			PrimaryKey primaryKey = getPrimaryKey(DataRowVersion.Original);
			IDbCommand deleteCmd =
				Presentation.GetSqlHelper().CreateDeleteCommand("Assets", primaryKey);

			return new IDbCommand[] { deleteCmd };
		}

		///<summary>
		///Get all the children of this Asset (i.e. the sub-assets in a Group type Asset,
		///based on the GroupItems...
		///</summary>
		public IPersistentNode[] Children 
		{
			get 
			{
				// A removed group reports no children, so its members are not saved separately.
				if (GroupItems != null && !_isRemoved) 
					return (IPersistentNode[])GroupItems.ToArray(typeof(IPersistentNode));
				return null;
			}//get
		}

		///<summary>
		///Is this a new Asset that isn't yet persisted to the datasource and therefore
		///should be added as a new and unique entry.
		///</summary>
		public bool IsNew 
		{
			get 
			{
				return _isNew;
			}//get

			set 
			{
				// Setting the flag spreads to all live group members.
				_isNew = value;
				if ( GroupItems != null ) 
				{
					foreach (Asset curAsset in GroupItems) 
					{
						curAsset.IsNew = value;
					}//foreach
				}//if
			}//set
		}//set IsNew ()

		///<summary>
		///Mark this Asset as removed (will be subsequently deleted from the underlying
		///datasource after a Put() method call
		///</summary>
		public bool IsRemoved
		{
			get 
			{
				return _isRemoved;
			}//get

			set 
			{
				// Send a message up to the slide if we change its
				// isRemoved state.  Then the slide can rebuild its graphic
				// association cache
				if (_isRemoved != value) 
				{
					_isRemoved = value;
					if ( _parent is Valbetro.Model.Slide) 
					{
						SlideChangeType curType;
						
						if (value == true) 
						{
							curType = SlideChangeType.AssetRemoved;
						} 
						else 
						{
							curType = SlideChangeType.AssetAdded;
						}//if
						SlideChangeArgs args = new SlideChangeArgs(this, curType);
						((Slide)_parent).FireAssetChanged(args);
					}//if
				}//if
			}//set
		}//set IsRemoved ()

		/// <summary>
		/// Called by Composite Assets; returns whether this Asset should be
		/// persisted to databackend
		/// </summary>
		public bool IsChanged 
		{
			get 
			{
				// Layers are compared by their string form, so the same layers in the same order
				// count as unchanged.
				string layerString = string.Empty;
				if(_layers != null) 
				{
					layerString = _layers.ToString();
				}//if
				string layerStringOrig = string.Empty;
				if (_layers_orig != null) 
				{
					layerStringOrig = _layers_orig.ToString();
				}//if

				// Reference and value comparisons are mixed: fonts, styles, media paths and
				// parents compare by reference, so a replaced but equal object still counts as a
				// change.
				bool isChanged = _parent != _parent_orig;
				isChanged = isChanged || _pageName != _pageName_orig;
				isChanged = isChanged || _comment != _comment_orig;
				isChanged = isChanged || _autoSize != _autoSize_orig;
				isChanged = isChanged || _bounds != _bounds_orig;
				isChanged = isChanged || _displayedIn != _displayedIn_orig;
				isChanged = isChanged || _enabledIn != _enabledIn_orig;
				isChanged = isChanged || _highlightGroup != _highlightGroup_orig;
				isChanged = isChanged || _isUsed != _isUsed_orig;
				isChanged = isChanged || (layerString != layerStringOrig);
				isChanged = isChanged || _name != _name_orig;
				isChanged = isChanged || _onHide != _onHide_orig;
				isChanged = isChanged || _onLeftClick != _onLeftClick_orig;
				isChanged = isChanged || _onLoad != _onLoad_orig;
				isChanged = isChanged || _onRightClick != _onRightClick_orig;
				isChanged = isChanged || _onRollover != _onRollover_orig;
				isChanged = isChanged || _onShow != _onShow_orig;
				isChanged = isChanged || _order != _order_orig;
				isChanged = isChanged || _toolTipText != _toolTipText_orig;

				isChanged = isChanged || _delay != _delay_orig;
				isChanged = isChanged || _effect != _effect_orig;
				isChanged = isChanged || _grain != _grain_orig;


				isChanged = isChanged || (_backColor != _backColor_orig);

				isChanged = isChanged || _font != _font_orig;
				isChanged = isChanged || (_foreColor != _foreColor_orig);
				
				
				isChanged = isChanged || _fileName != _fileName_orig;
	        	isChanged = isChanged || _hotSpotFileName != _hotSpotFileName_orig;
				isChanged = isChanged || _mediaPath != _mediaPath_orig;
				isChanged = isChanged || _rolloverCursorFileName != _rolloverCursorFileName_orig;
				isChanged = isChanged || _highlightFileName != _highlightFileName_orig;
				isChanged = isChanged || _isDithered != _isDithered_orig;

				isChanged = isChanged || _loops != _loops_orig;
				isChanged = isChanged || _onPlayToEnd != _onPlayToEnd_orig;
				isChanged = isChanged || _showQTControls != _showQTControls_orig;
				isChanged = isChanged || this._backgroundFileName_orig != _backgroundFileName;

				isChanged = isChanged || mTransparentColor != mTransparentColor_orig;
				isChanged = isChanged || _backColor_orig != _backColor;
				isChanged = isChanged || _startFrame != _startFrame_orig;
				isChanged = isChanged || _caption != _caption_orig;
				isChanged = isChanged || _dimmedFileName != _dimmedFileName_orig;

				isChanged = isChanged || _caption != _caption_orig;
				isChanged = isChanged || _lineSpacing != _lineSpacing_orig;
				isChanged = isChanged || _highlightForeColor != _highlightForeColor_orig;
				isChanged = isChanged || _highlightBackColor != _highlightBackColor_orig;
				isChanged = isChanged || _alignment != _alignment_orig;

				isChanged = isChanged || _targetName != _targetName_orig;

				isChanged = isChanged || _railBackgroundFileName!= _railBackgroundFileName_orig;
				isChanged = isChanged || _bottomNormalFileName != _bottomNormalFileName_orig;
				isChanged = isChanged || _bottomPressedFileName != _bottomPressedFileName_orig;
				isChanged = isChanged || _bottomRolloverFileName != _bottomRolloverFileName_orig;
				isChanged = isChanged || _sliderNormalFileName != _sliderNormalFileName_orig;
				isChanged = isChanged || _sliderPressedFileName != _sliderPressedFileName_orig;
				isChanged = isChanged || _sliderRolloverFileName != _sliderRolloverFileName_orig;
				isChanged = isChanged || _topNormalFileName != _topNormalFileName_orig;
				isChanged = isChanged || _topPressedFileName != _topPressedFileName_orig;
				isChanged = isChanged || _topRolloverFileName != _topRolloverFileName_orig;

				isChanged = isChanged || _checkedFileName != _checkedFileName_orig;
				isChanged = isChanged || _uncheckedFileName != _uncheckedFileName_orig;

				isChanged = isChanged || _inAmount != _inAmount_orig;
				isChanged = isChanged || _outAmount != _outAmount_orig;
				isChanged = isChanged || _groupName != _groupName_orig;
				isChanged = isChanged || _style != _style_orig;

				isChanged = isChanged || _onTimer != _onTimer_orig;
				isChanged = isChanged || _timerInterval != _timerInterval_orig;
				isChanged = isChanged || _repeatTimer != _repeatTimer_orig;

				return isChanged;
			}
		}		

		///<summary>
		///Specifies how two Asset objects should be compared based on Z-order (Asset Order)
		///</summary>
		public int CompareTo(object obj) 
		{
			Asset other = (Asset) obj;

			// Sorting by Order gives back-to-front drawing order; two shorts cannot overflow the
			// int difference.
			return this.Order - other.Order;
		}//method int CompareTo(object obj)

		///<summary>
		///Thrown when an empty file name is supplied.
		///</summary>
		private class EmptyFileNameException : ApplicationException
		{
			public EmptyFileNameException() : base("File Name Is Empty")
			{
			}

			public EmptyFileNameException(string message) : base(message)
			{
			}

			public EmptyFileNameException(string message, Exception inner) : base(message, inner)
			{
			}
		}//class EmptyFileNameException

	} //class Valbetro.Model.Asset
}//namespace Valbetro.Model
