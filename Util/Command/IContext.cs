namespace Util.Command
{
	/// <summary>
	/// What a command works on: each program's context (the open presentation, the import, the
	/// synchronisation) implements it, and CommandManager.For keeps one manager per context.
	/// </summary>
	public interface IContext
	{
	}
}
