/*
 * Shows the settings of one Asset as rows in a Windows Forms property grid, picking a nested
 * subclass per asset type so that each kind of element gets its own rows on top of the common
 * ones. Getters read the asset directly, but most setters leave the asset alone and raise
 * PropertyValueSet with the asset, a key string and the new value, so an attached listener has to
 * apply the change. Setters for image and cursor paths first pass the chosen file through
 * CopyFile. CopyFile copies the file into the presentation's "HDMedia" folder, which SetMediaPath
 * resolves on first use and caches per adapter, and then updates matching file names on the
 * presentation's slide assets. Nested UITypeEditors open modal style and event pickers, and two
 * small wrappers give the grid readable text for RTF captions and optional files.
 */
using System;
using System.IO;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing.Design;
using System.Globalization;
using System.ComponentModel;

using Valbetro.Model;

namespace Valbetro.Editor
{
    public class AssetEditorAdapter:BasePropertyAdapter
    {
		/// <summary>
		/// Backing delegate for the PropertyValueSet event; it stays null until a handler is added,
		/// which is why OnPropertyValueSet checks it before invoking.
		/// </summary>
		private PropertyValueSetEventHandler PropertyValueSetEventHandlerDelegate;
		/// <summary>
		/// The one asset every row reads from and every event reports; it is set once in the
		/// constructor, and the nested subclasses reach it directly because they are nested in this
		/// class.
		/// </summary>
		private Asset mAsset;
        /// <summary>
        /// Decided once in the constructor from the asset type code, and read by IsReadOnly each
        /// time the grid asks about the Name row.
        /// </summary>
        private bool isNamePropertyReadOnly = false;
        /// <summary>
        /// A fixed en-US culture with user overrides turned off, shared by all instances, so
        /// lowercasing and case-insensitive path comparisons give the same result whatever culture
        /// the user runs.
        /// </summary>
        protected static CultureInfo UsaCultureInfo = new CultureInfo("en-US", false);
        /// <summary>
        /// Empty means unresolved; once SetMediaPath succeeds it holds the full media folder with a
        /// trailing separator, and the slider setters and CopyFile compare paths against it in that
        /// form.
        /// </summary>
        private string mMediaPathFolder = string.Empty;
        /// <summary>
        /// Null until SetMediaPath finds the "HDMedia" entry; it is filled in the same call as
        /// mMediaPathFolder, so reading either property resolves both.
        /// </summary>
        private MediaPath mDefaultMediaPath = null;

        /// <summary>
        /// Media Folder + HDMedia
        /// </summary>
        public string MediaPathFolder
        {
            // An empty cached folder is taken to mean it has not been resolved yet, so the first
            // read may throw from SetMediaPath.
            get 
            {
                if (mMediaPathFolder.Length == 0)
                {
                    // After a successful call the field is non-empty, so later reads return the
                    // cached string without touching the database entries or the disk.
                    SetMediaPath();
                }
                return mMediaPathFolder;
            }
        }

        /// <summary>
        /// Default folder in App_MediaPath [name = "HDMedia"]
        /// </summary>
        public MediaPath DefaultMediaPath
        {
            get 
            {
                // A null cache triggers the same lookup as MediaPathFolder, so it can throw the
                // same two exceptions.
                if (mDefaultMediaPath == null)
                {
                    SetMediaPath();
                }
                return mDefaultMediaPath;
            }
        }

        /// <summary>
        /// Looks up the media path named "HDMedia" of the asset's presentation and caches it, with
        /// its full folder ending in a separator. It throws when no such entry exists or when its
        /// folder is missing on disk.
        /// </summary>
        private void SetMediaPath()
        {
            // The entries are walked in collection order and the first one whose name equals
            // "HDMedia" exactly, case included, wins.
            foreach (MediaPath mPath in mAsset.Parent.Presentation.MediaPaths)
            {
                if (mPath.Name.Equals("HDMedia"))
                {
                    mDefaultMediaPath = mPath;
                    // Path.Combine joins the application path with the entry's folder, and the
                    // separator is added so later prefix-style comparisons line up; for example an
                    // application path of C:\Show with a folder of HDMedia gives C:\Show\HDMedia\.
                    // A rooted entry path replaces the application path entirely, as Path.Combine
                    // does.
                    mMediaPathFolder = Path.Combine(mAsset.Parent.Presentation.AppPath,mDefaultMediaPath.Path) + Path.DirectorySeparatorChar;
                    break;
                }
            }
            // If no entry matched, the folder is still empty here, which is the only signal that
            // the loop found nothing.
            if (mMediaPathFolder.Length.Equals(0))
            {
                throw new ApplicationException("Unable to locate \'HDMedia\' in table App_MediaPaths. You may have a corrupted database.");
            }
            // Both cache fields are already assigned when this throws, so a later read of
            // MediaPathFolder returns the cached path without checking the disk again.
            if (!Directory.Exists(mMediaPathFolder))
            {
                throw new ApplicationException("Unable to locate \n\'" + mMediaPathFolder + "\'.\n You may have a corrupted database.");
            }
        }

        /// <summary>
        /// Hides the event, tooltip, cursor, order, group and autosize rows and makes Bounds
        /// read-only, for elements that the sound and timer adapters build on.
        /// </summary>
        private class InvisibleAssetEditorAdapter : AssetEditorAdapter
        {
            /// <summary>
            /// Passes the asset straight to the base constructor, so the Name read-only rule
            /// applies to these adapters too.
            /// </summary>
            public InvisibleAssetEditorAdapter(Asset asset):base(asset)
            {
            }

            /// <summary>
            /// Browsable(false) only hides the row from the grid; the value still flows through the
            /// base accessor, so setting it from code raises the usual event.
            /// </summary>
            [Browsable(false)]
			public override string TooltipText	
			{
				get { return base.TooltipText; }
				set { base.TooltipText = value; }
			}
			
			[Browsable(false)]
			public override string RolloverCursorFileName	
			{
				get { return base.RolloverCursorFileName; }
				set { base.RolloverCursorFileName = value; }
			}
			
			[Browsable(false)]
			public override short Order
			{
				get { return base.Order; }
				set { base.Order = value; }
			}

			[Browsable(false)]
			public override short HighlightGroup
			{
				get { return base.HighlightGroup; }
				set { base.HighlightGroup = value; }
			}

			[Browsable(false)]
			public override string OnShow
			{
				get { return base.OnShow; }
				set{ base.OnShow = value; }
			}
			
			[Browsable(false)]
			public override string OnHide
			{
				get { return base.OnHide; }
				set { base.OnHide =value; }
			}
			
			[Browsable(false)]
			public override string OnRollover
			{
				get { return base.OnRollover; }
				set { base.OnRollover = value; }
			}

			[Browsable(false)]
			public override string OnRightClick
			{
				get { return base.OnRightClick; }
				set { base.OnRightClick = value; }
			}

			[Browsable(false)]
			public override string OnLeftClick
			{
				get { return base.OnLeftClick; }
				set { base.OnLeftClick = value; }
			}				

			[Browsable(false)]
			public override AutosizeMode AutoSize	
			{
				get { return base.AutoSize; }
				set { base.AutoSize = value; }
			}

			/// <summary>
			/// ReadOnly(true) keeps the Bounds row visible but greyed out, so position and size
			/// cannot be typed in for these elements.
			/// </summary>
			[ReadOnly(true)]
			public override Rectangle Bounds	
			{
				get { return base.Bounds; }
				set { base.Bounds = value; }
			}
        }

        /// <summary>
        /// The File row goes through the FileProperty wrapper so that an asset with no file shows
        /// an empty cell.
        /// </summary>
        private sealed class AnimatedGifEditorAdapter : AssetEditorAdapter
        {
            public AnimatedGifEditorAdapter(Asset asset):base(asset)
            {
            }

            // Properties exposed in grid
			[Category("File")]
			public FileProperty File
			{
				// The setter reads value.File, so a wrapper holding null reaches the event as
				// null.
				get { return new FileProperty(mAsset.File); }
				set	{ OnPropertyValueSet(new PropertyValueSetEventArgs(mAsset, "FileName", value.File)); }
			}
			
			[Category("Background")]
			public FileInfo BackgroundFile
			{
				get { return mAsset.BackgroundFile; }
				// FileInfo.Name is the bare file name without its folder, so only that reaches the
				// listener; the setter dereferences value, so a null value throws.
				set { OnPropertyValueSet(new PropertyValueSetEventArgs(mAsset, "BackgroundFileName", value.Name)); }
			}
			
