/*
 * Beak form for a flyout that puts its beak at a given offset and also works for owners that are
 * not hosted on a Form. Its view info builds a left-side layout strategy, and that strategy reads
 * HotPosition back from this form. A negative position falls back to the default beak placement.
 * When there is no owner form, the parent-form hooks are skipped, and hiding moves focus to the
 * outermost container control instead.
 */
namespace FindInvalidObjectsViews
{
    using DevExpress.Skins;
    using DevExpress.Utils;
    using DevExpress.Utils.Drawing;
    using System.Drawing;
    using System.Windows.Forms;

    internal class PositionedBeakForm : FlyoutPanelBeakForm
    {
        private class PositionedBeakFormViewInfo : BeakFormViewInfo
        {
            public PositionedBeakFormViewInfo(PositionedBeakForm form) : base(form)
            {
            }

            public override BeakFormLayoutStrategyBase GetLayoutStrategy()
            {
                return new PositionedLayoutStrategy(BeakSize, base.BeakForm);
            }
        }

        private class PositionedLayoutStrategy : BeakFormLeftLayoutStrategy
        {
            public PositionedLayoutStrategy(Size beakSize, FlyoutPanelBeakForm form) : base(beakSize, form)
            {
            }

            /// <summary>
            /// Example: a HotPosition of 40 returns 40, while -1 returns whatever the base strategy
            /// computes.
            /// </summary>
            protected override int GetHotPos()
            {
                int position = ((PositionedBeakForm)base.BeakForm).HotPosition;
                if (position < 0)
                {
                    return base.GetHotPos();
                }

                return position;
            }
        }

        private int hotPosition;

        public PositionedBeakForm(Control owner, FlyoutPanel flyoutPanel, FlyoutPanelOptions options, int position) : base(owner, flyoutPanel, options)
        {
            HotPosition = position;
            ((UserControl)flyoutPanel).BorderStyle = BorderStyle.None;
        }

        public int HotPosition
        {
            get { return hotPosition; }
            private set { hotPosition = value; }
        }

        /// <summary>
        /// A null form is accepted, so the flyout can still display when its owner sits outside any
        /// Form.
        /// </summary>
        protected override bool CanDisplayFlyout(Form form)
        {
            if (form == null)
            {
                return true;
            }

            return base.CanDisplayFlyout(form);
        }

        protected override void SubscribeOnParentEvents()
        {
            if (this.GetOwnerForm() == null)
            {
                return;
            }
            base.SubscribeOnParentEvents();
        }

        protected override void UnSubscribeOnParentEvents()
        {
            if (this.GetOwnerForm() == null)
            {
                return;
            }
            base.UnSubscribeOnParentEvents();
        }

        protected override void EnsureParentForm()
        {
            if (this.GetOwnerForm() == null)
            {
                return;
            }
            base.EnsureParentForm();
        }

        public override bool HideToolWindow(bool immediate)
        {
            if (this.GetOwnerForm() == null && this.ActivateOwnerFormBeforeHide)
            {
                ContainerControl container = null;
                // The loop walks every parent without stopping, so container ends up as the
                // outermost ContainerControl in the chain. If there is none, it stays null and
                // nothing is focused.
                for (Control control = this.OwnerControl; control != null; control = control.Parent)
                {
                    container = control as ContainerControl ?? container;
                }
                container?.Focus();
            }
            return base.HideToolWindow(immediate);
        }

        protected override BeakFormViewInfo CreateViewInfo()
        {
            return new PositionedBeakFormViewInfo(this);
        }
    }
}
