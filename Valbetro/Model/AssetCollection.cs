using System;
using System.Collections;

namespace Valbetro.Model
{
	/// <summary>
	/// Represents a collection of Assets.
	/// </summary>
	public sealed class AssetCollection
	{
	    #region Fields
		/// <summary>
		/// Holds Asset items only. The indexer and ToArray cast every element back to Asset.
		/// </summary>
		private IList List = new ArrayList();
        #endregion Fields

		/// <summary>
		/// How assets join a collection.
		/// </summary>
		public enum AddBehavior
		{
			Smart
		}

		/// <summary>
		/// The collection's own list, not a copy.
		/// </summary>
		internal ArrayList _GetList()
		{
			return (ArrayList)List;
		}

		#region PublicProperties
		/// <summary>
		/// Gets the number of Assets in the AssetCollection.
		/// </summary>
		public int Count
		{
			get { return List.Count; }
		}
		
		/// <summary>
		/// Get the Asset at the specified index.
		/// </summary>
		public Asset this[int index]
		{
			get { return (Asset)List[index]; }
		}

        /// <summary>
        /// Enumerates the Assets of an AssetCollection.
        /// </summary>
        public sealed class AssetEnumerator
        {
            private int _index = -1;                                        // Current enumerator index
            private AssetCollection _coll = null;

            /// <summary>
            /// Creates an enumerator over the specified collection.
            /// </summary>
            /// <param name="coll">The collection to enumerate.</param>
            public AssetEnumerator (AssetCollection coll)
            {
                _coll = coll;
            }

            /// <summary>
            /// Gets the current Asset.
            /// </summary>
            public Asset Current
            {
                // Reading this before the first MoveNext indexes -1 and throws.
                get {return _coll[_index];}
            }

            /// <summary>
            /// Advances to the next Asset.
            /// </summary>
            /// <returns>False when the end of the collection has been reached.</returns>
            public bool MoveNext()
            {
                // Stops when the index reaches Count-1. An empty collection returns false on the
                // first call.
                if (_index >= (_coll.Count - 1))
                    return false;
                _index++;
                return true;
            }

            /// <summary>
            /// Resets the enumerator to its initial position.
            /// </summary>
            public void Reset ()
            {
                _index = -1;
            }
        }

        /// <summary>
        /// Returns an enumerator over the Assets.
        /// </summary>
        public AssetEnumerator GetEnumerator ()
        {
            return new AssetEnumerator (this);
        }

		#endregion PublicProperties
		#region PublicMethods
		/// <summary>
		/// Add an Asset to the AssetCollection.
		/// </summary>
		/// <param name="a">The Asset to be added.</param>
		public int Add (Asset a)
		{ 
			// Duplicates are allowed. The return value is the index of the new entry.
			return List.Add (a);
		}
		
		/// <summary>
		/// Returns the index of the specified Asset.
		/// </summary>
		/// <param name="a">The Asset to be located.</param>
		public int IndexOf (Asset a)
		{
			return List.IndexOf (a);
		}
		
		/// <summary>
		/// Returns the Asset with the specified Name.
		/// </summary>
		/// <param name="name">The Name of the Asset to be located.</param>
		/// <returns>The Asset with the parameter's name or null</returns>
		public Asset FindByName (string name)
		{
			// Matching is exact and case-sensitive. Only the first match is returned, even if
			// several Assets share the name.
			foreach (Asset a in List)
				if (a.Name.Equals (name))
                    return a;			
			return null;
        }
        /// <summary>
        /// Returns the Assets that belong to the specified Layer.
        /// </summary>
		public System.Collections.ArrayList FindByLayer (Layer layer_)
		{
			System.Collections.ArrayList list = new System.Collections.ArrayList();
			foreach (Asset a in List)
				if (a.Layers.Contains (layer_))
					list.Add (a);			
			return list;
        }

        /// <summary>
        /// Removes all Assets with the specified Name.
        /// </summary>
        /// <param name="name">The Name of the Assets to be removed.</param>
        /// <returns>The number of Assets removed.</returns>
        public int RemoveByName (string name)
        {
            int count = 0;
            // Walks backwards so that RemoveAt does not shift the entries still to be visited.
            for (int i = List.Count - 1; i >= 0; i--)
            {
                Asset a = (Asset)List[i];
                if (a.Name.Equals (name))
                {
                    List.RemoveAt (i);
                    count++;
                }
            }
            return count;
        }

