/*
 * Applies another template to the open presentation as one undoable step. DoCommand opens the
 * template as a presentation and, for each slide, picks the master of the same name, copies the
 * master's background into the target media folder where needed and matches each text asset's
 * style by name. Each change is only recorded by _postValues, with the new value in ApplyData and
 * the current value in UndoData at the same index. The writes then run forward through ApplyData
 * on the form's thread, and undo replays UndoData backward. A cancel seen during the writes
 * restores those already made.
 */
using System;
using System.IO;
using System.Data;
using System.Reflection;
using System.Collections;
using System.Data.SqlClient;
using Util.Command;
using Valbetro.Model;

namespace Valbetro.Editor.Command
{
	/// <summary>
	/// Summary description for ApplyTemplateCommand.
	/// </summary>
    public class ApplyTemplateCommand : EditorCommand
    {
        #region ObjectPropertyValue struct
        /// <summary>
        /// One recorded property write: the object, the name of its public property and the value
        /// to assign through reflection.
        /// </summary>
        private struct ObjectPropertyValue
        {
            public object Target;
            public string Property;
            public object Value;

            public ObjectPropertyValue(object target_, string property_, object value_)
            {
                Target = target_;
                Property = property_;
                Value = value_;
            }
        }

        #endregion

        #region Direction enum
        /// <summary>
        /// Order in which _applyValues walks a list: Forward for applying, Backward for undo.
        /// </summary>
        private enum Direction
        {
            Forward,
            Backward
        }
        #endregion

        #region CancelledException
        /// <summary>
        /// Raised inside _applyValues when the cancel flag is seen. The catch there backs out the
        /// writes and rethrows, and DoCommand turns it into CommandResult.Cancelled.
        /// </summary>
        private class CancelledException : Exception
        {
            public CancelledException() : base() { }
        }
        #endregion

        public ApplyTemplateCommand()
		{
		}

        /// <summary>
        /// Key in the command arguments under which the caller passes the Template to apply.
        /// </summary>
        public const string ARGSNEWTEMPLATE = "NewTemplate";

        /// <summary>
        /// Parallel lists of ObjectPropertyValue filled by _postValues: entry i of UndoData holds
        /// the value that entry i of ApplyData replaces.
        /// </summary>
        ArrayList UndoData;
        ArrayList ApplyData;

        Template OriginalTemplate;
        Template NewTemplate;
        /// <summary>
        /// Copied from MediaPathFolder, so it ends in a directory separator.
        /// </summary>
        string TargetMediaFolder;
        string NewTemplateMediaFolder;

        #region PostValues
        /// <summary>
        /// Reads the property's value at analysis time, before any write is made, so the undo entry
        /// is the value the apply entry will replace. Both lists grow by one, which keeps the index
        /// pairing.
        /// </summary>
        private void _postValues(object target, string propertyName, object newValue)
        {
            Type t = target.GetType();
            PropertyInfo pi = t.GetProperty(propertyName);
            object originalValue = pi.GetValue(target, null);

            ApplyData.Add( new ObjectPropertyValue(target, propertyName, newValue ) );
            UndoData.Add( new ObjectPropertyValue(target, propertyName, originalValue) );
        }
        #endregion


        #region ApplyValues
        /// <summary>
        /// Walks the list in the given direction and writes each entry, checking the cancel flag
        /// before every write. For a count of 3, Forward visits 0, 1, 2 and Backward visits 2, 1,
        /// 0, so undo mirrors apply.
        /// </summary>
        private void _applyValues(ArrayList valuesToApply_, Direction direction_)
        {
            int from, dir, to;
            if (direction_ == Direction.Forward) 
            {
                from = 0;
                dir = 1;
                to = valuesToApply_.Count;
            }
            else
            {
                from = valuesToApply_.Count - 1;
                dir = -1;
                to = -1;
            }
            int i = from;
            try
            {
                for (i = from; i != to; i += dir) 
                {
                    if (mCancelled)
                    {
                        throw new CancelledException();
                    }
                    ObjectPropertyValue opv = (ObjectPropertyValue)valuesToApply_[i];
                    _applyValue(opv, valuesToApply_.Count, i, "Applying template values");
                }
            }
            catch (CancelledException ex)
            {
                // back out changes: the other list holds the values that these replaced
                for (; i != from - dir; i -= dir)
                {
                    // Entries are paired by index across the two lists. If a forward run is
                    // cancelled at i = 2, this writes UndoData[2], [1] and [0]; entry 2 was not
                    // yet applied, so its original value is written back unchanged.
                    ObjectPropertyValue opv = (ObjectPropertyValue)(valuesToApply_ == ApplyData ? UndoData : ApplyData)[i];
                    _applyValue(opv, valuesToApply_.Count, i, "canceling");
                }
                throw ex;
            }
        }
        #endregion

