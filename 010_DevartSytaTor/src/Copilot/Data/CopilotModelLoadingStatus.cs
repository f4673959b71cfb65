/*
 * Loading states of the Copilot model; AssistantPrompting shares ChatSessionOperation's underlying
 * value.
 */
namespace Devart.SytaTor.Copilot.Data {
    public enum CopilotModelLoadingStatus {
        None,
        SignIn,
        SignOut,
        ChatHistoryLoad,
        ChatSessionOperation,
        AssistantPrompting = ChatSessionOperation
    }
}
