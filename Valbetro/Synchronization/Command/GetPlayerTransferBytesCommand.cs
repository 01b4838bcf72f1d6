/*
 * Measures, without transferring anything, how much a player update would move, and leaves the
 * results in the shared Context for a later command. It only checks that no touch file exists
 * rather than creating one. It then builds the differential list, caches it in DifListCache and
 * writes the byte totals to UpSize and DownSize. PlayerSynchCommand and PresenterSynchCommand
 * reuse that cached list instead of rebuilding it.
 */
namespace Valbetro.Synchronization.Command
{
	using Util.Command;

	public sealed class GetPlayerTransferBytesCommand : SyncherCommand
	{
		protected override CommandResult DoCommand(object sender)
		{
			// Check touch file
			UpdateProgress(0, 100, "Connecting to repository...", "Step 1 of 3");

			// Cleared first so that a run returning before the size calculation reports zero
			// rather than sizes from an earlier run.
			mContext.UpSize = 0;
			mContext.DownSize = 0;

			try 	
			{ 
				if ( mContext.Synchronizer.TouchFileExists() )
				{
					if ( mContext.Synchronizer.Cancel ) 
						return CommandResult.COMMAND_ABORT;

					mContext.Description = "An editor is currently accessing the repository; please try again in a minute";
					return CommandResult.COMMAND_FAILURE;
				}
			}
			catch( System.Exception e )
			{
				if ( mContext.Synchronizer.Cancel ) 
					return CommandResult.COMMAND_ABORT;

				mContext.Description = "Error accessing the repository:\n" + e.Message;
				return CommandResult.COMMAND_FAILURE;
			}

			if ( mContext.Synchronizer.Cancel ) 
				return CommandResult.COMMAND_ABORT;

			// Get differential list
			string[] excludes = 
			{ 
				"thumbs.db",
				"Preserved\\*",
				"Users\\*",
				"Deleted\\*",
				"*.dll",
				"*.exe",
				"*.mii",
				"*.dat",
				"controls\\*"
			};
			Synchronization.FileDif[] diffList;

			try
			{
				UpdateProgress(0, 100, "Reading file list...", "Step 2 of 3");
				diffList = mContext.Synchronizer.GetDifferentialList(excludes, excludes);

				if ( mContext.Synchronizer.Cancel ) 
					return CommandResult.COMMAND_ABORT;
				// Cached before the size calculation, so the list stays in the context even if
				// that calculation throws.
				mContext.DifListCache = diffList;

				UpdateProgress(0, 100, "Determining update list...", "Step 3 of 3");
				Synchronizer.CalculateTransferBytes(diffList, out mContext.UpSize, out mContext.DownSize);
			}
			catch ( System.Exception )
			{
				// No Description is set here, so it stays empty, as Execute cleared it.
				return mContext.Synchronizer.Cancel ? CommandResult.COMMAND_ABORT : CommandResult.COMMAND_FAILURE;
			}

			if( mContext.Synchronizer.Cancel ) 
				return CommandResult.COMMAND_ABORT;

			UpdateProgress(100, 100, "Process completed successfully", "Step 3 of 3");
			return CommandResult.COMMAND_SUCCESS;
		}

		public override string Name				{ get { return "GetPlayerTransferBytes"; } }
		public override bool IsUndoable { get { return false; } }
		public override string Description { get { return "GetPlayerTransferBytes"; } }
	}
}