        #region ApplyValue

        /// <summary>
        /// Reports progress against the size of the list being written. It describes the target as
        /// a slide, an asset or, for anything else, the presentation, and then sets the property.
        /// </summary>
        private void _applyValue(ObjectPropertyValue opv, int maxProgress, int progress, string overallDescription)
        {
            object target = opv.Target;
            string propertyName = opv.Property;
            object newValue = opv.Value;

            string objectDescription;
            Slide sld = target as Slide;
            if (sld != null) 
            {
                objectDescription = "Updating " +sld.Name;
            }
            else
            {
                Asset ast = target as Asset;
                if (ast != null) 
                {
                    objectDescription = "Updating " + ast.Name;
                }
                else
                {
                    objectDescription = "Updating presentation";
                }
            }

            OnProgress(new ProgressEventArgs(maxProgress, progress, objectDescription, overallDescription));

            Type t = target.GetType();
            PropertyInfo pi = t.GetProperty(propertyName);
            // A property that the target's type does not have is skipped without error.
            if (pi != null)
            {
                // Set on the form's thread, as the panels that show the change are drawn there:
                // libgdiplus lays out text on one thread at a time only.
                TargetContext.Form.Invoke(new System.Windows.Forms.MethodInvoker(delegate { pi.SetValue(target, newValue, null); }));
            }
        }


        #endregion