			[Category("Background")]
			[Editor(typeof(Editor.CustomColorEditor),typeof(System.Drawing.Design.UITypeEditor))]
			public Color BackgroundColor
			{
				get { return mAsset.BackColor; }
				// The key reported is "BackgroundColor", not the property name; listeners match
				// these strings, so renaming a property here does not change what they receive.
				set { OnPropertyValueSet(new PropertyValueSetEventArgs(mAsset, "BackgroundColor", value)); }
			}

			[Category("Hotspot")]
			public FileInfo HotspotFile
			{
				get { return mAsset.HotSpotFile; }
				set { OnPropertyValueSet(new PropertyValueSetEventArgs(mAsset, "HotSpotFileName", value.Name)); }
			}
        }

        /// <summary>
        /// Image assets take their file and highlight file through the image file editor and
        /// CopyFile, so picked images end up in the media folder.
        /// </summary>
        private sealed class ImageEditorAdapter : AssetEditorAdapter
        {
            public ImageEditorAdapter(Asset asset):base(asset)
            {
            }

            // Properties exposed in grid
			[Category("File")]
			[Editor(typeof(Valbetro.Editor.ImageFileEditor),typeof(UITypeEditor))]
			public string File
			{
				get{return mAsset.FileName;}
				// A non-empty path goes through CopyFile first. An empty or null value skips it
				// and is reported as is, which clears the file.
				set
				{
                    if (value != null && value.Length > 0)
                    {
                        value = base.CopyFile(value);
                    }
                    // The marker comes from CopyFile when the file could not be found or matched
                    // uniquely; returning here drops the edit, and since the asset was never
                    // changed the grid goes on showing the old file.
                    if (value == "<!ERROR!>")
                    {
                        return;
                    }
                    else
                    {
                        OnPropertyValueSet(new PropertyValueSetEventArgs(mAsset,"FileName",value));
                    }
				}
			}
			
			[Category("Appearance")]
			public bool IsTransparent
			{
				get { return mAsset.IsTransparent; }
				// The checkbox does not store a flag: true sends Fuchsia and false sends Black as
				// BackColor, so the getter depends on the asset working out IsTransparent from
				// that colour.
				set
				{
					Color color;
					if (value)
						color = System.Drawing.Color.Fuchsia;
					else
						color = System.Drawing.Color.Black;
                    OnPropertyValueSet(new PropertyValueSetEventArgs(mAsset, "BackColor", color));
				}
			}
			
			[Category("Appearance")]	
			public bool IsDithered
			{
				get { return mAsset.IsDithered; }
				// Like most rows, the flag is reported rather than stored, so the grid only shows
				// the new value once the listener has applied it.
				set { OnPropertyValueSet(new PropertyValueSetEventArgs(mAsset,"IsDithered",value)); }
			}
			
			[Category("Effect")]
			public Effect Effect
			{
				get { return mAsset.Effect; }
				set { OnPropertyValueSet(new PropertyValueSetEventArgs(mAsset,"Effect",value));	}
			}
			
			[Category("Effect")]
			public short Grain
			{
				get { return mAsset.Grain; }
				set { OnPropertyValueSet(new PropertyValueSetEventArgs(mAsset,"Grain",value)); }
			}
			
			[Category("Effect")]
			public short Delay
			{
				get { return mAsset.Delay; }
				set { OnPropertyValueSet(new PropertyValueSetEventArgs(mAsset,"Delay",value)); }
			}
			
			[Category("Appearance")]
			[Editor(typeof(Valbetro.Editor.ImageFileEditor),typeof(UITypeEditor))]
			public string HighlightFileName
			{
				get{return mAsset.HighlightFileName;}
				set
				{
                    // Same path as the File row: a non-empty path is copied into the media folder,
                    // the error marker drops the edit, and an empty or null value clears the
                    // highlight file.
                    if (value != null && value.Length > 0)
                    {
                        value = base.CopyFile(value);
                    }
                    if (value == "<!ERROR!>")
                    {
                        return;
                    }
                    else
                    {
                        OnPropertyValueSet(new PropertyValueSetEventArgs(mAsset, "HighlightFileName", value));
                    }
				}
			}
		}

        /// <summary>
        /// Background assets expose their file, hotspot file and transition effect settings.
        /// </summary>
        private sealed class BackgroundEditorAdapter : AssetEditorAdapter
        {
            public BackgroundEditorAdapter(Asset asset):base(asset)
            {
            }

            // Properties exposed in grid
			[Category("File")]
			public FileInfo File
			{
				get{return mAsset.File;}
				set
				{OnPropertyValueSet(new PropertyValueSetEventArgs(mAsset, "FileName",value.Name));}
			}
			
			[Category("File")]
			public FileInfo HotSpotFile
			{
				get{return mAsset.HotSpotFile;}
				set
				{OnPropertyValueSet(new PropertyValueSetEventArgs(mAsset, "HotSpotFile",value.Name));}
			}
			
			[Category("Effect")]
			public Effect Effect
			{
				get { return mAsset.Effect; }
				set { OnPropertyValueSet(new PropertyValueSetEventArgs(mAsset,"Effect",value)); }
			}
			
			[Category("Effect")]
			public short Grain
			{
				get { return mAsset.Grain; }
				set { OnPropertyValueSet(new PropertyValueSetEventArgs(mAsset,"Grain",value)); }
			}
			
			[Category("Effect")]
			public short Delay
			{
				get { return mAsset.Delay; }
				set { OnPropertyValueSet(new PropertyValueSetEventArgs(mAsset,"Delay",value)); }
			}
		}

        /// <summary>
        /// Bink assets add playback start frame, loop count and an end-of-play event to their file
        /// rows.
        /// </summary>
        private sealed class BinkEditorAdapter : AssetEditorAdapter
        {
            public BinkEditorAdapter(Asset asset):base(asset)
            {
            }

            [Category("File")]
			public FileInfo File
			{
				get{return mAsset.File;}
				set
				{OnPropertyValueSet(new PropertyValueSetEventArgs(mAsset, "FileName", value.Name));}
			}
			
			[Category("File")]
			public FileInfo HotSpotFile
			{
				get{return mAsset.HotSpotFile;}
				set
				{OnPropertyValueSet(new PropertyValueSetEventArgs(mAsset, "HotSpotFileName", value.Name));}
			}
			
			[Category("Behavior")]
			public short StartFrame
			{
				get { return mAsset.StartFrame; }
				// Reported as a short, the property's own type, so a listener that unboxes it must
				// expect that type.
				set { OnPropertyValueSet(new PropertyValueSetEventArgs(mAsset, "StartFrame", value)); }
			}

			[Category("Behavior")]
			public short Loops
			{
				get { return mAsset.Loops; }
				set { OnPropertyValueSet(new PropertyValueSetEventArgs(mAsset, "Loops", value)); }
			}
			
			[Category("Behavior")]
			public string OnPlayToEnd 
			{
				get {return mAsset.OnPlayToEnd;}
				set { OnPropertyValueSet(new PropertyValueSetEventArgs(mAsset,"OnPlayToEnd",value));}
			}
		}

        /// <summary>
        /// Check boxes expose only caption and text styling rows besides the common ones.
        /// </summary>
        private sealed class CheckBoxEditorAdapter : AssetEditorAdapter
        {
            public CheckBoxEditorAdapter(Asset asset):base(asset)
            {
            }

            // Properties exposed in grid
			[Category("Text")]
			public string Caption 
			{
				get {return mAsset.Caption;}
				set { OnPropertyValueSet(new PropertyValueSetEventArgs(mAsset,"Caption",value));}
			}
			
			[Category("Text")]
			[Editor(typeof(Valbetro.Editor.CustomColorEditor),typeof(System.Drawing.Design.UITypeEditor))]
			public Color BackColor
			{
				get {return mAsset.BackColor;}
				set {OnPropertyValueSet(new PropertyValueSetEventArgs(mAsset,"BackColor",value));}
			}
			
			[Category("Text")]
			public Font Font
			{
				get {return mAsset.Font;}
				set {OnPropertyValueSet(new PropertyValueSetEventArgs(mAsset,"Font",value));}
			}

			[Category("Text")]
			[Editor(typeof(Valbetro.Editor.CustomColorEditor),typeof(System.Drawing.Design.UITypeEditor))]
			public Color ForeColor
			{
				get {return mAsset.ForeColor;}
				set {OnPropertyValueSet(new PropertyValueSetEventArgs(mAsset,"ForeColor",value));}
			}
        }

