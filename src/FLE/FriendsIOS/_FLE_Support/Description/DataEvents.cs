/*
 * Declares the handler signature for callbacks that take a CEvent argument and return nothing.
 */
namespace LormeVel.FLE {
	public delegate void DataEventHandlerFunction(CEvent e);
}
