/*
 * Generic base for login views. It creates an MVVMContext that builds a TViewModel with the IoC
 * container as its constructor argument, and it creates a status label that subclasses place in
 * their own layout. Once a subclass calls InitializeBindings, the status text, the hyperlink
 * clicks and a loading overlay follow the view model.
 */
using System;
using System.Windows.Forms;
using DevExpress.Mvvm;
using DevExpress.Utils;
using DevExpress.Utils.MVVM;
using Devart.Windows.Forms;
using Devart.Windows.Forms.Data;
using Devart.Windows.Forms.XtraEditors;
using Devart.Windows.Forms.XtraWaitForm;
using Devart.SytaTor.Copilot.ViewModel.Login;

namespace Devart.SytaTor.Copilot.View.Login
{
	internal class LoginControl<TViewModel> : DXtraUserControl, ISupportParentViewModel
		where TViewModel : LoginViewModelBase
    {
        /// <summary>
        /// Shared with subclasses, which add their own bindings through it and fetch the view model
        /// from it.
        /// </summary>
        protected MVVMContext _mvvmContext;

        /// <summary>
        /// HTML is allowed so that Status can carry hyperlinks, whose clicks InitializeBindings
        /// routes to the view model.
        /// </summary>
        protected readonly Devart.Windows.Forms.XtraEditors.DStatusLabelControl _lbStatus;

        /// <summary>
        /// Handle of the overlay currently shown; disposing it removes the overlay.
        /// </summary>
        private IDisposable _loadingOverlay;

		public LoginControl(Devart.Shell.IIocContainer c)
		{
			_mvvmContext = new DevExpress.Utils.MVVM.MVVMContext(base.Components)
			{
				ContainerControl = this,
				ViewModelType = typeof (TViewModel),
				ViewModelConstructorParameter  = c
			};

            DStatusLabelControl dStatusLabelControl = new Devart.Windows.Forms.XtraEditors.DStatusLabelControl
            {
                Name = "lbStatus",
                AllowHtmlString = true,
                Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right
            };
            _lbStatus = dStatusLabelControl;
        }

		protected override void Dispose(bool disposing)
		{
            if (disposing)
            {
                // Disposes an overlay that is still open, so it does not outlive the control.
                _loadingOverlay?.Dispose();
            }

            base.Dispose(disposing);
		}

		/// <summary>
		/// Forwards to the context so the view model sees the parent view model that the host
		/// assigns.
		/// </summary>
		object DevExpress.Mvvm.ISupportParentViewModel.ParentViewModel
        {
			get
			{
				return _mvvmContext.ParentViewModel;
			}
			set
			{
				_mvvmContext.ParentViewModel = value;
			}
		}

		/// <summary>
		/// Not called by the constructor: a subclass calls it after its own controls exist, and
		/// overrides must call base to keep the status, hyperlink and waiting bindings.
		/// </summary>
		protected virtual void InitializeBindings()
		{
			_mvvmContext.OfType<TViewModel>()
				.SetBinding(_lbStatus, lb => lb.Status, vm => vm.Status)
                .WithEvent<HyperlinkClickEventArgs>(_lbStatus, nameof(DStatusLabelControl.HyperlinkClick))
                    .EventToCommand(vm => vm.StatusHyperlink, args => args.Link)
                .SetTrigger(vm => vm.IsWaiting, OnIsWaitingChanged)
				;
		}

        /// <summary>
        /// true shows an overlay over this control and keeps its handle; false disposes that
        /// handle.
        /// </summary>
        private void OnIsWaitingChanged(bool c)
        {
            if (c)
            {
                _loadingOverlay = LoadingOverlay.ShowLoadingOverlay(this);
            }
            else
            {
                _loadingOverlay?.Dispose();
            }
        }
	}
}
