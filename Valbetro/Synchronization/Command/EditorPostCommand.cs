/*
 * Uploads local project changes to the repository as a three-step command, run through
 * SyncherCommand.Execute, which supplies mContext and removes the touch file afterwards. DoCommand
 * first claims the repository by creating a touch file. It then builds the differential list,
 * totals the transfer bytes and asks the user to confirm the upload size, and finally pushes the
 * list with UpdateRemoteFiles. Failures write mContext.Description, and a failure or exception
 * seen once Synchronizer.Cancel is set is reported as COMMAND_ABORT instead of COMMAND_FAILURE.
 */
namespace Valbetro.Synchronization.Command
{
	using Util.Command;

	public sealed class EditorPostCommand : SyncherCommand
	{
		protected override CommandResult DoCommand(object sender)
		{
			// Guard against a touchfile (could be the player)
			try	{ if ( !mContext.Synchronizer.CreateTouchFile() )
			{
				// CreateTouchFile returning false means the marker could not be claimed, so
				// nothing is compared or transferred.
				mContext.Description = "Another user is currently accessing the repository; please try again in a minute";
				return CommandResult.COMMAND_FAILURE;
			}}
			catch( System.Exception e ) { mContext.Description = "Error accessing the repository: " + e.Message; return mContext.Synchronizer.Cancel ? CommandResult.COMMAND_ABORT : CommandResult.COMMAND_FAILURE; }

			// Get differential list
			string[] excludes = 
			{ 
				"Preserved\\Session.mdb",
				"Preserved\\Presentations.mdb",
				"*.dll",
				"thumbs.db",
				"*.exe",
				"*.mii",
				"*.dat",
				"controls\\*",
				"*.mdb"
			};
			// Passed as GetDifferentialList's second argument, separately from excludes; the other
			// commands in this namespace pass one array for both arguments.
			string[] noupdates = 
			{ 
				"Deleted\\*",
					"Users\\*",
					"thumbs.db" 
			};

			Synchronization.FileDif[] diffList;
			long up, down;

			try
			{
				UpdateProgress(0, 100, "Compiling files list...", "Step 1 of 3");
				diffList = mContext.Synchronizer.GetDifferentialList(excludes, noupdates);

				if( mContext.Synchronizer.Cancel ) 
					return CommandResult.COMMAND_ABORT;

				UpdateProgress(0, 100, "Calculating transfer size...", "Step 2 of 3");
				Synchronizer.CalculateTransferBytes(diffList, out up, out down);
				if( mContext.Synchronizer.Cancel ) 
					return CommandResult.COMMAND_ABORT;

				// A refusal in the confirmation dialog, owned by mContext.Owner, ends as
				// COMMAND_ABORT with no Description, the same as a cancel.
				if ( ! Valbetro.Synchronization.FileSynch.ConfirmTransferSize( mContext.Owner, up, down, 
					Valbetro.Synchronization.FileSynch.ConfirmTransfer.confirmUp ) )
					return CommandResult.COMMAND_ABORT;
			}
			catch ( System.Exception e )
			{
				mContext.Description = e.Message;
				return mContext.Synchronizer.Cancel ? CommandResult.COMMAND_ABORT : CommandResult.COMMAND_FAILURE;
			}

			// Post files
			try
			{
				UpdateProgress(0, 100, "Updating repository...", "Step 3 of 3");

				if ( !mContext.Synchronizer.UpdateRemoteFiles( diffList ) )
				{
					if( mContext.Synchronizer.Cancel ) 
						return CommandResult.COMMAND_ABORT;

					mContext.Description = "Failed to upload project files to repository";
					return CommandResult.COMMAND_FAILURE;
				}
			}
			catch ( System.Exception e )
			{
				mContext.Description = e.Message;
				return mContext.Synchronizer.Cancel ? CommandResult.COMMAND_ABORT : CommandResult.COMMAND_FAILURE;
			}

			if( mContext.Synchronizer.Cancel ) 
				return CommandResult.COMMAND_ABORT;

			UpdateProgress(100, 100, "Process completed successfully", "Step 3 of 3");
			return CommandResult.COMMAND_SUCCESS;
		}

		public override string Name				{ get { return "EditorPostToServer"; } }
		public override bool IsUndoable { get { return false; } }
		public override string Description { get { return "Upload the latest version of the presentation to the repository"; } }
	}
}
