/*
 * Brings a player's local copy up to date from the repository in five reported steps. It refuses
 * to run while a touch file exists, without creating one itself. It then takes the differential
 * list from DifListCache if GetPlayerTransferBytesCommand left one, or builds it otherwise.
 * Session files are backed up, the list is applied with UpdateLocalFiles and the backup is
 * restored, and a false result at any of these stops the command. There is no size confirmation;
 * Synchronizer.Cancel is polled between steps and turns later failures into COMMAND_ABORT.
 */
namespace Valbetro.Synchronization.Command
{
	using Util.Command;

	public sealed class PlayerSynchCommand : SyncherCommand
	{
		protected override CommandResult DoCommand(object sender)
		{
			// Check touch file
			UpdateProgress(0, 100, "Connecting to repository...", "Step 1 of 5");

			try 	
			{ 
				// EditorPostCommand and EditorUpdateCommand create this file, so while it exists
				// this branch returns COMMAND_FAILURE without consulting Cancel.
				if ( mContext.Synchronizer.TouchFileExists() )
				{
					mContext.Description = "An editor is currently accessing the repository; please try again in a minute";
					return ( CommandResult.COMMAND_FAILURE);
				}
			}
			catch( System.Exception ) { 
				// The exception text is dropped; only a fixed message reaches Description.
				mContext.Description = "Unknown error accessing the repository";
				return mContext.Synchronizer.Cancel ? CommandResult.COMMAND_ABORT : CommandResult.COMMAND_FAILURE; }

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
				UpdateProgress(0, 100, "Reading file list...", "Step 2 of 5");
				// Reuses the list cached by GetPlayerTransferBytesCommand when present, built with
				// the same excludes.
				if ( mContext.DifListCache != null )
				{
					// DifListCache is left set after use, so any later run that finds it set takes
					// this list again.
					diffList = mContext.DifListCache;
				}
				else
					diffList = mContext.Synchronizer.GetDifferentialList(excludes, excludes);
			}
			catch ( System.Exception e )
			{
				mContext.Description = e.Message;
				return mContext.Synchronizer.Cancel ? CommandResult.COMMAND_ABORT : CommandResult.COMMAND_FAILURE;
			}

			if ( mContext.Synchronizer.Cancel ) 
				return CommandResult.COMMAND_ABORT;

			// Do file transfer
			try
			{
				UpdateProgress(0, 100, "Backing up user files...", "Step 3 of 5");

				if( !mContext.Synchronizer.BackupSessionFiles() )
				{
						if( mContext.Synchronizer.Cancel ) 
							return CommandResult.COMMAND_ABORT;

					mContext.Description = "Failed to back up local files";
					return CommandResult.COMMAND_FAILURE;
				}

				if( mContext.Synchronizer.Cancel ) 
					return CommandResult.COMMAND_ABORT;

				UpdateProgress(0, 100, "Updating local files...", "Step 4 of 5");

				// Runs only after a successful backup, and RestoreSessionFiles runs only if this
				// succeeds; a false result stops the command before the backup is restored.
				if( !mContext.Synchronizer.UpdateLocalFiles( diffList ) )
				{
					if( mContext.Synchronizer.Cancel ) 
						return CommandResult.COMMAND_ABORT;

					mContext.Description = "Error updating local files";
					return CommandResult.COMMAND_FAILURE;
				}

				if( mContext.Synchronizer.Cancel ) 
					return CommandResult.COMMAND_ABORT;

				UpdateProgress(0, 100, "Restoring user files...", "Step 5 of 5");

				if( !mContext.Synchronizer.RestoreSessionFiles())
				{
					if( mContext.Synchronizer.Cancel ) 
						return CommandResult.COMMAND_ABORT;

					mContext.Description = "Failed to restore local file backup";
					return CommandResult.COMMAND_FAILURE;
				}

				if( mContext.Synchronizer.Cancel ) 
					return CommandResult.COMMAND_ABORT;
			}
			catch ( System.Exception e )
			{
				mContext.Description = e.Message;
				return mContext.Synchronizer.Cancel ? CommandResult.COMMAND_ABORT : CommandResult.COMMAND_FAILURE;
			}

			if( mContext.Synchronizer.Cancel ) 
				return CommandResult.COMMAND_ABORT;

			UpdateProgress(100, 100, "Process completed successfully", "Step 5 of 5");
			return CommandResult.COMMAND_SUCCESS;
		}

		public override string Name				{ get { return "PLayerUpdate"; } }
		public override bool IsUndoable { get { return false; } }
		public override string Description { get { return "Download the latest version of the presentation from the repository"; } }
	}
}
