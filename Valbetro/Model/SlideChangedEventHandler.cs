/*
 * Declares a handler signature taking a sender object and SlideChangeArgs.
 */
namespace Valbetro.Model
{
	public delegate void SlideChangedEventHandler(object sender, SlideChangeArgs args);
}
