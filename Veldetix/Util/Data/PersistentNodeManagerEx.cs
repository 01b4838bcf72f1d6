/*
 * Saves a graph of PersistentNodeEx objects linked by references, ordering statements around keys.
 * saveNode saves referenced nodes first and copies their keys in with UpdateReferencedKeys. It
 * then runs this node's own commands, pushes its key out with UpdateReferringKeys, and saves the
 * referring nodes. Insert commands are run as readers, and the "id" column of the first row
 * becomes the node's ID. repackNode walks ChildNodes and ParentNodes with a visited set so that
 * cycles end. Unlike PersistentNodeManager, RecursiveIsChanged checks only the node itself, and
 * deleteNode does not recurse.
 */
using System.Collections;
using System.Data;

namespace Veldetix.Util.Data
{
	/// <summary>
	/// Static utility class for finding and saving hierarchies of data.
	/// </summary>
	public sealed class PersistentNodeManagerEx
	{
		public static bool RecursiveIsChanged(PersistentNodeEx p)
		{
			if(p==null)
				return false;
			// Same rule as the tree version: a node that is both new and removed counts as
			// unchanged.
			if(p.IsChanged || p.IsNew!=p.IsRemoved)
				return true;
			return false;
		}

		public static void saveNode(PersistentNodeEx p,IDbConnection con,IDbTransaction trans)
		{
			if(p==null)
				return;

			PersistentNodeEx[] referencedNodes=p.ReferencedNodes;
			PersistentNodeEx[] referringNodes=p.ReferringNodes;

			if(p.IsRemoved)
			{
				// Rows that point at this node are deleted before it; the nodes it references are
				// left in place.
				for(int i=0;i<referringNodes.Length;i++)
				{
					deleteNode(referringNodes[i],con,trans);
				}

				deleteNode(p,con,trans);
				return;
			}

			if(p.IsNew)
			{
				// New objects need to be inserted
				int i;
				for(i=0;i<referencedNodes.Length;i++)
				{
					saveNode(referencedNodes[i],con,trans);
				}

				// Runs after the referenced nodes are saved, so any IDs just generated for them
				// can be copied into this node.
				p.UpdateReferencedKeys();

				IDbCommand[] cmds=p.Insert();
				if(cmds!=null && cmds.Length>0)
				{
					foreach(IDbCommand cmd in cmds)
					{
						cmd.Connection=con;
						cmd.Transaction=trans;
						// Only the first row of each command's result is read; if several commands
						// return an id, the last one becomes p.ID.
						IDataReader reader=cmd.ExecuteReader();
						if(reader.Read())
						{
							p.ID=int.Parse(reader["id"].ToString());
						}
						reader.Close();
					}
				}

				// The new ID is copied into the referring nodes before they are saved, so their
				// rows can store it.
				p.UpdateReferringKeys();

				for(i=0;i<referringNodes.Length;i++)
				{
					saveNode(referringNodes[i],con,trans);
				}
			}
			else
			{
				// The object has been updated.
				int i;
				// On the update path, only new or changed referenced nodes are saved first.
				// Removed ones are handled after this node's update (below), so the row no longer
				// points at them when they are deleted.
				for(i=0;i<referencedNodes.Length;i++)
				{
					if(referencedNodes[i].IsNew || referencedNodes[i].IsChanged)
						saveNode(referencedNodes[i],con,trans);
				}

				p.UpdateReferencedKeys();

				if(p.IsChanged)
				{
					IDbCommand[] cmd=p.Update();
					if(cmd!=null && cmd.Length>0)
					{
						foreach(IDbCommand c in cmd)
						{
							c.Connection=con;
							c.Transaction=trans;
							c.ExecuteNonQuery();
						}
					}
				}

				for(i=0;i<referencedNodes.Length;i++)
				{
					if(referencedNodes[i].IsRemoved)
						saveNode(referencedNodes[i],con,trans);
				}

				p.UpdateReferringKeys();

				for(i=0;i<referringNodes.Length;i++)
				{
					saveNode(referringNodes[i],con,trans);
				}
			}
		}

		/// <summary>
		/// Sets the Original_XXX* field values for all nodes.
		/// </summary>
		public static void repackNode(PersistentNodeEx p)
		{
			repackNode(p,new Hashtable());
		}

		private static void repackNode(PersistentNodeEx p,Hashtable visited)
		{
			if(p==null || visited.Contains(p))
				return;
			// The Hashtable serves as a set; only its keys matter.
			visited.Add(p,null);

			PersistentNodeEx[] children=p.ChildNodes;
			PersistentNodeEx[] parents=p.ParentNodes;
			
			int i;
			for(i=0;i<children.Length;i++)
			{
				repackNode(children[i],visited);
			}

			for(i=0;i<parents.Length;i++)
			{
				repackNode(parents[i],visited);
			}

			// Repack runs after every reachable neighbour that had not yet been visited.
			p.Repack();
		}

		public static void deleteNode(PersistentNodeEx p,IDbConnection con,IDbTransaction trans)
		{
			if(p==null)
				return;

			// A node that was never inserted has no row, so no delete is issued.
			if(!p.IsNew)
			{
				IDbCommand[] cmd=p.Delete();
				if(cmd!=null && cmd.Length>0)
				{
					foreach(IDbCommand c in cmd)
					{
						c.Connection=con;
						c.Transaction=trans;
						c.ExecuteNonQuery();
					}
				}
			}
		}
	}
}
