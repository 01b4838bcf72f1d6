using System;
using System.Data;
using System.Collections;

namespace Util.Data
{
	/// <summary>
	/// An abstract object model manager.
	/// </summary>
	public sealed class PersistentNodeManagerEx
	{
		public PersistentNodeManagerEx()
		{
		}

		/// <summary>
        /// Deletes a node while using the specified transaction.
        /// </summary>
        /// <param name="p">The node to delete.</param>
        /// <param name="con">The connection to use.</param>
        /// <param name="trans">The transaction to use.</param>
		public static void deleteNode(IPersistentNodeEx p, IDbConnection con, IDbTransaction trans)
		{
			// does anyone even care if you delete a new node?
			if( p!=null && !p.IsNew )
			{
                IDbCommand[] cs = p.Delete();
                if( cs!=null && cs.Length>0 )
				{
					for( int i=0; i<cs.Length; i++ )
					{
						IDbCommand c = cs[i];
						// Every command runs on the caller's connection and transaction.
						c.Connection = con;
						c.Transaction = trans;
                        c.ExecuteNonQuery();
                        c.Dispose();
					}
				}
			}
		}

		/// <summary>
         /// Checks whether the provided node has changed, is new or is
         /// removed.
		/// </summary>
		/// <param name="p">The node to check.</param>
		/// <returns>True if the node has changed, otherwise False.</returns>
		public static bool RecursiveIsChanged(IPersistentNodeEx p)
		{
			if( p==null )
				return false;

			// A node counts as unchanged when it is not changed and is either both new and removed
			// or neither; only the node itself is checked, not its neighbours.
			if( !p.IsChanged && p.IsNew==p.IsRemoved )
				return false;

			return true;
		}

		/// <summary>
		/// A brute force, global repack of all transient information
		/// into persistent format.
		/// </summary>
		public static void repackNode(IPersistentNodeEx p)
		{
			repackNode( p, new Hashtable() );
		}

		private static void repackNode(IPersistentNodeEx p, Hashtable visited)
		{
			if( p != null && !visited.Contains( p ) )
			{
				visited.Add( p, null );
				IPersistentNodeEx[] childNodes = p.ChildNodes;
				IPersistentNodeEx[] parentNodes = p.ParentNodes;
				int i;
				for( i=0; i<childNodes.Length; i++ )
					repackNode( childNodes[i], visited );

				for( i=0; i<parentNodes.Length; i++ )
					repackNode( parentNodes[i], visited );

			    // Repack runs after all child and parent nodes not already visited have been repacked.
			    p.Repack();
			}
		}

		/// <summary>
        /// Saves a node using the provided transaction.
		/// </summary>
        /// <param name="p">The node to save.</param>
        /// <param name="con">The connection to use.</param>
        /// <param name="trans">The transaction to use.</param>
        public static void saveNode(IPersistentNodeEx p, IDbConnection con, IDbTransaction trans)
		{
			if( p != null )
			{
				IPersistentNodeEx[] referencedNodes = p.ReferencedNodes;
				IPersistentNodeEx[] referringNodes = p.ReferringNodes;
			    int i;

				if( p.IsRemoved )
				{
					// Referring nodes are deleted before this node, so rows that point at it are
					// gone first.
					for( i=0; i<referringNodes.Length; i++ )
					    deleteNode( referringNodes[i], con, trans );

					deleteNode( p, con, trans );
				}
				else if( p.IsNew )
				{
					// Referenced nodes are saved first so any keys the database assigns them exist
					// before UpdateReferencedKeys takes them over.
					for( i=0; i<referencedNodes.Length; i++ )
						saveNode( referencedNodes[i], con, trans );

					p.UpdateReferencedKeys();

					// Handle new IDs
                    IDbCommand[] cs = p.Insert();
                    if( cs!=null && cs.Length>0 )
					{
                        for( int j=0; j<cs.Length; j++ )
						{
							IDbCommand c = cs[j];
							c.Connection = con;
							c.Transaction = trans;
                            // Each insert command may return a row whose "id" column becomes the
                            // node's ID, so a later command's row replaces an earlier one's.
                            // Int32.Parse throws if the value is not an integer.
                            IDataReader r = c.ExecuteReader();
                            if( r.Read() )
								p.ID = Int32.Parse( r["id"].ToString() );
                            r.Close();
						}
					}

					// Update the referred_key part of the child nodes:
					p.UpdateReferringKeys();

					// Save it all:
					for( i=0; i<referringNodes.Length; i++ )
						saveNode( referringNodes[i], con, trans );
				}
				else
				{
					for( i=0; i<referencedNodes.Length; i++ )
					{
						if( referencedNodes[i].IsNew || referencedNodes[i].IsChanged )
							saveNode( referencedNodes[i], con, trans );
					}

					p.UpdateReferencedKeys();

					if( p.IsChanged )
					{
					    // Update the object
                        IDbCommand[] cs = p.Update();
                        if( cs!=null && cs.Length>0 )
						{
                            for( int j=0; j<cs.Length; j++ )
							{
							    IDbCommand c = cs[j];
								c.Connection = con;
								c.Transaction = trans;
                                c.ExecuteNonQuery();
                                c.Dispose();
							}
						}
					}

					// Removed referenced nodes are handled only after this node's update has run.
					for( i=0; i<referencedNodes.Length; i++ )
					{
						if( referencedNodes[i].IsRemoved )
							saveNode( referencedNodes[i], con, trans );
					}

					// Update the referred_key part of the child nodes:
					p.UpdateReferringKeys();

					// Save it all:
					for( i=0; i<referringNodes.Length; i++ )
						saveNode( referringNodes[i], con, trans );
				}
			}
		}
	}
}
