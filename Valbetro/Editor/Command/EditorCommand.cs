/*
 * Base for editor commands. On the first run only, Execute captures the context, presentation,
 * slide, layer and assets from the current selection, then calls the subclass's DoCommand. An
 * exception becomes Failure after an error dialog, while Success marks later runs as redos and
 * resets the selection. Unexecute calls UndoCommand and resets the selection only after a
 * successful do. The class also resolves the presentation's "HDMedia" folder on first use and
 * offers AssetMove, which brings a media file into a folder and settles name clashes with the
 * user.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Collections;

using Util.Command;
using Valbetro.Model;

namespace Valbetro.Editor.Command
{
    /// <summary>
    /// Summary description for Command.
    /// </summary>
    public abstract class EditorCommand : Util.Command.Command
    {
        #region " Variables "
        /// <summary>
        /// The media folder and default media path of the target presentation, resolved once by
        /// each command: another presentation has its own.
        /// </summary>
        private string _mediaPathFolder = string.Empty;
        private MediaPath _defaultMediaPath = null;
        #endregion
        
        #region " Properties "
        #region " Target Context "
        private Context mTargetContext;
        public Context TargetContext 
        {
            get { return mTargetContext; }
            set { mTargetContext = value; }
        }
        #endregion

        #region " Target Presentation "
        private Presentation mTargetPresentation;
        public Presentation TargetPresentation 
        {
            get { return mTargetPresentation; }
            set { mTargetPresentation = value; }
        }
        #endregion

        #region "Target Layer "
        private Layer mTargetLayer;
        public Layer TargetLayer 
        {
            get { return mTargetLayer; }
            set { mTargetLayer = value; }
        }
        #endregion

        #region "Target Assets"
        private AssetCollection mTargetAssets;
        public AssetCollection TargetAssets 
        {
            get { return mTargetAssets; }
            set { mTargetAssets = value;}
        }
        #endregion

        #region "Target Slide"
        private Slide mTargetSlide;
        public Slide TargetSlide 
        {
            get { return mTargetSlide; }
            set { mTargetSlide = value;}
        }
        #endregion

        #region " _isRedoing "
        /// <summary>
        /// Set after the first successful Execute and never cleared here, so every later Execute
        /// skips capturing targets and runs DoCommand as a redo.
        /// </summary>
        private bool _isRedoing = false;
        protected bool IsRedoing
        {
            get
            {
                return _isRedoing;
            }
        }
        #endregion

        #region " _doResult "
        /// <summary>
        /// Result of the latest DoCommand; Unexecute undoes only when it is Success.
        /// </summary>
        private CommandResult _doResult;
        #endregion
        #endregion

        #region " Public methods "
        /// <summary>
        /// Restores the selection from the captured targets with a null sender.
        /// </summary>
        public void SetSelectionState()
        {
            _setSelectionState(null);
        }

        /// <summary>
        /// Acts only while the target slide is still in the target presentation and not removed. It
        /// selects the slide, then the layer if the slide still has it, then the target assets that
        /// are not removed and whose parent is the slide. An empty collection is selected when none
        /// qualify.
        /// </summary>
        private void _setSelectionState(object sender)
        {
            if (TargetSlide != null && TargetSlide.IsRemoved == false &&
                TargetSlide.Presentation == TargetPresentation)
            {
                if (mTargetContext.Selection.Slide != TargetSlide)
                {
                    mTargetContext.Selection.Select(sender, TargetSlide);
                }
                if (TargetSlide.Layers.Contains(TargetLayer))
                {
                    if (mTargetContext.Selection.Layer != TargetLayer)
                    {
                        mTargetContext.Selection.Select(sender, TargetLayer);
                    }
                }
                AssetCollection a = new AssetCollection();
                foreach (Asset o in TargetAssets)
                {
                    if (o.IsRemoved == false && o.Parent == TargetSlide)
                    {
                        a.Add(o);
                    }
                }
                mTargetContext.Selection.Select(sender, a);
            }
        }
        #endregion

        #region " helpers 
        /// <summary>
        /// Shows XCPMessage in a modal error box titled titleMsg with a single OK button.
        /// </summary>
        protected static void XCPExceptionBox(string titleMsg, string XCPMessage, Exception XCPException)
        {
            System.Windows.Forms.MessageBoxIcon msgIcon = System.Windows.Forms.MessageBoxIcon.Error;
            System.Windows.Forms.MessageBox.Show(XCPMessage, titleMsg, System.Windows.Forms.MessageBoxButtons.OK, msgIcon);
        }
        #endregion

        #region " Media Path "
        /// <summary>
        /// An empty string means the path is not yet resolved; the first read of either media
        /// property resolves both.
        /// </summary>
        public string MediaPathFolder
        {
            get
            {
                if (_mediaPathFolder.Length == 0)
                {
                    SetMediaPath();
                }
                return _mediaPathFolder;
            }
        }
        
        public MediaPath DefaultMediaPath
        {
            get
            {
                if (_defaultMediaPath == null)
                {
                    SetMediaPath();
                }
                return _defaultMediaPath;
            }
        }
        
        /// <summary>
        /// Takes the first media path named exactly "HDMedia" and joins it to the application path
        /// with a trailing separator, so AppPath c:\app with path media gives c:\app\media\. Throws
        /// if no such path exists or the folder is missing; inside DoCommand, Execute turns the
        /// exception into Failure.
        /// </summary>
        private void SetMediaPath()
        {
            foreach(MediaPath mp in TargetPresentation.MediaPaths)
            {
                if (mp.Name.Equals("HDMedia"))
                {
                    _defaultMediaPath = mp;
                    // Ends in a separator, as the folders compared with it do; the comparisons
                    // ignore case.
                    _mediaPathFolder = Path.Combine(TargetPresentation.AppPath, _defaultMediaPath.Path) + Path.DirectorySeparatorChar;
                    break;
                }
            }
            
            if (_mediaPathFolder.Length.Equals(0))
            {
                throw new System.ApplicationException("Unable to locate 'HDMedia' in table App_MediaPaths. You may have a corrupted database.");
            }
            
            if (!Directory.Exists(_mediaPathFolder))
            {
                throw new System.ApplicationException("Unable to locate \n'" + _mediaPathFolder + "'.\n You may have a corrupted database.");
            }
        }
        #endregion

        #region Command overriders
        #region " Private & protected overrides "
        /// <summary>
        /// Hooks that run after a successful do or undo; subclasses override them to choose a
        /// different selection.
        /// </summary>
        protected virtual void SetPostDoSelectionState(object sender)
        {
            _setSelectionState(sender);
        }

        protected virtual void SetPostUndoSelectionState(object sender)
        {
            _setSelectionState(sender);
        }
        #endregion
        
        #region " Abstracts "
        protected abstract CommandResult DoCommand(object sender);
        protected abstract void UndoCommand(object sender);
        #endregion

        #region " CommandOverides "
        /// <summary>
        /// Targets are captured from the selection only on the first run, so a redo works on the
        /// same slide, layer and assets even if the user has since selected others.
        /// </summary>
        protected override CommandResult Execute(object sender, Util.Command.IContext context)
        {
            if (_isRedoing == false)
            {   // Executing for first time
                // The context must be a Context; the cast throws otherwise.
                TargetContext = (Context)context;
                TargetPresentation = TargetContext.Presentation;  
                TargetSlide = TargetContext.Selection.Slide;
                TargetLayer = TargetContext.Selection.Layer;
                TargetAssets = TargetContext.Selection.Assets;
            }

            try
            {
                // Any exception from DoCommand is shown in a DefaultCatch dialog with its message
                // and stack trace. It counts as Failure, so the command is not marked for redo.
                _doResult = DoCommand(sender);
            }
            catch (Exception ex)
            {
                DefaultCatch dc = new DefaultCatch();
                dc.ErrorMsg = ex.Message;
                dc.StackTraceMsg  = ex.StackTrace;
                dc.Title = "EditorCommand Execute";
                dc.ShowDialog();
                dc.Dispose();                
                _doResult = CommandResult.Failure;
            }

            if (_doResult == CommandResult.Success)
            {
                _isRedoing = true;  // Next time executed it will be an undo/redo
                SetPostDoSelectionState(sender);
            }

            return _doResult; 
        }

        /// <summary>
        /// Undo runs only after a successful do; a cancelled or failed command has nothing to undo.
        /// </summary>
        protected override void Unexecute(object sender, Util.Command.IContext context)
        {
            if (_doResult == CommandResult.Success)
            {
                UndoCommand(sender);
                SetPostUndoSelectionState(sender);
            }
        }

        public override string Description
        {
            get { return "Valbetro Editor Command"; } 
        }

        public override string Name
        {
            get { return "EditorCommand";}
        }

        /// <summary>
        /// Every editor command is undoable unless a subclass overrides this.
        /// </summary>
        public override bool IsUndoable
        {
            get { return true; }
        }
        #endregion
        #endregion

        #region " Methods "
        /// <summary>
        /// Makes a media file available in toFolder and returns three items: [0] the CommandResult,
        /// [1] an AssetMoveResult and [2] the FileInfo to use. The file is left where it is when
        /// its folder already is toFolder; otherwise it is copied. A name clash with different
        /// content asks the user to overwrite, rename or cancel.
        /// </summary>
        public static ArrayList AssetMove(FileInfo fileInfo, string toFolder)
        {
            ArrayList arrRetVal = new ArrayList(3);
            arrRetVal.Add(CommandResult.Success);
            arrRetVal.Add(AssetMoveResult.None);
            arrRetVal.Add(fileInfo);

            string fromFolder = fileInfo.Directory.FullName.ToLower(Util.Command.Command.UsaCultureInfo);

            // A trailing separator is added so the compare with toFolder matches when toFolder
            // also ends in one; for example "c:\media" becomes "c:\media\".
            if(!fromFolder.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                fromFolder = fromFolder + Path.DirectorySeparatorChar;
            }

            string toFileNameStr = string.Empty;

            // Case-insensitive comparison under en-US without user overrides; toFolder must end in
            // a separator to match.
            int culCmpVal = string.Compare( fromFolder, toFolder, true, new System.Globalization.CultureInfo( "en-US", false ) );
            
            if ( culCmpVal == 0 )       // same source and destination, file doesn't have to be copied
            {
                return arrRetVal;
            }
            else                        // different source & destination check for file with the same name
            {
                toFileNameStr = Path.Combine(toFolder, fileInfo.Name);
                FileInfo toFileInfo = new FileInfo(toFileNameStr);
                if (toFileInfo.Exists == false) // dest does not exsit
                {
                    arrRetVal[1] = AssetMoveResult.CopyFile;
                    // No file of that name exists, so the file is copied and the copy's FileInfo
                    // is returned.
                    arrRetVal[2] = fileInfo.CopyTo(toFileNameStr, true);
                    return arrRetVal;
                }
                else        // have  name conflict
                {
                    // check md5sum
                    ArrayList fileCompResult = Util.IO.InodeStatic.FileSame(fileInfo, toFileInfo);

                    // When FileSame reports Match.MD5sum, the existing destination file is kept
                    // and nothing is copied; [2] still holds the source FileInfo.
                    if ((Util.IO.InodeStatic.Match)fileCompResult[0] == Util.IO.InodeStatic.Match.MD5sum)  
                    {
                        arrRetVal[0] = CommandResult.Success;
                        arrRetVal[1] = AssetMoveResult.SameMD5sum;
                        return arrRetVal;
                    }
                    else
                    {
                        // Asks until the user settles. Ignore overwrites the existing name. No
                        // takes the dialog's new name but asks again if that file also exists. Any
                        // other answer returns Cancelled without copying.
                        while(true)
                        {
                            RenameOverwriteDialog ron = new RenameOverwriteDialog(toFileNameStr);
                            DialogResult drRes = ron.ShowDialog();

                            if (drRes == DialogResult.Ignore)
                            {
                                arrRetVal[1] = AssetMoveResult.OverWrite;
                                break;
                            }

                            if (drRes == DialogResult.No)
                            {
                                toFileNameStr = ron.NewFileName;
                                if (File.Exists(toFileNameStr))
                                {
                                    ron.Dispose();
                                    continue;
                                }
                                arrRetVal[1] = AssetMoveResult.RenameFile;
                                break;
                            }

                            arrRetVal[0] = CommandResult.Cancelled;    
                            return arrRetVal;
                        }
                    }
                    // Copies under the chosen name, replacing any file already there when the user
                    // chose to overwrite.
                    arrRetVal[2] = fileInfo.CopyTo(toFileNameStr, true);
                }
                return arrRetVal;
            }
        }
        #endregion
    
        #region " AssetMoveResult "
        /// <summary>
        /// Second item of the AssetMove result; None means no copy was needed.
        /// </summary>
        public enum AssetMoveResult { None, OverWrite, CopyFile, RenameFile, SameMD5sum}
        #endregion
        
        #region " constructors "
        protected EditorCommand()
        {
        }
        #endregion
    }
}
