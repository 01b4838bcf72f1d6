/*
 * Models a slide master read from a database row. It holds page settings, assets loaded from the
 * Assets table, a background and sidebar asset picked out by type, and a layer list holding the
 * "all" layer plus the default layer. Assets live in a Hashtable keyed by name. LoadAssets fills
 * it and renames duplicates by bumping a trailing number, and the Add and RemoveAssets methods
 * change it and raise SlideChanged. The static Delete removes a master's rows inside one OleDb
 * transaction and drops it from the active context's collection. Each field ending in _orig
 * receives the value the matching field had at load.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.Odbc;
using System.Data.OleDb;

using Util.Data;
using Util.IO;

namespace Valbetro.Model
{
    public class SlideMaster : IAssetContainer
    {
        /// <summary>
        /// The row must carry PageName, ShowInHistory, PrintablePage and DefaultLayer. Building the
        /// master also queries its assets at once.
        /// </summary>
        internal static SlideMaster Load(Presentation presentation, DataRow row)
        {
            return new SlideMaster(presentation, row);
        }

        /// <summary>
        /// Asset rows are deleted before the master row, both in the same transaction, so either
        /// both go or neither does. The in-memory removal goes through the active context's
        /// presentation; the presentation argument only supplies the connection string.
        /// </summary>
        public static void Delete(Presentation presentation, SlideMaster slideMaster)
        {
            using(IDbConnection connection = new OleDbConnection(presentation._connectString)) {
                connection.Open();
                
                IDbTransaction transaction = connection.BeginTransaction();
                try {
                    string queryString = "DELETE FROM [Assets] WHERE [PageName] = @1";
                    OleDbParameter[] param = new OleDbParameter[] {
                        new OleDbParameter("@1", slideMaster.Name)
                    };
                    Presentation.GetSqlHelper().ExecuteNonQuery(transaction, CommandType.Text, queryString, param);
                    
                    queryString = "DELETE FROM [SlideMaster] WHERE [PageName] = @1";
                    param = new OleDbParameter[] {
                        new OleDbParameter("@1", slideMaster.Name)
                    };
                    Presentation.GetSqlHelper().ExecuteNonQuery(transaction, CommandType.Text, queryString, param);
                    
                    SlideMasterCollection slideMasterCollection =
                        ContextHandler.Instance.ActiveContext.Presentation.SlideMasters;
                    slideMasterCollection.Remove(slideMaster);
                    
                    transaction.Commit();
                    transaction.Dispose();
                }
                catch(Exception x) {
                    transaction.Rollback();
                    transaction.Dispose();
                    throw x;
                }
            }
        }

        /// <summary>
        /// The casts throw InvalidCastException when any of the four columns holds DBNull.
        /// </summary>
        private SlideMaster(Presentation presentation, DataRow row)
        {
            _presentation = null;
            _assets = new Hashtable();
            _presentation = presentation;
            _name = _name_orig = (string)row["PageName"];
            _isShownInHistory = _isShownInHistory_orig = (bool)row["ShowInHistory"];
            _isPrintable = _isPrintable_orig = (bool)row["PrintablePage"];
            _defaultLayerName = _defaultLayerName_orig = (string)row["DefaultLayer"];

            // Only template assets outside any group are loaded at construction.
            LoadAssets(true, "");
        }

        /// <summary>
        /// Rebuilds the layers each call: the "all" layer and then the default layer, unless that is
        /// "all" too (a master made from a slide whose default layer is ALL). Assets are
        /// added to the existing table, so calling again with the same rows hits duplicate names
        /// and renames them.
        /// </summary>
        public void LoadAssets(bool useTemplateAssets, string groupName)
        {
            _layers = new LayerCollection();
            _layers.Add(new Layer(this, Layer.ALL_NAME));
            if (_layers.FindByName(_defaultLayerName) == null)
                _layers.Add(new Layer(this, _defaultLayerName));

            // A null group is treated as empty, which selects the ungrouped rows.
            if (groupName == null)
                groupName = String.Empty;
            
            string queryString = "SELECT * FROM Assets WHERE PageName=? and IsTemplate=? ";
            // An empty group matches rows whose Group is empty or NULL, while a named group must
            // match exactly. OleDb binds "?" markers by position, so the parameters below must
            // stay in the order PageName, IsTemplate, Group.
            if (groupName.Length == 0)
                queryString += " and ( [Group]=? OR [Group] IS NULL ) ";
            else
                queryString += " and [Group]=? ";

            OleDbParameter[] param = new OleDbParameter[] {
                new OleDbParameter("@PageName", _name),
                new OleDbParameter("@IsTemplate", useTemplateAssets),
                new OleDbParameter("@Group", groupName)
            };
            IDbConnection connection=new OleDbConnection(_presentation._connectString);

            try
            {
                DataSet dataSet = Presentation.GetSqlHelper().ExecuteDataset(_presentation._connectString, CommandType.Text, queryString, param);
                DataTable table = dataSet.Tables[0];
                // Disposing the DataSet does not clear its table, so the rows stay readable in the
                // loop below.
                dataSet.Dispose();

                for (int i = 0; i < table.Rows.Count; i++)
                {
                    Asset asset = new Asset(this, table.Rows[i]);
                    // "BK" and "SB" rows set the background and sidebar and do not enter the asset
                    // table. If several rows share a type, the last one read wins.
                    if ("BK" == asset.AssetType)
                    {
                        _background = _background_orig = asset;

                        string fullName = _background.FileName;
                    }
                    else if ("SB" == asset.AssetType)
                    {
                        _sideBar = _sideBar_orig = asset;

                        string fullName = _sideBar.FileName;
                    }
                    else
                    {
                        string prefix = "";
                        int postfix = 0;
                        
                        // A duplicate name gets a fresh name from its trailing digits. Example:
                        // with "Button3" present, the scan stops at index 6, giving prefix
                        // "Button" and postfix 3. The loop then tries "Button4", "Button5" and so
                        // on until a name is free. A name with no trailing digits, such as "Logo",
                        // keeps prefix "" and postfix 0, so it becomes "1", "2" and so on.
                        if (_assets.ContainsKey(asset.Name))
                        {
                            string assetName = asset.Name;
                            int start = -1;
                            // digits go at the end
                            for (int ii = assetName.Length - 1; ii >= 0; ii--)
                            {
                                if (Char.IsDigit(assetName[ii]) == false)
                                    break;
                                start = ii;
                            }
                            if (start >= 0)
                            {
                                prefix = assetName.Substring(0, start);
                                string postfixStr = assetName.Substring(start);
                                try
                                {
                                    // A digit run too long for Int64 throws into the catch. A
                                    // value at or above Int32.MaxValue skips parsing. Either way
                                    // postfix stays 0, and numbering restarts at 1 with the prefix
                                    // kept.
                                    if (Convert.ToInt64(postfixStr, 10) < Int32.MaxValue)
                                    {
                                        postfix = Int32.Parse(postfixStr);
                                        if (postfix + 10 > Int32.MaxValue)
                                        {
                                            postfix = 0; //do not allow to increase further
                                        }
                                    }
                                }
                                catch
                                {
                                    postfix = 0; //do not allow to increase further
                                }
                            }

                            string newName;
                            // Once postfix passes Int32.MaxValue - 10 it wraps back to 0, so
                            // incrementing cannot overflow.
                            int maxValue = Int32.MaxValue - 10;
                            do
                            {
                                if (postfix > maxValue)
                                {
                                    postfix = 0;
                                }
                                postfix++;
                                newName = string.Format("{0}{1}", prefix, postfix.ToString());
                            } while (_assets.ContainsKey(newName));

                            //remove original asset from the presentation
                            asset.IsRemoved = true;
                            // The original is keyed by the Asset object itself, not a name, so it
                            // cannot collide with a name. The Assets getter hides it because it is
                            // flagged removed.
                            _assets.Add(asset, asset);

                            //and create a copy with modified Name property
                            Asset asset2 = new Asset(this, table.Rows[i]);
                            // The replacement is built from the same row, then flagged new and
                            // given the free name.
                            asset2.IsNew = true;
                            asset2.Name = newName;
                            _assets.Add(asset2.Name, asset2);
                        }
                        else
                            _assets.Add(asset.Name, asset);
                    }
                }

                table.Dispose();
            }
            finally
            {
                if (connection != null)
                    connection.Dispose();
            }
        }

        /// <summary>
        /// The GUID string, 36 characters with hyphens, follows the prefix, so a generated name
        /// does not repeat an earlier one.
        /// </summary>
        public string GenerateAssetName(string prefix)
        {
            return prefix + Guid.NewGuid().ToString();
        }

        /// <summary>
        /// The table is keyed by name, so each entry is removed by the asset's name.
        /// </summary>
        public void RemoveAssets(AssetCollection assets)
        {
            for (int i = 0; i < assets.Count; i++)
            {
                // Removing a name that is not present does nothing. Originals stored under their
                // object by LoadAssets are not reached by name. The event lists every asset
                // passed.
                _assets.Remove(assets[i].Name);
            }

            OnSlideChanged(new SlideChangeArgs(assets, SlideChangeType.AssetRemoved));
        }

        /// <summary>
        /// Each asset loses the given layers and leaves the table only once it is on no layer. The
        /// event still lists every asset passed, including those kept.
        /// </summary>
        public void RemoveAssets(AssetCollection assets, LayerCollection layers)
        {
            foreach (Asset asset in assets)
            {
                for (int i = 0; i < layers.Count; i++)
                    asset.Layers.Remove(layers[i]);
                if (asset.Layers.Count == 0)
                    _assets.Remove(asset.Name);
            }

            OnSlideChanged(new SlideChangeArgs(assets, SlideChangeType.AssetRemoved));
        }

        public void Add(Asset asset)
        {
            AssetCollection assets = new AssetCollection();
            assets.Add(asset);

            Add(assets);
        }

        /// <summary>
        /// Hashtable.Add throws ArgumentException for a name already present. In that case, assets
        /// added earlier in the loop stay in the table and no event is raised.
        /// </summary>
        public void Add(AssetCollection assets)
        {
            for (int i = 0; i < assets.Count; i++)
            {
                Asset asset = assets[i];
                _assets.Add(asset.Name, asset);
            }

            OnSlideChanged(new SlideChangeArgs(assets, SlideChangeType.AssetAdded));
        }

        #region Properties
        public Presentation Presentation
        {
            get
            {
                return _presentation;
            }
            set
            {
                _presentation = value;
            }
        }

        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
            }
        }

        public bool IsShownInHistory
        {
            get
            {
                return _isShownInHistory;
            }
            set
            {
                _isShownInHistory = value;
            }
        }

        public bool IsPrintable
        {
            get
            {
                return _isPrintable;
            }
            set
            {
                _isPrintable = value;
            }
        }
        public Asset Background
        {
            get {
                // Loads lazily when neither a background nor any assets exist.
                if(_background == null && (_assets == null || _assets.Count == 0))
                    LoadAssets(true, "");
                    
                return _background;
            }
            set {
                _background = value;
            }
        }

        /// <summary>
        /// The lazy load runs only when there are no assets at all. If assets exist but no "SB" row
        /// was read, this stays null.
        /// </summary>
        public Asset Sidebar
        {
            get
            {
                // Loads only when there are no assets at all; with assets but no sidebar row,
                // _sideBar stays null.
                if(_assets == null || _assets.Count == 0)
                    LoadAssets(true, "");
                
                //we should fix working folder because Asset.OverrideWorkingFolder is too late
                if(_sideBar != null)
                    _sideBar.CheckFileName(_sideBar.FileName);
                    
                return _sideBar;
            }
            set
            {
                // A null sidebar throws here, since CheckFileName is called on it.
                _sideBar = value;
                //we should fix working folder because Asset.OverrideWorkingFolder is too late
                _sideBar.CheckFileName(_sideBar.FileName);
            }
        }

        public string DefaultLayerName {
            get {
                return _defaultLayerName;
            }
            set {
                _defaultLayerName = value;
            }
        }

        /// <summary>
        /// The getter looks the name up in the layer list built by the last LoadAssets. The setter
        /// only records the name, and the list is rebuilt from it on the next LoadAssets.
        /// </summary>
        public Layer DefaultLayer
        {
            get
            {
                return _layers.FindByName(_defaultLayerName);
            }
            set
            {
                _defaultLayerName = value.Name;
            }
        }

        /// <summary>
        /// A new collection is built on every read, leaving out entries flagged removed. Its order
        /// follows Hashtable enumeration, not load order.
        /// </summary>
        public AssetCollection Assets
        {
            get
            {
                AssetCollection assets = new AssetCollection();
                foreach (Asset asset in _assets.Values)
                {
                    if (!asset.IsRemoved)
                        assets.Add(asset);
                }
                return assets;
            }
        }

        public LayerCollection Layers
        {
            get
            {
                return _layers;
            }
        }

        #endregion

        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// Only the Add and RemoveAssets methods raise this. LoadAssets changes the table without
        /// raising it.
        /// </summary>
        public event SlideChangedEventHandler SlideChanged;
        protected virtual void OnSlideChanged(SlideChangeArgs e)
        {
            if (SlideChanged != null)
                SlideChanged(this, e);
        }



        /// <summary>
        /// Builds a new list on each read, giving the Assets column names in a fixed order, so a
        /// caller may change its copy freely.
        /// </summary>
        public static ArrayList ColumnList
        {
            get
            {
                ArrayList colList = new ArrayList();

                colList.Add("Use");
                colList.Add("PageName");
                colList.Add("Name");
                colList.Add("Order");
                colList.Add("Comment");
                colList.Add("Type");
                colList.Add("MediaPath");
                colList.Add("Filename");

                colList.Add("MouseLeftClick");
                colList.Add("MouseRightClick");
                colList.Add("MouseRollover");

                colList.Add("Layer");
                colList.Add("HighlightGroup");
                colList.Add("Left");
                colList.Add("Top");
                colList.Add("Width");
                colList.Add("Height");
                colList.Add("AutoSize");

                colList.Add("Effect");
                colList.Add("Delay");
                colList.Add("Grain");
                
                colList.Add("Caption");
                colList.Add("FontName");
                colList.Add("FontSize");
                colList.Add("FontBold");
                colList.Add("FontItalic");
                colList.Add("FontUnderline");
                colList.Add("Alignment");
                colList.Add("Leading");
                colList.Add("ForeColor");
                colList.Add("BackColor");

                colList.Add("Highlight");
                colList.Add("HighBackColor");
                colList.Add("RollOverCursor");
                
                colList.Add("Loops");
                colList.Add("Transparent");
                
                colList.Add("HSpotFilename");
                colList.Add("DisplayMode");
                colList.Add("EnabledMode");

                colList.Add("OnLoad");
                colList.Add("OnShow");
                colList.Add("OnHide");
                colList.Add("OnPlayToEnd");

                colList.Add("Data");
                colList.Add("ToolTip");
                colList.Add("Format");
                colList.Add("Dither");
                colList.Add("Dim");

                colList.Add("IsTemplate");
                colList.Add("Group");
                colList.Add("StyleName");

                return colList;
            }
        }
        
        private Presentation _presentation;
        private string _name;
        private string _name_orig;
        private bool _isShownInHistory;
        private bool _isShownInHistory_orig;
        private bool _isPrintable;
        private bool _isPrintable_orig;
        private Asset _background;
        private Asset _background_orig;
        private Asset _sideBar;
        private Asset _sideBar_orig;
        private string _defaultLayerName;
        private string _defaultLayerName_orig;
        private Hashtable _assets;
        private LayerCollection _layers;
    }
} // namespace Valbetro.Model
