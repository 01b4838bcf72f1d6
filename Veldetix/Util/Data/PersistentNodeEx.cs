/*
 * Declares the contract for a database-backed node that links to other nodes four ways, tracks
 * new, changed and removed state, and yields IDbCommand arrays to persist itself.
 */
namespace Veldetix.Util.Data
{
    using System.Data;

    public interface PersistentNodeEx {
        PersistentNodeEx[] ReferringNodes {get;}
        PersistentNodeEx[] ReferencedNodes {get;}
        PersistentNodeEx[] ParentNodes {get;}
        PersistentNodeEx[] ChildNodes {get;}

        int ID {get;set;}
		
        bool IsRemoved {get;}
        bool IsChanged {get;}
        bool IsNew {get;}

        IDbCommand[] Delete();
        IDbCommand[] Update();
		IDbCommand[] Insert();
        void Repack();

        void UpdateReferencedKeys();
        void UpdateReferringKeys();
    }

}
