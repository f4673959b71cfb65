/*
 * Lets the user pick a license during login. Fill loads every license, puts unexpired ones first
 * with the latest expiry first, wraps each in a LicenseViewModel and chooses whether the Continue
 * or the Buy button shows. Continue makes the selected license active, then shows the terms of
 * service if consent is missing, or signs in. Fill must run before Continue, because Continue
 * reads SelectedLicense.License with no null check.
 */
using System;
using DevExpress.Mvvm.POCO;
using Devart.SytaTor.Copilot.Data;
using System.Linq;
using System.Threading.Tasks;

namespace Devart.SytaTor.Copilot.ViewModel.Login
{
    public class SelectLicenseViewModel : LoginViewModelBase
    {
        private LicenseViewModel selectedLicense;
        private bool continueVisible;
        private bool buyVisible;
        private string buyText;
        private LicenseViewModel[] licenses;

        public SelectLicenseViewModel(Devart.Shell.IIocContainer container) : base(container)
        {
        }

        public virtual LicenseViewModel SelectedLicense
        {
            get { return selectedLicense; }
            set
            {
                selectedLicense = value;
                // ContinueEnabled is computed from SelectedLicense and has no setter, so this
                // notice keeps the bound button's enabled state in step with the selection.
                this.RaisePropertyChanged(p => p.ContinueEnabled);
            }
        }

        public virtual bool ContinueVisible
        {
            get { return continueVisible; }
            set { continueVisible = value; }
        }

        public virtual bool BuyVisible
        {
            get { return buyVisible; }
            set { buyVisible = value; }
        }

        public virtual string BuyText
        {
            get { return buyText; }
            set { buyText = value; }
        }

        public bool ContinueEnabled
        {
            get { return SelectedLicense != null && !SelectedLicense.IsExpired; }
        }

        public LicenseViewModel[] Licenses
        {
            get { return licenses; }
            private set { licenses = value; }
        }

        public async Task Continue()
        {
            LicenseManager.SetActiveLicense(SelectedLicense.License);
            // Consent is read from the license that was just made active, not from the selection.
            if (!LicenseManager.GetActiveLicense().IsUserConsent)
            {
                ChatControlViewModel.TermsOfServicesViewVisible();
            }
            else
            {
                // The terms view calls the same sign-in with true instead.
                await DoSignInAsync(false);
            }
        }

        public void Buy()
        {
            // BuyText is one of the two resource strings set by Fill; any other value, including
            // null, opens no link.
            if (BuyText == CopilotSR.BuyNowButton)
                LinkHandler.OpenLink("BuyNow");
            else if (BuyText == CopilotSR.RenewNowButton)
                LinkHandler.OpenLink("RenewSubscription");
        }

        public void Back()
        {
            ChatControlViewModel.LoginViewVisible();
        }

        public void Fill()
        {
            Status = null;

            SelectedLicense = null;
            // OrderBy(IsExpired) puts false before true, so valid licenses come first, each group
            // newest expiry first: expired 2023, valid 2025 and valid 2026 order as 2026, 2025,
            // 2023.
            Licenses = LicenseManager.GetAllLicenses()
                .OrderBy(l => l.IsExpired)
                .ThenByDescending(l => l.ExpiryDate)
                .Select(l => new LicenseViewModel(l))
                .ToArray();

            // A single trial license gets Buy Now once it has expired, and Continue otherwise.
            if (Licenses.Length == 1 && Licenses[0].IsTrial)
            {
                if (Licenses[0].IsExpired)
                {
                    ContinueVisible = false;
                    BuyVisible = true;
                    BuyText = CopilotSR.BuyNowButton;
                }
                else
                {
                    ContinueVisible = true;
                    BuyVisible = false;
                }
            }
            else if (Licenses.Any(l => !l.IsExpired))
            {
                ContinueVisible = true;
                BuyVisible = false;
            }
            else
            {
                // This is reached when every license has expired, and also when the list is empty,
                // since Any then returns false.
                ContinueVisible = false;
                BuyVisible = true;
                BuyText = CopilotSR.RenewNowButton;
            }

            // Licenses is not virtual, so setting it raises nothing; this notice publishes the new
            // array.
            this.RaisePropertyChanged(p => p.Licenses);
        }
    }
}
