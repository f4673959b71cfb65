/*
 * The icons a shell message can show; SystemQuestion is another name for Question.
 */
namespace Devart.Shell
{
	public enum MessageIcon
	{
		None,
		Information,
		Question,
		Warning,
		Error,
		SystemQuestion = Question
	}
}