        #region DoCommand
        /// <summary>
        /// Creates the lists anew and repeats the analysis on every call, including a redo. Nothing
        /// is written to the presentation until _applyValues runs.
        /// </summary>
        protected override CommandResult DoCommand(object sender)
        {
            if (mCancelled)
            {
                return CommandResult.Cancelled;
            }

            UndoData = new ArrayList();
            ApplyData = new ArrayList();

            NewTemplate = _args[ARGSNEWTEMPLATE] as Template;
            OriginalTemplate = this.TargetPresentation.Template;
            TargetMediaFolder = this.MediaPathFolder;

            // Progress covers one step for opening the template plus one per slide: with 3 slides
            // the reports go 0, 1, 2, 3.
            int maxProgress = this.TargetPresentation.Slides.Count;
            int currentProgress = 0;
            OnProgress(new ProgressEventArgs(maxProgress, currentProgress++, "Opening Template...", "Analyzing template"));
            if (mCancelled)
            {
                return CommandResult.Cancelled;
            }
            // Cancel is checked on both sides of opening the template.
            Presentation newPresentation = NewTemplate.AsPresentation(sender);
            if (mCancelled)
            {
                return CommandResult.Cancelled;
            }

            foreach(MediaPath mp in newPresentation.MediaPaths)
            {
                // Looks for the media path named exactly "HDMedia". An AppPath of C:\Tpl with path
                // Media gives c:\tpl\media\ after the separator is added and the text is
                // lower-cased.
                if (mp.Name.Equals("HDMedia"))
                {
                     this.NewTemplateMediaFolder = Path.Combine(newPresentation.AppPath, mp.Path);
                    if (!NewTemplateMediaFolder.EndsWith(@"\"))
                    {
                        NewTemplateMediaFolder = NewTemplateMediaFolder + @"\";
                    }
                    NewTemplateMediaFolder = NewTemplateMediaFolder.ToLower(Util.Command.Command.UsaCultureInfo);
                    break;
                }
            }
            
            // Thrown before anything is recorded. Execute shows it in the error dialog, and the
            // command ends as Failure.
            if (NewTemplateMediaFolder == null)
            {
                throw new ApplicationException("Cannot find the default media path \"HDMedia\" for " + NewTemplate.TemplateName + ".");
            }

            // Recorded first, so undo, going backward, restores the template after all slide and
            // asset values.
            _postValues(this.TargetPresentation, "Template", NewTemplate);

            foreach (Slide sld in this.TargetPresentation.Slides) 
            {
                if (mCancelled)
                {
                    return CommandResult.Cancelled;
                }
                OnProgress(new ProgressEventArgs(maxProgress, currentProgress++, 
                    String.Concat("Analyzing Slide ", sld.Name), "Analyzing template"));
                string masterName = sld.SlideMaster.Name;
                SlideMaster master;
                // A slide whose master name the template lacks falls back to the template's first
                // master.
                master = newPresentation.SlideMasters.GetByName(masterName);
                if (master == null)
                {
                    master = newPresentation.SlideMasters[0];
                }

                // Without a background on the master, background stays null, and the slide's
                // Background is recorded to become null.
                Asset background = null;
                if (master.Background != null)
                {
                    string newBackgroundPath = Path.Combine(this.TargetMediaFolder, master.Background.File.Name);
                    FileInfo backFileInfo = null;

                    // Compares only the first TargetMediaFolder.Length characters of the
                    // background's folder with the target media folder, ignoring case. A
                    // background in c:\app\media\sub under a target of c:\app\media\ matches and
                    // is used where it is. Otherwise the file is copied into the target folder and
                    // the copy is used.
                    if (String.Compare( 
                        Path.GetDirectoryName(master.Background.File.FullName), 
                        0, 
                        this.TargetMediaFolder, 
                        0, 
                        TargetMediaFolder.Length, 
                        true, 
                        new System.Globalization.CultureInfo( "en-US", false ) ) != 0)
                    {
                        // Overwrites: every slide of a master copies its background again, and a
                        // template applied before left its file of that name.
                        File.Copy(master.Background.File.FullName, newBackgroundPath, true);

                        backFileInfo = new FileInfo(newBackgroundPath);
                    }
                    else
                    {
                        backFileInfo = new FileInfo(master.Background.File.FullName);
                    }

                    background = Asset.CreateBackgroundAsset(
                        sld, backFileInfo, DefaultMediaPath);
                }

                _postValues(sld, "SlideMaster", master);
                _postValues(sld, "Background", background);

                // take care of master-owned
                foreach (Asset ast in sld.Assets)
                {
                    if (mCancelled)
                    {
                        return CommandResult.Cancelled;
                    }
                    // Only assets of type "TX" take the new style, from the first template style
                    // of the same name. An asset whose style name is not found keeps its values.
                    if (ast.AssetType.Equals("TX"))
                    {
                        Style oldStyle = ast.Style;

                        // find the matching style in the new presentatino
                        foreach (Style newStyle in newPresentation.Styles)
                        {
                            if (newStyle.Name.Equals(oldStyle.Name))
                            {

                                // Bounds is recorded with its present value, so applying and
                                // undoing both write it back. In undo it is written after Font and
                                // Style, because it is earlier in the list.
                                _postValues(ast, "Bounds", ast.Bounds);
                                _postValues(ast, "Font", newStyle.Font);
                                _postValues(ast, "ForeColor", newStyle.ForeColor);
                                _postValues(ast, "BackColor", newStyle.BackColor);
                                _postValues(ast, "Style", newStyle);
                                break;
                            }
                        }
                    }

                }
            }

            // Nothing has changed before this call, so a cancel during analysis returns with the
            // presentation untouched.
            try
            {
                _applyValues(ApplyData, Direction.Forward);
                return CommandResult.Success;
            }
            catch (CancelledException)
            {
                return CommandResult.Cancelled;
            }
        }
        #endregion

        /// <summary>
        /// The selection is set again on the form's thread, for the same reason.
        /// </summary>
        protected override void SetPostDoSelectionState(object sender)
        {
            TargetContext.Form.Invoke(new System.Windows.Forms.MethodInvoker(delegate { base.SetPostDoSelectionState(sender); }));
        }

        #region UndoCommand

        /// <summary>
        /// Writes the recorded originals in reverse order of application.
        /// </summary>
        protected override void UndoCommand(object sender)
        {
            _applyValues(UndoData, Direction.Backward);
        }

        #endregion

        #region Abort
        /// <summary>
        /// Takes effect only while the command is running. The flag is polled between analysis
        /// steps and before each write, so a write already in progress completes.
        /// </summary>
        public override void Abort()
        {
            if (this.Status == CommandResult.InProcess)
            {
                mCancelled = true;
            }
        }
        protected bool mCancelled = false;
        #endregion
    }
}
