using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils.MVVM;
using Devart.SytaTor.Copilot;
using Devart.SytaTor.Copilot.Data;
using Devart.SytaTor.Copilot.View;
using Devart.SytaTor.Copilot.ViewModel.ChatList;
using Devart.Shell;
using Devart.Shell.Core.Interfaces.Services.Command;
using Devart.Shell.Common;
using Devart.Windows.Forms;
using DevExpress.XtraBars.Navigation;
using Devart.Windows.Forms.XtraEditors;
using Devart.Windows.Forms.XtraWaitForm;

namespace Devart.SytaTor.Copilot {
    /// <summary>
    ///     Represents a control displaying sessions view
    /// </summary>
    internal class SessionsView : DXtraUserControl, ICommandTarget {
        private readonly MVVMContext _context;
        private readonly CommandTargetHelper _commandTargetHelper;
        private IDisposable _overlay;

        private readonly SessionsListView _control;

        /// <summary>
        ///     Initializes a new instance of the <see cref="SessionsView" /> class.
        /// </summary>
        /// <param name="iocContainer">The IoC container.</param>
        /// <param name="toolTipController">The tool tip controller.</param>
        public SessionsView(IIocContainer iocContainer, DevExpress.Utils.ToolTipController toolTipController) {
            // The initial size is set before scaling so that AutoScale adjusts it along with the
            // children.
            ClientSize = new Size(400, 200);

            _commandTargetHelper = new CommandTargetHelper();

            _context = new MVVMContext(Components) {
                ContainerControl = this,
                ViewModelType = typeof(SessionsViewModel),
                ViewModelConstructorParameter = iocContainer
            };

            var sessionList = new SessionsListView {
                Name = "lvSessions",
                Dock = DockStyle.Fill,
                ToolTipController = toolTipController
            };

            _control = sessionList;

            InitializeBindings();

            var scrollableControl = new DScrollableControl {
                Name = "scMain",
                Padding = new Padding(8, 0, 8, 4)
            };
            scrollableControl.Controls.Add(_control);

            Controls.Add(scrollableControl);

            Scaling.AutoScale(this, AutoScaleMode.Font);

            // This runs after auto scaling, so the minimum scroll size uses the scaled client
            // size.
            scrollableControl.AutoScrollMinSize = ClientSize;
        }

        /// <summary>
        ///     Disposes this object's resources.
        /// </summary>
        /// <param name="disposing">
        ///     true to dispose both managed and unmanaged resources; false to
        ///     dispose only unmanaged resources.
        /// </param>
        protected override void Dispose(bool disposing) {
            // The loading overlay may still be showing when the control goes away, so it is
            // disposed here.
            _overlay?.Dispose();

            base.Dispose(disposing);
        }

        /// <summary>
        ///     Gets the <see cref="SessionsViewModel" /> associated with this view.
        /// </summary>
        SessionsViewModel ViewModel => _context.GetViewModel<SessionsViewModel>();

        /// <summary>
        ///     Updates the target command state.
        /// </summary>
        /// <param name="cmd">The target command.</param>
        /// <param name="parameter">The command parameter.</param>
        /// <returns></returns>
        public CommandStatus UpdateCommand(ICommand cmd, object parameter) {
            return _commandTargetHelper.UpdateCommand(cmd, parameter);
        }

        /// <summary>
        ///     Executes the target command.
        /// </summary>
        /// <param name="cmd">The target command.</param>
        /// <param name="parameter">The command parameter.</param>
        /// <returns></returns>
        public CommandStatus InvokeCommand(ICommand cmd, object parameter) {
            return _commandTargetHelper.InvokeCommand(cmd, parameter);
        }

        /// <summary>
        ///     Raises the VisibleChanged event.
        /// </summary>
        /// <param name="e">A EventArgs that contains the event data.</param>
        protected override void OnVisibleChanged(EventArgs e) {
            base.OnVisibleChanged(e);
            // The tree is rebuilt from the current sessions each time the view becomes visible and
            // cleared when hidden. Sessions changed while hidden are therefore picked up on the
            // next show.
            if (Visible)
                OnSessionsChanged(ViewModel.Sessions);
            else
                ClearView();
        }

        /// <summary>
        ///     Clears the view.
        /// </summary>
        private void ClearView() {
            _control.Clear();
        }