        /// <summary>
        /// Combo boxes expose only colour and font rows besides the common ones.
        /// </summary>
        private sealed class ComboBoxEditorAdapter : AssetEditorAdapter
        {
            public ComboBoxEditorAdapter(Asset asset):base(asset)
            {
            }

            // Properties exposed in grid
			[Category("Text")]
			[Editor(typeof(Valbetro.Editor.CustomColorEditor),typeof(System.Drawing.Design.UITypeEditor))]
			public Color BackColor
			{
				get {return mAsset.BackColor;}
				set {OnPropertyValueSet(new PropertyValueSetEventArgs(mAsset,"BackColor",value));}
			}
			
			[Category("Text")]
			public Font Font
			{
				get {return mAsset.Font;}
				set {OnPropertyValueSet(new PropertyValueSetEventArgs(mAsset,"Font",value));}
			}
			
			[Category("Text")]
			[Editor(typeof(Valbetro.Editor.CustomColorEditor),typeof(System.Drawing.Design.UITypeEditor))]				
			public Color ForeColor
			{
				get {return mAsset.ForeColor;}
				set {OnPropertyValueSet(new PropertyValueSetEventArgs(mAsset,"ForeColor",value));}
			}
        }

        /// <summary>
        /// List boxes expose checked and unchecked image files, scrolling, transparency and text
        /// styling.
        /// </summary>
        private sealed class ListBoxEditorAdapter : AssetEditorAdapter
        {
            public ListBoxEditorAdapter(Asset asset):base(asset)
            {
            }

            // Properties exposed in grid
			[Category("File")]
			public FileInfo CheckedFile
			{
				get{return mAsset.CheckedFile;}
				set
				{OnPropertyValueSet(new PropertyValueSetEventArgs(mAsset,"CheckedFileName",value.Name));}
			}
			
			[Category("File")] 
			public FileInfo UncheckedFile
			{
				get{return mAsset.UncheckedFile;}
				set
				{OnPropertyValueSet(new PropertyValueSetEventArgs(mAsset,"UncheckedFileName",value.Name));}
			}
			
			[Category("Behavior")]
			public bool IsScrollable
			{
				get{return mAsset.IsScrollable;}
				set{OnPropertyValueSet(new PropertyValueSetEventArgs(mAsset,"IsScrollable",value));}
			}
			
			[Category("Behavior")]
			public bool IsTransparent
			{
				get{return mAsset.IsTransparent;}
				// Unlike the image and text adapters, which encode transparency as a BackColor,
				// this row reports the "IsTransparent" key with the boolean itself.
				set{OnPropertyValueSet(new PropertyValueSetEventArgs(mAsset,"IsTransparent",value));}
			}
			
			[Category("Text")]
			[Editor(typeof(Valbetro.Editor.CustomColorEditor),typeof(System.Drawing.Design.UITypeEditor))]
			public Color BackColor
			{
				get{return mAsset.BackColor;}
				set{OnPropertyValueSet(new PropertyValueSetEventArgs(mAsset,"BackColor",value));}
			}

			[Category("Text")]
			[Editor(typeof(Valbetro.Editor.CustomColorEditor),typeof(System.Drawing.Design.UITypeEditor))]
			public Color ForeColor
			{
				get{return mAsset.ForeColor;}
				set{OnPropertyValueSet(new PropertyValueSetEventArgs(mAsset,"ForeColor",value));}
			}
			
			[Category("Text")]
			public Font Font
			{
				get{return mAsset.Font;}
				set{OnPropertyValueSet(new PropertyValueSetEventArgs(mAsset,"Font",value));}
			}

			[Category("Display")]
			[Editor(typeof(Valbetro.Editor.CustomColorEditor),typeof(System.Drawing.Design.UITypeEditor))]				
			public Color HighlightForeColor
			{
				get {return mAsset.HighlightForeColor;}
				set {OnPropertyValueSet(new PropertyValueSetEventArgs(mAsset,"HighlightForeColor",value));}
			}
			
			[Category("Display")]
			[Editor(typeof(Valbetro.Editor.CustomColorEditor),typeof(System.Drawing.Design.UITypeEditor))]				
			public Color HighlightBackColor
			{
				get {return mAsset.HighlightBackColor;}
				set {OnPropertyValueSet(new PropertyValueSetEventArgs(mAsset,"HighlightBackColor",value));}
			}
			
			[Category("Text")]
			public int LineSpacing
			{
				get {return mAsset.LineSpacing;}
				// The spacing value is reported unchanged, unlike the text adapter, which shows
				// and parses it relative to the font size.
				set {OnPropertyValueSet(new PropertyValueSetEventArgs(mAsset,"LineSpacing",value));}
			}
        }

        /// <summary>
        /// Every row here has only a getter, so the grid shows these values as read-only and
        /// nothing on this adapter raises a change for them.
        /// </summary>
        private sealed class NavButtonEditorAdapter : AssetEditorAdapter
        {
            public NavButtonEditorAdapter(Asset asset):base(asset)
            {
            }

            // Properties exposed in grid
			[Category("File")]
			public FileInfo File
			{
				get{return mAsset.File;}
			}
			
			[Category("File")]
			public FileInfo HotSpotFile
			{
				get{return mAsset.HotSpotFile;}
			}
			
			[Category("Behavior")]
			public FileInfo HighlightFile
			{
				get{return mAsset.HighlightFile;}
			}

			[Category("Effect")]
			public FileInfo DimmedFile
			{
				get{return mAsset.DimmedFile;}
			}

			[Category("Appearance")]
			public bool IsTransparent
			{
				get {return mAsset.IsTransparent;}
			}

			[Category("Appearance")]	
			public bool IsDithered
			{
				get {return mAsset.IsDithered;}
			}

			[Category("Effect")]
			public Effect Effect
			{
				get {return mAsset.Effect;}
			}
			
			[Category("Effect")]
			public short Grain
			{
				get {return mAsset.Grain;}
			}
			
			[Category("Effect")]			
			public short Delay
			{
				get {return mAsset.Delay;}
			}
		}

        /// <summary>
        /// Rich text assets keep their caption as RTF; the Source row wraps it so that the grid
        /// shows plain text.
        /// </summary>
        private sealed class RichTextEditorAdapter : AssetEditorAdapter
        {
            public RichTextEditorAdapter(Asset asset):base(asset)
            {
            }

            // Properties exposed in grid
			[Category("File")]
			public FileInfo File
			{
				get{return mAsset.File;}
				set{OnPropertyValueSet(new PropertyValueSetEventArgs(mAsset, "FileName",value.Name));}
			}
			
			[Category("File")]
			public FileInfo HotSpotFile
			{
				get{return mAsset.HotSpotFile;}
				set{OnPropertyValueSet(new PropertyValueSetEventArgs(mAsset, "HotSpotFileName",value.Name));}
			}
			
			[Category("Text")]
			public RichTextCaption Source
			{
				// Each read builds a new wrapper, and with it a fresh RTF parse through a
				// temporary RichTextBox.
				get {return new RichTextCaption(mAsset.Caption);}
				// Only the raw RTF from the wrapper is reported, under the "Caption" key.
				set	{OnPropertyValueSet(new PropertyValueSetEventArgs(mAsset,"Caption", value.Caption));}
			}
			
			[Category("Appearance")]
			public HorizontalAlignment Alignment
			{
				get 
				{return mAsset.Alignment;}
				set{OnPropertyValueSet(new PropertyValueSetEventArgs(mAsset,"Alignment",value));}
			}
			
			[Category("Appearance")]
			[Editor(typeof(Valbetro.Editor.CustomColorEditor),typeof(System.Drawing.Design.UITypeEditor))]	
			public Color BackColor
			{
				get {return mAsset.BackColor;}
				set {OnPropertyValueSet(new PropertyValueSetEventArgs(mAsset,"BackColor",value));}
			}
			
			[Category("Behavior")]
			public bool IsScrollable
			{
				get {return mAsset.IsScrollable;}
				set{OnPropertyValueSet(new PropertyValueSetEventArgs(mAsset,"IsScrollable", value));}
			}
			
			[Category("Effect")]
			public Effect Effect
			{
				get {return mAsset.Effect;}
				set {OnPropertyValueSet(new PropertyValueSetEventArgs(mAsset,"Effect",value));}
			}

