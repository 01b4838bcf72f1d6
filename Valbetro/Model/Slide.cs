/*
 * Holds one slide of a presentation: its settings, its background and sidebar, its other assets
 * keyed by name, and its layers, and turns them into database commands. Most settings keep a
 * working value and an "_orig" baseline; IsChanged compares the two, Update and Delete find the
 * stored row by the baseline name, and Repack makes the working values the new baseline. A slide
 * is built from a "Pages" row by Load, from a slide master by New, or copied by Duplicate, and its
 * assets are read from the "Assets" table through CollectSlideDataTable and LoadAssets.
 * LocateSlideProblems checks the navigation buttons and fills two error maps, and the tree methods
 * place the slide under a parent slide or in the presentation's RootNodes.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Collections;
using Util.Collections;
using Util.Data;

namespace Valbetro.Model {
	/// <summary>
	/// Encapsulates a slide in the presentation.
	/// 
	/// Slides have a background, layers, and multiple assets.
	/// </summary>
	public sealed class Slide: IPersistentNode, IAssetContainer {
        /// <summary>
        /// Builds a new, unsaved slide whose assets and default layer come from the given master; a
        /// null master gives a slide with only the ALL layer.
        /// </summary>
        public static Slide New(Presentation presentation, SlideMaster master, string name) {
            return new Slide(presentation, master, name);
        }
        /// <summary>
        /// Errors that concern the slide as a whole, keyed by slide name; LocateSlideProblems
        /// clears and refills this map.
        /// </summary>
        MultMap i_errorMsgSlideSolution = new MultMap();
        public void ErrorMsgSlideSolutionAdd(string slideName, string error) {
            i_errorMsgSlideSolution.Add(slideName, error,true); 
          }
        public MultMap ErrorMsgSlideSolution { get {return  i_errorMsgSlideSolution; }
        }
        public void ErrorMsgSlideSolutionClear() {
            i_errorMsgSlideSolution.Clear();
          }

        /// <summary>
        /// Errors tied to one asset, keyed by the Asset object; LocateSlideProblems clears and
        /// refills this map too.
        /// </summary>
        MultMap i_errorMsgAssetCollection = new MultMap();
        public void ErrorMsgAssetCollectionAdd(Asset asset, string error) {
            i_errorMsgAssetCollection.Add(asset, error,true); 
          }
        public MultMap ErrorMsgAssetCollection { get {return  i_errorMsgAssetCollection; }
        }
        public void ErrorMsgAssetCollectionClear() {
            i_errorMsgAssetCollection.Clear();
        }
        #region Class Member Declarations

		// Presentation object containing this slide.
		Hashtable _namePrefixCounters = new Hashtable();
		Presentation _presentation = null;
        /// <summary>
        /// _presentation and _slideMaster are set before LoadAssets, because the query it runs
        /// reads the connection string from the presentation and, for template assets, the master's
        /// name.
        /// </summary>
        private Slide(Presentation presentation, SlideMaster slideMaster, string name) {
            _isPrintable = _isPrintable_orig;
            _isShownInHistory = _isShownInHistory_orig;
            _isUsed_orig = _isUsed = true;
            _name= _name_orig = name;
            _onLoad = _onLoad_orig = string.Empty;
            _onShow = _onShow_orig = string.Empty;
            _presentation = presentation;
            _slideMaster_orig = _slideMaster = slideMaster;
            _speakerNotes_orig = _speakerNotes = string.Empty;
            _isNew = true;
            // _layers exists only after LoadAssets has run, so the default layer lookup has to
            // come after that call in both branches.
            if (slideMaster != null) {
                // Both flags are taken from the master's IsPrintable and are set on the working
                // copies as well as on the baselines.
                _isShownInHistory = _isShownInHistory_orig = slideMaster.IsPrintable;
                _isPrintable = _isPrintable_orig = slideMaster.IsPrintable;
                LoadAssets(true,"");
                _defaultLayer = _defaultLayer_orig = _layers.FindByName(_slideMaster.DefaultLayerName);
            } else {
                // With no master, LoadAssets(true, "") returns at once, so the slide is left with
                // just the ALL layer, which becomes the default layer.
                _isShownInHistory = _isShownInHistory_orig = true;
                _isPrintable = _isPrintable_orig = true;
                LoadAssets(true,"");
                _defaultLayer = _defaultLayer_orig = _layers.FindByName(Layer.ALL_NAME);
                Duplicate (this);
            }
        }

		// Keywords a slide has.
		ArrayList mKeywords = new ArrayList();
		ArrayList mKeywords_orig = new ArrayList();
		bool mDoNotMakeOrigSame = false;

		// Assets on this slide are stored here by name.
		Hashtable _assets = new Hashtable();

		// Layers available to this slide.
		LayerCollection _layers;

		// Background on this slide (null is no background).
		Asset _background;
		Asset _background_orig;
		Asset _sideBar;
		Asset _sideBar_orig;

		SlideMaster _slideMaster;
		SlideMaster _slideMaster_orig;

		// Layer that is dislayed by default when the slide opens.
		Layer _defaultLayer;
		Layer _defaultLayer_orig;

		// Indicates if slide is actually being used.
		bool _isUsed;
		bool _isUsed_orig;

		// Indicates the name of the slide.
		string _name;
		string _name_orig;

		bool _isShownInHistory;
		bool _isShownInHistory_orig;

		string _speakerNotes;
		string _speakerNotes_orig;

		bool _isPrintable;
		bool _isPrintable_orig;

		string _onLoad;
		string _onLoad_orig;

		string _onShow;
		string _onShow_orig;

		#endregion

        #region Construction and Initialization

        private Slide() {
        }

        /// <summary>
        /// Counts navigation buttons among the assets in Assets, so assets flagged IsRemoved are
        /// skipped, and records every rule broken in the two error maps. For example, a plain slide
        /// with two well-formed Up buttons and no Down button gets LSP124 and LSP113.
        /// </summary>
        static public void LocateSlideProblems(Slide slideIn) {
            bool ButtonBarExist = false;
            bool SidebarExist = false;
            int NavDown = 0;
            int NavLeft = 0;
            int NavRight = 0;
            int NavUp = 0;
            
            // Both maps are cleared first, so each call reflects only the slide's current state.
            slideIn.ErrorMsgSlideSolutionClear();
            slideIn.ErrorMsgAssetCollectionClear();

            // Only the first "BB" and the first "SB" asset are accepted; each later one of the
            // same type is reported against that asset.
            foreach (Asset a_i in slideIn.Assets)  {
                if (a_i.AssetType == "BB") {
                    if (ButtonBarExist) slideIn.ErrorMsgAssetCollectionAdd(a_i, "(LSP200) Duplicated ButtonBar");
                    else ButtonBarExist = true;
                } 
                
                else if (a_i.AssetType == "SB") {
                    if (SidebarExist) slideIn.ErrorMsgAssetCollectionAdd(a_i, "(LSP201) Duplicated Sidebar");
                    else SidebarExist = true;
                    
                } else if (a_i.AssetType == "NB") {
                    
                    // Nav buttons are recognised by their Comment text; a "NB" asset with any
                    // other comment is neither counted nor reported.
                    switch (a_i.Comment) {
                        case "Nav Button - Up":
                            // Up and Down buttons count only when the click action matches exactly
                            // and both DisplayedIn and EnabledIn are Interactive; otherwise the
                            // asset gets an error and is not counted.
                            if (a_i.OnLeftClick == "GotoPage(up,0)"&& a_i.DisplayedIn.CompareTo(PresentationMode.Interactive) == 0 && a_i.EnabledIn.CompareTo(PresentationMode.Interactive) == 0) {
                                NavUp = NavUp + 1;
                            } else { 
                                    slideIn.ErrorMsgAssetCollectionAdd(a_i, "(LSP111) Improperly formatted 'Nav Button Up'");
                                   }
                            break;
                        
                        case "Nav Button - Down":
                            if (a_i.OnLeftClick == "GotoPage(down,0)"&& a_i.DisplayedIn.CompareTo(PresentationMode.Interactive) == 0 && a_i.EnabledIn.CompareTo(PresentationMode.Interactive) == 0) {
                                NavDown = NavDown + 1;
                            } else { 
                                    slideIn.ErrorMsgAssetCollectionAdd(a_i, "(LSP121) Improperly formatted'Nav Button Down'");
                                   }
                            break;
                        
                        case "Nav Button - Right":
                            // Right and Left buttons need their own click action and
                            // PresentationMode.Both for display and enabling.
                            if (a_i.OnLeftClick == "GotoPage(right,0,right,0)"&& a_i.DisplayedIn.CompareTo(PresentationMode.Both) == 0 && a_i.EnabledIn.CompareTo(PresentationMode.Both) == 0) {
                                NavRight = NavRight + 1;
                            } else { 
                                    slideIn.ErrorMsgAssetCollectionAdd(a_i, "(LSP131) Improperly formatted'Nav Button Right'");
                                   }
                            break;
                        
                        case "Nav Button - Left":
                            if (a_i.OnLeftClick == "GotoPage(left,0,left,0)"&& a_i.DisplayedIn.CompareTo(PresentationMode.Both) == 0 && a_i.EnabledIn.CompareTo(PresentationMode.Both) == 0) {
                                NavLeft = NavLeft + 1;
                            } else { 
                                    slideIn.ErrorMsgAssetCollectionAdd(a_i, "(LSP141) Improperly formatted'Nav Button Left'");
                                   }
                            break;
                    }
                }
            }
            
            // The three special pages named here may carry no nav button at all; a button there is
            // reported once per direction, however many there are.
            if (slideIn._name == "Control Panel" ||slideIn._name == "Exit Page" ||slideIn._name == "Title Page" ) {
                if (NavDown != 0) {  
                    slideIn.ErrorMsgSlideSolutionAdd(slideIn._name, "(LSP112) 'Nav Button Down' not allow on this slide type");
                }
                 
                if (NavUp != 0) {
                    slideIn.ErrorMsgSlideSolutionAdd(slideIn._name, "(LSP122) 'Nav Button Up' not allow on this slide type");
                }
                 
                if (NavLeft != 0) {
                    slideIn.ErrorMsgSlideSolutionAdd(slideIn._name, "(LSP132) 'Nav Button Left' not allow on this slide type");
                }
                 
                if (NavRight != 0) {   
                    slideIn.ErrorMsgSlideSolutionAdd(slideIn._name, "(LSP142) 'Nav Button Right' not allow on this slide type");
                }
            } else {
                // Every other slide needs exactly one well-formed button per direction: zero
                // yields a "Missing" error and two or more a "Too Many" error.
                if (NavDown == 0) {
                    slideIn.ErrorMsgSlideSolutionAdd(slideIn._name, "(LSP113) Missing Properly formatted 'Nav Button Down'");
                }
                if (NavUp == 0) {
                    slideIn.ErrorMsgSlideSolutionAdd(slideIn._name, "(LSP123) Missing Properly formatted 'Nav Button Up'");
                }
                if (NavLeft == 0) {
                    slideIn.ErrorMsgSlideSolutionAdd(slideIn._name, "(LSP133) Missing Properly formatted 'Nav Button Left'");
                }
                if (NavRight == 0) {
                    slideIn.ErrorMsgSlideSolutionAdd(slideIn._name, "(LSP143) Missing Properly formatted 'Nav Button Right'");
                }

                if (NavDown > 1) {  
                    slideIn.ErrorMsgSlideSolutionAdd(slideIn._name, "(LSP114) Too Many 'Nav Button Down'");
                }
                if (NavUp > 1) {
                    slideIn.ErrorMsgSlideSolutionAdd(slideIn._name, "(LSP124) Too Many 'Nav Button Up'");
                 }
                if (NavLeft > 1) {
                    slideIn.ErrorMsgSlideSolutionAdd(slideIn._name, "(LSP134) Too Many 'Nav Button Left'");
                 }
                if (NavRight > 1) {
                    slideIn.ErrorMsgSlideSolutionAdd(slideIn._name, "(LSP144) Too Many 'Nav Button Right'");
                }
            }
        }
        
        /// <summary>
        /// A slide loaded from the database is checked at once, so its error maps are filled before
        /// the caller gets it.
        /// </summary>
        internal static Slide Load(Presentation presentation, DataRow row) {
            Slide newSlide = new Slide(presentation, row);
            LocateSlideProblems (newSlide);
            return newSlide;
        }

		// Constructors/Destructors.
		private Slide(Presentation presentation, DataRow row) {
            // Resets all fields to fresh instances before filling them from the row; the casts of
            // "Use", "PageName", "ShowInHistory" and "PrintablePage" throw if those columns hold
            // DBNull, while the three text columns fall back to empty strings.
            i_errorMsgSlideSolution = new MultMap();
            i_errorMsgAssetCollection = new MultMap();
            _namePrefixCounters = new Hashtable();
            _presentation = null;
            mKeywords = new ArrayList();
            mKeywords_orig = new ArrayList();
            mDoNotMakeOrigSame = false;
            _assets = new Hashtable();
            _treeParent = null;
            _treeChildren = new SlideSolution();
            _isNew = false;
            _isRemoved = false;
			_presentation = presentation;
			_isUsed = _isUsed_orig = (bool) row["Use"];
			_name= _name_orig =(string) row["PageName"];
			_isShownInHistory = _isShownInHistory_orig = (bool)row["ShowInHistory"];
			if (row.IsNull("SpeakerNotes")) 
                _speakerNotes_orig = string.Empty;
			else 
                _speakerNotes_orig = (string) row["SpeakerNotes"];
			_speakerNotes = _speakerNotes_orig;
			_isPrintable = _isPrintable_orig = (bool) row["PrintablePage"];
			if (row.IsNull("OnLoad")) 
                _onLoad_orig = string.Empty;
			else 
                _onLoad_orig = (string) row["OnLoad"];
			_onLoad = _onLoad_orig;
			if (row.IsNull("OnShow")) 
                _onShow_orig = string.Empty;
			else 
                _onShow_orig = (string) row["OnShow"];
			_onShow = _onShow_orig;
			_isNew = false;

			// Load assets.
            _slideMaster_orig = _slideMaster = this.Presentation.SlideMasters.GetByName(Convert.ToString(row["SlideMaster"]));
			LoadAssets (false,"");
			
			// Load default layer.
			string tmp = Layer.ALL_NAME;
			if (!row.IsNull("DefaultLayer"))
				tmp = Convert.ToString(row["DefaultLayer"]);
			// A stored default layer name that matches no layer leaves _defaultLayer null and
			// falls through to the search below.
			_defaultLayer = _defaultLayer_orig = _layers.FindByName(tmp);
            // if there is no default layer
			if (_defaultLayer == null)
			{
				// Picks the layer with the lowest numeric name. For example, layers ALL, "3", "1"
				// and "Notes" give minLayerNum 1 and the default layer "1"; with no numeric names,
				// minLayerNum stays -1 and ALL is used.
				int curLayerNum;
				int minLayerNum = -1;
				foreach (Layer curLayer in _layers)
				{
					string layerName = curLayer.Name;
					double tryConvert;
					if (double.TryParse(layerName, System.Globalization.NumberStyles.Any, System.Globalization.NumberFormatInfo.InvariantInfo, out tryConvert))
					{
						curLayerNum = int.Parse(layerName);
						if (minLayerNum == -1 || curLayerNum < minLayerNum)
							minLayerNum = curLayerNum;
					}
				}

				if (minLayerNum == -1)
				{
					// no layers besides ALL
					_defaultLayer = _layers.FindByName(Layer.ALL_NAME);
				}
				else
				{
					// use lowest number layer
					_defaultLayer = _layers.FindByName(minLayerNum.ToString());
				}
			}
		}
        /// <summary>
        /// Builds an unsaved copy named "&lt;name&gt; (n)" with the smallest n from 2 on that the
        /// presentation does not already use. For example, if "Intro (2)" and "Intro (3)" exist,
        /// the copy is "Intro (4)".
        /// </summary>
        public static Slide Duplicate(Slide original) {
            string newSlideName = original.Name + " ({0})";
            int i = 2;
            while (original.Presentation.Slides.FindByName(String.Format(newSlideName, i)) != null)
                i++;
            Slide newSlide = new Slide();
            newSlide._isNew = true;
            newSlide._isUsed_orig = newSlide._isUsed = true;
            // Printable and history flags are taken from the original's baselines, while the event
            // scripts and speaker notes are taken from its working values.
            newSlide._isPrintable = newSlide._isPrintable_orig = original._isPrintable_orig;
            newSlide._isShownInHistory = newSlide._isShownInHistory_orig = original._isShownInHistory_orig;
            newSlide._name = String.Format(newSlideName, i);
            // An empty baseline name makes the copy's Name differ from _name_orig, so IsChanged is
            // true for it.
            newSlide._name_orig = string.Empty;
            newSlide._presentation = original._presentation;
            // The copy's name counters start where the original's stand.
            newSlide._namePrefixCounters = (Hashtable)original._namePrefixCounters.Clone();
            newSlide._onLoad = newSlide._onLoad_orig =original._onLoad;
            newSlide._onShow = newSlide._onShow_orig =original._onShow;
            newSlide._speakerNotes_orig = newSlide._speakerNotes = original._speakerNotes;
            // The default layer is looked up by its ToString() among the original's layers; if the
            // original has none, or nothing matches, the ALL layer is used.
            if (original._defaultLayer == null || null == (newSlide._defaultLayer_orig =original.Layers.FindByName(original._defaultLayer.ToString())))
                newSlide._defaultLayer_orig =original.Layers.FindByName(Layer.ALL_NAME);
            newSlide._defaultLayer = newSlide._defaultLayer_orig;
            // The copy gets a new LayerCollection holding the original's Layer objects themselves,
            // not copies, with each name added once.
            newSlide._layers = new LayerCollection();
            foreach (Layer layer in original.Layers) {
                if (newSlide.Layers.FindByName(layer.Name) == null) {
                    newSlide.Layers.Add(layer);
                }
            }

            if (original._background != null) {
                // Background and sidebar are cloned for the new slide, and the clone's Parent is
                // given the new slide's name.
                newSlide._background =(Asset) original._background.Clone(newSlide);
                newSlide._background.Parent.Name = newSlide._name;
            }

            if (original._sideBar != null) {
                newSlide._sideBar = (Asset) original._sideBar.Clone(newSlide);
                newSlide._sideBar.Parent.Name = newSlide._name;
            }

            // Duplicate assets.
			foreach (Asset oAsset in original.Assets) {
                // Each visible asset is cloned and keyed by the clone's name; assets flagged
                // IsRemoved are not copied because Assets leaves them out.
                Asset newAsset =(Asset) oAsset.Clone(newSlide);
                newSlide._assets.Add (newAsset.Name,newAsset);
            }
            // The copy shares the original's master objects, both working and baseline.
            newSlide._slideMaster = original._slideMaster;
			newSlide._slideMaster_orig = original._slideMaster_orig;

						return newSlide;
        }

		/// <summary>
		/// Keeps one counter per prefix and returns the prefix followed by the incremented counter.
		/// For example, the first call with "Btn" gives "Btn1" and the next gives "Btn2", unless
		/// SuggestAssetName has already raised the counter.
		/// </summary>
		public string GenerateAssetName(string prefix) {
            object o = _namePrefixCounters[prefix];
			if (o == null) {
				_namePrefixCounters.Add(prefix,1);
			} else {
				_namePrefixCounters[prefix] = (int) o+1;
			}
			return prefix + _namePrefixCounters[prefix].ToString();
		}

        //Called when loading a slide
		public bool SuggestAssetName (Asset asset_, out string suggestedAssetName) {
			// Splits the name into a prefix and trailing digits. If the name is already taken on
			// this slide, it returns true with a generated name; if not, it keeps the name and
			// raises the prefix counter to at least its number, so later generated names follow
			// it.
			string assetName = asset_.Name;
			int i = -1;
			// The loop stops at the last non-digit. For "Button12" i ends at 5, giving prefix
			// "Button" and number "12"; for "123" i ends at -1 and the prefix is empty.
			for (i = assetName.Length-1;i>=0;i--) {
				if (!char.IsDigit(assetName[i]))
					break;
			}
			AssetCollection assetCollection = this.Assets;
			// i still at the last index means there are no trailing digits, which is handled in
			// the else branch.
			if (i != assetName.Length-1) {
				string prefix = assetName.Substring(0,i+1);
				string number = assetName.Substring(i+1);
				// Taken name: for example, "Button12" with the "Button" counter at 12 is suggested
				// as "Button13".
				if (assetCollection.FindByName(assetName) != null) {
					suggestedAssetName = GenerateAssetName(prefix);
					return true;
				}
				try
				{
					int prefixCounterValue = 1;
					// A number of Int32.MaxValue or more leaves the candidate value at 1, and a
					// digit string too long for Int64 makes Convert.ToInt64 throw, which the catch
					// below swallows, leaving the counter as it was.
					if ((Convert.ToInt64(number,10) < System.Int32.MaxValue)) {
						prefixCounterValue = System.Int32.Parse(number);
						if (prefixCounterValue+10 >System.Int32.MaxValue) // take care of wrapping
							prefixCounterValue = 1;
					}
					// The counter is only ever raised here, never lowered.
					object prefixCounterValueObject = _namePrefixCounters[prefix];
					if (prefixCounterValueObject == null)
						_namePrefixCounters[prefix] = prefixCounterValue;
					else if ((int)prefixCounterValueObject < prefixCounterValue)
						_namePrefixCounters[prefix] = prefixCounterValue;
				}
				catch (Exception)
				{
					// there were more digits than Convert.ToInt64 could handle
				}
			} else {
				// A name without trailing digits uses the whole name as prefix, so a taken "Logo"
				// becomes "Logo1".
				if (assetCollection.FindByName(assetName) != null) {
					suggestedAssetName = GenerateAssetName(assetName);
					return true;
				}
			}
			suggestedAssetName = assetName;
			return false;
		}

		/// <summary>
		/// Reads asset rows for this slide, or for its master's name with IsTemplate true when
		/// template assets are asked for, and returns the first table of the result.
		/// </summary>
		public DataTable CollectSlideDataTable (bool useTemplateAssets, string groupName) {
			if (groupName == null) groupName = string.Empty;
			string strCommand = "SELECT * FROM Assets WHERE PageName=? and IsTemplate=? ";
			// An empty or null group name also matches rows whose Group is NULL; a non-empty one
			// must match exactly.
			if (groupName.Length == 0)
				strCommand = strCommand + " and ( [Group]=? OR [Group] IS NULL ) ";
			else
				strCommand = strCommand + " and [Group]=? ";

			string s;

			// Template reads need _slideMaster to be non-null here; LoadAssets returns before this
			// call when it is null.
			if (useTemplateAssets) s = _slideMaster.Name;
			else s = _name;
			
			OleDbParameter pPageName= new OleDbParameter("@PageName",s);
			OleDbParameter pIsTemplate = new OleDbParameter("@IsTemplate", useTemplateAssets);
			OleDbParameter pGroup = new OleDbParameter("@Group", groupName);

			// OleDb binds "?" placeholders by position, so the array must stay in the same order
			// as the placeholders in the query.
			OleDbParameter[] updateParms  = {pPageName,pIsTemplate,pGroup};
			using (DataSet assetData=Presentation.GetSqlHelper().ExecuteDataset(_presentation._connectString,CommandType.Text, strCommand, updateParms)) {
	
				return assetData.Tables[0];
			}
		}

		// Public methods on class Slide.
		public void LoadAssets (bool useTemplateAssets, string groupName) {
			// Every call starts a new layer collection holding only the ALL layer, while _assets,
			// _background and _sideBar are not reset.
			_layers = new LayerCollection();
			// Make sure we always have layer 'ALL'
			_layers.Add(new Layer(this, Layer.ALL_NAME));

			// if we are told to use template assets, but there is no slidemaster
			// then just return without assets.
			if (useTemplateAssets && _slideMaster == null) {
				// A template load without a master leaves the slide with no assets and just the
				// ALL layer.
				return;
			}

			DataTable assetData = CollectSlideDataTable(useTemplateAssets,groupName);

			int sidebarCount = 0;
			// Background ("BK") and sidebar ("SB") rows go to their own fields, not to _assets, so
			// Assets and the asset checks never include them.
			foreach (DataRow row in assetData.Rows) {
				Asset thisAsset = new Asset(this, row);
				if (thisAsset.AssetType == "BK") {
					_background = _background_orig = thisAsset;
					string dummyStr = _background.FileName;
				} else if (thisAsset.AssetType == "SB") {
					// A second sidebar only produces a console message; whichever sidebar row
					// comes last is the one kept.
					if (sidebarCount == 1) System.Console.Error.WriteLine ("More than one sidebars for {0}", thisAsset.Name);
					_sideBar = _sideBar_orig = thisAsset;
					string dummyStr = _sideBar.FileName;
					sidebarCount++;
                } else {
                    // NameInDataBase keeps the name stored in the database, while Name may be
                    // replaced by a suggested one to avoid a clash with assets already loaded.
                    thisAsset.NameInDataBase = thisAsset.Name;
                    string suggestedAssetName;
                    if (SuggestAssetName (thisAsset, out suggestedAssetName))  
                        thisAsset.NameInDataBase = thisAsset.Name;
                    thisAsset.Name = suggestedAssetName;
					// If two assets still end up with the same name, Hashtable.Add throws
					// ArgumentException, which is turned into a DuplicateNameException naming the
					// slide and the asset.
					try {
						_assets.Add (thisAsset.Name,thisAsset);
					} catch (ArgumentException) {
						string msg = "The slide named \"" + Name + "\" has more than one asset named \"" + 
							thisAsset.Name + "\".\n" +
							"Please correct this in the database and then try re-opening.";
						throw new DuplicateNameException (msg);
					}
				}
			}
			assetData.Dispose();
		}

		// Adds new asset to slide if no more than one assets is being added.
		public void Add (Asset asset) {
			// Wraps the single asset in a collection so it follows the same renaming, ordering and
			// event path as a batch.
			AssetCollection assets = new AssetCollection();
			assets.Add(asset);
			Add(assets);
		}

		// Adds a collection of assets to the slide.
		public void Add (AssetCollection assets) {
			// Works in three passes: rename incoming assets whose names clash, remove entries that
			// are only marked as removed, then add all assets and raise one AssetAdded event.
			ArrayList removeList = new ArrayList();
			bool needToRename = false;
			// walk through the collection to be added
			// and rename duplicate names
			foreach (Asset assetToBeAdded in assets) {
				string assetNameToBeAdded = assetToBeAdded.Name;
				needToRename = false;
				// we want to bail out if we renamed since that means we 
				// don't have any more duplicates of _that_ name.  We'll
				// continue with the foreach instead.
				while (_assets.ContainsKey(assetNameToBeAdded)) {
					// An existing entry flagged IsRemoved is replaced instead of causing a rename:
					// its key is queued for removal and the incoming asset keeps that name.
					if (((Asset)_assets[assetNameToBeAdded]).IsRemoved) {
						// if an asset with the same name is waiting deletion
						// we delete it for real, effectively allowing for overwriting
						// this is desirable behavior when copying with overwriting
						// is allowed.  It will be deleted in the subsequent foreach loop.
						removeList.Add(assetNameToBeAdded);
						break;
					}

					needToRename = true;
					// Appends "a" until the name is free: "Logo" becomes "Logoa", then "Logoaa" if
					// that is taken as well. Names are checked only against the slide, so two
					// incoming assets sharing a name make _assets.Add throw.
					assetNameToBeAdded += "a";
					// we need to keep renaming until we get it right!
                }
                if (needToRename) assetToBeAdded.Name = assetNameToBeAdded;
            }
            // remove the assets we don't want
            foreach (string assetName in removeList) {
                _assets.Remove(assetName);
            }
            // add the assets we want
            foreach (Asset assetToAdd in assets) {
                string actualAssetName = assetToAdd.Name;
                // Clearing IsRemoved makes the asset visible in Assets. An Order of 0 is replaced
                // by one more than Assets.MaxZValue, and because Assets is rebuilt on each read
                // after every add, a batch gets rising values; Convert.ToInt16 throws if that
                // value exceeds the range of short.
                assetToAdd.IsRemoved = false;
                // give the asset a Z-Value that represents the "top" of the heap
                if (assetToAdd.Order == 0)
                    assetToAdd.Order = Convert.ToInt16(Assets.MaxZValue + 1);
                _assets.Add(actualAssetName, assetToAdd);
            }
            FireAssetChanged(new SlideChangeArgs(assets, SlideChangeType.AssetAdded));
        }

        /// <summary>
        /// Assets that are new, or removed with Purge, leave the dictionary; any other asset is
        /// only flagged IsRemoved, which hides it from Assets but keeps it in Children.
        /// </summary>
        public void Remove(Asset assetToRemove, RemoveBehavior behavior) {
            if (assetToRemove.IsNew || behavior == RemoveBehavior.Purge) {
                _assets.Remove(assetToRemove.Name);
            } else {
                assetToRemove.IsRemoved = true;
            }
            FireAssetChanged(new SlideChangeArgs(assetToRemove, SlideChangeType.AssetRemoved));
        }

		/// <summary>
		/// Applies the same behaviour to each asset in turn, so one AssetRemoved event is raised
		/// per asset.
		/// </summary>
		public void Remove (AssetCollection assetsToRemove, RemoveBehavior behavior) {
			foreach (Asset a in assetsToRemove) {
				Remove(a, behavior);
			}
		}

		/// <summary>
		/// Returns an offset rather than a position: (0,0) if no asset has exactly the same bounds,
		/// otherwise steps of 15 on both axes until the shifted bounds match none. For example,
		/// with bounds (10,10,50,20) and an asset already there, it tests (25,25) next and returns
		/// (15,15) if that is free.
		/// </summary>
		public System.Drawing.Point GetNonCollidingPoint (Asset assetToInsert) {
			// This algorithm is probably not the best.
			// Basic idea is to just search diagonally from the
			// origin until you find an offset where no asset
			// has the same bounds.  If you have a lot of things
			// stacked about 500 in both x and y directions, you're gonna
			// have to wait a while

			int dropOffset = 0;
			System.Drawing.Point point = new System.Drawing.Point() ;

            bool stillMoving = true;
			// Only identical rectangles count as a collision; overlapping ones do not stop the
			// search.
			while (stillMoving) {
				int offset = 0;
				System.Drawing.Rectangle assetRect = assetToInsert.Bounds;
				assetRect.X = point.X + assetRect.X+offset;
				assetRect.Y = point.Y + assetRect.Y+offset;

				bool matchedAnAsset = false;
				foreach (Asset a in this.Assets) {
					System.Drawing.Rectangle r = a.Bounds;
					// On a match, point is first reset to the current dropOffset and then
					// overwritten by the next 15-step below.
					if (r.Equals(assetRect)) {
						matchedAnAsset = true;
						// we can't move in the current direction anymore
						// because we already matched an asset
						point.X = 0 + dropOffset;
						point.Y = 0 + dropOffset;
						break;
					}
				}
				if (!matchedAnAsset)
					stillMoving = false;
				else
					// we matched one, so dropOffset more in 
					// both directions and try again
					point.X = point.Y = dropOffset+=15;
			}
			return point;
		}
		
		#endregion

		#region Properties
		public SlideMaster SlideMaster {
			get {return _slideMaster;}
			set {_slideMaster = value;}
        }
        public Presentation Presentation {
            get { return _presentation; }
            set { _presentation = value; }
        }

		/// <summary>
		/// Assigning the default layer raises SlideChanged, but the setter does not check that the
		/// layer belongs to _layers.
		/// </summary>
		public Layer DefaultLayer {
			get { return _defaultLayer; }
			set {
				_defaultLayer = value;
				FireAssetChanged(new SlideChangeArgs(SlideChangeType.SlidePropertyChange));
			}
		}

		/// <summary>
		/// Throws if the name is in use; otherwise adds the layer, raises a SlideLayersChange event
		/// and returns the new Layer.
		/// </summary>
		public Layer AddLayer(string layerName) {
			if (_layers.FindByName(layerName) != null)
				throw new ArgumentException("A Layer with that name already exists.");

			int index = _layers.Add(new Layer(this, layerName));

			FireAssetChanged(new SlideChangeArgs(_layers[index], SlideChangeType.SlideLayersChange));

			return _layers[index];
		}

		/// <summary>
		/// Refuses null, unknown layers and layers still used by any asset in Assets; assets
		/// flagged IsRemoved are not checked.
		/// </summary>
		public void RemoveLayer(Layer l) {
			if (l==null || !_layers.Contains(l))
				throw new ArgumentException("No such layer.");

			// make sure we're not in use
			foreach (Asset a in this.Assets) {
				if (a.Layers.Contains(l))
					throw new ArgumentException("This layer contains assets.  Remove those first.");
			}

			_layers.Remove(l);
			FireAssetChanged(new SlideChangeArgs(l, SlideChangeType.SlideLayersChange));
		}

		public LayerCollection Layers {
			get { return _layers; }
		}

		public bool IsUsed {
			get { return _isUsed; }
			set {
				_isUsed = value;
				FireAssetChanged(new SlideChangeArgs(SlideChangeType.SlidePropertyChange));
			}
		}
		
		/// <summary>
		/// The setter also makes the new list the baseline, unless DoNotMakeOrigSame has set the
		/// flag, in which case the baseline keeps its old list.
		/// </summary>
		public ArrayList Keywords {
			get { return mKeywords; }
			set  {
				mKeywords = value; 
				if (mDoNotMakeOrigSame) return;
				mKeywords_orig = value;
				mDoNotMakeOrigSame = false;
			}
		}
		/// <summary>
		/// Sets the flag checked by the Keywords setter; nothing in this class clears it.
		/// </summary>
		public void DoNotMakeOrigSame()  {
			mDoNotMakeOrigSame = true;
		}

		public string Name {
			get { return _name; }
			set { _name = value; FireAssetChanged(new SlideChangeArgs(SlideChangeType.SlidePropertyChange));}
		}

		public bool IsShownInHistory {
			get { return _isShownInHistory; }
			set {
				_isShownInHistory = value;
				FireAssetChanged(new SlideChangeArgs(SlideChangeType.SlidePropertyChange));
			}
		}

		public string SpeakerNotes {
			get { return _speakerNotes; }
			set {
				_speakerNotes = value;
				FireAssetChanged(new SlideChangeArgs(SlideChangeType.SlidePropertyChange));
			}
		}

		public bool IsPrintable {
			get { return _isPrintable; }
			set {
				_isPrintable = value;
				FireAssetChanged(new SlideChangeArgs(SlideChangeType.SlidePropertyChange));
			}
		}

		public string OnLoad {
			get { return _onLoad; }
			set {
				_onLoad = value;
				FireAssetChanged(new SlideChangeArgs(SlideChangeType.SlidePropertyChange));
			}
		}

		public string OnShow {
			get { return _onShow; }
			set {
				_onShow = value;
				FireAssetChanged(new SlideChangeArgs(SlideChangeType.SlidePropertyChange));
			}
		}

		/// <summary>
		/// Assigning a background raises SlideChanged; Update compares it with the baseline to
		/// decide between delete, insert and update commands.
		/// </summary>
		public Asset Background {
			get { if (_assets == null) LoadAssets (false,""); return _background; }
			set { _background = value; FireAssetChanged(new SlideChangeArgs(SlideChangeType.SlidePropertyChange)); }
		}

		/// <summary>
		/// Unlike Background, assigning Sidebar raises no SlideChanged event.
		/// </summary>
		public Asset Sidebar {
			get { if (_assets == null) LoadAssets (false,""); return _sideBar; }
			set { _sideBar = value; }
		}

		/// <summary>
		/// Returns a new collection on each read, holding only entries not flagged IsRemoved;
		/// changes to the collection itself do not touch the slide.
		/// </summary>
		public AssetCollection Assets {
			get {
				AssetCollection assetsToReturn = new AssetCollection();
				foreach (Asset asset in _assets.Values) {
					if (asset.IsRemoved == false)
						assetsToReturn.Add(asset);
				}
                        
                return assetsToReturn;
			}
        }
        /// <summary>
        /// Baseline of TreeIndex, set only by Repack and compared in IsChanged.
        /// </summary>
        string _treeIndex_orig;
        /// <summary>
        /// Builds a hierarchical key from two-digit positions: a root slide at index 3 gives "03",
        /// and its second child gives "0301". A slide that is neither a root nor a child gives an
        /// empty string, and a parent that does not list the slide makes it throw.
        /// </summary>
        private string TreeIndex {
            get {
                int index = this.Presentation.RootNodes.IndexOf (this);
                if (index > -1)
                    return index.ToString ("00");
                else {
                    if (TreeParent == null) return "";
                    index = TreeParent.TreeChildren.IndexOf (this);
                    if (index < 0) throw new Exception ("Parent does not acknowledge child.");
                    return TreeParent.TreeIndex + index.ToString ("00");
                }
            }
        }

        /// <summary>
        /// Detaches a direct child and raises SlideRemovedFromHierarchy; the child is not put back
        /// into RootNodes.
        /// </summary>
        public void RemoveTreeChild(object sender, Slide s) {
            if (!TreeChildren.Contains(s))
                throw new ArgumentException ("Tried to divorce a non-adopted child slide.");
            s._treeParent = null;
            TreeChildren.Remove(s);
            this.Presentation.FirePresentationChanged(sender, new PresentationChangeEventArgs (s, PresentationChangeType.SlideRemovedFromHierarchy));
        }

        public void AddTreeChild(object sender, Slide s) {
            AddTreeChild(sender, s, TreeChildren.Count);
        }
        /// <summary>
        /// Checks preconditions before linking: no self-adoption, no repeated child, and the slide
        /// must first be detached from any other parent.
        /// </summary>
        public void AddTreeChild(object sender, Slide s, int i) {
            if (this == s)
                throw new ArgumentException ("Slide cannot adopt itself.");
            if (TreeChildren.Contains(s))
                throw new ArgumentException ("Slide is already a child of this parent.");
            if (s.TreeParent != null)
                throw new ArgumentException ("Slide must be divorced from existing parents prior to adoption by a new parent.");
            s._treeParent = this;
            TreeChildren.Insert(i, s);
            this.Presentation.FirePresentationChanged(sender, new PresentationChangeEventArgs (s, PresentationChangeType.SlideAddedToHierarchy));
        }

        /// <summary>
        /// Moves this slide under a new parent, doing nothing if the parent is unchanged; passing
        /// null only detaches it from its current parent.
        /// </summary>
        public void SetTreeParent(object sender, Slide treeParent_) {
            if (_treeParent == treeParent_)
                return;
            if (treeParent_ == null) {
                _treeParent.RemoveTreeChild(sender, this);
                return;
            }
            if (_treeParent != null)
                _treeParent.RemoveTreeChild(sender, this);
            // The slide leaves RootNodes before it is added as a child, so TreeIndex finds it
            // through its parent.
            if (this.Presentation.RootNodes.Contains(this))
                this.Presentation.RootNodes.Remove(this);
            treeParent_.AddTreeChild(sender, this, treeParent_.TreeChildren.Count);
        }

        private Slide _treeParent = null;
        public Slide TreeParent {
            get { return _treeParent; }
        }

        private SlideSolution _treeChildren = new SlideSolution();
        public SlideSolution TreeChildren {
            get { return _treeChildren; }
        }

        /// <summary>
        /// Moves the given asset to the front of the slide.
        /// </summary>
        public void MoveAssetToFront(Asset asset) {
            // The temporary collection includes assets flagged IsRemoved, and it is discarded
            // afterwards, so any lasting effect of the move must happen on the Asset objects it
            // holds; the four methods below work the same way.
            AssetCollection c = new AssetCollection();
            foreach (Asset a in _assets.Values) {
                c.Add(a);
            }

            c.MoveToFront(asset);
        }

        public void MoveAssetToBack(Asset asset) {
            AssetCollection c = new AssetCollection();
            foreach (Asset a in _assets.Values) {
                c.Add(a);
            }

            c.MoveToBack(asset);
        }

        public void MoveAssetForward(Asset asset) {
            AssetCollection c = new AssetCollection();
            foreach (Asset a in _assets.Values) {
                c.Add(a);
            }

            c.MoveForward(asset);
        }

        public void MoveAssetBackward(Asset asset) {
            AssetCollection c = new AssetCollection();
            foreach (Asset a in _assets.Values) {
                c.Add(a);
            }

            c.MoveBackward(asset);
        }

        public void MoveAssetTo(Asset asset, short position) {
            AssetCollection c = new AssetCollection();
            foreach (Asset a in _assets.Values) {
                c.Add(a);
            }

            c.MoveAssetTo(asset, position);
        }
		#endregion
		override public string ToString() {
			return Name;
		}

        #region Event System
        /// <summary>
        /// Subscribers are added and removed under a lock on this instance, through the
        /// Synchronized attribute.
        /// </summary>
        private SlideChangedEventHandler h;
        public event SlideChangedEventHandler SlideChanged {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]add {
                h += value;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]remove {
                h -= value;
            }
        }
        /// <summary>
        /// Raises SlideChanged on the calling thread, and only when at least one handler is
        /// attached.
        /// </summary>
        internal void FireAssetChanged(SlideChangeArgs e) {
            if (h != null)
                h(this, e);
        }
        #endregion

		#region IPersistentNode Members
		/// <summary>
		/// Builds the commands that insert the slide's "Pages" row plus its background and sidebar
		/// rows; other assets are reached through Children rather than inserted here.
		/// </summary>
		public System.Data.IDbCommand[] Insert() {
			ArrayList queries = new ArrayList();
			// The "Index" and "Keywords" columns both receive the name wrapped in tildes, so
			// "Intro" is stored there as "~Intro~".
			string pageID = "~"+_name+"~";
			string pageName = pageID;
			object speakerNotes;
			if (_speakerNotes.Length == 0) speakerNotes = System.DBNull.Value; else speakerNotes = _speakerNotes;
			object treeIndex;
			string s = TreeIndex;
            if (s.Length == 0) treeIndex = System.DBNull.Value; else treeIndex = s;
			string defLayer;
			if (_defaultLayer == null) defLayer = Layer.ALL_NAME; else defLayer = _defaultLayer.ToString();
			string strSlideMaster;
			if (_slideMaster == null) strSlideMaster = string.Empty;
			else strSlideMaster = _slideMaster.Name;
			// Field names and values are matched by position, so the two lists must be changed
			// together.
			string[] masterFieldNames = "PageName|PageDisplayName|TreeIndex|Index|Keywords|Use|ShowInHistory|SpeakerNotes|PrintablePage|OnLoad|OnShow|SlideMaster|DefaultLayer".Split('|');
			object[] values = { _name, _name, treeIndex, 
                                  pageID, pageName,
                                  _isUsed, _isShownInHistory, speakerNotes, 
                                  _isPrintable,  _onLoad, _onShow,
                                  strSlideMaster, defLayer};
			IDbCommand insertSlideCmd = Valbetro.Model.Presentation.GetSqlHelper().CreateInsertCommand("Pages",masterFieldNames,values,false);
			queries.Add(insertSlideCmd);
			IDbCommand[] insertBackgroundCmds;
			// The sidebar commands reuse the same local array as the background commands; both
			// sets are appended to the same list.
			if (_background != null) {
				insertBackgroundCmds = _background.Insert();
				queries.AddRange(insertBackgroundCmds);
			}
			if (_sideBar != null) {
				insertBackgroundCmds = _sideBar.Insert();
				queries.AddRange(insertBackgroundCmds);
			}
			return (IDbCommand[]) queries.ToArray(typeof (IDbCommand));
		}

		/// <summary>
		/// Makes the current state the new baseline, so the fields compared by IsChanged match
		/// afterwards and the slide stops counting as new.
		/// </summary>
		public void Repack() {
			_background_orig = _background;
			_sideBar_orig = _sideBar;
			_isUsed_orig = _isUsed;
			_isShownInHistory_orig = _isShownInHistory;
			_speakerNotes_orig = _speakerNotes;
			_isPrintable_orig = _isPrintable;
			_name_orig = _name;
			_treeIndex_orig = TreeIndex;
			_defaultLayer_orig = _defaultLayer;
			_slideMaster_orig = _slideMaster;
			mKeywords_orig = mKeywords;
			_onLoad_orig = _onLoad;
			_onShow_orig = _onShow;
			// The layer list is rebuilt from the layers used by visible assets, so layers no asset
			// uses are dropped; the old ALL object is kept so references to it stay valid.
			Layer all = _layers.FindByName(Layer.ALL_NAME);
			_layers = new LayerCollection();

			foreach (Asset a in this.Assets) {
				foreach (Layer l in a.Layers) {
					if (!_layers.Contains(l))
						_layers.Add(l);
				}
			}

			// ALL stays the same layer, which the default layer and the selection may hold.
			if (_layers.FindByName(Layer.ALL_NAME) == null)
				_layers.Add(all ?? new Layer(this, Layer.ALL_NAME));

			_isNew = false;
		}

		/// <summary>
		/// Builds an update of the "Pages" row plus commands for background and sidebar changes.
		/// </summary>
		public IDbCommand[] Update() {
			ArrayList queries = new ArrayList();
			string pageID = "~"+_name+"~";
			string pageName = pageID;
			object speakerNotes;
			if (_speakerNotes.Length == 0) speakerNotes = System.DBNull.Value; else speakerNotes = _speakerNotes;
			object treeIndex;
			string s_ = TreeIndex;
            if (s_.Length == 0) treeIndex = System.DBNull.Value; else treeIndex = s_;
			string defLayer;
			if (_defaultLayer == null) defLayer = Layer.ALL_NAME; else defLayer = _defaultLayer.ToString();
			string strSlideMaster;
			if (_slideMaster == null) strSlideMaster = string.Empty;
			else strSlideMaster = _slideMaster.Name;

			string [] masterFieldNames = "TreeIndex|Index|Keywords|Use|ShowInHistory|SpeakerNotes|PrintablePage|OnLoad|OnShow|PageName|PageDisplayName|DefaultLayer|SlideMaster".Split('|');
			object[] values = { treeIndex, pageID, pageName,
                                  _isUsed, _isShownInHistory, speakerNotes, 
									_isPrintable, _onLoad, _onShow, _name, _name, defLayer, strSlideMaster};
			// The row is found by the baseline name, so a renamed slide still updates its stored
			// row until Repack moves the baseline.
			IDbCommand updateSlideCmd = Valbetro.Model.Presentation.GetSqlHelper().CreateUpdateCommand("Pages", "PageName", _name_orig, masterFieldNames, values);
			queries.Add(updateSlideCmd);
			// A replaced background deletes the old row and inserts the new one, while a kept
			// background that reports IsChanged is updated in place.
			if (_background != _background_orig) {
				if (_background_orig != null) {
					IDbCommand[] deleteBackgroundCmds = _background_orig.Delete();
					queries.AddRange(deleteBackgroundCmds);
				}
				if (_background != null) {
					IDbCommand[] insertBackgroundCmds = _background.Insert();
					queries.AddRange(insertBackgroundCmds);
				}
			} else if (_background != null && _background.IsChanged) {
				IDbCommand[] updateBackgroundCmds = _background.Update();
				queries.AddRange(updateBackgroundCmds);
			}

			// The sidebar is handled only when it has been replaced; a changed sidebar kept in
			// place adds no command here.
			if (_sideBar != _sideBar_orig) {
				if (_sideBar_orig != null) {
					IDbCommand[] deleteBackgroundCmds = _sideBar_orig.Delete();
					queries.AddRange(deleteBackgroundCmds);
				}
				if (_sideBar != null) {
					IDbCommand[] insertBackgroundCmds = _sideBar.Insert();
					queries.AddRange(insertBackgroundCmds);
				}
			}
			return (IDbCommand[]) queries.ToArray(typeof (IDbCommand));
		}
        
		/// <summary>
		/// Deletes the stored background and sidebar rows first, then the "Pages" row found by the
		/// baseline name.
		/// </summary>
		public IDbCommand[] Delete() {
			ArrayList queries = new ArrayList();
			if (_background_orig != null) {
				IDbCommand[] deleteBackgroundCmds = _background_orig.Delete();
				queries.AddRange(deleteBackgroundCmds);
			}
			if (_sideBar_orig != null) {
				IDbCommand[] deleteSideBarCmds = _sideBar_orig.Delete();
				queries.AddRange(deleteSideBarCmds);
			}
			IDbCommand deleteSlideCmd = Valbetro.Model.Presentation.GetSqlHelper().CreateDeleteCommand("Pages", "PageName", _name_orig);
			queries.Add(deleteSlideCmd);
			return (IDbCommand[]) queries.ToArray(typeof (IDbCommand));
		}

		/// <summary>
		/// Includes every entry in _assets, also those flagged IsRemoved, but not the background or
		/// the sidebar.
		/// </summary>
		public IPersistentNode[] Children {
			get {
				ArrayList al = new ArrayList(_assets.Values);
				IPersistentNode [] pn = (IPersistentNode[])al.ToArray(typeof(IPersistentNode));
				return pn;
			}
        }

        private bool _isNew = false;
		public bool IsNew {
			get { return _isNew; }
		}

        private bool _isRemoved = false;
        /// <summary>
        /// Only the first call raises SlideRemoved; repeated calls do nothing.
        /// </summary>
        public void Remove(object sender) {
            if (!_isRemoved) {
                _isRemoved = true;
                this.Presentation.FirePresentationChanged(sender, new PresentationChangeEventArgs (this, PresentationChangeType.SlideRemoved));
            }
        }
        /// <summary>
        /// Only undoes an earlier Remove, raising SlideAdded once.
        /// </summary>
        public void Unremove(object sender) {
            if (_isRemoved) {
                _isRemoved = false;
                this.Presentation.FirePresentationChanged(sender, new PresentationChangeEventArgs (this, PresentationChangeType.SlideAdded));
            }
        }

        public bool IsRemoved {
			get { return _isRemoved; }
		}

		/// <summary>
		/// Compares working values with their baselines, including the current TreeIndex against
		/// the one saved by Repack.
		/// </summary>
		public bool IsChanged {
			get { return ((_background != _background_orig) ||
					(_isUsed != _isUsed_orig) ||
				(_isPrintable != _isPrintable_orig) ||
				(_isShownInHistory != _isShownInHistory_orig) ||
				(_name != _name_orig) ||
				(_speakerNotes != _speakerNotes_orig) ||
				(_defaultLayer != _defaultLayer_orig) ||
				(this.TreeIndex != _treeIndex_orig) ||
				(_onShow != _onShow_orig) ||
				(_onLoad != _onLoad_orig)); }
		}
		#endregion
	}
}
