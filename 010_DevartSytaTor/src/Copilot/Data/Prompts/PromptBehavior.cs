/*
 * How a prompt is used; PromptStorage registers only SendToNewChat as Edit.
 */
namespace Devart.SytaTor.Copilot.Data.Prompts {
    public enum PromptBehavior {
        Send,
        Edit
    }
}