			[Category("Effect")]
			public short Grain
			{
				get {return mAsset.Grain;}
				set {OnPropertyValueSet(new PropertyValueSetEventArgs(mAsset,"Grain",value));}
			}
						
			[Category("Effect")]
			public short Delay
			{
				get {return mAsset.Delay;}
				set { OnPropertyValueSet(new PropertyValueSetEventArgs(mAsset,"Delay",value));}				
			}			
        }

        /// <summary>
        /// Sidebar assets expose only their file and hotspot file besides the common rows.
        /// </summary>
        private sealed class SideBarEditorAdapter : AssetEditorAdapter
        {
            public SideBarEditorAdapter(Asset asset):base(asset)
            {
            }

            // Properties exposed in grid
			[Category("File")]
			public FileInfo File
			{
				get{return mAsset.File;}
				set{OnPropertyValueSet(new PropertyValueSetEventArgs(mAsset, "FileName",value.Name));}
			}
			
			[Category("File")]
			public FileInfo HotSpotFile
			{
				get{return mAsset.HotSpotFile;}
				set{OnPropertyValueSet(new PropertyValueSetEventArgs(mAsset, "HotSpotFileName",value.Name));}
			}
        }

        /// <summary>
        /// Text assets carry the fullest set of rows: files, caption, styling, colours, scrolling,
        /// transition effect and line spacing.
        /// </summary>
        private sealed class TextEditorAdapter : AssetEditorAdapter
        {
            public TextEditorAdapter(Asset asset):base(asset)
            {
            }

            [Category("File")]
			public FileInfo File
			{
				get{return mAsset.File;}
				set{OnPropertyValueSet(new PropertyValueSetEventArgs(mAsset, "FileName",value.Name));}
			}
			
			[Category("File")]
			public FileInfo HotSpotFile
			{
				get{return mAsset.HotSpotFile;}
				set{OnPropertyValueSet(new PropertyValueSetEventArgs(mAsset, "HotSpotFileName",value.Name));}
			}
			
			[Category("Text")]
			public string Caption
			{
				get{return mAsset.Caption;}
				set {OnPropertyValueSet(new PropertyValueSetEventArgs(mAsset,"Caption",value));}
			}
			
			[Category("Appearance")]
			public bool IsTransparent
			{
				get { return mAsset.IsTransparent; }
				// Same encoding as the image adapter, where true sends Fuchsia and false sends
				// Black as BackColor.
				set
				{
					Color color;
					if (value)
						color = System.Drawing.Color.Fuchsia;
					else
						color = System.Drawing.Color.Black;
					OnPropertyValueSet(new PropertyValueSetEventArgs(mAsset, "BackColor", color));
				}
			}
			
			[Category("Appearance")]
			public HorizontalAlignment Alignment
			{
				get {return mAsset.Alignment;}
				set {OnPropertyValueSet(new PropertyValueSetEventArgs(mAsset,"Alignment",value));}
			}
			
			[Category("Appearance")]
			[Editor(typeof(StyleEditor),typeof(UITypeEditor))]	
			public Style Style
			{
				get{return mAsset.Style;}
				set {OnPropertyValueSet(new PropertyValueSetEventArgs(mAsset,"Style",value));}
			}
			
			[Category("Appearance")]
			[Editor(typeof(Valbetro.Editor.CustomColorEditorText),typeof(System.Drawing.Design.UITypeEditor))]	
			public Color BackColor
			{
				get {return mAsset.BackColor;}
				set {OnPropertyValueSet(new PropertyValueSetEventArgs(mAsset,"BackColor",value));}
			}
			
			[Category("Appearance")]
			public Font Font
			{
				get {return mAsset.Font;}
				set {OnPropertyValueSet(new PropertyValueSetEventArgs(mAsset,"Font",value));}
			}
			
			[Category("Appearance")]
			[Editor(typeof(Valbetro.Editor.CustomColorEditorText),typeof(System.Drawing.Design.UITypeEditor))]				
			public Color ForeColor
			{
				get {return mAsset.ForeColor;}
				set {OnPropertyValueSet(new PropertyValueSetEventArgs(mAsset,"ForeColor",value));}
			}
			
			[Category("Appearance")]
			[Editor(typeof(Valbetro.Editor.CustomColorEditorText),typeof(System.Drawing.Design.UITypeEditor))]				
			public Color HighlightForeColor
			{
				get {return mAsset.HighlightForeColor;}
				set {OnPropertyValueSet(new PropertyValueSetEventArgs(mAsset,"HighlightForeColor",value));}
			}
			
			[Category("Appearance")]
			[Editor(typeof(Valbetro.Editor.CustomColorEditorText),typeof(System.Drawing.Design.UITypeEditor))]				
			public Color HighlightBackColor
			{
				get {return mAsset.HighlightBackColor;}
				set {OnPropertyValueSet(new PropertyValueSetEventArgs(mAsset,"HighlightBackColor",value));}
			}
			
			[Category("Behavior")]
			public bool IsScrollable
			{
				get {return mAsset.IsScrollable;}
				set {OnPropertyValueSet(new PropertyValueSetEventArgs(mAsset,"IsScrollable",value));}
			}
			
			[Category("Effect")]
			public Effect Effect
			{
				get {return mAsset.Effect;}
				set {OnPropertyValueSet(new PropertyValueSetEventArgs(mAsset,"Effect",value));}
			}

			[Category("Effect")]
			public short Grain
			{
				get {return mAsset.Grain;}
				set {OnPropertyValueSet(new PropertyValueSetEventArgs(mAsset,"Grain",value));}
			}
						
			[Category("Effect")]
			public short Delay
			{
				get {return mAsset.Delay;}
				set {OnPropertyValueSet(new PropertyValueSetEventArgs(mAsset,"Delay",value));}
			}
			
			[Category("Appearance")]
			public string LineSpacing
			{
				// A stored -1 shows as "Auto". Other values are shown as the gap above the font
				// size, so a stored 14 with a 12pt font shows "2". Other negative values show "0".
				get
				{
					// Auto (Default) = -1
					// 0, 1, 2, ... n = use value specified
					if (mAsset.LineSpacing == -1)
						return "Auto";
					else if (mAsset.LineSpacing > -1)
						return (mAsset.LineSpacing-(short)mAsset.Font.Size).ToString();
					else
						return "0";
				}
				set
				{
					// Only text that starts with a digit is parsed; a leading sign or a decimal
					// point fails this test. The number is rounded up and the font size in whole
					// points is added back, so "2.3" with a 12pt font stores 15. Empty text throws
					// at value[0].
					if (char.IsNumber(value[0]))
					{
						// float.Parse uses the current culture, unlike the en-US comparison below,
						// and text such as "2x" that starts with a digit but is not a number
						// throws FormatException.
						float fLineSpacing = float.Parse(value);	// as long as it's a valid number then use it
						// Math.Ceiling rounds up before the cast to short, so "0.1" becomes 1 and
						// "3" stays 3.
						short iLineSpacing = (short)Math.Ceiling(fLineSpacing);
						iLineSpacing = Math.Abs(iLineSpacing);
						// The font size is cut to whole points by the short cast, so a 10.5pt font
						// adds 10; "2" entered with that font stores 12.
						iLineSpacing += (short)mAsset.Font.Size;
						
						OnPropertyValueSet(new PropertyValueSetEventArgs(mAsset,"LineSpacing",iLineSpacing));
						// Returning stops a numeric entry from also being tested against "AUTO"
						// below.
						return;
					}

					// "auto" in any case stores -1; any other text is silently ignored.
					if (string.Compare(value, "AUTO", true, new CultureInfo("en-US", false)) == 0)
					{
						OnPropertyValueSet(new PropertyValueSetEventArgs(mAsset,"LineSpacing",-1));
					}
				}
			}			
        }		

        /// <summary>
        /// Windows Media video assets take a file name string through their own file editor; it is
        /// reported as given, without the CopyFile step used for images.
        /// </summary>
        private sealed class WmpVideoEditorAdapter : AssetEditorAdapter
        {
            public WmpVideoEditorAdapter(Asset asset):base(asset)
            {
            }

			[Category("File")]			
			[Editor(typeof(Valbetro.Editor.WmpVideoFileEditor),typeof(UITypeEditor))]
			public string FileName
			{
				get{return mAsset.FileName;}
				set {OnPropertyValueSet(new PropertyValueSetEventArgs(mAsset,"FileName",value));}
			}
			
