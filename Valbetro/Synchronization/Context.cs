/*
 * A plain field bag passed between synchronization commands; DifListCache, UpSize and DownSize
 * carry results from GetPlayerTransferBytesCommand to later commands.
 */
using Util.Command;

namespace Valbetro.Synchronization
{
	public sealed class Context : IContext
	{
		public RepositoryInfo RepositoryInfo;
		public Synchronizer Synchronizer;

		public Credentials Credentials;
		
		public long UpSize;
		public long DownSize;
		public System.Windows.Forms.IWin32Window Owner;

		public bool Success;
		public Synchronization.FileDif[] DifListCache;
		public string Description;
	}
}
