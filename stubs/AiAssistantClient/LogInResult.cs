// Stand-in for the AI Assistant service client (the maker's AI service cannot be had): a sign-in answer: the JWT and the token balance.
namespace Devart.SytaTor.Copilot.Client
{
	public class LogInResult
	{
		public string Token { get; set; }

		public Devart.SytaTor.Copilot.Data.TokenBalance Balance { get; set; }
	}
}
