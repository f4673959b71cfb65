using System;
using DevExpress.XtraEditors;

namespace Devart.SytaTor.Copilot.View.Attach
{
    class AttachDatabaseConnectionSelector : DevExpress.XtraEditors.ListBoxControl
    {
        //<summary>
        /// XtraListBoxControl renders CustomItemTemplate for whole ListBox when last item hovered. 
        /// This workaround fixes this issue, by that rendering templates only for changed items.
        /// If we need call LastHotItem once more for same item - we are ignore this call.
        /// </summary>
        protected override ListBoxControlHandler CreateHandler()
        {
            return new FixedHoverListBoxControlHandler(this);
        }

        /// <summary>
        /// Handler that reports hover only when the hot item actually changes, so hover listeners
        /// run once per item rather than on every mouse move.
        /// </summary>
        private class FixedHoverListBoxControlHandler : ListBoxControlHandler
        {
            public FixedHoverListBoxControlHandler(BaseListBoxControl c) : base(c)
            {
            }

            public override void OnMouseLeave()
            {
                // Resetting on leave raises a hover with a null item, letting listeners hide
                // anything shown for the last item.
                this.LastHotItem = null;
                base.OnMouseLeave();
            }

            internal DevExpress.XtraEditors.ViewInfo.BaseListBoxViewInfo.ItemInfo HotItem => this.LastHotItem;

            protected override DevExpress.XtraEditors.ViewInfo.BaseListBoxViewInfo.ItemInfo LastHotItem
            {
                get => base.LastHotItem;
                set
                {
                    // Setting the same item again is ignored, which suppresses repeated Hover
                    // events for one item.
                    if (this.LastHotItem != value)
                    {
                        base.LastHotItem = value;
                        ((AttachDatabaseConnectionSelector)this.OwnerControl).OnHover();
                    }
                }
            }
        }

        /// <summary>
        /// Exposes the handler's protected hot item; the cast holds because CreateHandler always
        /// returns FixedHoverListBoxControlHandler.
        /// </summary>
        public new DevExpress.XtraEditors.ViewInfo.BaseListBoxViewInfo.ItemInfo LastHotItem => ((AttachDatabaseConnectionSelector.FixedHoverListBoxControlHandler)this.Handler).HotItem;

        protected override void UpdateBindingManager()
        {
            base.UpdateBindingManager();
            // Remove default selection for non-empty lists.
            this.SelectedIndex = -1;
        }

        /// <summary>
        /// Custom accessors keep the delegate in a field so OnHover can be called from the nested
        /// handler.
        /// </summary>
        private EventHandler hover;

        public event EventHandler Hover
        {
            add => this.hover += value;
            remove => this.hover -= value;
        }

        private void OnHover() => this.hover?.Invoke(this, EventArgs.Empty);
    }
}
