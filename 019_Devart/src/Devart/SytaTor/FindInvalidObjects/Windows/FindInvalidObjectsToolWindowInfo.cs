/*
 * Describes the Find Invalid Objects tool window to the shell: its id, caption, image, feature and
 * document style. It creates the window control on demand from the container id captured at
 * construction.
 */
using System;
using Devart.SytaTor.FindInvalidObjects;
using Devart.Shell;
using Devart.Shell.Core.Interfaces.Services.Window;
using Devart.Shell.Drawing;
using Devart.Shell.UI;
using Devart.Windows.Forms.Drawing;

namespace Devart.SytaTor.FindInvalidObjects.Windows;

public class FindInvalidObjectsToolWindowInfo : ToolWindowInfo
{
    private readonly Guid containerId;

    public override string Feature => "FindInvalidObjects";

    public override ToolWindowStyle Style => ToolWindowStyle.Document;

    public FindInvalidObjectsToolWindowInfo(Guid containerId)
        : base(ToolWindows.FindInvalidObjects, FindInvalidObjectsSR.FindInvalidObjectsToolWindow, new ImageDescriptor(4300))
    {
        this.containerId = containerId;
    }

    /// <summary>
    /// Each call builds a new control.
    /// </summary>
    public override IToolWindowControl CreateToolWindowControl()
    {
        return new FindInvalidObjectsToolWindow(containerId);
    }
}
