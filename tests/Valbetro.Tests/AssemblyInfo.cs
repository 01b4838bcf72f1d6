// The tests drive one program's Windows Forms and its static state (the open presentations,
// the clipboard, the settings), as the program itself runs them: one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
