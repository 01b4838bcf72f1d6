// Stand-in for PowerPoint.PpMouseActivation of the PowerPoint type library: the mouse action a
// shape's action setting answers.
namespace PowerPoint
{
	public enum PpMouseActivation
	{
		ppMouseClick = 1
	}
}
