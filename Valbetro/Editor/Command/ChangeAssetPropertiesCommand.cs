/*
 * Gives undoable property edits a shared base and uses it to align assets.
 * ModifyObjectPropertyCommandBase snapshots the named properties of each target object by
 * reflection before the subclass's ModifyObjectProperty runs and again after it, unless the
 * subclass filled mNewData itself. Undo writes the first snapshot back and redo writes the second,
 * without calling the subclass again. AlignAssetsCommand names only Bounds and moves every
 * selected asset to the outermost left, right, top or bottom edge among them.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Collections;
using Util.Command;
using Valbetro.Model;

namespace Valbetro.Editor.Command
{
	/// <summary>
	/// Summary description for ModifyObjectPropertiesCommand.
	/// </summary>
    /// 
    public abstract class ModifyObjectPropertyCommandBase : EditorCommand
	{
        protected ModifyObjectPropertyCommandBase()
        {
        }

        #region " Members "
        /// <summary>
        /// Snapshots from _readData: each key is a target object, and each value is a Hashtable
        /// from property name to value. They are filled on the first run only; undo writes
        /// mOriginalData and redo writes mNewData.
        /// </summary>
        protected Hashtable mOriginalData;
        protected Hashtable mNewData;

        private ArrayList _targetObjects = null;
        #endregion

        #region " Abstracts "
        /// <summary>
        /// Names read and written by reflection on each target; names that a target's type lacks
        /// are skipped.
        /// </summary>
        protected abstract string[] AffectedPropertyNames { get; }
        /// <summary>
        /// Makes the change on the first run. Any result but Success is returned, and the new
        /// values are not read. It may fill mNewData itself, and that value is then kept.
        /// </summary>
        protected abstract CommandResult ModifyObjectProperty();
        #endregion

        #region " Virtuals "
        /// <summary>
        /// Built once from TargetAssets on first access and then kept, so do, undo and redo address
        /// the same objects even if the selection changes.
        /// </summary>
        protected virtual ArrayList TargetObjects
        {
            get
            {
                if (_targetObjects == null)
                {
                    _targetObjects = new ArrayList();
                    foreach(Asset o in this.TargetAssets)
                    {
                        _targetObjects.Add(o);
                    }
                }
                return _targetObjects;
            }
        }
        #endregion

        #region " Command Overriders "
        protected override CommandResult DoCommand(object sender)
        {
            if (!this.IsRedoing)
            {
                this.mOriginalData = this._readData();
                
                CommandResult cmdResult = this.ModifyObjectProperty();
                
                if (cmdResult == CommandResult.Success && this.mNewData == null)
                {
                    this.mNewData = this._readData();
                }

                return cmdResult;
            }

            // On redo, the stored new values are written back instead of running
            // ModifyObjectProperty again.
            _writeData(this.mNewData);
            return CommandResult.Success;
        }
        
        protected override void UndoCommand(object sender)
        {
            _writeData(this.mOriginalData);
        }
        #endregion

        #region " Methods "
        private Hashtable _readData()
        {
            Hashtable retVal = new Hashtable();
            foreach (object obj in this.TargetObjects)
            {
                Type t = obj.GetType();
                Hashtable props = new Hashtable();
                foreach(string pName in this.AffectedPropertyNames)
                {
                    PropertyInfo pInfo = t.GetProperty(pName);
                    if (pInfo != null)
                    {
                        // Hashtable.Add throws if a name appears twice in AffectedPropertyNames.
                        // The same holds at retVal.Add for an object listed twice.
                        props.Add(pInfo.Name, pInfo.GetValue(obj, null));
                    }
                }
                retVal.Add(obj, props);
            }
            return retVal;
        }

        /// <summary>
        /// Hashtable enumeration has no set order, so objects and properties are written in no
        /// particular order.
        /// </summary>
        private static void _writeData(Hashtable data_)
        {
            foreach(object obj in data_.Keys)
            {
                Type t = obj.GetType();
                Hashtable propInfo = data_[obj] as Hashtable;
                foreach (string pName in propInfo.Keys)
                {
                    PropertyInfo pInfo = t.GetProperty(pName);
                    if (pInfo != null)
                    {
                        pInfo.SetValue(obj, propInfo[pName], null);
                    }
                }
            }
        }
        #endregion
    }

    /// <summary>
    /// Summary description for AlignObjectsCommand.
    /// </summary>
    /// 
    public sealed class AlignAssetsCommand : ModifyObjectPropertyCommandBase
    {        
        #region " Consts & Enums "
        /// <summary>
        /// Key in the command arguments for the AlignmentDirection value.
        /// </summary>
        public const string ARGSALIGNMENTDIRECTION = "AlignmentDirection";
        
        public enum AlignmentDirection { Top, Bottom, Left, Right }
        #endregion
        
        #region " Modify Object Properties overrides "
        protected override string[] AffectedPropertyNames
        {
            get { return new string[] { "Bounds" }; }
        }

        /// <summary>
        /// Each case finds the outermost edge over all targets and moves every target to it,
        /// keeping width and height. With lefts of 10 and 40, both get X 10. With rights of 50
        /// (width 30) and 80 (width 20), both get a right edge of 80, so the first moves to X 50.
        /// With no targets nothing moves, and Success is still returned.
        /// </summary>
        protected override CommandResult ModifyObjectProperty()
        {
            AlignmentDirection ad = (AlignmentDirection)_args[ARGSALIGNMENTDIRECTION];

            int motherLocation;
            Rectangle targetRect, movingResRect, adjustLoc, adjustSize;

            switch(ad)
            {
                case AlignmentDirection.Left:
                    // Starts from the extreme value so that the first target always replaces it.
                    motherLocation = Int32.MaxValue;

                    foreach(Asset o in this.TargetObjects)
                    {
                        if(o.Bounds.Left < motherLocation)
                        {
                            motherLocation = o.Bounds.Left;
                        }
                    }
                    
                    foreach(Asset otAsset in this.TargetObjects)
                    {
                        movingResRect = otAsset.Bounds;
                        movingResRect.X = motherLocation;
                        otAsset.Bounds = movingResRect;
                    }
                    break;
                case AlignmentDirection.Top:
                    motherLocation = Int32.MaxValue;
                    
                    foreach(Asset o in this.TargetObjects)
                    {
                        if(o.Bounds.Top < motherLocation)
                        {
                            motherLocation = o.Bounds.Top;
                        }
                    }
                    
                    foreach(Asset otAsset in this.TargetObjects)
                    {
                        targetRect = otAsset.Bounds;
                        targetRect.Y = motherLocation;
                        otAsset.Bounds = targetRect;
                    }
                    break;
                case AlignmentDirection.Right:
                    motherLocation = Int32.MinValue;
                    
                    foreach(Asset o in this.TargetObjects)
                    {
                        if(o.Bounds.Right > motherLocation)
                        {
                            motherLocation = o.Bounds.Right;
                        }
                    }
                    
                    foreach(Asset otAsset in this.TargetObjects)
                    {
                        adjustLoc = otAsset.Bounds;
                        adjustLoc.X = motherLocation - adjustLoc.Width;
                        otAsset.Bounds = adjustLoc;
                    }
                    break;
                case AlignmentDirection.Bottom:
                    motherLocation = Int32.MinValue;
                    
                    foreach(Asset o in this.TargetObjects)
                    {
                        if(o.Bounds.Bottom > motherLocation)
                        {
                            motherLocation = o.Bounds.Bottom;
                        }
                    }
                    
                    foreach(Asset otAsset in this.TargetObjects)
                    {
                        adjustSize = otAsset.Bounds;
                        adjustSize.Y = motherLocation - adjustSize.Height;
                        otAsset.Bounds = adjustSize;
                    }
                    break;
            }

            return CommandResult.Success;
        }
        #endregion
    }
}