			[Category("File")]
			public FileInfo HotSpotFile
			{
				get{
					return mAsset.HotSpotFile;}
				// The bare file name is reported, so a null value throws here as in the other
				// FileInfo setters.
				set{OnPropertyValueSet(new PropertyValueSetEventArgs(mAsset,"HotSpotFileName",value.Name));}
			}
			
			[Category("Behavior")]
			public short Loops
			{
				get{return mAsset.Loops;}
				set {OnPropertyValueSet(new PropertyValueSetEventArgs(mAsset,"Loops",value));}	
			}

			[Category("Behavior")]
			public bool ShowControls
			{
				get {return mAsset.ShowControls;}
				set {OnPropertyValueSet(new PropertyValueSetEventArgs(mAsset,"ShowControls", value));}
			}
			
			[Category("Events")]
			[Editor(typeof(Valbetro.Editor.AssetEditorAdapter.PresenterEventEditor),typeof(System.Drawing.Design.UITypeEditor))]			
			public string OnPlayToEnd 
			{
				get {return mAsset.OnPlayToEnd;}
				set {OnPropertyValueSet(new PropertyValueSetEventArgs(mAsset,"OnPlayToEnd",value));}
			}
        }

        /// <summary>
        /// QuickTime video assets have the same rows as the Windows Media adapter, with a QuickTime
        /// file editor on the file row.
        /// </summary>
        private sealed class QTVideoEditorAdapter : AssetEditorAdapter
        {
            public QTVideoEditorAdapter(Asset asset):base(asset)
            {
            }

			[Category("File")]			
			[Editor(typeof(Valbetro.Editor.QTVideoFileEditor),typeof(UITypeEditor))]
			public string FileName
			{
				get{return mAsset.FileName;}
				set {OnPropertyValueSet(new PropertyValueSetEventArgs(mAsset,"FileName",value));}
			}
			
			[Category("File")]
			public FileInfo HotSpotFile
			{
				get{
					return mAsset.HotSpotFile;}
				set{OnPropertyValueSet(new PropertyValueSetEventArgs(mAsset,"HotSpotFileName",value.Name));}
			}
			
			[Category("Behavior")]
			public short Loops
			{
				get{return mAsset.Loops;}
				set {OnPropertyValueSet(new PropertyValueSetEventArgs(mAsset,"Loops",value));}	
			}

			[Category("Behavior")]
			public bool ShowControls
			{
				get {return mAsset.ShowControls;}
				set {OnPropertyValueSet(new PropertyValueSetEventArgs(mAsset,"ShowControls", value));}
			}
			
			[Category("Events")]
			[Editor(typeof(Valbetro.Editor.AssetEditorAdapter.PresenterEventEditor),typeof(System.Drawing.Design.UITypeEditor))]			
			public string OnPlayToEnd 
			{
				get {return mAsset.OnPlayToEnd;}
				set {OnPropertyValueSet(new PropertyValueSetEventArgs(mAsset,"OnPlayToEnd",value));}
			}
        }

        /// <summary>
        /// Built on the hidden-row adapter, so sound assets hide the tooltip, cursor, order, group,
        /// autosize and show, hide, rollover and click event rows, and keep Bounds read-only.
        /// </summary>
        private class SoundEditorAdapter : InvisibleAssetEditorAdapter
        {
            public SoundEditorAdapter(Asset asset):base(asset)
            {
            }

            [Category("File")]
			[Editor(typeof(Valbetro.Editor.SoundFileEditor),typeof(UITypeEditor))]
			public string FileName
			{
				get{return mAsset.FileName;}
				// The sound file name is reported as given, without being copied into the media
				// folder.
				set {OnPropertyValueSet(new PropertyValueSetEventArgs(mAsset,"FileName",value));}
			}			
			
			[Category("Behavior")]
			public short Loops
			{
				get{return mAsset.Loops;}
				set {OnPropertyValueSet(new PropertyValueSetEventArgs(mAsset,"Loops",value));}	
			}
			
			[Category("Events")]
			[Editor(typeof(Valbetro.Editor.AssetEditorAdapter.PresenterEventEditor),typeof(System.Drawing.Design.UITypeEditor))]			
			public string OnPlayToEnd 
			{
				get {return mAsset.OnPlayToEnd;}
				set {OnPropertyValueSet(new PropertyValueSetEventArgs(mAsset,"OnPlayToEnd",value));}
			}
        }

        /// <summary>
        /// Flash assets show looping as a checkbox instead of a count.
        /// </summary>
        private sealed class FlashEditorAdapter : AssetEditorAdapter
        {
            public FlashEditorAdapter(Asset asset):base(asset)
            {
            }

            [Category("File")]
			[Editor(typeof(Valbetro.Editor.FlashFileEditor),typeof(UITypeEditor))]
			public string FileName
			{
				get{return mAsset.FileName;}
				set {OnPropertyValueSet(new PropertyValueSetEventArgs(mAsset,"FileName",value));}
			}			
			
			[Category("File")]
			public FileInfo HotSpotFile
			{
				get{
					return mAsset.HotSpotFile;}
				set{OnPropertyValueSet(new PropertyValueSetEventArgs(mAsset,"HotSpotFileName",value.Name));}
			}
			
			[Category("Behavior")]
			public bool Loops
			{
				// The grid shows a checkbox: a stored count above 1 reads as looping, and setting
				// it stores 2 for on and 1 for off.
				get{return (mAsset.Loops > 1);}
				set 
				{
                    // The count is sent as an int, while other adapters send Loops as a short. A
                    // stored count of 5 reads as true, but turning it off and on again stores 2,
                    // so the original count is not restored.
                    int iValue;
                    if (value == true)
                    {
                        iValue = 2;
                    }
                    else
                    {
                        iValue = 1;
                    }
					OnPropertyValueSet(new PropertyValueSetEventArgs(mAsset,"Loops",iValue));
				}	
			}
			
			[Category("Events")]
			[Editor(typeof(Valbetro.Editor.AssetEditorAdapter.PresenterEventEditor),typeof(System.Drawing.Design.UITypeEditor))]			
			public string OnPlayToEnd 
			{
				get {return mAsset.OnPlayToEnd;}
				set {OnPropertyValueSet(new PropertyValueSetEventArgs(mAsset,"OnPlayToEnd",value));}
			}
        }
        
        /// <summary>
        /// Scroll bar assets take their three slider images through the standard open-file dialog,
        /// and each setter copies the image into the media folder itself instead of using CopyFile.
        /// </summary>
        private sealed class ScrollBarEditorAdapter : AssetEditorAdapter
        {
            public ScrollBarEditorAdapter(Asset asset):base(asset)
            {
            }

            [Category("File")]
			[Editor(typeof(System.Windows.Forms.Design.FileNameEditor),typeof(System.Drawing.Design.UITypeEditor))]
			public string SliderNormalFile
			{
				get{return mAsset.SliderNormalFileName;}
				// The file is copied into the media folder when its folder differs, overwriting
				// any file of the same name. The event carries the copied path.
				set
				{
					// The FileInfo constructor rejects a null or empty path, so clearing this row
					// throws instead of clearing the file.
					FileInfo file = new FileInfo(value);
					// Lowercasing with the fixed culture and ensuring a trailing separator give
					// the folder the same shape as MediaPathFolder, which always ends in one.
					string filePath=file.Directory.FullName.ToLower(UsaCultureInfo);
					if (!filePath.EndsWith(Path.DirectorySeparatorChar.ToString()))
						filePath += Path.DirectorySeparatorChar;
					
					// Reading MediaPathFolder here resolves the media folder on first use, so this
					// comparison can throw if "HDMedia" is missing or its folder is absent.
					if (string.Compare(filePath,MediaPathFolder,true,new CultureInfo("en-US", false)) != 0)
					{
						string newName = Path.Combine(MediaPathFolder,file.Name);
						// CopyTo with overwrite set replaces any file of that name with no rename
						// prompt, unlike CopyFile's dialog.
						file.CopyTo(newName,true);
						file = new FileInfo(newName);
					}
					// After a copy, file points at the media-folder copy, so the full path
					// reported is the copied one; a file already in the folder keeps its own path.
					OnPropertyValueSet(new PropertyValueSetEventArgs(mAsset,"SliderNormalFileName",file.FullName));
				}
			}
			
