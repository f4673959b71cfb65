/*
 * Shows a login step where the user picks one license from a list, built entirely in code. The
 * constructor lays out a title, an HTML-templated accordion of license entries, Back/Buy/Continue
 * buttons and a status label, then scales the view and calls InitializeBindings. That method binds
 * the buttons to view-model commands and state, and rebuilds the accordion whenever the
 * view-model's Licenses change. Each accordion element carries its LicenseViewModel in Tag, and
 * the template's field values are read from that Tag through QueryHtmlElementData. The nested
 * accordion subclass stops licenses that are not selectable from being selected or highlighted.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Devart.Shell;
using DevExpress.Mvvm;
using Devart.SytaTor;
using Devart.SytaTor.Copilot.Data;
using Devart.SytaTor.Copilot.ViewModel.Login;
using Devart.Windows.Forms;
using Devart.Windows.Forms.XtraEditors;
using DevExpress.Utils.MVVM;
using DevExpress.XtraBars.Navigation;
using DevExpress.XtraEditors.Repository;
using Devart.SytaTor.Copilot.Resources;


namespace CopilotViews
{
    class SelectLicenseView: Devart.SytaTor.Copilot.View.Login.LoginControl<Devart.SytaTor.Copilot.ViewModel.Login.SelectLicenseViewModel>
    {
        private readonly LicenseAccordionControl accordionControl;
        private readonly DSimpleButton btBack;
        private readonly DSimpleButton btContinue;
        private readonly DSimpleButton btBuy;

        /// <summary>
        /// Controls are created and scaled first and bindings are set up last, so every bound
        /// control already exists when InitializeBindings runs.
        /// </summary>
        public SelectLicenseView(Devart.Shell.IIocContainer container): base(container) {
            DTableLayoutPanel layout = new DTableLayoutPanel()
            {
                Name = "tlpLayout",
                MinimumSize = new Size(440, 600)
            };

            DLabelControl labelTitle = new DLabelControl()
            {
                Name = "lbTitle",
                Text = CopilotSR.SelectLicenseViewTitle,
                Margin = Padding.Empty
            };
            labelTitle.Appearance.FontSizeDelta = 8;

            btBack = new DSimpleButton()
            {
                Name = "btBack",
                Anchor = AnchorStyles.Left | AnchorStyles.Right,
                Text = CopilotSR.TermsOfServiceViewBack,
                Margin = new Padding(0, 0, 4, 0)
            };

            btContinue = new DSimpleButton()
            {
                Name = "btNext",
                Anchor = AnchorStyles.Left | AnchorStyles.Right,
                Text = CopilotSR.TermsOfServiceViewContinue,
                Margin = new Padding(4, 0, 0, 0)
            };
            // The disabled fore color keeps the Continue text readable while ContinueEnabled is
            // false.
            btContinue.Appearance.BackColor = DevExpress.LookAndFeel.DXSkinColors.FillColors.Primary;
            btContinue.AppearanceDisabled.ForeColor = DevExpress.LookAndFeel.DXSkinColors.ForeColors.DisabledText;

            btBuy = new DSimpleButton()
            {
                Name = "btBuy",
                Anchor = AnchorStyles.Left | AnchorStyles.Right,
                Margin = new Padding(4, 0, 0, 0)
            };
            // No Text is set here because the button's caption comes from the BuyText binding.
            btBuy.Appearance.BackColor = DevExpress.LookAndFeel.DXSkinColors.FillColors.Success;

            DTableLayoutPanel tableButtons = new DTableLayoutPanel()
            {
                Name = "tlpButtons",
                Dock = DockStyle.None,
                Anchor = AnchorStyles.Left | AnchorStyles.Top,
                Margin = Padding.Empty
            };

            // Buy and Continue are both placed in column 1, row 0 and share that cell, so the
            // BuyVisible and ContinueVisible bindings decide which of them appears there.
            tableButtons.BeginLayout()
              .Add(btBack, 0, 0).FillHorizontally(50)
              .Add(btBuy, 1, 0).Add(btContinue, 1, 0).FillHorizontally(50)
              .EndLayout();

            accordionControl = new LicenseAccordionControl()
            {
                Name = "lbxLicenses",
                Margin = Padding.Empty,
                Dock = DockStyle.Fill,
                BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder,
                DistanceBetweenRootGroups = 8,
                ScrollBarMode = ScrollBarMode.TouchOverlap,
                ViewType = AccordionControlViewType.Standard,
                AllowItemSelection = true,
            };
            accordionControl.SetIconSize(5);

            // Applies the named SelectLicenseItem style to the item template; the template then
            // asks for its field values through QueryHtmlElementData.
            Styles.Item.Apply(accordionControl.HtmlTemplates.Item);

            // Columns 0 and 2 split the spare width equally around the fixed 360-pixel column 1,
            // which keeps the content centered horizontally.
            layout.BeginLayout()
              .FillVertically(0, 40)                  // Top RowDefinition
              .FillHorizontally(0, 50)                // Left Column
              .FillHorizontally(2, 50)                // max RightColumn
              .Add(labelTitle.IndentBottom(factor: 2), column: 1, row: 1)
              .FixedColumnWidth(360)
              .Add(accordionControl.IndentBottom(factor: 2), column: 1, row: 2)
              .Add(tableButtons, column: 1, row: 3)
              .Add(_lbStatus.IndentBottom(factor: 3).Stick(dock: AnchorStyles.Left | AnchorStyles.Right), column: 1, row: 4)
              .FillVertically(60)
              .EndLayout();

            // The table is hosted in a scrollable control, so a window smaller than the layout's
            // minimum size of 440 by 600 gets scrollbars instead of clipped content.
            DScrollableControl control = new DScrollableControl() { Name = "scMain" };
            control.Controls.Add(layout);
            Controls.Add(control);
            Scaling.AutoScale(this, AutoScaleMode.Font);
            // This is set after AutoScale so the scroll extent matches the layout's scaled
            // preferred size rather than its unscaled one.
            control.AutoScrollMinSize = layout.PreferredSize;
            InitializeBindings();
        }

        protected override void InitializeBindings()
        {
            var fluent = _mvvmContext.OfType<SelectLicenseViewModel>();
            fluent.BindCommand(btBack, vm => new System.Action(vm.Back));
            fluent.BindCommand(btContinue, vm => new System.Func<System.Threading.Tasks.Task>(vm.Continue));
            fluent.BindCommand(btBuy, vm => new System.Action(vm.Buy));
            fluent.SetBinding(btContinue, bt => bt.Enabled, vm => vm.ContinueEnabled);
            fluent.SetBinding(btContinue, bt => bt.Visible, vm => vm.ContinueVisible);
            fluent.SetBinding(btBuy, bt => bt.Text, vm => vm.BuyText);
            fluent.SetBinding(btBuy, bt => bt.Visible, vm => vm.BuyVisible);
            // Every visibility change, whether the view is shown or hidden, runs the view-model's
            // Fill command.
            fluent.WithEvent(this, "VisibleChanged")
                .EventToCommand(vm => new System.Action(vm.Fill), args => Visible);
            // A selected element without a LicenseViewModel in its Tag sets SelectedLicense to
            // null.
            fluent.WithEvent<SelectedElementChangedEventArgs>(accordionControl, "SelectedElementChanged")
                .SetBinding(
                    vm => vm.SelectedLicense,
                    args => args.Element.Tag as LicenseViewModel);
            // The view-model's Licenses are rebuilt into accordion elements by the view's own
            // Fill, which is a different method from the view-model's Fill command bound above.
            fluent.SetTrigger(vm => vm.Licenses, Fill);
            accordionControl.QueryHtmlElementData += QueryHtmlElementData;
            base.InitializeBindings();
        }

        private void Clear()
        {
            accordionControl.Clear();
        }
        private void Fill(IEnumerable<LicenseViewModel> licenses)
        {
            // The list is cleared first, so each Licenses change replaces the elements instead of
            // appending duplicates.
            Clear();
            foreach (var license in licenses)
            {
                accordionControl.Elements.Add(new FluentAccordionControlElement(ElementStyle.Item)
                {
                    Tag = license
                });
            }
        }
        /// <summary>
        /// Maps a template field name to the matching license property. For example, "ExpiryDate"
        /// returns license.ExpiryDate, and any name not listed here returns null.
        /// </summary>
        private object GetPropertyValue(string key, LicenseViewModel license)
        {
            switch (key)
            {
                case nameof(LicenseViewModel.LicenseType):
                    return license.LicenseType;
                case nameof(LicenseViewModel.LicenseNumber):
                    return license.LicenseNumber;
                case nameof(LicenseViewModel.ExpiryDate):
                    return license.ExpiryDate;
                case nameof(LicenseViewModel.IsExpired):
                    return license.IsExpired;
                case nameof(LicenseViewModel.StatusText):
                    return license.StatusText;
                default:
                    return null;
            }
        }
        /// <summary>
        /// SelectedElement and Hovered describe the element's own state, so they are answered
        /// before the lookup; every other field name is read from the license in Tag.
        /// </summary>
        private void QueryHtmlElementData(object sender, QueryAccordionHtmlElementDataEventArgs e)
        {
            e.Value = e.FieldName == "SelectedElement"
                ? e.Element == accordionControl.SelectedElement
                : e.FieldName == "Hovered"
                    ? ((FluentAccordionControlElement)e.Element).Hovered
                    : GetPropertyValue(e.FieldName, e.Element.Tag as LicenseViewModel);
        }

        class LicenseAccordionControl: AccordionControlAdvMouseHover
        {
            public LicenseAccordionControl()
            {
                HtmlElementMouseOver += QHtmlElementMouseOver;
                HtmlElementMouseOut += QHtmlElementMouseOut;
                HtmlElementMouseUp += QHtmlElementMouseUp;
            }
            /// <summary>
            /// A license that is not selectable stays unselectable even when the base class would
            /// allow it, while elements without a license use the base rule alone.
            /// </summary>
            protected override bool IsSelectableAccordionElement(AccordionControlElement element)
            {
                return element.Tag is LicenseViewModel license
                    ? license.IsSelectable && base.IsSelectableAccordionElement(element)
                    : base.IsSelectableAccordionElement(element);
            }

            /// <summary>
            /// Hovered follows IsSelectable, so licenses that cannot be selected never get the
            /// hover highlight.
            /// </summary>
            private void QHtmlElementMouseOver(object sender, AccordionHtmlElementEventArgs e)
            {
                if (e.Item is FluentAccordionControlElement control && e.Item.Tag is LicenseViewModel license)
                {
                    control.Hovered = license.IsSelectable;
                }
            }
            /// <summary>
            /// The highlight is always cleared on mouse out, whatever the element's license.
            /// </summary>
            private void QHtmlElementMouseOut(object sender, AccordionHtmlElementEventArgs e)
            {
                if (e.Item is FluentAccordionControlElement control)
                {
                    control.Hovered = false;
                }
            }
            /// <summary>
            /// The mouse-up is marked handled only when the license cannot be selected. Selectable
            /// licenses and elements without a license leave it unhandled.
            /// </summary>
            private void QHtmlElementMouseUp(object sender, AccordionHtmlElementEventArgs e)
            {
                if (e.Item.Tag is LicenseViewModel license)
                {
                    e.Handled = !license.IsSelectable;
                }
            }
        }

        /// <summary>
        /// Holds the SelectLicenseItem style that the constructor applies to the accordion's item
        /// template.
        /// </summary>
        private sealed class Styles
        {
            internal static Style Item = new ItemStyle();

            internal sealed class ItemStyle : Style
            {
                public ItemStyle() : base("SelectLicenseItem")
                {
                }
            }
        }
    }
}
