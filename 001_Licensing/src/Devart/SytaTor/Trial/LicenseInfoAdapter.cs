using System;
using Devart.Shell;
using Licensing;

namespace Devart.SytaTor.Trial
{
	/// <summary>
	/// The product's licence as the shell reads it, taken from the licence session LicenseGuard
	/// holds. With no licence: Licensed false, Edition null (the edition then stays as it is),
	/// no owner, no expiry date.
	/// </summary>
	internal class LicenseInfoAdapter : ILicenseInfo
	{
		private readonly IProductInfo product;
		private string hardwareId;

		public LicenseInfoAdapter(IProductInfo product)
		{
			this.product = product;
		}

		private static LicenseSession Session
		{
			get
			{
				return LicenseSession.Manager.GetCurrent();
			}
		}

		/// <summary>
		/// The machine id the licence is locked to, computed once.
		/// </summary>
		public string HardwareId
		{
			get
			{
				if (hardwareId == null)
				{
					try
					{
						hardwareId = LicenseGuard.BuildMachineId();
					}
					catch
					{
						hardwareId = "";
					}
				}
				return hardwareId;
			}
		}

		public bool EvaluationEnabled
		{
			get
			{
				return Session.GetState() == LicenseState.Trial;
			}
		}

		public ILicenseOwner Owner
		{
			get
			{
				return Session.Owner;
			}
		}

		public bool Licensed
		{
			get
			{
				return Session.IsLicensed;
			}
		}

		public string EvaluationText
		{
			get
			{
				if (!EvaluationEnabled)
				{
					return null;
				}
				DateTime? expiration = Session.ExpirationDate;
				return expiration.HasValue ? "Evaluation until " + expiration.Value.ToShortDateString() : "Evaluation";
			}
		}

		public string Edition
		{
			get
			{
				return Session.Edition;
			}
		}

		public DateTime? ExpirationDate
		{
			get
			{
				return Session.ExpirationDate;
			}
		}

		public bool IsExpired
		{
			get
			{
				return Session.IsExpired;
			}
		}

		public string Type
		{
			get
			{
				return Session.LicenseType;
			}
		}

		public string AnalyticsLicenseType
		{
			get
			{
				return Session.LicenseType;
			}
		}

		/// <summary>
		/// Reads the session anew. The licence pass itself runs once, at the start; this does not
		/// run it again. An expired licence is reported when showExpiredForm is set.
		/// </summary>
		public void ValidateLicense(bool showExpiredForm = true)
		{
			LicenseSession session = Session;
			hardwareId = null;
			if (showExpiredForm && session.IsExpired)
			{
				LicenseGuard.ShowMessage("The licence has expired.");
			}
		}
	}
}