			[Category("File")]
			[Editor(typeof(System.Windows.Forms.Design.FileNameEditor),typeof(System.Drawing.Design.UITypeEditor))]
			public FileInfo SliderRolloverFile
			{
				get{return mAsset.SliderRolloverFile;}
				// Copies the file into the media folder the same way as above, then reports only
				// the bare file name.
				set
				{
					// The value itself is used, so a null value throws at file.Directory.
					FileInfo file = value;
					string filePath=file.Directory.FullName.ToLower(UsaCultureInfo);
					if (!filePath.EndsWith(Path.DirectorySeparatorChar.ToString()))
						filePath += Path.DirectorySeparatorChar;
					
					if (string.Compare(filePath,MediaPathFolder,true,new CultureInfo("en-US", false)) != 0)
					{
						string newName = Path.Combine(MediaPathFolder,file.Name);
						file.CopyTo(newName,true);
						file = new FileInfo(newName);
					}
					// value.Name is the original's name, which is also the copy's name, because
					// the target path above was built from file.Name.
					OnPropertyValueSet(new PropertyValueSetEventArgs(mAsset,"SliderRolloverFileName",value.Name));
				}
			}
			
			[Category("File")]
			[Editor(typeof(System.Windows.Forms.Design.FileNameEditor),typeof(System.Drawing.Design.UITypeEditor))]
			public FileInfo SliderPressedFile
			{
				get{return mAsset.SliderPressedFile;}
				set
				{
					FileInfo file = value;
					string filePath=file.Directory.FullName.ToLower(UsaCultureInfo);
					if (!filePath.EndsWith(Path.DirectorySeparatorChar.ToString()))
						filePath += Path.DirectorySeparatorChar;
					
					if (string.Compare(filePath,MediaPathFolder,true,new CultureInfo("en-US", false)) != 0)
					{
						string newName = Path.Combine(MediaPathFolder,file.Name);
						file.CopyTo(newName,true);
						file = new FileInfo(newName);
					}
					// As with the rollover image, the bare file name is reported whether or not a
					// copy was made.
					OnPropertyValueSet(new PropertyValueSetEventArgs(mAsset,"SliderPressedFileName",value.Name));
				}
			}
        }

        /// <summary>
        /// Timers are built on the hidden-row adapter as well, so only their own timing and event
        /// rows are editable next to Name, Comment and the other common rows.
        /// </summary>
        private class TimerEditorAdapter : InvisibleAssetEditorAdapter
        {
            public TimerEditorAdapter(Asset asset):base(asset)
            {
            }

            [Category("Behavior")]
		    public float TimerInterval
		    {
			    // Stored in milliseconds and shown in seconds, so 1500 shows 1.5. Setting 0.25
			    // stores 250. Zero or negative values throw, and the grid then rejects the edit.
			    get { return Convert.ToSingle(mAsset.TimerInterval)/Convert.ToSingle(1000); }
			    set 
            	{ 
					if (value > 0.0f)
					{
						// Convert.ToUInt32 rounds to the nearest whole number, so 0.0015 seconds
						// gives 1.5 and stores 2. A non-positive or NaN value fails the test
						// above, and a value too large for UInt32 throws OverflowException here.
						UInt32 interval = Convert.ToUInt32(value * 1000);
						OnPropertyValueSet(new PropertyValueSetEventArgs(mAsset, "TimerInterval", interval)); 
					}
					else
					{
						throw new ArgumentException("Value must be greater than 0");
					}
				}
		    }
			
			[Category("Behavior")]
		    public UInt32 RepeatCount
		    {
			    get { return mAsset.RepeatTimer; }
			    // The row is named RepeatCount, but the key reported is "RepeatTimer", the asset's
			    // own property name.
			    set { OnPropertyValueSet(new PropertyValueSetEventArgs(mAsset, "RepeatTimer", value)); }
		    }
			
			[Category("Events")]
			[Editor(typeof(Valbetro.Editor.AssetEditorAdapter.PresenterEventEditor),typeof(System.Drawing.Design.UITypeEditor))]
		    public string OnTimer
			{
				get {return mAsset.OnTimer;}
				// The timer event name is reported as a string, picked through
				// PresenterEventEditor.
				set {OnPropertyValueSet(new PropertyValueSetEventArgs(mAsset,"OnTimer",value));}
			}
        }

		/// <summary>
		/// Chooses the adapter subclass for the asset type; any unlisted type gets the base
		/// adapter, which shows only the common rows.
		/// </summary>
		public static AssetEditorAdapter Create(Asset asset)
		{
            // AssetType is a string on the asset, and these are constants matched against it, so a
            // code that equals none of them falls through to default.
            switch (asset.AssetType)
            {
                case AssetType.AnimatedGif:
                    return new Valbetro.Editor.AssetEditorAdapter.AnimatedGifEditorAdapter(asset);
                case AssetType.Background:
                    return new Valbetro.Editor.AssetEditorAdapter.BackgroundEditorAdapter(asset);
                case AssetType.Bink:
                    return new Valbetro.Editor.AssetEditorAdapter.BinkEditorAdapter(asset);
                case AssetType.CheckBox:
                    return new Valbetro.Editor.AssetEditorAdapter.CheckBoxEditorAdapter(asset);
                case AssetType.ComboBox:
                    return new Valbetro.Editor.AssetEditorAdapter.ComboBoxEditorAdapter(asset);
                case AssetType.Image:
                    return new Valbetro.Editor.AssetEditorAdapter.ImageEditorAdapter(asset);
                case AssetType.ListBox:
                    return new Valbetro.Editor.AssetEditorAdapter.ListBoxEditorAdapter(asset);
                case AssetType.NavButton:
                    return new Valbetro.Editor.AssetEditorAdapter.NavButtonEditorAdapter(asset);
                case AssetType.Sidebar:
                    return new Valbetro.Editor.AssetEditorAdapter.SideBarEditorAdapter(asset);
                case AssetType.Text:
                    return new Valbetro.Editor.AssetEditorAdapter.TextEditorAdapter(asset);
                case AssetType.RichText:
                    return new Valbetro.Editor.AssetEditorAdapter.RichTextEditorAdapter(asset);
                case AssetType.WmpVideo:
                    return new Valbetro.Editor.AssetEditorAdapter.WmpVideoEditorAdapter(asset);
                case AssetType.QuicktimeVideo:
                    return new Valbetro.Editor.AssetEditorAdapter.QTVideoEditorAdapter(asset);
                case AssetType.Sound:
                    return new Valbetro.Editor.AssetEditorAdapter.SoundEditorAdapter(asset);
                case AssetType.FlashAnimation:
                    return new Valbetro.Editor.AssetEditorAdapter.FlashEditorAdapter(asset);
                case AssetType.VScrollBar:
                    return new Valbetro.Editor.AssetEditorAdapter.ScrollBarEditorAdapter(asset);
                case AssetType.Timer:
                    return new Valbetro.Editor.AssetEditorAdapter.TimerEditorAdapter(asset);
        		default:
					// The base adapter hides nothing and adds no type-specific rows.
					return new Valbetro.Editor.AssetEditorAdapter(asset);
			}
		}
		
		/// <summary>
		/// "BB", "SB" and "NB" assets get a read-only Name row, enforced through IsReadOnly.
		/// </summary>
		protected AssetEditorAdapter(Asset asset)
		{
			// Only the asset is stored here; the media folder is not resolved until a path setter
			// or MediaPathFolder needs it.
			mAsset = asset;
			string assetType = asset.AssetType;
			switch (assetType)
			{
				case "BB":
				case "SB":
				case "NB":
					isNamePropertyReadOnly = true;
					break;
				default:
					isNamePropertyReadOnly = false;
					break;
			}
		}
		
        /// <summary>
        /// Override base class to disallow certain properties onChange changes
        /// (like Asset Name)
        /// </summary>
        /// <param name="property"></param>
        /// <returns></returns>
		protected override bool IsReadOnly(PropertyDescriptor property)
        {
            // Only the Name row can be forced read-only here; this override never makes another
            // property read-only and does not consult the base implementation.
            if (property.Name == "Name" && isNamePropertyReadOnly)
                return true;
            else 
                return false;
        }
		
		[CategoryAttribute("Common")]
		public string Name
		{
			get {return mAsset.Name;}
			// Unlike most setters, this writes the name straight to the asset and raises no change
			// event. A clash with another asset on the same parent throws, and setting the asset's
			// own current name is allowed.
			set
			{
				// Make sure there isn't another asset by the same name
				Asset asset = mAsset.Parent.Assets.FindByName(value);
				// The reference comparison lets the asset keep its current name, since the lookup
				// then finds the asset itself.
				if (asset != null && (asset != mAsset))
					throw new Exception("An asset with that name already exists.");

				mAsset.Name = value;
			}
		}

