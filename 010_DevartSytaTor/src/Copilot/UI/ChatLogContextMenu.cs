/*
 * Builds a two-item popup menu for a chat log and turns clicks on its items into Refresh and
 * Detach events raised by this wrapper. The constructor creates both items, wires each click to a
 * private handler and adds them in that order, refresh first. Show opens the menu at a point, and
 * the nested menu subclass shifts the menu upward by its own height so it opens above that point
 * rather than below it.
 */
using System;
using System.Drawing;
using DevExpress.XtraBars;
using Devart.SytaTor;
using Devart.Shell;
using Devart.Shell.UI.XtraBars;
using Devart.Windows.Forms.XtraBars;

namespace Devart.SytaTor.Copilot.UI
{
    class ChatLogContextMenu
    {
        private readonly ChatLogPopupMenu popupMenu;

        public ChatLogContextMenu(BitmapBarManager barManager)
        {
            Devart.Shell.IImageRepository images = ServiceManager.Images;

            popupMenu = new ChatLogPopupMenu(barManager);

            DBarButtonItem refreshItem = new DBarButtonItem(barManager, ShellSR.RefreshCmdText, images.GetImageIndex(43)) { Name = "btRefresh" };
            DBarButtonItem detachItem = new DBarButtonItem(barManager, CopilotSR.DetachCommandText, images.GetImageIndex(8)) { Name = "btDetach" };

            // Handlers are attached before the items go into the menu, so an item is never shown
            // without its click handler.
            refreshItem.ItemClick += OnRefreshItemClick;
            detachItem.ItemClick += OnDetachItemClick;
            popupMenu.AddItem(refreshItem);
            popupMenu.AddItem(detachItem);
        }

        public void Show(System.Drawing.Point location)
        {
            popupMenu.ShowPopup(location);
        }

        public event EventHandler Detach;

        public event EventHandler Refresh;

        private void OnRefreshItemClick(object sender, ItemClickEventArgs e)
        {
            // With no subscribers the null-conditional call makes a click do nothing; the sender
            // passed on is this wrapper, not the clicked bar item.
            Refresh?.Invoke(this, EventArgs.Empty);
        }

        private void OnDetachItemClick(object sender, ItemClickEventArgs e)
        {
            Detach?.Invoke(this, EventArgs.Empty);
        }
        private class ChatLogPopupMenu : DPopupMenu
        {
            public ChatLogPopupMenu(BarManager barManager) : base(barManager)
            {
            }

            protected override DevExpress.XtraBars.ViewInfo.LocationInfo CalcLocationInfo(System.Drawing.Point location)
            {
                // Location is a struct copy, so the caller's point is untouched; e.g. Y=500 with a
                // 120-pixel-high sub-control becomes Y=380 before base placement runs.
                location.Y -= SubControl.Bounds.Height;
                return base.CalcLocationInfo(location);
            }
        }
    }
}
