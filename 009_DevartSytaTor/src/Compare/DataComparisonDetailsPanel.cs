/*
 * Builds the button strip of the data comparison details panel. It holds toggle buttons for find,
 * visible columns, locking key columns, hiding unmodified columns and hiding empty columns, plus a
 * small grid of four arrows for moving between differences. The constructor creates every button,
 * wires its Click handler and places it into the inherited tlpLayoutButtons grid, so the fields
 * are set only once construction completes. Each click handler invokes a shell command by name and
 * scope, leaving the command to act on the comparison document. The boolean properties let callers
 * read and set each toggle's Pushed and Visible state, and collapsing the panel hides the whole
 * strip together.
 */
using System;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Devart.Shell.Core.Interfaces.Services.Command;
using static Devart.Shell.ServiceManager;

namespace Devart.SytaTor.Compare
{
    public class DataComparisonDetailsPanel : SourceTargetPanelSmall
    {
        readonly Devart.Windows.Forms.XtraEditors.TransparentButton btNextDifference;
        readonly Devart.Windows.Forms.XtraEditors.TransparentButton btLockKeyColumns;
        readonly Devart.Windows.Forms.XtraEditors.TransparentButton btHideUnmodifiedColumns;
        readonly Devart.Windows.Forms.XtraEditors.TransparentButton btVisibleColumns;
        readonly Devart.Windows.Forms.XtraEditors.TransparentButton btFind;
        readonly Devart.Windows.Forms.XtraEditors.TransparentButton btHideEmptyColumns;
        readonly Devart.Windows.Forms.XtraEditors.TransparentButton btPreviousDifference;
        readonly Devart.Windows.Forms.XtraEditors.TransparentButton btUpDifference;
        readonly Devart.Windows.Forms.XtraEditors.TransparentButton btDownDifference;
        /// <summary>
        /// Nested grid of 3 columns by 2 rows that hosts the four navigation arrows. It sits in a
        /// single cell of the outer strip, so hiding it hides all four arrows at once.
        /// </summary>
        readonly Devart.Windows.Forms.DTableLayoutPanel tlpNavigator;