		[CategoryAttribute("Common")]
		public string Comment
		{
			get { return mAsset.Comment; }
			// Reported rather than stored, like most common rows.
			set { OnPropertyValueSet(new PropertyValueSetEventArgs(mAsset,"Comment", value)); }
		}
				
		[CategoryAttribute("Common")]
		public virtual AutosizeMode AutoSize
		{
			// Virtual so the hidden-row adapter can hide it; the setter's direct write happens
			// even when no listener is attached.
			get { return mAsset.AutoSize; }
			set 
			{ 
				// The asset is written directly and also reported, so listeners see the new value
				// already in place.
				mAsset.AutoSize = value; 
				OnPropertyValueSet(new PropertyValueSetEventArgs(mAsset, "AutoSize", value));
			}
		}

		[CategoryAttribute("Common")]
		public virtual Rectangle Bounds
		{
			get { return mAsset.Bounds; }
			// Virtual so the hidden-row adapter can mark it read-only; the whole Rectangle is
			// reported as one value.
			set { OnPropertyValueSet(new PropertyValueSetEventArgs(mAsset, "Bounds", value)); }
		}

		[CategoryAttribute("Common")]
		public Valbetro.Model.PresentationMode DisplayedIn
		{
			get { return mAsset.DisplayedIn; }
			// DisplayedIn and EnabledIn carry PresentationMode values, reported under their own
			// keys.
			set { OnPropertyValueSet(new PropertyValueSetEventArgs(mAsset, "DisplayedIn", value)); }
		}
		
		[CategoryAttribute("Common")]
		public Valbetro.Model.PresentationMode EnabledIn
		{
			get { return mAsset.EnabledIn; }
			set { OnPropertyValueSet(new PropertyValueSetEventArgs(mAsset, "EnabledIn", value)); }
		}

		[CategoryAttribute("Behavior")]
		[Editor(typeof(CursorFileEditor),typeof(UITypeEditor))]
		public virtual string RolloverCursorFileName
		{
			get { return mAsset.RolloverCursorFileName; }
			// Cursor files go through the same copy-into-media-folder step as image files; null or
			// empty is reported without copying.
			set  
            {
                if (value != null && value.Length > 0)
                {
                    value = CopyFile(value);
                }
                // The marker means CopyFile already showed a message, so the edit is dropped and
                // the cursor file stays as it was.
                if (value == "<!ERROR!>")
                {
                    return;
                }
                OnPropertyValueSet(new PropertyValueSetEventArgs(mAsset, "RolloverCursorFileName", value)); 
			}
		}
				
		[CategoryAttribute("Group/Order")]
		public virtual short Order
		{
			get {return mAsset.Order; }
			// Order and HighlightGroup are virtual so the hidden-row adapter can hide them; both
			// report shorts.
			set { OnPropertyValueSet(new PropertyValueSetEventArgs(mAsset, "Order", value)); }
		}

		[CategoryAttribute("Group/Order")]
		public virtual short HighlightGroup
		{
			get { return mAsset.HighlightGroup; }
			set { OnPropertyValueSet(new PropertyValueSetEventArgs(mAsset, "HighlightGroup", value)); }
		}

		/// <summary>
		/// With no Category attribute this row falls into the grid's default category.
		/// </summary>
		public bool IsUsed
		{
			get{return mAsset.IsUsed;}
			set{OnPropertyValueSet(new PropertyValueSetEventArgs(mAsset, "IsUsed", value));}
		}
		
		[CategoryAttribute("Group/Order")]
		public LayerCollection Layers
		{
			// The live collection from the asset is returned, and the setter reports whatever
			// collection object it is given.
			get { return mAsset.Layers; }			
			set { OnPropertyValueSet(new PropertyValueSetEventArgs(mAsset,"Layers",value)); }	
		}
		
		[CategoryAttribute("Events")]
		[Editor(typeof(Valbetro.Editor.AssetEditorAdapter.PresenterEventEditor),typeof(System.Drawing.Design.UITypeEditor))]
		public virtual string OnShow 
		{
			// The event rows are virtual so the hidden-row adapter can hide them; each stores a
			// picked event name as a string.
			get {return mAsset.OnShow;}
			set {OnPropertyValueSet(new PropertyValueSetEventArgs(mAsset,"OnShow",value));}
		}

		[CategoryAttribute("Events")]
		[Editor(typeof(Valbetro.Editor.AssetEditorAdapter.PresenterEventEditor),typeof(System.Drawing.Design.UITypeEditor))]
		public virtual string OnHide 
		{
			get {return mAsset.OnHide;}
			set {OnPropertyValueSet(new PropertyValueSetEventArgs(mAsset,"OnHide",value));}
		}

		[CategoryAttribute("Events")]
		[Editor(typeof(Valbetro.Editor.AssetEditorAdapter.PresenterEventEditor),typeof(System.Drawing.Design.UITypeEditor))]
		public virtual string OnRollover 
		{
			get {return mAsset.OnRollover;}
			set {OnPropertyValueSet(new PropertyValueSetEventArgs(mAsset,"OnRollover",value));}
		}

		[CategoryAttribute("Events")]
		[Editor(typeof(Valbetro.Editor.AssetEditorAdapter.PresenterEventEditor),typeof(System.Drawing.Design.UITypeEditor))]				
		public virtual string OnLeftClick 
		{
			get {return mAsset.OnLeftClick;}
			set {OnPropertyValueSet(new PropertyValueSetEventArgs(mAsset,"OnLeftClick",value));}
		}
		
		[CategoryAttribute("Events")]
		[Editor(typeof(Valbetro.Editor.AssetEditorAdapter.PresenterEventEditor),typeof(System.Drawing.Design.UITypeEditor))]
		public virtual string OnRightClick 
		{
			get {return mAsset.OnRightClick;}
			set {OnPropertyValueSet(new PropertyValueSetEventArgs(mAsset,"OnRightClick",value));}
		}

		[CategoryAttribute("Events")]
		[Editor(typeof(Valbetro.Editor.AssetEditorAdapter.PresenterEventEditor),typeof(System.Drawing.Design.UITypeEditor))]
		public virtual string OnLoad 
		{
			// OnLoad is not overridden by the hidden-row adapter, so it stays visible for sound
			// and timer assets.
			get {return mAsset.OnLoad;}
			set {OnPropertyValueSet(new PropertyValueSetEventArgs(mAsset,"OnLoad",value));}
		}

		public virtual string TooltipText
		{
			// With no Category attribute the row sits in the grid's default category; the key
			// reported is "ToolTipText", spelled differently from the property.
			get {return mAsset.ToolTipText;}
			set {OnPropertyValueSet(new PropertyValueSetEventArgs(mAsset,"ToolTipText",value));}
		}

		public sealed class StyleEditor : UITypeEditor 
		{
			/// <summary>
			/// The service reference is kept as a field but reassigned on every edit, so an old
			/// value is never reused.
			/// </summary>
			private IWindowsFormsEditorService edSvc = null;  

			public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context) 
			{
				// Without a context or instance the base style is used, which for UITypeEditor is
				// None, so no button is shown.
				if (context != null && context.Instance != null) 
					return UITypeEditorEditStyle.Modal;
 
				return base.GetEditStyle(context);
			}