        /// <summary>
        ///     Builds structure from a specified collection of sessions.
        /// </summary>
        /// <param name="sessions">A collection of sessions.</param>
        private void BuildSessionsStructure(IEnumerable<CopilotSessionModel> sessions) {
            // The tree is cleared first so a rebuild replaces the old groups instead of adding to
            // them.
            ClearView();

            // Sessions are sorted newest first before grouping, and GroupBy keeps first-seen
            // order, so groups come out newest first and each group's sessions stay newest first.
            // The dictionary is enumerated in that insertion order here, but Dictionary does not
            // guarantee it.
            var sortedList = sessions.OrderByDescending(s => s.ModifiedDate)
                .GroupBy(m => DateLabel(m.ModifiedDate))
                .ToDictionary(k => k.Key, e => e.ToList());

            foreach (KeyValuePair<string, List<CopilotSessionModel>> group in sortedList) {
                AccordionControlElement dateElement = new AccordionControlElement(ElementStyle.Group) { Text = group.Key };

                _control.Elements.Add(dateElement);

                foreach (CopilotSessionModel session in group.Value) {
                    AccordionControlElement sessionElement = new AccordionControlElement(style: ElementStyle.Item) {
                        Text = session.Name, Hint = session.Name, Tag = session, Enabled = true
                    };

                    dateElement.Elements.Add(sessionElement);
                }
            }

            // Every date group is expanded so all sessions can be seen without clicking.
            _control.ExpandAll();
        }

        private void InitializeBindings() {
            // The shell's Find command in the Standard group opens the session list filter.
            _commandTargetHelper.RegisterCommandHandlers("Find", "Standard", FindCommand, null);

            var fluentAPI = _context.OfType<SessionsViewModel>();

            // The binding converts one way only: the selected element's Tag becomes the selected
            // session. Both items and group headers are built here, and a group header's Tag holds
            // no session.
            fluentAPI.SetBinding(_control, m => m.SelectedElement, vm => vm.SelectedSession,
                null, s => (CopilotSessionModel)s.Tag); // fromTarget
            fluentAPI.SetTrigger(vm => vm.Sessions, OnSessionsChanged);
            fluentAPI.WithEvent<EventArgs>(_control, "DoubleClick")
                .EventToCommand(x => x.ActivateSessionAsync);
            fluentAPI.WithEvent<EventArgs>(_control, "DeleteElement")
                .EventToCommand(x => x.DeleteSession);
            fluentAPI.WithEvent<ElementEditEventArgs>(_control, "EditElement")
                .EventToCommand(x => x.EditSessionName, (ElementEditEventArgs args) => args.NewValue);
            fluentAPI.SetTrigger(vm => vm.IsLoading, OnIsLoadingChanged);
        }

        #region Commands

        /// <summary>
        ///     Handles the Copilot "Find" command.
        /// </summary>
        /// <param name="cmd">The "Find" command.</param>
        /// <param name="status">The updated command status.</param>
        /// <param name="parameter">The command parameter.</param>
        private void FindCommand(ICommand cmd, ref CommandStatus status, object parameter) {
            _control.ShowFilter();
        }

        #endregion

        #region Triggers

        /// <summary>
        /// Maps a modification date to its group header by calendar day, so time of day is ignored.
        /// With today as the 15th, the 15th gives Today, the 14th gives Yesterday, and the 1st
        /// falls in the previous 30 days.
        /// </summary>
        private static string DateLabel(DateTime modifiedDate) {
            DateTime targetDate = modifiedDate.Date;

            if (targetDate == DateTime.Today)
                return CopilotSR.SessionsViewTodayGroup;

            if (targetDate == DateTime.Today.AddDays(-1))
                return CopilotSR.SessionsViewYesterdayGroup;

            // The 30-day window is inclusive and is checked after Today and Yesterday, so those
            // two never land in this group.
            if (targetDate >= DateTime.Today.AddDays(-30))
                return CopilotSR.SessionsViewPrevious30Days;

            // Older dates are grouped by month name only, so the same month from different years
            // shares one header. The invariant culture gives English names whatever the user's
            // locale.
            return CultureInfo.InvariantCulture.DateTimeFormat.GetMonthName(targetDate.Month);
        }

        private void OnSessionsChanged(IEnumerable<CopilotSessionModel> sessions) {
            BuildSessionsStructure(sessions);
        }

        /// <summary>
        /// A new overlay is kept only in the field. If loading is signalled twice without a false
        /// in between, the first overlay is no longer referenced.
        /// </summary>
        private void OnIsLoadingChanged(bool isLoading) {
            if (isLoading)
                _overlay = LoadingOverlay.ShowLoadingOverlay(this);
            else
                _overlay?.Dispose();
        }

        #endregion
    }
}
