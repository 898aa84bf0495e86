/*
 * Declares the handler signature for callbacks that take no arguments and return nothing.
 */
namespace LormeVel.FLE
{
	public delegate void EventHandlerFunction();
}
