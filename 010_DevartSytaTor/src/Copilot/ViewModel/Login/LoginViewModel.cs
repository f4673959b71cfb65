/*
 * Runs the license-based sign-in from the login view and opens the purchase and feature links. A
 * LoadPromptEventArgs message from the default messenger restarts the same sign-in.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using DevExpress.Mvvm;
using Devart.ComponentModel;
using Devart.ComponentModel.Runtime;
using Devart.SytaTor.Copilot.Data;
using Devart.Shell;
using Devart.Windows.Forms.Data;

namespace Devart.SytaTor.Copilot.ViewModel.Login
{
	public class LoginViewModel : LoginViewModelBase
	{
		public LoginViewModel(IIocContainer container)
			: base(container)
		{
			Messenger.Default.Register<LoadPromptEventArgs>(this, OnRetrySignInMessage);
		}

		public async Task SignInAsync()
		{
			Status = null;
			Result result = null;

			var licenseManager = LicenseManager;
			IsWaiting = true;
			try
			{
				// The license number owned by the shell product is checked first. A non-OK result
				// is shown as status and stops the sign-in.
				result = await licenseManager.OnLicenceChanged(ServiceManager.Shell.ProductInfo.Owner.LicenseNumber);

				if (!result.Severity.IsOK())
				{
					Status = new Status(result);
					return;
				}

				// With no selected license nothing more happens. Otherwise the choice is saved,
				// then the full sign-in runs, or the login view is shown when there is no current
				// license item.
				if (licenseManager.SelectedLicense != null)
				{
					licenseManager.Save();
					if (licenseManager.CurrentLicenseItem != null)
					{
						await DoSignInAsync();
					}
					else
					{
						ChatControlViewModel.LoginViewVisible();
					}
				}
			}
			finally
			{
				IsWaiting = false;
			}
		}

		public void GetLicense()
		{
			this.LinkHandler.OpenLink("BuyNow");
		}

		public void DiscoverAllFeatures()
		{
			this.LinkHandler.OpenLink("DiscoverAllFeatures");
		}

		private void OnRetrySignInMessage(LoadPromptEventArgs obj)
		{
			// The task is started without being awaited.
			SignInAsync();
		}
	}
}
