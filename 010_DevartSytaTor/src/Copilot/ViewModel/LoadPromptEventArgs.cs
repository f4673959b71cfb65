/*
 * Declares an empty internal event-argument type that carries no data.
 */
namespace Devart.SytaTor.Copilot.ViewModel
{
	internal class LoadPromptEventArgs
	{
	}
}