        /// <summary>
        /// Returns the Assets of the given asset type.
        /// </summary>
        /// <param name="type">Type of asset.</param>
        public System.Collections.ArrayList FindByType (string type)
        {
            System.Collections.ArrayList foundAssets = new System.Collections.ArrayList();
            foreach (Asset a in List)
                if (a.AssetType.Equals (type))
                    foundAssets.Add (a);
            return foundAssets;
        }

        /// <summary>
        /// Removes Assets of the given asset type.
        /// </summary>
        /// <param name="type">The type of the Assets to be removed.</param>
        /// <param name="RemoveAll">If set to true, autho-remove all assets that have the same type.
        /// Otherweise - throw exception.</param>
        /// <returns>The number of Assets removed.</returns>
        public int RemoveByType (string type, bool RemoveAll)
        {
            // Matches are gathered first and removed afterwards, because removing from List inside
            // the foreach would invalidate the enumerator.
            ArrayList matches = new ArrayList();
            foreach (Asset a in List)
                if (a.AssetType.Equals (type))
                    matches.Add (a);
            int count = matches.Count;
            if (count == 0)
                return 0;
            // More than one match is removed only when RemoveAll is set. Otherwise this throws,
            // and nothing has been removed yet.
            if (count > 1)
            {
                if (RemoveAll)
                {
                    foreach (Asset a in matches)
                        List.Remove (a);
                }
                else
                    throw new System.ArgumentException ("More than one asset of type and RemoveAll not set to true");
                return count;
            }
            else
            {
                List.Remove (matches[0]);
                return 1;
            }
        }

        /// <summary>
        /// Removes the NavButtons with the given comment on the given layer from the slide.
        /// </summary>
        /// <param name="targetSlide">A slide from where to remove the NavButtons.</param>
        /// <param name="targetLayer">A layer parameter.</param>
        /// <param name="comment">A comment parameter.</param>
        /// <returns>The Assets removed.</returns>
        public AssetCollection RemoveNavButton (Slide targetSlide, Layer targetLayer, string comment)
        {
            // Matches go into a separate collection, and the removal is left to the slide after
            // the scan ends.
            AssetCollection removed = new AssetCollection();
            foreach (Asset a in List)
                if (a.AssetType.Equals ("NB") && a.Comment.Equals (comment) && a.Layers.Contains (targetLayer))
                    removed.Add (a);
            targetSlide.Remove (removed, RemoveBehavior.Default);
            return removed;
        }
        /// <summary>
        /// Removes the ButtonBars from the slide.
        /// </summary>
        /// <param name="targetSlide">A slide from where to remove the ButtonBars.</param>
        /// <returns>The Assets removed.</returns>
        public AssetCollection RemoveButtonBar (Slide targetSlide)
        {
            AssetCollection removed = new AssetCollection();
            foreach (Asset a in List)
                if (a.AssetType.Equals ("BB"))
                    removed.Add (a);
            targetSlide.Remove (removed, RemoveBehavior.Default);
            return removed;
        }
        /// <summary>
        /// Removes the SlideBars from the slide.
        /// </summary>
        /// <param name="targetSlide">A slide from where to remove the SlideBars.</param>
        /// <returns>The Assets removed.</returns>
        public AssetCollection RemoveSlideBar (Slide targetSlide)
        {
            AssetCollection removed = new AssetCollection();
            foreach (Asset a in List)
                if (a.AssetType.Equals ("SB"))
                    removed.Add (a);
            targetSlide.Remove (removed, RemoveBehavior.Default);
            return removed;
        }

		/// <summary>
		/// Removes an Asset from the AssetCollection.
		/// </summary>
		public void Remove(Asset asset_)
		{
			List.Remove(asset_);
		}

        /// <summary>
        /// Checks if an Asset is included in the AssetCollection.
        /// </summary>
        public bool Contains(Asset asset_)
        {
            return List.Contains(asset_);            
        }

		/// <summary>
		/// Copies the Assets in the AssetCollection to a new Array of Asset.
		/// </summary>
		/// <returns>The new Array of Assets.</returns>
		public Asset[] ToArray()
        {
            return (Asset[])((ArrayList)List).ToArray(typeof(Valbetro.Model.Asset));
        }

		/// <summary>
		/// Sort the AssetCollection by Order, then Name.
		/// </summary>
		/// <returns>An ArrayList with the sorted Assets.</returns>
        public ArrayList Sort()
        {
            // Sorts a copy, so the stored order is unchanged. The ordering comes from the Asset's
            // own IComparable implementation.
            ArrayList sortedlist = new ArrayList(List);
            sortedlist.Sort();
            return sortedlist;
        }

