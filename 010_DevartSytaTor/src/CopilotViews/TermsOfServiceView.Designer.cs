using Devart.ComponentModel;
using Devart.Shell;
using Devart.Windows.Forms;
using Devart.Windows.Forms.XtraEditors;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.Utils.MVVM;
using System;
using System.Drawing;
using System.Windows.Forms;
using Devart.SytaTor;
using Devart.SytaTor.Copilot;
using Devart.SytaTor.Copilot.ViewModel;
using Devart.SytaTor.Copilot.ViewModel.Login;
using DevExpress.XtraEditors;

namespace CopilotViews
{
  internal class TermsOfServiceView : Devart.SytaTor.Copilot.View.Login.LoginControl<TermsOfServicesViewModel>
  {
    private readonly DTableLayoutPanel tlpLayout;
    private readonly DSimpleButton btNext;
    private readonly DSimpleButton btBack;

    public TermsOfServiceView(IIocContainer c)
      : base(c)
    {
      this.tlpLayout = new DTableLayoutPanel()
      {
        Name = nameof (tlpLayout),
        MinimumSize = new Size(440, 600)
      };
      DLabelControl dlabelControl1 = new DLabelControl()
      {
        Name = "lbTitle",
        Text = CopilotSR.TermsOfServiceViewTitle,
        Margin = Padding.Empty
      };
      dlabelControl1.Appearance.FontSizeDelta = 8;
      DPanel dpanel = new DPanel()
      {
        Name = "pnConfirmText",
        Dock = DockStyle.Top,
        AutoSize = true,
        AutoSizeMode = AutoSizeMode.GrowAndShrink,
        Margin = Padding.Empty
      };
      DLabelControl dlabelControl2 = new DLabelControl()
      {
        Name = "lbConfirmText",
        Dock = DockStyle.Top,
        AllowHtmlString = true,
        AutoSizeMode = LabelAutoSizeMode.Vertical,
        Text = CopilotSR.TermsOfServiceViewConfirmText,
        Margin = Padding.Empty
      };
      dpanel.Controls.Add(dlabelControl2);
      DCheckEdit dcheckEdit = new DCheckEdit()
      {
        Name = "chkAgree",
        Text = CopilotSR.TermsOfServiceViewAgree,
        Margin = Padding.Empty
      };
      dcheckEdit.Checked = false;
      this.btBack = new DSimpleButton()
      {
        Name = nameof (btBack),
        Anchor = AnchorStyles.Left | AnchorStyles.Right,
        Text = CopilotSR.TermsOfServiceViewBack,
        Margin = new Padding(0, 0, 4, 0)
      };
      this.btNext = new DSimpleButton()
      {
        Name = nameof (btNext),
        Anchor = AnchorStyles.Left | AnchorStyles.Right,
        Margin = new Padding(4, 0, 0, 0)
      };
      this.btNext.Appearance.BackColor = DXSkinColors.FillColors.Primary;
      this.btNext.AppearanceDisabled.ForeColor = DXSkinColors.ForeColors.DisabledText;
      DTableLayoutPanel dtableLayoutPanel = new DTableLayoutPanel()
      {
        Name = "tlpButtons",
        Dock = DockStyle.None,
        Anchor = AnchorStyles.Top | AnchorStyles.Left,
        Margin = Padding.Empty
      };
      dtableLayoutPanel.BeginLayout().Add(this.btBack, 0, 0).FillHorizontally(50f).Add(this.btNext, 1, 0).FillHorizontally(50f).EndLayout();
      this.tlpLayout.BeginLayout().FillVertically(0, 40f).FillHorizontally(0, 50f).FillHorizontally(2, 50f).Add(dlabelControl1.IndentBottom(2), 1, 1).FixedColumnWidth(320).Add(dpanel, 1, 2).Add(((Control) dcheckEdit).IndentTop(1).IndentBottom(2), 1, 3).Add(dtableLayoutPanel, 1, 4).Add(this._lbStatus.IndentBottom(3).Stick(AnchorStyles.Left | AnchorStyles.Right), 1, 5).FillVertically(60f).EndLayout();
      DScrollableControl dscrollableControl = new DScrollableControl()
      {
        Name = "scMain"
      };
      dscrollableControl.Controls.Add(this.tlpLayout);
      this.Controls.Add(dscrollableControl);
      Scaling.AutoScale(this, AutoScaleMode.Font);
      dscrollableControl.AutoScrollMinSize = this.tlpLayout.PreferredSize;
      this.btNext.DataBindings.Add("Enabled", dcheckEdit, "Checked");
      dlabelControl2.HyperlinkClick += (sender, e) => c.Resolve<LinkHandler>().OpenLink(e.Link);
      this.InitializeBindings();
    }

    protected override void InitializeBindings()
    {
      MVVMContextFluentAPI<TermsOfServicesViewModel> fluentApi = this._mvvmContext.OfType<TermsOfServicesViewModel>();
      fluentApi.BindCommand(this.btNext, vm => vm.Continue);
      fluentApi.SetBinding(this.btNext, lb => lb.Text, vm => vm.ButtonNextText);
      fluentApi.BindCommand(this.btBack, vm => vm.Back);
      fluentApi.WithEvent(this, "VisibleChanged").EventToCommand(vm => vm.Load, this.IsViewVisible);
      base.InitializeBindings();
    }

    private bool IsViewVisible(EventArgs e)
    {
      return this.Visible;
    }
  }
}
