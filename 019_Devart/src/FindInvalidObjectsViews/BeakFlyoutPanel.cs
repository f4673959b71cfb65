/*
 * Flyout panel whose beak form is a PositionedBeakForm carrying the BeakPosition offset.
 * BeakPosition is read only when the beak form is created, so it should be set before then. Escape
 * hides the popup, and hiding while the popup is open closes the beak form immediately.
 */
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using System.Windows.Forms;

namespace FindInvalidObjectsViews
{
    internal class BeakFlyoutPanel : FlyoutPanel
    {
        private int beakPosition;

        public BeakFlyoutPanel()
        {
            base.Hiding += new FlyoutPanelEventHandler(OnHiding);
        }

        private void OnHiding(object sender, FlyoutPanelEventArgs e)
        {
            if (base.IsPopupOpen)
            {
                base.HideBeakForm(true);
            }
        }

        public int BeakPosition
        {
            get { return beakPosition; }
            set { beakPosition = value; }
        }

        /// <summary>
        /// After HidePopup, Escape still goes on to the base handler, so the key is not consumed
        /// here.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.Escape)
            {
                base.HidePopup();
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        protected override FlyoutPanelToolForm CreateFlyoutPanelBeakFormInstance(Control owner, FlyoutPanel flyoutPanel, BeakFlyoutPanelOptions options)
        {
            return new PositionedBeakForm(owner, flyoutPanel, options, BeakPosition);
        }
    }
}
