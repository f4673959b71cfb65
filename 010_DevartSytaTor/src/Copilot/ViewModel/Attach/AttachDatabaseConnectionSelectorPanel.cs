/*
 * Shows the list of connections a database can be attached from, bound through an MVVM context to
 * the view model's Items, and turns clicks on the list into AttachDatabase or back-navigation
 * events. Each list item is drawn with one of four HTML templates, chosen by the item's type. When
 * the hot item changes, a hover handler shows a tooltip for a connectable item and hides it
 * otherwise. The nested tooltip controller places the tooltip beside the list, and the nested
 * tooltip window fills the tooltip's HTML template with the title and text.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.DPI;
using DevExpress.Utils.Html;
using DevExpress.Utils.MVVM;
using DevExpress.XtraEditors;
using Devart.SytaTor;
using Devart.SytaTor.Copilot.View.Attach;
using Devart.SytaTor.Copilot.ViewModel.Chat;
using Devart.Shell;
using Devart.Windows.Forms;
using Devart.Windows.Forms.XtraEditors;
using static Devart.SytaTor.Copilot.ViewModel.Attach.AttachDatabaseConnectionSelectorViewModel;

namespace Devart.SytaTor.Copilot.ViewModel.Attach
{
    class AttachDatabaseConnectionSelectorPanel : DXtraUserControl
    {
        #region Fields       

        private readonly MVVMContext context;
        private readonly AttachDatabaseConnectionSelector lbxItems;
        private readonly ToolTipController ttc;
        #endregion Fields

        #region Constructors

        public AttachDatabaseConnectionSelectorPanel(IIocContainer c)
        {
            // The context creates the view model with the IoC container as its constructor
            // argument, and FillData reaches that view model through the same context.
            this.context = new MVVMContext(this.Components)
            {
                ContainerControl = this,
                ViewModelType = typeof(AttachDatabaseConnectionSelectorViewModel),
                ViewModelConstructorParameter = c,
            };

            this.lbxItems = new AttachDatabaseConnectionSelector
            {
                Name = "lbxItems",
                Dock = DockStyle.Fill,
                ItemAutoHeight = true,
                HtmlImages = Resources.Images.SvgImages,
                BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder,
            };

            AutoScroll = true;

            // Four templates are added and styled by index. Indices 0 to 3 must match the ones
            // chosen in OnLbxItemsCustomItemTemplate, so adding or reordering a template means
            // changing both places.
            this.lbxItems.HtmlTemplates.Add(new HtmlTemplate());
            this.lbxItems.HtmlTemplates.Add(new HtmlTemplate());
            this.lbxItems.HtmlTemplates.Add(new HtmlTemplate());
            this.lbxItems.HtmlTemplates.Add(new HtmlTemplate());

            AttachStyles.SelectConnection.Apply(this.lbxItems.HtmlTemplates[0]);
            AttachStyles.Connection.Apply(this.lbxItems.HtmlTemplates[1]);
            AttachStyles.Group.Apply(this.lbxItems.HtmlTemplates[2]);
            AttachStyles.NoItems.Apply(this.lbxItems.HtmlTemplates[3]);

            this.Controls.Add(this.lbxItems);

            // The controller takes the list as its active control, which ShowHintCore uses to
            // position the hint.
            ttc = new ConnectionTooltipController(this.Components, this.lbxItems);

            context.OfType<AttachDatabaseConnectionSelectorViewModel>()
                .SetBinding(lbxItems, l => l.DataSource, vm => vm.Items!);

            this.lbxItems.CustomItemTemplate += OnLbxItemsCustomItemTemplate;
            // Hover is raised only when the hot item actually changes, so the tooltip is rebuilt
            // once per item rather than on every mouse move.
            this.lbxItems.Hover += OnLbxItemHover;
            this.lbxItems.Click += OnLbxItemsDdAttachDatabase;
            Scaling.AutoScale(this, AutoScaleMode.Font);
        }
       
        #endregion Constructors

        public void FillData() => context.OfType<AttachDatabaseConnectionSelectorViewModel>().ViewModel.Fill();
        #region Methods

        protected override void OnLookAndFeelChanged()
        {
            this.lbxItems.BackColor = ServiceManager.VisualStyle.GetColor(SkinColors.Background);
        }

        /// <summary>
        /// Clicking a connectable item raises AttachDatabase with its connection support and
        /// database. Clicking the initial item raises the back event, which the hosting panel uses
        /// to switch pages. A click on a group or message item, or with nothing selected, only
        /// hides the hint.
        /// </summary>
        private void OnLbxItemsDdAttachDatabase(object sender, EventArgs e)
        {
            ttc?.HideHint();
            if (this.lbxItems.SelectedItem is ConnectableItem ci)
            {
                this.AttachDatabase?.Invoke(this, new AttachDatabaseEventArgs(ci.ConnectionSupport, ci.Database));
                return;
            }

            if (this.lbxItems.SelectedItem is InitialItem)
            {
                this.BackClick?.Invoke(this, EventArgs.Empty);
            }
        }

        private void OnLbxItemsCustomItemTemplate(object sender, CustomItemTemplateEventArgs e)
        {

            // An item of any other type gets no template assigned here.
            switch (e.Value)
            {
                case GroupName _: e.HtmlTemplate = this.lbxItems.HtmlTemplates[2]; break;
                case ConnectableItem _: e.HtmlTemplate = this.lbxItems.HtmlTemplates[1]; break;
                case InitialItem _: e.HtmlTemplate = this.lbxItems.HtmlTemplates[0]; break;
                case MessageItem _: e.HtmlTemplate = this.lbxItems.HtmlTemplates[3]; break;
            }
        }

        private void OnLbxItemHover(object sender, EventArgs e)
        {
            // LastHotItem is read from the custom handler and becomes null when the mouse leaves
            // the list, which falls through to hiding the hint.
            var hi = this.lbxItems.LastHotItem;
            if (hi?.Item is ConnectableItem item)
            {
                var (title, text, image) = ChatMessengerViewModel.GetConnectionTooltipInfo(item.ConnectionSupport, item.Database);

                // The hot item is set as the tooltip's object so ShowHintCore can read its bounds.
                // The tooltip is shown at once at a fixed location, and a null or empty title
                // becomes an empty string.
                var tci = new ToolTipControlInfo
                {
                    Object = this.lbxItems.LastHotItem,
                    ToolTipLocation = ToolTipLocation.Fixed,
                    ForcedShow = DevExpress.Utils.DefaultBoolean.True,
                    ImmediateToolTip = true,
                    Title = !title.IsNullOrEmpty() ? title : String.Empty,
                    Text = title.IsNullOrEmpty() ? text : $".{text}"
                };

                tci.ImageOptions.Image = image;
                ttc.ShowHint(tci);
                return;
            }

            ttc.HideHint();
        }

        #endregion Methods

        #region Events

        #region AttachDatabase

        public event EventHandler<AttachDatabaseEventArgs> AttachDatabase;

        #endregion AttachDatabase

        private EventHandler BackClick;
        
        public event EventHandler BackToPreviousView
        {
            add
            {
                this.BackClick += value;
            }

            remove
            {
                this.BackClick -= value;
            }
        }
        #endregion Events

        private class ConnectionTooltipController : ToolTipController
        {
            public ConnectionTooltipController(System.ComponentModel.IContainer c, Control parent) : base(c)
            {
                AttachStyles.ConnectionToolTip.Apply(this.HtmlTemplate);
                this.ToolTipType = ToolTipType.Html;
                this.ActiveControl = parent;
            }

            /// <summary>
            /// Maps HTML template tags to the active tooltip's fields: Database to the title and
            /// Name to the text. Any other tag, or no active tooltip, gives null, so the window
            /// falls back to the base lookup.
            /// </summary>
            internal object ResolveItemTemplate(string tag)
            {
                return tag switch
                {
                    "Database" => this.ActiveObjectInfo?.Title,
                    "Name" => this.ActiveObjectInfo?.Text,
                    _ => null
                };
            }

            /// <summary>
            /// Prefers the image that the hover handler set on the tooltip info, and falls back to
            /// the base image.
            /// </summary>
            protected override object GetCurrentToolTipImage()
            {
                return this.ActiveObjectInfo?.ImageOptions.Image ?? base.GetCurrentToolTipImage();
            }

            protected override DevExpress.Utils.Win.IToolTipWindow CreateToolWindow()
            {
                return new ConnectionToolTipWindow(this);
            }

            protected override void ShowHintCore(ToolTipControllerShowEventArgs e)
            {
                // For anything other than a list item, the bounds already computed by the view
                // info are kept.
                var location = this.ViewInfo.Bounds.Location;
                var size = this.ViewInfo.Bounds.Size;

                if (this.ActiveObject is DevExpress.XtraEditors.ViewInfo.BaseListBoxViewInfo.ItemInfo ttc)
                {
                    var parent =  this.ActiveControl.PointToScreen(new Point(0));
                    var hint = this.ActiveControl.PointToScreen(new Point(0, ttc.Bounds.Location.Y));
                    var offset = ScaleHelper.CreateScaleHelperByDPI(e.SelectedControl).ScaleHorizontal(18);

                    // The hint goes to the right of the list, a DPI-scaled 18 pixels away and
                    // centred vertically on the item, when it fits within the screen's working
                    // area. Otherwise it goes to the left, aligned with the item's top. For
                    // example, with the list at screen x 100, 240 wide, a 300-wide hint and an
                    // offset of 18, the right edge would be 658. Within a 1920-wide area the hint
                    // is then placed at x 358, and a 60-high hint on a 30-high item sits 15 pixels
                    // above the item's top.
                    location = parent.X + this.ActiveControl.Width + size.Width + offset <= Screen.FromControl(this.ActiveControl).WorkingArea.Right 
                        ? new Point(parent.X + this.ActiveControl.Width + offset, hint.Y - (size.Height - ttc.Bounds.Height) / 2)
                        : new Point(parent.X - size.Width - offset, hint.Y);
                }

                // The view info is recalculated with the chosen location before the base method
                // shows the hint.
                this.ViewInfo.Calculate(e, size, location, this.AllowHtmlText, false);
                base.ShowHintCore(e);
            }
        }

        private class ConnectionToolTipWindow : HtmlToolTipWindow
        {
            public ConnectionToolTipWindow(DevExpress.Utils.ToolTipController c) : base(c)
            {
                // A zero maximum height leaves the height unrestricted, so only the width is
                // capped at 400.
                this.MaximumSize = new Size(400, 0);
            }

            /// <summary>
            /// Asks the controller for the tag's value first, and uses the base lookup only when
            /// the controller returns null.
            /// </summary>
            protected override object GetHtmlValue(string tag, DxHtmlElementBase element)
            {
                if (this.Controller is ConnectionTooltipController c)
                {
                    var value = c.ResolveItemTemplate(tag);

                    if (value != null)
                    {
                        return value;
                    }
                }

                return base.GetHtmlValue(tag, element);
            }
        }

        /// <summary>
        /// Each style is built with a fixed name. Four are applied to the list's item templates and
        /// one to the tooltip controller's template.
        /// </summary>
        private sealed class AttachStyles
        {
            internal static Resources.Style SelectConnection = new SelectConnectionStyle();
            internal static Resources.Style Group = new GroupItemStyle();
            internal static Resources.Style Connection = new ConnectionItemStyle();
            internal static Resources.Style ConnectionToolTip = new ConnectionItemToolTipStyle();
            internal static Resources.Style NoItems = new NoItemsItemStyle();

            internal sealed class SelectConnectionStyle : Resources.Style
            {
                public SelectConnectionStyle() : base("AttachSelectConnection")
                {
                }
            }

            internal sealed class ConnectionItemStyle : Resources.Style
            {
                public ConnectionItemStyle() : base("AttachConnectionItem")
                {
                }
            }

            internal sealed class ConnectionItemToolTipStyle : Resources.Style
            {
                public ConnectionItemToolTipStyle() : base("AttachConnectionItemToolTip")
                {
                }
            }

            internal sealed class GroupItemStyle : Resources.Style
            {
                public GroupItemStyle() : base("AttachGroupItem")
                {
                }
            }

            internal sealed class NoItemsItemStyle : Resources.Style
            {
                public NoItemsItemStyle() : base("AttachNoItemsItem")
                {
                }
            }
        }
    }
}
