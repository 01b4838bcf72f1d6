using System;

namespace Valbetro.Model
{
	public sealed class AssetChangeArgs : EventArgs
	{
		public readonly string[] PropertyNames;
		public readonly Asset Asset;

		public AssetChangeArgs(string[] propertyNames)
		{
			this.PropertyNames = propertyNames;
		}

		/// <summary>
		/// Uses an empty array rather than null, so handlers can enumerate the names without a null
		/// check.
		/// </summary>
		public AssetChangeArgs() : this(new string[0])
		{
		}
	}
}
