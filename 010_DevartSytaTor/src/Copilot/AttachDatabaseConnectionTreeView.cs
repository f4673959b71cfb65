/*
 * Builds a picker control that shows database connections in a filterable tree, with a back button
 * beside the filter box. An MVVMContext creates the view model from the IoC container, and the
 * tree's Decorator and EmptyViewStatusProvider are bound to it. Double-clicking a single selected
 * node sends its Title cell value to the view model, which turns it into a connection and database
 * name, and the control then raises DatabaseSelected. The back button raises BackButtonClicked,
 * and ClearFilter empties the filter text and asks the view model to refill the data.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Devart.SytaTor.Copilot.View.Attach;
using Devart.SytaTor.Copilot.ViewModel.Attach;
using Devart.Windows.Forms.Data;
using Devart.Windows.Forms.Drawing;
using Devart.Windows.Forms.XtraEditors;
using Devart.Windows.Forms.XtraTreeList;
using DevExpress.XtraTreeList;
using DevExpress.Utils.MVVM;
using Devart.Windows.Forms;
using Devart.Shell;
using Devart.Shell.Controls;
using Devart.SytaTor.Copilot.Resources;

namespace Devart.SytaTor.Copilot {
    /// <summary>
    ///     Represents a tree of database connections to pick a database from.
    /// </summary>
    internal class AttachDatabaseConnectionTreeView : DXtraUserControl {
        /// <summary>
        /// Owns the view model; the ViewModel property resolves it through this context on every
        /// access.
        /// </summary>
        private readonly MVVMContext _context;
        private readonly CustomTreeList _treeList;
        private readonly FilterEdit _edFilter;

        /// <summary>
        ///     Initializes a new instance of the <see cref="AttachDatabaseConnectionTreeView" /> class.
        /// </summary>
        public AttachDatabaseConnectionTreeView(IIocContainer iocContainer){

            // The context is added to Components, and the IoC container is passed to the
            // AttachDatabaseConnectionTreeViewModel constructor.
            _context = new MVVMContext(Components) {
                ContainerControl = this,
                ViewModelType = typeof(AttachDatabaseConnectionTreeViewModel),
                ViewModelConstructorParameter = iocContainer
            };

            var tableLayoutPanel = new DTableLayoutPanel {
                Name = "tlpLayout",
            };

            _edFilter = new FilterEdit {
                Name = "edFilter",
                Margin = Padding.Empty,
                Dock = DockStyle.Fill,

                EditorAutoHeight = false,
            };

            // Assigning the filter editor here links the text typed in edFilter to this tree list.
            CustomTreeList treeList = new CustomTreeList {
                Name = "treeList",
                Filter = _edFilter,
                MenuManager = (ServiceManager.MainWindow as IBarManagerProvider)?.BarManager,
            };

            _treeList = treeList;

            _treeList.OptionsView.ShowRoot = true;

            // Transparent row and empty-area backgrounds let the control's own background show
            // through the tree.
            _treeList.Appearance.Empty.BackColor = Color.Transparent;
            _treeList.Appearance.Row.BackColor = Color.Transparent;
            // The double-click handler reads cell values from this column by the name "Title", so
            // both places must use the same name.
            _treeList.Columns.AddVisible("Title");

            // The button is sized as a square matching the filter editor's height before
            // autoscaling, so both controls line up in the first row.
            var button = new DevExpress.XtraEditors.SimpleButton {
                Name = "btBack",
                PaintStyle = DevExpress.XtraEditors.Controls.PaintStyles.Light,
                Size = new System.Drawing.Size(_edFilter.Height, _edFilter.Height),
                Margin = Padding.Empty,

                ImageOptions = {
                    SvgImage = Images.CollapseLeft,
                    SvgImageSize = ImageResource.Size_16x16,
                }
            };

            // Row 0 holds the button in column 0 and the filter in column 1; row 1 holds the tree,
            // spanning both columns and taking the remaining height.
            tableLayoutPanel.BeginLayout()
                .Add(button, 0, 0)
                .Add(_edFilter, 1, 0)
                    .FillHorizontally()
                .Add(_treeList, 0, 1)
                    .IndentTop(1)
                    .ColSpan(2)
                    .FillVertically()
            .EndLayout();

            Controls.Add(tableLayoutPanel);

            var fluentAPI = _context.OfType<AttachDatabaseConnectionTreeViewModel>();

            // The handler is given the tree list and the view model's Data before the bindings
            // below are set up.
            new AttachDatabaseConnectionTreeViewModel.PopulateHandler(_treeList, fluentAPI.ViewModel.Data);

            fluentAPI.SetBinding(_treeList, tl => tl.Decorator, vm => vm.Decorator);
            fluentAPI.SetBinding(_treeList, tl => tl.EmptyViewStatusProvider, vm => vm.EmptyViewStatusProvider);

            _treeList.DoubleClick += OnTreeListDoubleClick;
            button.Click += OnButtonClicked;

            // Scaling runs last so that every child control added above is scaled together.
            Scaling.AutoScale(this, AutoScaleMode.Font);
        }

        /// <summary>
        ///     Gets the <see cref="AttachDatabaseConnectionTreeViewModel" />.
        /// </summary>
        private AttachDatabaseConnectionTreeViewModel ViewModel => _context.GetViewModel<AttachDatabaseConnectionTreeViewModel>();

        /// <summary>
        ///     Clears the filter and reloads the data.
        /// </summary>
        public void ClearFilter() {
            // The text is reset first, so the refill below runs with an empty filter.
            _edFilter.ResetText();

            ViewModel.Fill();
        }

        private void OnTreeListDoubleClick(object sender, EventArgs e) {
            // Acts only when exactly one node is selected; no selection or a multi-selection does
            // nothing.
            if (sender is TreeList treeList && treeList.Selection.Count == 1) {
                var node = treeList.Selection.FirstOrDefault();
                if (node != null) {
                    (IDataConnectionSupport connectionSupport, string databaseName)? target = ViewModel.AsConnectionDatabaseName(treeList.GetRowCellValue(node, "Title"));

                    // A null result from AsConnectionDatabaseName means no event is raised for
                    // that node.
                    if (target != null)
                        OnDatabaseSelected(new AttachDatabaseEventArgs(target.Value.Item1, target.Value.Item2));
                }
            }
        }

        #region Events

        /// <summary>
        ///     Occurs when a database has been selected.
        /// </summary>
        public event EventHandler<AttachDatabaseEventArgs>? DatabaseSelected;

        /// <summary>
        ///     Occurs when the back button has been clicked.
        /// </summary>
        public event EventHandler? BackButtonClicked;
        #endregion
        #region Event Helpers

        private void OnDatabaseSelected(AttachDatabaseEventArgs args) {
            DatabaseSelected?.Invoke(this, args);
        }

        private void OnButtonClicked(object sender, EventArgs e) {
            BackButtonClicked?.Invoke(this, EventArgs.Empty);
        }

        #endregion
    }
}
