/*
 * Registers the shortcut context with id AiAssistant, whose display name comes from the CopilotSR
 * resources.
 */
using Devart.Shell;

namespace Devart.SytaTor.DatabaseDiagram
{
    [ShortcutContext(Id = "AiAssistant", Name = "ContextAiAssistant", Resource = typeof(CopilotSR))]
    public class AiAssistantContext : IShortcutContextComponent
    {
        public AiAssistantContext()
        {
        }

    }
}
