/*
 * Marks where transactions start and end on CommandManager's undo and redo stacks.
 */
namespace Util.Command
{
	// Options


	internal enum TransactionBoundaryType 
	{
		End = 1,
		Start = 0
    }
}
