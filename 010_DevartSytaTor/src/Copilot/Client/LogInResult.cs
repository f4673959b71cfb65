/*
 * Sign-in answer: the user token and the token balance, if the service sent one.
 */
namespace Devart.SytaTor.Copilot.Client
{
	public class LogInResult
	{
		public string Token { get; set; }

		public Devart.SytaTor.Copilot.Data.TokenBalance Balance { get; set; }
	}
}
