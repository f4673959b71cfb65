/*
 * One tool parameter: its name, description, whether it is required, and the allowed values in
 * Enum.
 */
namespace Devart.SytaTor.Copilot.Data.Chat
{
	public class ChatToolParameter
	{
		public string Name { get; set; }

		public string Description { get; set; }

		public bool IsRequired { get; set; }

		public string[] Enum { get; set; }
	}
}
