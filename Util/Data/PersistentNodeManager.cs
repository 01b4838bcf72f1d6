/*
 * Walks a tree of persistent nodes through their Children arrays and runs the database commands
 * each node produces, all on one connection and transaction supplied by the caller. Saving goes
 * parent first: a removed node hands its whole subtree to the delete walk, a new node runs its
 * insert commands, a changed node runs its update commands, and then each child is saved. Deleting
 * goes children first, so descendants are removed before their parent. Each batch of commands is
 * announced to an optional progress handler with -1 as both numeric arguments, and any command
 * failure propagates to the caller.
 */
namespace Util.Data
{
    using System;
    using System.Data;

    using Util.Command;
    using Util.Progress;

    public sealed class PersistentNodeManager
    {
        public PersistentNodeManager()
        {
        }
        /// <summary>
        /// 递归删除一个IPersistentNode节点及其后代.
        /// </summary>
        public static void deleteNode(IPersistentNode p, IDbConnection con, IDbTransaction trans, ProgressEventHandler progress)
        {
            // A null node is ignored. Children are visited before the IsNew check, so the children
            // of a new parent still get their delete commands run.
            if (p != null)
            {
                IPersistentNode[] children = p.Children;
                if (children != null && children.Length > 0)
                {
                    foreach (IPersistentNode c in children)
                    {
                        deleteNode(c, con, trans, progress);
                    }
                }
                if (!p.IsNew)
                {
                    IDbCommand[] cmds = p.Delete();
                    if (cmds != null && cmds.Length > 0)
                    {
                        if (progress != null)
                        {
                            progress(
                                p,
                                new ProgressEventArgs(
                                -1,
                                -1,
                                "Deleting " + p));
                        }
                        // Each command is bound to the shared connection and transaction, run, and
                        // then disposed. An exception from ExecuteNonQuery leaves the remaining
                        // commands unrun and propagates.
                        foreach (IDbCommand cmd in cmds)
                        {
                            cmd.Connection = con;
                            cmd.Transaction = trans;
                            cmd.ExecuteNonQuery();
                            cmd.Dispose();
                        }
                    }
                }
            }
        }

        public static bool RecursiveIsChanged(IPersistentNode p)
        {
            if (p == null)
                return false;

            // A node is pending when it is changed, or when exactly one of IsNew and IsRemoved
            // holds. This matches saveNode, which inserts a node that is new and not removed, and
            // deletes one that is removed and not new. A node that is both new and removed runs
            // none of its own commands there.
            if (p.IsChanged || p.IsNew != p.IsRemoved)
            {
                return true;
            }

            IPersistentNode[] children = p.Children;
            if (children != null && children.Length > 0)
            {
                // The search stops at the first pending descendant found in depth-first order.
                foreach (IPersistentNode c in p.Children)
                {
                    if (RecursiveIsChanged(c))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// 递归调用 IPersistentNode.Repack 
        /// </summary>
        public static void repackNode(IPersistentNode p)
        {
            // Children are repacked before their parent, so Repack on a node runs after all of its
            // descendants.
            if (p != null)
            {
                IPersistentNode[] children = p.Children;
                if (children != null && children.Length > 0)
                {
                    foreach (IPersistentNode c in children)
                    {
                        repackNode(c);
                    }
                }
                p.Repack();
            }
        }
        /// <summary>
        /// 递归保存一个IPersistentNode节点及其后代.
        /// </summary>
        public static void saveNode(IPersistentNode p, IDbConnection con, IDbTransaction trans, ProgressEventHandler progress)
        {
            if (p != null)
            {
                // A removed node returns after the delete walk, so its children are never saved or
                // inserted.
                if (p.IsRemoved)
                {
                    deleteNode(p, con, trans, progress);
                    return;
                }

                // IsNew takes priority over IsChanged: a new node runs only its inserts, even if
                // it is also marked changed.
                if (p.IsNew)
                {
                    IDbCommand[] inserts = p.Insert();
                    if (inserts != null && inserts.Length > 0)
                    {
                        if (progress != null)
                        {
                            progress(
                                p,
                                new ProgressEventArgs(
                                -1,
                                -1,
                                "Inserting " + p));
                        }
                        for (int i = 0; i < inserts.Length; i++)
                        {
                            IDbCommand cmd = inserts[i];
                            cmd.Connection = con;
                            cmd.Transaction = trans;
                            // A failing insert is written to standard error and rethrown, so the
                            // walk stops and the caller is told.
                            try
                            {
                                cmd.ExecuteNonQuery();
                            }
                            catch (Exception ex)
                            {
                                Console.Error.WriteLine("saveNode1::{0}", ex.Message);
                                throw;
                            }
                            cmd.Dispose();
                        }
                    }
                }
                else if (p.IsChanged)
                {
                    IDbCommand[] updates = p.Update();
                    if (updates != null && updates.Length > 0)
                    {
                        if (progress != null)
                        {
                            progress(
                                p,
                                new ProgressEventArgs(
                                -1,
                                -1,
                                "Updating " + p));
                        }
                        for (int i = 0; i < updates.Length; i++)
                        {
                            IDbCommand cmd = updates[i];
                            cmd.Connection = con;
                            cmd.Transaction = trans;
                            // As with inserts, a failing update is written to standard error and rethrown.
                            try
                            {
                                cmd.ExecuteNonQuery();
                            }
                            catch (Exception ex)
                            {
                                Console.Error.WriteLine("saveNode2::{0}", ex.Message);
                                throw;
                            }
                            cmd.Dispose();
                        }
                    }
                }

                // Children are saved after their parent's insert or update, so a child's insert
                // runs once its parent's row has been written in the same transaction.
                IPersistentNode[] children = p.Children;
                if (children != null && children.Length > 0)
                {
                    foreach (IPersistentNode c in children)
                    {
                        saveNode(c, con, trans, progress);
                    }
                }
            }
        }
    }
}
