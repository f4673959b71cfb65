/*
 * Contracts for chat tools that a provider offers for a Copilot context. Each tool has a name, a
 * description and a parameter list. It runs asynchronously on a ParametersMap, yields a
 * ToolCallResult and honours cancellation.
 */
using Devart.SytaTor.Copilot.Data.Chat;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Devart.SytaTor.Copilot.Data {
    public interface ICopilotChatTool {
        string Name { get; }

        string Description { get; }

        System.Collections.Generic.IList<ChatToolParameter> Parameters { get; }

        System.Threading.Tasks.Task<ToolCallResult> CallAsync(ParametersMap parameters, CancellationToken cancellationToken);
    }

    public interface ICopilotToolsProvider {
        IEnumerable<ICopilotChatTool> GetTools(CopilotContext context);
    }
}
