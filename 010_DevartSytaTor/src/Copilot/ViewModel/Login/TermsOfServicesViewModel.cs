/*
 * Shows the terms of service before sign-in. Load sets the button caption from whether the active
 * license is a trial, Continue signs in passing true, and Back returns to the login view.
 */
using DevExpress.Mvvm.POCO;
using System;
using System.Threading.Tasks;

namespace Devart.SytaTor.Copilot.ViewModel.Login
{
    public class TermsOfServicesViewModel : LoginViewModelBase
    {
        private string buttonNextText = CopilotSR.TermsOfServiceViewContinue;

        public TermsOfServicesViewModel(Devart.Shell.IIocContainer container) : base(container)
        {
        }

        public virtual string ButtonNextText
        {
            get { return buttonNextText; }
            set { buttonNextText = value; }
        }

        public async Task Continue()
        {
            await DoSignInAsync(true);
        }

        public void Back()
        {
            ChatControlViewModel.LoginViewVisible();
        }

        public void Load()
        {
            Status = null;

            // This needs an active license, which SelectLicenseViewModel.Continue sets before it
            // opens this view.
            ButtonNextText = LicenseManager.GetActiveLicense().IsTrial
                ? CopilotSR.TermsOfServiceViewStartTrial
                : CopilotSR.TermsOfServiceViewContinue;
        }
    }
}
