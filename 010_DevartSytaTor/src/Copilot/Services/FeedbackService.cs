/*
 * Sends positive or negative feedback on a chat answer, tagged with the signed-in user's licence
 * number.
 */
namespace Devart.SytaTor.Copilot.Services
{
	using Devart.ComponentModel;
	using Devart.SytaTor.Copilot.Client;
	using Devart.SytaTor.Copilot.Data;
	using Devart.Shell;

	internal sealed class FeedbackService
	{
		private readonly IIocContainer container;

		public FeedbackService(IIocContainer container)
		{
			this.container = Argument.VerifyNotNull<IIocContainer>(container, "container");
		}

		public void SendFeedback(bool isPositive, string question, string answer)
		{
			UserModel user = container.Resolve<CopilotModel>().User;
			// With no signed-in user nothing is sent and no error is raised.
			if (user != null)
			{
				CopilotChatClient chatClient = CreateChatClient(user.Token);
				// The returned task is not awaited, so SendFeedback returns before the request
				// finishes and the caller never sees its outcome.
				chatClient.ReportMessageFeedbackAsync(new FeedbackRequest
				{
					IsPositive = isPositive,
					LicenseId = user.License.LicenseNumber,
					Question = question,
					Answer = answer
				});
			}
		}

		private CopilotChatClient CreateChatClient(string token)
		{
			return container.Resolve<AiAssistantClientFactory>().CreateChatClient(token);
		}
	}
}
