/*
 * Two interfaces for nodes that persist to a database: each node turns its pending change into
 * IDbCommand arrays for delete, insert or update, reports whether it is new, changed or removed,
 * and exposes related nodes.
 */
using System.Data ;

namespace Util.Data
{
	/// <summary>
	/// IPersistentNode.
	/// </summary>
	public interface IPersistentNode
	{
		/// <summary>
		/// Delete string.
		/// </summary>
		IDbCommand[] Delete () ;
		/// <summary>
		/// Insert string.
		/// </summary>
		IDbCommand[] Insert () ;
		/// <summary>
		/// Update string.
		/// </summary>
		IDbCommand[] Update () ;

		IPersistentNode[] Children { get ; }

		bool IsChanged {get; }
		bool IsNew {get; }
		bool IsRemoved {get; }
		
		void Repack () ;
	}
	
	public interface IPersistentNodeEx
	{
		IDbCommand[] Delete () ;
		IDbCommand[] Insert () ;
		IDbCommand[] Update () ;

		/// <summary>
		/// The only settable member of either interface.
		/// </summary>
		int ID { get; set ; } 
		
		IPersistentNodeEx[] ChildNodes { get ; }
		
		bool IsChanged {get; }
		bool IsNew {get; }
		bool IsRemoved {get; }

		IPersistentNodeEx[] ParentNodes { get ; }
		IPersistentNodeEx[] ReferencedNodes { get ; }
		IPersistentNodeEx[] ReferringNodes { get ; }
		
		void Repack () ;

		void UpdateReferencedKeys () ;
		void UpdateReferringKeys () ;
	}
}
