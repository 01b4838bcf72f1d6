using System;
using System.Collections;

using Valbetro.Model;
using Util.Command;

namespace Valbetro.Editor.Command
{
	/// <summary>
	/// This command sets a slide's position in the hierarchy.
	/// Also supports removing a slide from the hierarchy.
	/// </summary>
	public sealed class ReorderHierarchyCommand : EditorCommand
	{
		public const string ArgsNewParent = "NewParent";
		public const string ArgsNewChildNumber = "NewChildNumber";

		private Slide _oldParent = null;
		private bool _oldIsRootNode = false;
		private int _oldChildNumber = -1;

		private Slide _newParent = null;
		private bool _newIsRootNode = false;
		private int _newChildNumber = -1;

		/// <summary>
		/// Maps each slide under the target to the list of its children, filled only when the slide
		/// is taken out of the tree.
		/// </summary>
		private Hashtable _oldTree = new Hashtable();

		/// <summary>
		/// This method removes all a slide's children from the hierarchy,
		/// and all those child's children, and so on down the line.
		/// </summary>
		/// <param name="sender">The object instigating the change.</param>
		/// <param name="s">The parent-most tree node to clear.</param>
		private void _clearHierarchy( object sender, Slide s )
		{
			// Children are taken from the end so removal does not shift the indexes still to be
			// visited.
			for( int i = s.TreeChildren.Count ; i > 0 ; --i )
			{
				Slide child = s.TreeChildren[i-1];
				s.RemoveTreeChild( sender, child );
				_clearHierarchy( sender, child );
			}
		}

		private void _saveOldHierarchy(Slide s)
		{
			ArrayList kidList = new ArrayList();

			foreach( Slide child in s.TreeChildren )
			{
				kidList.Add(child);
				_saveOldHierarchy(child);
			}

			_oldTree[s] = kidList;
		}

		private void _restoreOldHierarchy( object sender, Slide s )
		{
			ArrayList kidList = _oldTree[s] as ArrayList;
			if( kidList == null )
				return;

			foreach( Slide child in kidList )
			{
				s.AddTreeChild( sender, child );
				_restoreOldHierarchy( sender, child );
			}
			// The slide is never in its own child list, so this removal changes nothing.
			kidList.Remove( s );
		}

		protected override CommandResult DoCommand( object sender )
		{
			// The old and new positions are recorded only on the first run; redo replays the
			// stored values.
			if( ! IsRedoing )
			{
				if( TargetSlide.TreeParent != null )
				{
					// if there is an old parent
					_oldParent = TargetSlide.TreeParent;
					// The old index is taken before removal so undo can put the slide back in the
					// same place.
					_oldChildNumber = _oldParent.TreeChildren.IndexOf( TargetSlide );
				}
				else if( TargetPresentation.RootNodes.Contains( TargetSlide ) )
				{
					// if its in the root node collection
					_oldIsRootNode = true;
					_oldChildNumber = TargetPresentation.RootNodes.IndexOf( TargetSlide );
				}
				
				if( _args[ArgsNewParent] is Slide )
				{
					_newParent = _args[ArgsNewParent] as Slide;
				}
				else if( _args[ArgsNewParent] is Presentation )
				{
					// it must be the root node collection
					_newIsRootNode = true;
				}
				else 
				{
					// if the new parent is null
					_saveOldHierarchy( TargetSlide );
				}

				if( _args[ArgsNewChildNumber] != null )
				{
					_newChildNumber = (int)_args[ArgsNewChildNumber];
				}
			}

			if( _oldParent != null )
			{
				_oldParent.RemoveTreeChild( sender, TargetSlide );
			}
			else if( _oldIsRootNode )
			{
				TargetPresentation.RemoveRootNode( sender, TargetSlide );
			}

			if( _newParent != null )
			{
				// A negative child number, which is the default when none is passed, appends at
				// the end.
				if( _newChildNumber >= 0 )
				{
					_newParent.AddTreeChild( sender, TargetSlide, _newChildNumber );
				}
				else
				{
					_newParent.AddTreeChild( sender, TargetSlide );
				}
			}
			else if( _newIsRootNode )
			{
				if( _newChildNumber >= 0 )
				{
					TargetPresentation.AddRootNode( sender, TargetSlide, _newChildNumber );
				}
				else
				{
					TargetPresentation.AddRootNode( sender, TargetSlide );
				}
			}
			else
			{
				_clearHierarchy( sender, TargetSlide );
			}

			return CommandResult.Success;
		}

		/// <summary>
		/// The slide is taken off its new place before it is reinserted under the old parent or
		/// root list at its old index.
		/// </summary>
		protected override void UndoCommand( object sender )
		{
			if( _newParent != null )
			{
				_newParent.RemoveTreeChild( sender, TargetSlide );
			}
			else if( _newIsRootNode )
			{
				TargetPresentation.RemoveRootNode( sender, TargetSlide );
			}
			else
			{
				_restoreOldHierarchy( sender, TargetSlide );
			}

			if( _oldParent != null )
			{
				_oldParent.AddTreeChild( sender, TargetSlide, _oldChildNumber );
			}
			else if( _oldIsRootNode )
			{
				TargetPresentation.AddRootNode( sender, TargetSlide, _oldChildNumber );
			}
		}
	}
}
