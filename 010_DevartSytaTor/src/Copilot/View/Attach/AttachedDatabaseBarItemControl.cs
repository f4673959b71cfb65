/*
 * Builds a context menu once, in the constructor, from the items of a new DetachDatabaseViewModel,
 * storing each item in its entry's Tag. A click reads the Tag back and raises the matching event,
 * so the item's type decides which event fires. Dispose releases the menu.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Devart.SytaTor.Copilot.ViewModel.Attach;
using DevExpress.XtraBars;

namespace Devart.SytaTor.Copilot.View.Attach
{
    /// <summary>
    /// The menu of the attached database: the items of DetachDatabaseViewModel (refresh, then
    /// detach), shown at a point; choosing one raises Refresh or Detach.
    /// </summary>
    internal class AttachedDatabaseBarItemControl : IDisposable
    {
        private readonly ContextMenuStrip menu = new ContextMenuStrip { Name = "attachedDatabaseMenu" };

        public AttachedDatabaseBarItemControl(BarManager manager)
        {
            foreach (var item in new DetachDatabaseViewModel().Items)
            {
                var menuItem = new ToolStripMenuItem(item.Name, item.Image) { Tag = item };
                menuItem.Click += (s, e) => OnItemClick(((ToolStripMenuItem)s).Tag);
                menu.Items.Add(menuItem);
            }
        }

        public event EventHandler Detach;

        public event EventHandler Refresh;

        public void ShowPopup(Point location)
        {
            menu.Show(location);
        }

        private void OnItemClick(object item)
        {
            // Items that are neither Detach nor Refresh raise nothing. The null checks let a click
            // pass when no handler is attached.
            if (item is DetachDatabaseViewModel.Detach)
                Detach?.Invoke(this, EventArgs.Empty);
            else if (item is DetachDatabaseViewModel.Refresh)
                Refresh?.Invoke(this, EventArgs.Empty);
        }

        public void Dispose()
        {
            menu.Dispose();
        }
    }
}
