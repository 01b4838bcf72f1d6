/*
 * Renumbers the Order of every asset on the current slide by sorting the assets by position along
 * the chosen direction. TargetObjects is built once from the slide's assets and cached.
 * ModifyObjectProperty sorts the cached field directly, so the property must have been read first.
 * Each asset's position in the sorted list becomes its order, starting at 1.
 */
using System;
using System.Collections;

using Valbetro.Model;
using Util.Command;

namespace Valbetro.Editor.Command
{
	/// <summary>
	/// This class sets the build order of all assets on the current slide.
	/// Build order can be top-down, bottom-up, left-right or right-left, determined by
	/// a command parameter.
	/// </summary>
	public sealed class SetBuildOrderCommand : ModifyObjectPropertyCommandBase
	{
		public const string ArgsBuildOrderDirection = "BuildOrderDirection";
		public enum BuildOrderDirection
		{
			TopToBottom,
			BottomToTop,
			LeftToRight,
			RightToLeft
		}

		private ArrayList _targetObjects;

		#region Private Class BuildOrderComparer
		private class BuildOrderComparer : IComparer
		{
			private BuildOrderDirection _direction;

			public BuildOrderComparer( BuildOrderDirection direction )
			{
				_direction = direction;
			}

			/// <summary>
			/// Non-asset values fall back to the default comparer. Bottom-up and right-left
			/// subtract in reverse, so the larger edge sorts first; e.g. bottoms of 300 and 120
			/// give 120 - 300 = -180, putting the asset that ends at 300 ahead.
			/// </summary>
			public int Compare( object x, object y )
			{
				Asset a1 = x as Asset;
				Asset a2 = y as Asset;
				if( a1 == null || a2 == null )
				{
					return Comparer.Default.Compare( x, y );
				}

				switch( _direction )
				{
					case BuildOrderDirection.TopToBottom:
						return a1.Bounds.Top - a2.Bounds.Top;
					case BuildOrderDirection.BottomToTop:
						return a2.Bounds.Bottom - a1.Bounds.Bottom;
					case BuildOrderDirection.LeftToRight:
						return a1.Bounds.Left - a2.Bounds.Left;
					case BuildOrderDirection.RightToLeft:
						return a2.Bounds.Right - a1.Bounds.Right;
					default:
						throw new ArgumentException("Can't compare " + x.ToString() + " to " + y.ToString() );
				}
			}
		}
		#endregion

		protected override string[] AffectedPropertyNames
		{
			get{ string[] names = {"Order"}; return names; }
		}

		protected override ArrayList TargetObjects
		{
			get
			{
				if( _targetObjects == null )
				{
					_targetObjects = new ArrayList();
					foreach( Asset a in TargetSlide.Assets )
					{
						_targetObjects.Add( a );
					}
				}
				return _targetObjects;
			}
		}

		protected override CommandResult ModifyObjectProperty()
		{
			BuildOrderDirection direction = (BuildOrderDirection)_args[ArgsBuildOrderDirection];
			_targetObjects.Sort( new BuildOrderComparer( direction ) );
			
			// E.g. assets with top edges 50, 10 and 200 get orders 2, 1 and 3; ties keep no set
			// relative order, since ArrayList.Sort is unstable.
			for( short i = 0 ; i < _targetObjects.Count ; ++i )
			{
				((Asset)_targetObjects[i]).Order = (short)(i+1);
			}
			return CommandResult.Success;
		}
	}
}
