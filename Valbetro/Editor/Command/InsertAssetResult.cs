/*
 * Carries the outcome of an insert step: a result code and, on success, the assets to insert.
 */
using System;

using Valbetro.Model;

using Util.Command;

namespace Valbetro.Editor.Command
{
	public sealed class InsertAssetResult
	{
		#region private vars
		AssetCollection mAssets;
		CommandResult mResult;
		#endregion

		#region public constructors
		/// <summary>
		/// For failures only: passing Success throws, since a success must carry assets, and Assets
		/// stays null here.
		/// </summary>
		public InsertAssetResult(CommandResult result)
		{
			if (result == CommandResult.Success)
			{
				throw new ArgumentException(
					"Need to supply 'asset' parameter if Insert Asset was, indeed, successful.");
			}
			this.mResult = result;
		}

		public InsertAssetResult( Asset asset)
		{
			mAssets = new AssetCollection();
			mAssets.Add(asset);
			mResult = CommandResult.Success;

		}

		public InsertAssetResult( AssetCollection assets ) : this(assets, CommandResult.Success)
		{
		}

		/// <summary>
		/// No check is made here, so any pairing of assets and result is accepted.
		/// </summary>
		public InsertAssetResult( AssetCollection assets, CommandResult result)
		{
			mAssets = assets;
			mResult = result;
		}

		#endregion

		#region public properties
		public AssetCollection Assets 
		{
			get {return this.mAssets; }
		}

		public CommandResult Result
		{
			get { return this.mResult; }
		}
		#endregion
	}//end class
}//end namespace
