// Stand-in for the namespace Crownwood.Magic.Docking, which the Editor imports without using any
// of its types: a namespace exists for its users only through a type in it.
namespace Crownwood.Magic.Docking
{
	internal sealed class DockingNamespace
	{
	}
}