			/// <summary>
			/// Opens the style picker modally and returns the picked style on OK; any other result
			/// keeps the old value.
			/// </summary>
			public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value) 
			{ 
				StylePickerDialog d = new StylePickerDialog();
				// A value that is not a Style gives null here, and the picker starts with no style
				// chosen.
				d.Style = value as Style;

				// If the provider offers no editor service, GetService returns null and ShowDialog
				// below throws.
				edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService)); 
				DialogResult result = edSvc.ShowDialog(d); 

				if (result == DialogResult.OK)
					return d.Style;
				else
					return value;
			} 
		} 

		public sealed class PresenterEventEditor : UITypeEditor 
		{  
			/// <summary>
			/// Every event row gets a button for a modal dialog, whatever the context.
			/// </summary>
			public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext c) 
			{ return UITypeEditorEditStyle.Modal; }

			/// <summary>
			/// The current value is passed to the picker through ToString, so a null value throws.
			/// On OK the picked event name is returned.
			/// </summary>
			public override object EditValue(ITypeDescriptorContext context, IServiceProvider sp, object value) 
			{ 
				IWindowsFormsEditorService edSvc = (IWindowsFormsEditorService)sp.GetService(typeof(IWindowsFormsEditorService)); 
																					
				EventPickerDialog eventPicker = new EventPickerDialog(); 
				eventPicker.SelectedEvent = value.ToString(); 
				DialogResult result = edSvc.ShowDialog(eventPicker); 

				if (result == DialogResult.OK)
					return eventPicker.SelectedEvent;
				else
				{
					eventPicker.Dispose();
					return value;
				}
			} 
		}
		
		public event PropertyValueSetEventHandler PropertyValueSet
		{
			// The accessors combine multicast delegates, so adding the same handler twice makes it
			// run twice for every change.
			add {PropertyValueSetEventHandlerDelegate += value;}
			remove {PropertyValueSetEventHandlerDelegate -= value;}
		}

		
		/// <summary>
		/// Listeners run synchronously on the caller's thread, and they apply most edits to the
		/// model; with no listener attached, a setter changes nothing.
		/// </summary>
		protected virtual void OnPropertyValueSet(PropertyValueSetEventArgs e)
		{
			if (PropertyValueSetEventHandlerDelegate != null)
			{
				// The adapter is the sender; listeners reach the asset through the event args,
				// since mAsset is private.
				PropertyValueSetEventHandlerDelegate(this, e);
			}
		}
		
		public sealed class RichTextCaption
		{
			/// <summary>
			/// Plain text taken from the RTF, kept so that ToString and Text do not parse again.
			/// </summary>
			private string _text;
			/// <summary>
			/// The raw RTF exactly as given, which is what gets written back to the asset.
			/// </summary>
			private string _caption;
			
			public RichTextCaption(string rtf_)
			{
				// Going through the setter means _text is filled as soon as the wrapper exists.
				Caption = rtf_;
			}
			
			/// <summary>
			/// Setting the caption parses it as RTF through a temporary RichTextBox to get the
			/// plain text shown in the grid; text that is not valid RTF throws.
			/// </summary>
			public string Caption
			{
				get{return _caption;}
				set
				{
					_caption = value;
					// A RichTextBox is created for each set only to convert the RTF, and is
					// disposed right after.
					RichTextBox rtf = new RichTextBox();
					rtf.Rtf = _caption;
					_text = rtf.Text;
					rtf.Dispose();
				}
			}
			
			public string Text
			{
				get{return _text;}
			}
			
			public override string ToString()
			{
				// Returning plain text makes the grid cell show readable words instead of RTF
				// markup.
				return _text;
			}
		}

		/// <summary>
		/// Wraps a possibly null FileInfo so the grid shows an empty string instead of nothing.
		/// </summary>
		internal class FileProperty
		{
			/// <summary>
			/// May be null when the asset has no file; ToString handles that case.
			/// </summary>
			private FileInfo _fileInfo;

			public FileProperty(FileInfo fileInfo_)
			{
				_fileInfo = fileInfo_;
			}

			public override string ToString()
			{
				if (_fileInfo != null)
					return _fileInfo.ToString();
				return "";
			}

			public FileInfo File
			{
				// The raw FileInfo, possibly null, is what the animated GIF setter reports.
				get{return _fileInfo;}
			}
		}

		/// <summary>
		/// Makes a chosen file local to the media folder and returns the path to store, or
		/// "&lt;!ERROR!&gt;" when it cannot be resolved; callers must check for that marker and
		/// skip raising the change. A path that does not exist is looked up by name under the media
		/// folder, and exactly one match is required: zero or several matches show a message and
		/// return the marker.
		/// </summary>
		private string CopyFile(string OrigFileName)
        {
            // Starts as the given path and is replaced by a found path or by the media-folder
            // target below; its final value is what this method returns.
            string fileName = OrigFileName;
            // Check if file exists (sometimes import pastes the path incorrectly to the name)
            if (!File.Exists(OrigFileName))
            {
                // The search is run over the media folder, and the matches for the given name come
                // back as FileInfo objects, as the cast below requires.
                Util.IO.Find find = new Util.IO.Find();
                find.FindIt(MediaPathFolder);
                ArrayList filesFound = find.MatchingFiles(OrigFileName);
                // A single match is taken as the intended file, and its full path is used from
                // here on.
                if (filesFound.Count == 1)
                    fileName = ((FileInfo)filesFound[0]).FullName;
                else
                {
                    if (filesFound.Count == 0)
                        System.Windows.Forms.MessageBox.Show(
                            string.Format("Unable to locate file: \'{0}\'{1} in MediaFolder: {2}{3}",
                            Environment.NewLine, OrigFileName, Environment.NewLine,
                            MediaPathFolder), "Copying Files to Media Folder");
                    else
                        System.Windows.Forms.MessageBox.Show(
                            string.Format("located multiple file locations: \'{0}\'{1} in MediaFolder: {2}{3}",
                            Environment.NewLine, OrigFileName, Environment.NewLine,
                            MediaPathFolder), "Copying Files to Media Folder");
                    // Returning the marker skips all copying, so nothing on disk or in other
                    // assets changes.
                    return "<!ERROR!>";
                }
            }

            // if new file is not in HDMedia
            string filepath = Path.GetFullPath(Path.GetDirectoryName(fileName)).ToLower(UsaCultureInfo);
            if (!filepath.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                filepath += Path.DirectorySeparatorChar;
            }
            // The folder comparison is case-insensitive and needs a trailing separator on both
            // sides, as MediaPathFolder has. A
            // file already inside the media folder is returned unchanged, with nothing copied and
            // no other asset touched.
            if (string.Compare(filepath, MediaPathFolder, true, UsaCultureInfo) != 0)
            {
                // Keeps the source path, because fileName is overwritten in the loop with the
                // target path.
                string sourceFileName = fileName;
                bool keepAsking = true;
                bool blnCopy = false;

                // MediaFolder for OnText\asset.txo\hdmedia\test.gif (test.gif location)
                while (keepAsking)
                {
                    // init new filename with Combine of (OnText\hdmedia + origFileName)
                    fileName = Path.Combine(mMediaPathFolder, Path.GetFileName(fileName));

                    // FileName already exists on path (OnText\hdmedia\test.gif)
                    if (File.Exists(fileName))
                    {
                        // Ignore means overwrite the existing file, No means try the new name the
                        // dialog holds, and any other result cancels the copy. On cancel, fileName
                        // still points at the existing media-folder file, and that path is
                        // returned and stored.
                        RenameOverwriteDialog fileExistsDialog = new RenameOverwriteDialog(fileName);
                        DialogResult result = fileExistsDialog.ShowDialog();
                        if (result == DialogResult.Ignore)
                        {
                            blnCopy = true;
                            keepAsking = false;
                        }
                        else if (result == DialogResult.No)
                            fileName = fileExistsDialog.NewFileName;
                        else
                        {
                            blnCopy = false;
                            keepAsking = false;
                        }
                        // Each pass of the loop disposes its dialog before it asks again, so a
                        // renamed target that also exists opens a fresh dialog.
                        fileExistsDialog.Dispose();
                    }
                    else
                    {
                        keepAsking = false;
                        blnCopy = true;
                    }
                }

                if (blnCopy)
                {
                    // The copy reads the chosen file, or the one the media-folder search found, and
                    // overwrites the target.
                    File.Copy(sourceFileName, fileName, true);

                    //update any other places this file is used
                    foreach (Slide slide in mAsset.Parent.Presentation.Slides)
                    {
                        foreach (Asset slideAsset in slide.Assets)
                        {
                            UpdateFileName(slideAsset, fileName);
                        }
                    }
                }
            }
            // Returns the chosen path unchanged when it was already in the media folder, or the
            // media-folder target otherwise, even if the copy was cancelled.
            return fileName;
        }

        /// <summary>
        /// "GR" assets hold no file of their own, so only their group items are compared, at any
        /// depth.
        /// </summary>
        private void UpdateFileName(Asset asset, string fileName)
        {
            // The type code comparison uses Equals, so it is case-sensitive.
            if (asset.AssetType.Equals("GR"))
            {
                foreach (Asset groupAsset in asset.GroupItems)
                {
                    UpdateFileName(groupAsset, fileName);
                }
            }
            else
            {
                // An asset is only rewritten when its file name already equals the new path
                // ignoring case; for example one holding c:\show\hdmedia\logo.gif is given
                // C:\Show\HDMedia\logo.gif exactly as the copy produced it.
                if (string.Compare(asset.FileName, fileName, true, UsaCultureInfo) == 0)
                {
                    asset.FileName = fileName;
                }
            }
        }
    }
}