        public DataComparisonDetailsPanel()
        {
            Name = nameof(DataComparisonDetailsPanel);

            // Square edge for the navigator: image width plus 8 pixels. Left and right arrows take
            // half this width and the full height, while up and down arrows take the full width
            // and half the height. For a 16-pixel image this gives 24, so the side buttons are
            // 12x24 and the middle pair are 24x12 each, stacking into one 24x24 square.
            int buttonWidth = Images.ImageSize.Width + 8;

            // The tooltip comes from the Find command in the Standard scope, with its shortcut
            // looked up on the Global shortcut page; the tooltip is an empty string if no such
            // command is registered.
            btFind = new Devart.Windows.Forms.XtraEditors.TransparentButton() { Anchor = AnchorStyles.None,
                AutoSize = true,
                ImageIndex = Images.GetImageIndex(11),
                ImageList = Images.ImageList,
                Margin = Devart.Windows.Forms.Paddings.DefaultMargin,
                Name = "btFind",
                ToolTip = GetCommandToolTip("Find", "Standard", shortcutPageName: "Global")};
            btFind.Click += this.btFind_Click;
            btVisibleColumns = new Devart.Windows.Forms.XtraEditors.TransparentButton() { Anchor = AnchorStyles.None,
                AutoSize = true,
                ImageIndex = Images.GetImageIndex(2216),
                ImageList = Images.ImageList,
                Margin = Devart.Windows.Forms.Paddings.DefaultMargin,
                Name = "btVisibleColumns",
                ToolTip = CompareSR.DataComparisonDetailsPanel_btVisibleColumns_ToolTip };
            btVisibleColumns.Click += this.btVisibleColumns_Click;
            // Starts pushed, so KeyColumnsLocked reports true until a caller changes it.
            btLockKeyColumns = new Devart.Windows.Forms.XtraEditors.TransparentButton() { Anchor = AnchorStyles.None,
                AutoSize = true,
                ImageIndex = Images.GetImageIndex(1825),
                ImageList = Images.ImageList,
                Margin = Devart.Windows.Forms.Paddings.DefaultMargin,
                Name = "btLockKeyColumns",
                Pushed = true,
                ToolTip = CompareSR.LockKeyColumnsToolTip };
            btLockKeyColumns.Click += this.btLockKeyColumns_Click;
            btHideUnmodifiedColumns = new Devart.Windows.Forms.XtraEditors.TransparentButton() { Anchor = AnchorStyles.None,
                AutoSize = true,
                ImageIndex = Images.GetImageIndex(1827),
                ImageList = Images.ImageList,
                Margin = Devart.Windows.Forms.Paddings.DefaultMargin,
                Name = "btHideUnmodifiedColumns",
                Pushed = false,
                ToolTip = CompareSR.HideUnmodifiedColumnsToolTip };
            btHideUnmodifiedColumns.Click += this.btHideUnmodifiedColumns_Click;
            // The initial pushed state is read from the DataComparisonCommon HideEmptyColumns
            // option, so the button matches the stored setting when the panel opens.
            btHideEmptyColumns = new Devart.Windows.Forms.XtraEditors.TransparentButton() { Anchor = AnchorStyles.None,
                AutoSize = true,
                ImageIndex = Images.GetImageIndex(1842),
                ImageList = Images.ImageList,
                Margin = Devart.Windows.Forms.Paddings.DefaultMargin,
                Name = "btHideEmptyColumns",
                Pushed = Devart.Shell.ServiceManager.Options.GetValue<bool>("DataComparisonCommon", "HideEmptyColumns"),
                ToolTip = CompareSR.HideEmptyColumnsToolTip };
            btHideEmptyColumns.Click += this.btHideEmptyColumns_Click;
            btPreviousDifference = new Devart.Windows.Forms.XtraEditors.TransparentButton() {
                ImageIndex = Images.GetImageIndex(52),
                ImageList = Images.ImageList,
                ImageLocation = DevExpress.XtraEditors.ImageLocation.MiddleCenter,
                Margin = new Padding(0),
                Name = "btPreviousDifference",
                Size = new Size(buttonWidth / 2, buttonWidth),
                ToolTip = GetCommandToolTip("NavigatePreviousDifference", "DocumentCompare", "Comparison") };
            // All four arrows share OnButtonClick, which tells them apart by comparing the sender
            // reference.
            btPreviousDifference.Click += this.OnButtonClick;
            btNextDifference = new Devart.Windows.Forms.XtraEditors.TransparentButton() {
                ImageIndex = Images.GetImageIndex(53),
                ImageList = Images.ImageList,
                ImageLocation = DevExpress.XtraEditors.ImageLocation.MiddleCenter,
                Margin = new Padding(0),
                Name = "btNextDifference",
                Size = new Size(buttonWidth / 2, buttonWidth),
                ToolTip = GetCommandToolTip("NavigateNextDifference", "DocumentCompare", "Comparison")};
            btNextDifference.Click += this.OnButtonClick;
            btUpDifference =  new Devart.Windows.Forms.XtraEditors.TransparentButton() {
                ImageIndex = Images.GetImageIndex(55),
                ImageList = Images.ImageList,
                ImageLocation = DevExpress.XtraEditors.ImageLocation.MiddleCenter,
                Margin = new Padding(0),
                Name = "btUpDifference",
                Size = new Size(buttonWidth, buttonWidth / 2),
                ToolTip = GetCommandToolTip("NavigatePreviousDifferenceInColumn", "DocumentCompare", "Comparison") };
            btUpDifference.Click += OnButtonClick;
            btDownDifference =  new Devart.Windows.Forms.XtraEditors.TransparentButton() {
                ImageIndex = Images.GetImageIndex(54),
                ImageList = Images.ImageList,
                ImageLocation = DevExpress.XtraEditors.ImageLocation.MiddleCenter,
                Margin = new Padding(0),
                Name = "btDownDifference",
                Size = new Size(buttonWidth, buttonWidth / 2),
                ToolTip = GetCommandToolTip("NavigateNextDifferenceInColumn", "DocumentCompare", "Comparison") };
            btDownDifference.Click += OnButtonClick;
            ButtonLayoutToolTip = CompareSR.DataCompareToolWindowCmdToolTip;

            tlpNavigator = new Devart.Windows.Forms.DTableLayoutPanel() {
                Margin = Devart.Windows.Forms.Paddings.DefaultMargin,
                Name = "tlpNavigator"};
            // Layout is suspended while the grid is filled, then resumed with false so that no
            // layout pass runs before the outer strip is laid out.
            tlpNavigator.SuspendLayout();
            tlpNavigator.InitColumnStyles(3);
            tlpNavigator.InitRowStyles(2,
                (0, new RowStyle(SizeType.Percent, 50F)),
                (1, new RowStyle(SizeType.Percent, 50F)));
            // Column 0 holds previous and column 2 holds next; column 1 stacks up in row 0 over
            // down in row 1, forming a left, up, down, right cross.
            tlpNavigator.Controls.Add(this.btPreviousDifference, 0, 0);
            tlpNavigator.Controls.Add(this.btUpDifference, 1, 0);
            tlpNavigator.Controls.Add(this.btDownDifference, 1, 1);
            tlpNavigator.Controls.Add(this.btNextDifference, 2, 0);
            // Without the row span, the side arrows would be confined to the top half-height row
            // and fall out of line with the stacked middle pair.
            tlpNavigator.SetRowSpan(this.btPreviousDifference, 2);
            tlpNavigator.SetRowSpan(this.btNextDifference, 2);

            tlpNavigator.ResumeLayout(false);

            tlpLayoutButtons.SuspendLayout();
            // The inherited strip gets one full-height row and six columns, one per control added
            // below, with the navigator grid last.
            this.tlpLayoutButtons.InitRowStyles(1,
                (0, new RowStyle(SizeType.Percent, 100F)));
            this.tlpLayoutButtons.InitColumnStyles(6);
            this.tlpLayoutButtons.Controls.Add(Devart.Windows.Forms.Paddings.StickLeft(this.btFind), 0, 0);
            this.tlpLayoutButtons.Controls.Add(this.btVisibleColumns, 1, 0);
            this.tlpLayoutButtons.Controls.Add(this.btLockKeyColumns, 2, 0);
            this.tlpLayoutButtons.Controls.Add(this.btHideUnmodifiedColumns, 3, 0);
            this.tlpLayoutButtons.Controls.Add(this.btHideEmptyColumns, 4, 0);
            this.tlpLayoutButtons.Controls.Add(this.tlpNavigator, 5, 0);
            this.tlpLayoutButtons.ResumeLayout(false);
        }

