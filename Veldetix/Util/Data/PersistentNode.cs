using System;
using System.Data;

namespace Veldetix.Util.Data
{
	/// <summary>
	/// Interface for implementing objects that require persistent state.
	/// </summary>
	public interface PersistentNode
	{
		/// <summary>
		/// Gets the child <see cref="PersistentNode"/> objects of this instance.
		/// </summary>
		/// <value>Array of <see cref="PersistentNode"/> objects.</value>
		PersistentNode[] Children {get;}

		/// <summary>
		/// Gets a value indicating whether this instance is marked for removal.
		/// </summary>
		/// <value><b>true</b> if this instance is marked for removal; otherwise, <B>false</B>.</value>
		bool IsRemoved {get;}

		/// <summary>
		/// Gets a value indicating whether this instance's state has changed.
		/// </summary>
		/// <value><b>true</b> if this instance state has been changed; otherwise, <b>false</b>.</value>
		bool IsChanged {get;}

		/// <summary>
		/// Gets a value indicating whether this instance is new.
		/// </summary>
		/// <value><b>true</b> if this instance is new; otherwise, <b>false</b>.</value>
		bool IsNew {get;}

		/// <summary>
		/// Returns array of <see cref="System.Data.IDbCommand"></see> objects that
		/// correspond to deleting instances of this object or its children. Equivalent
		/// to a SQL <b>DELETE FROM</b> statement.
		/// </summary>
		/// <returns>Array of <see cref="System.Data.IDbCommand"></see> objects.</returns>
		IDbCommand[] Delete();

		/// <summary>
		/// Returns array of <see cref="System.Data.IDbCommand"></see> objects that
		/// correspond to updating instances of this object or its children. Equivalent
		/// to a SQL <b>UPDATE</b> statement.
		/// </summary>
		/// <returns>Array of <see cref="System.Data.IDbCommand"></see> objects.</returns>
		IDbCommand[] Update();

		/// <summary>
		/// Returns array of <see cref="System.Data.IDbCommand"></see> objects that
		/// correspond to inserting instances of this object or its children. Equivalent
		/// to a SQL <b>INSERT</b> statement.
		/// </summary>
		/// <returns>Array of <see cref="System.Data.IDbCommand"></see> objects.</returns>
		IDbCommand[] Insert();

		/// <summary>
		/// Packs this instance and all of its children to conserve space.
		/// </summary>
		void Repack();
	}
}
