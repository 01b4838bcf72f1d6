/*
 * Downloads the repository's current files over an editor's local copy, in four reported steps. It
 * claims the repository with a touch file, builds the differential list and byte totals, and asks
 * the user to confirm the download size before anything local changes. It then backs up session
 * files, applies the list with UpdateLocalFiles and restores the backup, so the restore always
 * follows the download. Synchronizer.Cancel is polled after each step, and once it is set the
 * checks and failure branches after the touch file return COMMAND_ABORT.
 */
namespace Valbetro.Synchronization.Command
{
	using Util.Command;

	public sealed class EditorUpdateCommand : SyncherCommand
	{
		protected override CommandResult DoCommand(object sender)
		{
			// Guard against a touchfile (could be the player)
			try	
			{
				if ( !mContext.Synchronizer.CreateTouchFile() )
				{
					mContext.Description = "Another user is currently accessing the repository; please try again in a minute";
					return CommandResult.COMMAND_FAILURE;
				}
			}
			catch( System.Exception e )
			{
				mContext.Description = "Error accessing the repository:\n" + e.Message;
				return mContext.Synchronizer.Cancel ? CommandResult.COMMAND_ABORT : CommandResult.COMMAND_FAILURE;
			}

			if( mContext.Synchronizer.Cancel ) 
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
			long up, down;

			try
			{
				UpdateProgress(0, 100, "Compiling files list...", "Step 1 of 4");
				// The same pattern array is passed as both arguments, unlike EditorPostCommand,
				// which passes a separate second list.
				diffList = mContext.Synchronizer.GetDifferentialList(excludes, excludes);

				if( mContext.Synchronizer.Cancel ) 
					return CommandResult.COMMAND_ABORT;

				// The byte totals get no progress update of their own, so step 1 covers both the
				// list and the size calculation.
				Synchronizer.CalculateTransferBytes(diffList, out up, out down);

				if( mContext.Synchronizer.Cancel ) 
					return CommandResult.COMMAND_ABORT;

				if ( !FileSynch.ConfirmTransferSize( mContext.Owner, 
					up, 
					down, 
					FileSynch.ConfirmTransfer.confirmDown ) )
					return CommandResult.COMMAND_ABORT;
			}
			catch ( System.Exception e )
			{
				mContext.Description = e.Message;
				return mContext.Synchronizer.Cancel ? CommandResult.COMMAND_ABORT : CommandResult.COMMAND_FAILURE;
			}

			try
			{
				UpdateProgress(0, 100, "Backing up user files...", "Step 2 of 4");

				// The backup must succeed before UpdateLocalFiles runs; if it fails, this command
				// has not yet replaced any local file.
				if( !mContext.Synchronizer.BackupSessionFiles() )
				{
					if( mContext.Synchronizer.Cancel ) 
						return CommandResult.COMMAND_ABORT;

					mContext.Description = "Failed to back up local files";
					return CommandResult.COMMAND_FAILURE;
				}

				if( mContext.Synchronizer.Cancel ) 
					return CommandResult.COMMAND_ABORT;

				UpdateProgress(0, 100, "Updating local files...", "Step 3 of 4");

				if( !mContext.Synchronizer.UpdateLocalFiles( diffList ) )
				{
					if( mContext.Synchronizer.Cancel ) 
						return CommandResult.COMMAND_ABORT;

					mContext.Description = "Error updating local files";
					return CommandResult.COMMAND_FAILURE;
				}

				if( mContext.Synchronizer.Cancel ) 
					return CommandResult.COMMAND_ABORT;

				UpdateProgress(0, 100, "Restoring user files...", "Step 4 of 4");

				// Runs only after a successful download, so the files saved in step 2 are put back
				// over whatever UpdateLocalFiles wrote.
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

			UpdateProgress(100, 100, "Process completed successfully", "Step 4 of 4");
			return CommandResult.COMMAND_SUCCESS;
		}

		public override string Name				{ get { return "EditorUpdate"; } }
		public override bool IsUndoable { get { return false; } }
		public override string Description { get { return "Download the latest version of the presentation from the repository"; } }
	}
}
