// Stand-in for the AI Assistant service client (the maker's AI service cannot be had): a parameter of a tool offered to the model (a JSON-schema string property).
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
