/*
 * Hosts the Find Invalid Objects view inside a scrollable control and ties it to the provider's
 * container. The container is resolved before the view is built because the view's constructor
 * takes it. The view's resources are released both when the window closes and when it is disposed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Devart.SytaTor.FindInvalidObjects.View;
using Devart.Shell;
using Devart.Shell.Common.Utils;
using Devart.Shell.Controls;
using Devart.Windows.Forms.Drawing;
using DevExpress.XtraEditors;

namespace Devart.SytaTor.FindInvalidObjects;

public class FindInvalidObjectsToolWindow : Devart.Shell.Controls.ToolWindowControl
{
    private FindInvalidObjectsView view;
    private XtraScrollableControl scrollableControl;
    private IIocContainer iocContainer;

    public IIocContainer IocContainer
    {
        get
        {
            return iocContainer;
        }
        private set
        {
            iocContainer = value;
        }
    }

    public override string ShortcutContext => "FindInvalidObjects";

    public FindInvalidObjectsToolWindow(string provider)
    {
        IocContainer = ServiceManager.GetContainer(provider);
        InitializeComponent();
    }

    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);
        view.ReleaseResources();
    }

    protected override void OnLoad(EventArgs e)
    {
        base.OnLoad(e);
        // Below 850 by 500 scaled pixels, the scrollable control shows scroll bars instead of
        // shrinking the view further.
        scrollableControl.AutoScrollMinSize = new Size(WinUtils.Scale(850), WinUtils.Scale(500));
    }

    protected override void OnToolWindowClosed()
    {
        base.OnToolWindowClosed();
        view.ReleaseResources();
    }

    private void InitializeComponent()
    {
        view = new FindInvalidObjectsView(IocContainer, this);
        scrollableControl = new XtraScrollableControl();
        scrollableControl.SuspendLayout();
        view.SuspendLayout();
        SuspendLayout();
        scrollableControl.AlwaysScrollActiveControlIntoView = false;
        scrollableControl.Controls.Add(view);
        scrollableControl.Dock = DockStyle.Fill;
        scrollableControl.HorizontalScroll.Visible = true;
        scrollableControl.Location = new Point(0, 0);
        scrollableControl.Name = "scrollableControl";
        scrollableControl.TabIndex = 0;
        view.Dock = DockStyle.Fill;
        view.Name = "view";
        AutoScaleDimensions = new SizeF(6f, 13f);
        AutoScaleMode = AutoScaleMode.Font;
        base.Name = "FindInvalidObjectsToolWindow";
        Controls.Add(scrollableControl);
        view.ResumeLayout(false);
        scrollableControl.ResumeLayout(false);
        scrollableControl.PerformLayout();
        ResumeLayout(false);
        PerformLayout();
    }
}
