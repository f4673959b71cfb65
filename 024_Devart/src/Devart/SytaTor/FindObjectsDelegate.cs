/*
 * Declares a callback type that takes no arguments and returns nothing.
 */
namespace Devart.SytaTor
{
	public delegate void FindObjectsDelegate();
}