        /// <summary>
        /// When collapsed, every control added to the strip is hidden; when expanded, all six are
        /// shown again, regardless of any earlier setting made through the Visible properties. The
        /// null check guards a call that arrives before the constructor body has assigned the
        /// fields.
        /// </summary>
        protected override void OnCollapsedChanged()
        {
            if (tlpNavigator != null)
                tlpNavigator.Visible =
                    btLockKeyColumns.Visible =
                    btHideUnmodifiedColumns.Visible =
                    btHideEmptyColumns.Visible =
                    btFind.Visible =
                    btVisibleColumns.Visible = !Collapsed;
             base.OnCollapsedChanged();
        }

        /// <summary>
        /// These properties map straight onto the buttons: the plain ones read and write Pushed,
        /// and the ones ending in Visible read and write Visible.
        /// </summary>
        public bool HideUnmodifiedColumns
        {
            get { return btHideUnmodifiedColumns.Pushed; }
            set { btHideUnmodifiedColumns.Pushed = value; }
        }

        public bool HideUnmodifiedColumnsVisible
        {
            get { return btHideUnmodifiedColumns.Visible; }
            set { btHideUnmodifiedColumns.Visible = value; }
        }

        public bool HideEmptyColumns
        {
            get { return this.btHideEmptyColumns.Pushed; }
            set
            {
                this.btHideEmptyColumns.Pushed = value;
            }
        }

        public bool HideEmptyColumnsVisible
        {
            get { return btHideEmptyColumns.Visible; }
            set { btHideEmptyColumns.Visible = value; }
        }

        public bool KeyColumnsLocked
        {
            get { return btLockKeyColumns.Pushed; }
            set { btLockKeyColumns.Pushed = value; }
        }

        public bool KeyColumnsLockedVisible
        {
            get { return btLockKeyColumns.Visible; }
            set { btLockKeyColumns.Visible = value; }
        }

        /// <summary>
        /// Shows or hides all four arrows together through their shared grid.
        /// </summary>
        public bool DifferenceNavigatorVisible
        {
            get { return tlpNavigator.Visible; }
            set { tlpNavigator.Visible = value; }
        }
        public bool VisibleColumnsButtonVisible
        {
            get { return btVisibleColumns.Visible; }
            set { btVisibleColumns.Visible = value; }
        }

