/*
 * Describes the AI assistant tool window to the shell: its identifier, caption and image, docking
 * on the right with a width of 500, and how its control is built.
 */
using System;
using Devart.SytaTor.Copilot.View;
using Devart.Shell;
using Devart.Shell.Drawing;
using Devart.Shell.UI;

namespace Devart.SytaTor.Copilot.Windows
{
    public class CopilotToolWindowInfo : ToolWindowInfo
    {
        public CopilotToolWindowInfo(Guid containerId) : base(ToolWindows.AiAssistant, CopilotSR.CopilotWindowCaption, new ImageDescriptor(4700))
        {
            this.containerId = containerId;
        }

        public override DockingSide DockingSide
        {
            get
            {
                return DockingSide.Right;
            }
        }

        public override int? Width
        {
            get
            {
                return new int?(500);
            }
        }

        public override IToolWindowControl CreateToolWindowControl()
        {
            // Looks up the stored container id in ServiceManager.Container on each call and passes
            // the result to a new window control.
            return new CopilotToolWindow(ServiceManager.Container[this.containerId]);
        }

        private readonly Guid containerId;
    }
}