		/// <summary>
		/// Moves the specified Asset to the back within the AssetCollection.
		/// </summary>
		/// <param name="asset">The Asset to be moved.</param>
        public void MoveToBack(Asset asset)
        { //because default order of all assets is 0 (zero),
          //this is not as easy as MoveToFront, since zero is min value and always will be
            if (asset.Order == 0) //already at the back
                return;
            // Everything behind the asset moves back one step to free Order 0. Example: with
            // orders A=0, B=1, C=2, moving C gives A=1, B=2, C=0.
            foreach (Asset a in List)
            {
                if (a.Order < asset.Order)
                    a.Order += 1;
            }
            asset.Order = 0;
        }

		/// <summary>
		/// Moves the specified Asset to the foreground within the AssetCollection.
		/// </summary>
		/// <param name="asset">The Asset to be moved.</param>
		public void MoveToFront(Asset asset) 
		{ // move all assets in front of the specified asset back by 1,
		  // and the specified asset to the top Order
			if(_isAloneInFront(asset)) //already in foreground
                return;
            // The assets in front close the gap left by the moved asset, and the asset then goes to
            // the top.
            foreach (Asset a in List)
            {
                if ( a.Order > asset.Order)
                    a.Order -= 1;
            }
            // MaxZValue is the highest Order plus one, so after the shift the asset takes the top
            // place, with no gap below it.
            asset.Order = MaxZValue;
        }

		/// <summary>
		/// Moves the specifed Asset forward by one within the AssetCollection.
		/// </summary>
		/// <param name="asset">The Asset to be moved.</param>
		public void MoveForward(Asset asset)
		{//if specified asset has greater order than next asset,
			//set specified asset order to next asset order, 
			//next asset order to specified asset order
            if (_isAloneInFront(asset))//is already the max
                return;
            // Swaps places with the asset directly in front, if there is one.
            foreach (Asset a in List)
            {
                if( a.Order == (asset.Order+1)) //find the one that's in front of it...
                    a.Order -=1;
            }
            asset.Order += 1;
		}

		// True when no other asset shares or passes the asset's Order; assets that share the top
		// Order can still be brought in front of each other.
		private bool _isAloneInFront(Asset asset)
		{
			foreach (Asset a in List)
			{
				if (a != asset && a.Order >= asset.Order)
					return false;
			}
			return true;
		}

		/// <summary>
		/// Moves the specifed Asset backward by one within the AssetCollection.
		/// </summary>
		/// <param name="asset">The Asset to be moved.</param>
		public void MoveBackward(Asset asset)
		{//the asset right behind the specified one moves forward by one,
			//the specified asset moves backward by one
			if (asset.Order == 0) //is already the min
				return;
			// Swaps places with the asset directly behind, if there is one.
			foreach (Asset a in List)
			{
				if( a.Order == (asset.Order-1)) //find the one that's behind it...
					a.Order +=1;
			}
			asset.Order -= 1;
		}

		/// <summary>
		/// Moves the specifed Asset to the specified position within the AssetCollection.
		/// </summary>
		/// <param name="asset">The Asset to be moved.</param>
        /// <param name="position">The place to move it to.</param>
		public void MoveAssetTo(Asset asset, short position)
		{//if specified asset order is less than/greater than specified position,
            //then for each asset between (spec. asset,specified) incerement/decrement order with 1
            //and then last specify order of the specified asset

            if (asset.Order == position)
                return;
            // Only the Orders between the old and new position shift, by one toward the gap.
            // Example: with orders 0..3, moving the asset at 3 to 1 turns 1 and 2 into 2 and 3,
            // and the asset becomes 1.
            foreach (Asset a in List)
            {
                if (asset.Order > position)
                {
                    if (a.Order >= position && a.Order < asset.Order)
                        a.Order += 1;
                }
                else
                {
                    if (a.Order <= position && a.Order > asset.Order)
                        a.Order -= 1;
                }
            }
            asset.Order = position;
		}

        /// <summary>
        /// Gets the maximum Z position of any Asset in this collection, for z order purposes.
        /// </summary>
        public short MaxZValue
        {
            get 
            {
                // Starts at 1, so an empty collection reports 1. With orders 0, 2 and 5 it reports
                // 6.
                short zValue=1;
                for (int i = 0; i < List.Count; i++)
                    zValue = (short)Math.Max(((Asset)List[i]).Order + 1, zValue);
                return zValue;
            }
        }
        #endregion PublicMethods
		} // end class
	}
