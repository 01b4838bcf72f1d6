/*
 * Walks a tree of PersistentNode objects through their Children arrays and runs the SQL commands
 * each node builds for itself. RecursiveIsChanged reports whether any node in a subtree needs
 * saving. saveNode writes a node before its children and hands removed nodes to deleteNode, which
 * deletes children before the parent. repackNode calls Repack bottom-up. All commands run on the
 * caller's connection and transaction, and the progress callback, if given, fires once for each
 * node that produced commands.
 */
using System.Data;
using Veldetix.Util.Progress;

namespace Veldetix.Util.Data
{
	/// <summary>
	/// Static utility class for finding and saving hierarchies of data.
	/// </summary>
	public sealed class PersistentNodeManager
	{
		public static bool RecursiveIsChanged(PersistentNode p)
		{
			if(p==null)
				return false;
			// A node needs saving if it is flagged changed, or if exactly one of IsNew and
			// IsRemoved is set; a node that was added and then removed again (both true) needs no
			// database work.
			if(p.IsChanged || p.IsNew!=p.IsRemoved)
				return true;

			PersistentNode[] children=p.Children;
			if((children!=null) && children.Length>0)
			{
				foreach(PersistentNode child in p.Children)
				{
					if(RecursiveIsChanged(child))
						return true;
				}
			}
			return false;
		}

		public static void saveNode(PersistentNode p,IDbConnection con,IDbTransaction trans, ProgressEventHandler progress)
		{
			if(p==null)
				return;

			// Removal takes priority over the new and changed flags, and the method returns
			// because deleteNode already recurses into the children.
			if(p.IsRemoved)
			{
				deleteNode(p,con,trans,progress);
				return;
			}

			if(p.IsNew)
			{
				// New objects need to be inserted
				IDbCommand[] cmd=p.Insert();
				if(cmd!=null && cmd.Length>0)
				{
					if(progress!=null)
						progress(p,new ProgressEventArgs(-1,-1,"Inserting "+p.ToString()));
					foreach(IDbCommand c in cmd)
					{
						// Each command is bound to the caller's connection and transaction, so one
						// rollback undoes the whole save.
						c.Connection=con;
						c.Transaction=trans;
						c.ExecuteNonQuery();
					}
				}
			}
			else if(p.IsChanged)
			{
				// The object has been updated.
				IDbCommand[] cmd=p.Update();
				if(cmd!=null && cmd.Length>0)
				{
					if(progress!=null)
						progress(p,new ProgressEventArgs(-1,-1,"Updating "+p.ToString()));
					foreach(IDbCommand c in cmd)
					{
						c.Connection=con;
						c.Transaction=trans;
						c.ExecuteNonQuery();
					}
				}
			}

			// Children are saved after the parent, so a parent row is inserted before rows that
			// depend on it; children are visited even when the parent itself is unchanged.
			PersistentNode[] children=p.Children;
			if((children!=null) && children.Length>0)
			{
				foreach(PersistentNode child in children)
				{
					saveNode(child,con,trans,progress);
				}
			}
		}

		/// <summary>
		/// Sets the Original_XXX* field values for all nodes.
		/// </summary>
		public static void repackNode(PersistentNode p)
		{
			if(p==null)
				return;

			PersistentNode[] children=p.Children;
			if((children!=null) && children.Length>0)
			{
				foreach(PersistentNode child in children)
				{
					repackNode(child);
				}
			}

			// Repack runs only after the whole subtree below has been repacked.
			p.Repack();
		}

		public static void deleteNode(PersistentNode p,IDbConnection con,IDbTransaction trans, ProgressEventHandler progress)
		{
			if(p==null)
				return;

			// Children are deleted first, depth-first, so child rows go before the parent row.
			PersistentNode[] children=p.Children;
			if((children!=null) && children.Length>0)
			{
				foreach(PersistentNode child in children)
				{
					deleteNode(child,con,trans,progress);
				}
			}

			// A new node was never inserted, so it has no row to delete; its children have still
			// been processed above.
			if(!p.IsNew)
			{
				IDbCommand[] cmd=p.Delete();
				if(cmd!=null && cmd.Length>0)
				{
					if(progress!=null)
						progress(p,new ProgressEventArgs(-1,-1,"Deleting "+p.ToString()));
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
