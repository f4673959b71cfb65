namespace Devart.SytaTor.Copilot.Data
{
	using Devart.ComponentModel;
	using Devart.ComponentModel.Runtime;
	using Devart.SytaTor.Copilot.Client;
	using Devart.SytaTor.Copilot.Services;
	using Devart.Shell;
	using System.Linq;
	using System.Threading.Tasks;

	/// <summary>
	/// Keeps the active license number in memory and in the per-user registry so the choice
	/// survives restarts.
	/// </summary>
	public class LicenseManagerModel
	{
		private readonly IIocContainer             container;
		private readonly IProductInfo              productInfo;
		private          string                    activeLicenseNumber;
		private          LicenseModel[]            licenses;
		private          LicenseModel              selectedLicense;
		
		public LicenseManagerModel(IIocContainer container)
		{
			this.container = Argument.VerifyNotNull(container, "container");
			productInfo = ServiceManager.Shell.ProductInfo;
			this.activeLicenseNumber = LicenseRegistry.ReadActiveLicense(this.productInfo);
		}		

		internal bool HasActiveLicense
		{
			get
			{
				return !string.IsNullOrEmpty(this.activeLicenseNumber);
			}
		}

		internal LicenseModel[] Licenses
		{
			get
			{
				return this.licenses;
			}
			private set
			{
				this.licenses = value;
			}
		}

		internal async Task<Result> LoadLicensesAsync(string licenseNumber)
		{
			try
			{
				// The service returns null only when it has nothing; Licenses then becomes null,
				// which SelectLicense does not guard against.
				LicenseStatusResult status = await CopilotService.CheckLicenseAsync(this.container, licenseNumber);
				// Only LogInException is turned into a failed result; any other exception
				// propagates to the caller.
				Licenses = status != null ? status.Licenses.Select((License l) => new LicenseModel(l)).ToArray() : null;
				return SignInResult.Success;
			}
			catch (LogInException error)
			{
				return new SignInResult(error);
			}
		}

		internal LicenseModel SelectedLicense
		{
			get
			{
				return this.selectedLicense;
			}
			set
			{
				this.selectedLicense = value;
			}
		}
		
		/// <summary>
		/// Prefers the remembered license if it is still valid; otherwise falls back to the only
		/// license when exactly one exists and it has not expired. Otherwise nothing is selected.
		/// </summary>
		internal void SelectLicense()
		{
			LicenseModel licenseModel = null;
			if (HasActiveLicense)
			{
				licenseModel = Licenses.FirstOrDefault(IsActiveLicense);
			}
			if (licenseModel == null && Licenses.Length == 1 && !Licenses[0].IsExpired)
			{
				licenseModel = Licenses[0];
			}
			SelectedLicense = licenseModel;
		}
		
		/// <summary>
		/// A null number is stored as an empty string, which HasActiveLicense treats as no active
		/// license.
		/// </summary>
		internal void SetActiveLicense(string licenseNumber)
		{
			activeLicenseNumber = licenseNumber;
			LicenseRegistry.WriteActiveLicense(productInfo, (licenseNumber ?? string.Empty));
		}

		private bool IsActiveLicense(LicenseModel license)
		{
			return license.LicenseNumber == activeLicenseNumber && !license.IsExpired;
		}

		/// <summary>
		/// The remembered licence among those loaded, when it has not expired; null otherwise.
		/// </summary>
		internal LicenseModel CurrentLicenseItem
		{
			get { return Licenses?.FirstOrDefault(IsActiveLicense); }
		}

		/// <summary>
		/// The licence number whose state the window follows (null when nobody is signed in).
		/// </summary>
		internal string CheckedLicenseNumber { get; private set; }

		/// <summary>
		/// The licence shown in the licence view; null clears it.
		/// </summary>
		internal LicenseModel Data { get; private set; }

		/// <summary>
		/// A remembered licence lets the window sign in by itself when it is first shown.
		/// </summary>
		internal bool LoginAutomatically()
		{
			return HasActiveLicense;
		}

		/// <summary>
		/// Loads the licences of the number and selects one as SelectLicense does.
		/// </summary>
		internal async Task<Result> OnLicenceChanged(string licenseNumber)
		{
			Result result = await LoadLicensesAsync(licenseNumber);
			if (result.Severity.IsOK() && Licenses != null)
				SelectLicense();
			return result;
		}

		/// <summary>
		/// Remembers the selected licence as the active one.
		/// </summary>
		internal void Save()
		{
			SetActiveLicense(SelectedLicense?.LicenseNumber);
		}

		internal void SetActiveLicense(LicenseModel license)
		{
			SetActiveLicense(license?.LicenseNumber);
		}

		internal LicenseModel GetActiveLicense()
		{
			return CurrentLicenseItem;
		}

		internal LicenseModel[] GetAllLicenses()
		{
			return Licenses ?? new LicenseModel[0];
		}

		internal void StartLicenseCheckServer(string licenseNumber)
		{
			CheckedLicenseNumber = licenseNumber;
		}

		internal void SetData(LicenseModel license)
		{
			Data = license;
		}
	}
}
