/*
 * Shared state and steps for Copilot login views: a waiting flag, a Status that lives on the
 * parent chat view model, and the sign-in sequence of consent check, service sign-in and history
 * load. Once set, the parent must be a ChatControlViewModel, because the protected accessor casts
 * it. Views are notified when Status changes on the parent.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using Devart.ComponentModel;
using Devart.ComponentModel.Data;
using Devart.ComponentModel.MVVM;
using Devart.ComponentModel.Runtime;
using Devart.SytaTor.Copilot.Data;
using Devart.Shell;
using Devart.Windows.Forms.Data;
using DevExpress.Mvvm;
using ViewModelBase = Devart.ComponentModel.MVVM.ViewModelBase;

namespace Devart.SytaTor.Copilot.ViewModel.Login
{
	public class LoginViewModelBase : ViewModelBase, ISupportParentViewModel
	{
		private readonly IIocContainer _container;
		private bool _isWaiting;
		private object _parentViewModel;

		public LoginViewModelBase(IIocContainer container)
		{
			_container = Argument.VerifyNotNull(container, nameof(container));
		}

		public virtual bool IsWaiting
		{
			get { return _isWaiting; }
			set { SetPropertyValue(ref _isWaiting, value); }
		}

		public virtual Status Status
		{
			// With no parent, Status reads as null and assignments are dropped.
			get { return ChatControlViewModel?.Status; }
			set 
			{
				if (ChatControlViewModel != null)
				{
					ChatControlViewModel.Status = value;
				}
			}
		}

		public virtual object ParentViewModel
		{
			get { return _parentViewModel; }
			set
			{
				_parentViewModel = value;
				OnParentViewModelChanged(value);
			}
		}

		/// <summary>
		/// Services are resolved from the container on each access rather than stored.
		/// </summary>
		protected LicenseManagerModel LicenseManager => _container.Resolve<LicenseManagerModel>();
		protected CopilotModel Copilot => _container.Resolve<CopilotModel>();
		protected LinkHandler LinkHandler => _container.Resolve<LinkHandler>();
		/// <summary>
		/// This is an explicit cast, so a parent of another type throws InvalidCastException here.
		/// </summary>
		protected ChatControlViewModel ChatControlViewModel => (ChatControlViewModel)ParentViewModel;

		public void StatusHyperlink(string link)
		{
			this.LinkHandler.OpenLink(link);
		}

		protected virtual void OnParentViewModelChanged(object parentViewModel)
		{
			if (ParentViewModel is INotifyPropertyChanged notifyPropertyChanged)
			{
				notifyPropertyChanged.PropertyChanged += ParentViewModelPropertyChanged;
				RaisePropertyChanged(nameof(Status));
			}
		}

		private void ParentViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == nameof(Status))
			{
				RaisePropertyChanged(nameof(Status));
			}
		}

		/// <summary>
		/// Requires LicenseManager.CurrentLicenseItem to be non-null. Without consent, either
		/// passed in or stored on the license item, it shows the terms view and stops.
		/// </summary>
		protected async Task DoSignInAsync(bool isUserConsent = false)
		{
			IsWaiting = true;
			var copilot = Copilot;
			try
			{
				Status = null;

				if (!isUserConsent && !LicenseManager.CurrentLicenseItem.IsUserConsent)
				{
					ChatControlViewModel.TermsOfServicesViewVisible();
					return;
				}

				var result = await copilot.SignInAsync(LicenseManager.CurrentLicenseItem, isUserConsent);

				if (!result.Severity.IsOK())
				{
					Status = new Status(result);
					return;
				}

				var loadHistoryResult = await copilot.LoadAsync();
				// A history warning is shown in a message box and the sign-in stands. An error
				// clears the active session and becomes the status.
				if (loadHistoryResult.Severity.IsWarning())
				{
					ServiceManager.Messages.ShowWarning(ServiceManager.MainWindow, loadHistoryResult.Description);
				}
				else if (loadHistoryResult.Severity.IsError())
				{
					copilot.ClearActiveSession();
					Status = new Status(loadHistoryResult);
				}
			}
			finally
			{
				// IsWaiting is cleared on every exit path, including early returns and exceptions.
				IsWaiting = false;
			}
		}
	}
}
