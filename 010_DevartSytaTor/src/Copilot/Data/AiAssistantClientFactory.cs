/*
 * Builds service clients that share one service address read from shell configuration; the login
 * client authenticates with the configured key, while chat, web-search and document-search clients
 * use the caller's token.
 */
using Devart.SytaTor.Copilot.Client;
using Devart.SytaTor.Copilot.Client.WebSearch;
using Devart.Shell;

namespace Devart.SytaTor.Copilot.Data;

public class AiAssistantClientFactory
{
	private readonly string _auth;

	private readonly string _serviceUrl = "https://ai-service.example";

	public AiAssistantClientFactory(IIocContainer container)
	{
		var url = ServiceManager.Shell.GetConfigurationSetting("AiAssistantServiceUrl");
		// A null setting keeps the field initializer's address; settings are read only here, so
		// later changes need a new factory.
		if (url != null)
			_serviceUrl = url;

		var auth = ServiceManager.Shell.GetConfigurationSetting("AiAssistantServiceKey");
		if (auth != null)
			_auth = auth;
		else
			_auth = "<SERVICE_KEY>";
	}

	public CopilotChatClient CreateLoginClient()
	{
		return new(_serviceUrl, _auth);
	}

	public CopilotChatClient CreateChatClient(string token)
	{
		return new(_serviceUrl, token);
	}

	public WebSearchClient CreateWebSearchClient(string token)
	{
		return new(_serviceUrl, token);
	}

	public DocSearchClient CreateDocSearchClient(string token)
	{
		return new(_serviceUrl, token);
	}
}