        /// <summary>
        /// Returns an empty string if the command is not registered. It returns the bare command
        /// tooltip when no shortcut manager service exists or no shortcut is found on
        /// shortcutPageName. Otherwise it returns "tooltip (shortcut)", so a tooltip Find with
        /// shortcut Ctrl+F becomes Find (Ctrl+F).
        /// </summary>
        string GetCommandToolTip(string cmdName, string scope, string shortcutPageName)
        {
            var cmd = Devart.Shell.ServiceManager.Commands.FindCommand(cmdName, scope);
            if (cmd == null)
                return string.Empty;
            var resultToolTip = cmd.ToolTip;
            // Checked before calling SytaTorUtils.GetShortcut, so a shortcut lookup is attempted
            // only while a shortcut manager service is registered.
            if (Devart.Shell.ServiceManager.TryGetService<Devart.Shell.IShortcutManager>() == null)
                return resultToolTip;
            string shortcut = SytaTorUtils.GetShortcut(shortcutPageName, cmd);
            if (!string.IsNullOrEmpty(shortcut))
                resultToolTip = string.Format(CultureInfo.CurrentCulture, "{0} ({1})", cmd.ToolTip, shortcut);
            return resultToolTip;
        }

        /// <summary>
        /// Looks up the Find command on each click and invokes it with this panel as the argument.
        /// </summary>
        void btFind_Click(object sender, EventArgs e)
        {   
            var cmd = Devart.Shell.ServiceManager.Commands.FindCommand("Find", "Standard");
            Devart.Shell.ServiceManager.Commands.InvokeCommand(cmd, this);
        }

        /// <summary>
        /// Invokes LockKeyColumns in the DocumentCompare scope, passing the panel; the button's
        /// Pushed flag is read separately through KeyColumnsLocked.
        /// </summary>
        void btLockKeyColumns_Click(object sender, EventArgs e)
        {   
            var cmd = Devart.Shell.ServiceManager.Commands.FindCommand("LockKeyColumns", "DocumentCompare");
            Devart.Shell.ServiceManager.Commands.InvokeCommand(cmd, this);
        }

        void btHideEmptyColumns_Click(object sender, EventArgs e)
        {   
            // Invokes by name and scope without a separate lookup, and passes null as the argument
            // instead of the panel.
            Devart.Shell.ServiceManager.Commands.InvokeCommand("DataCompareHideEmptyColumns", "DocumentCompare", null);
        }
        void btVisibleColumns_Click(object sender, EventArgs e)
        {   
            // Invokes DataCompareResultVisibleColumns with the panel as the argument, like the
            // other toolbar toggles.
            var cmd = Devart.Shell.ServiceManager.Commands.FindCommand("DataCompareResultVisibleColumns", "DocumentCompare");
            Devart.Shell.ServiceManager.Commands.InvokeCommand(cmd, this);
        }

        void btHideUnmodifiedColumns_Click(object sender, EventArgs e)
        {   
            var cmd = Devart.Shell.ServiceManager.Commands.FindCommand("HideUnmodifiedColumns", "DocumentCompare");
            Devart.Shell.ServiceManager.Commands.InvokeCommand(cmd, this);
        }

        /// <summary>
        /// Maps the clicked arrow to its navigation command: left to the previous difference, right
        /// to the next, up to the previous difference in the column, and down to the next in the
        /// column. These are the same commands whose tooltips were set in the constructor. The
        /// command is invoked with a null argument, unlike the toggles, which pass the panel.
        /// </summary>
        void OnButtonClick(object sender, EventArgs e)
        {
            ICommand cmd = null;
            if (sender == btNextDifference)
                cmd = Devart.Shell.ServiceManager.Commands.FindCommand("NavigateNextDifference", "DocumentCompare");
            else if (sender == btPreviousDifference)
                cmd = Devart.Shell.ServiceManager.Commands.FindCommand("NavigatePreviousDifference", "DocumentCompare");
            else if (sender == btUpDifference)
                cmd = Devart.Shell.ServiceManager.Commands.FindCommand("NavigatePreviousDifferenceInColumn", "DocumentCompare");
            else if (sender == btDownDifference)
                cmd = Devart.Shell.ServiceManager.Commands.FindCommand("NavigateNextDifferenceInColumn", "DocumentCompare");

            Devart.Shell.ServiceManager.Commands.InvokeCommand(cmd, null);
        }
    }
}
