/*
 * Wraps one licence for display. It is built from a License record, and UpdateFromToken can later
 * overwrite some of its values from a JWT. It also derives state such as the licence type text and
 * whether the licence has expired. Product, Edition and IsUserConsent are fixed when the object is
 * built. The other values have private setters, so only the constructor and UpdateFromToken change
 * them.
 */
namespace Devart.SytaTor.Copilot.Data
{
	using Devart.SytaTor.Copilot.Client;
	using System.Collections.Generic;
	using System.Linq;
	using System.Security.Claims;
	using System;
	using DR = Devart.SytaTor.CopilotSR;

	public class LicenseModel
	{
		private string licenseNumber;
		private string email;
		private readonly string product;
		private readonly string edition;
		private DateTime expiryDate;
		private string firstName;
		private string lastName;
		private bool isTrial;
		private readonly bool isUserConsent;

		/// <summary>
		/// Email is not copied from the record here, so it stays null until UpdateFromToken finds
		/// an "email" claim.
		/// </summary>
		public LicenseModel(License license)
		{
			this.LicenseNumber = license.LicenseNumber;
			this.product        = license.Product;
			this.edition          = license.Edition;
			this.ExpiryDate  = license.ExpiryDate;
			this.FirstName    = license.FirstName;
			this.LastName     = license.LastName;
			this.IsTrial      = license.IsTrial;
			this.isUserConsent   = license.IsUserConsent;
		}

		public string LicenseType
		{
			get
			{
				if (!IsTrial)
				{
					return DR.LicenseTypeSubscription;
				}
				return DR.LicenseTypeTrial;
			}
		}

		public string LicenseNumber
		{
			get
			{
				return licenseNumber;
			}
			private set
			{
				licenseNumber = value;
			}
		}

		public string Email
		{
			get
			{
				return email;
			}
			private set
			{
				email = value;
			}
		}

		public string Product
		{
			get
			{
				return product;
			}
		}
		
		public string Edition
		{
			get
			{
				return edition;
			}
		}

		public DateTime ExpiryDate
		{
			get
			{
				return expiryDate;
			}
			private set
			{
				expiryDate = value;
			}
		}

		public string FirstName
		{
			get
			{
				return firstName;
			}
			private set
			{
				firstName = value;
			}
		}

		public string LastName
		{
			get
			{
				return lastName;
			}
			private set
			{
				lastName = value;
			}
		}

		public bool IsTrial
		{
			get
			{
				return isTrial;
			}
			private set
			{
				isTrial = value;
			}
		}

		public bool IsUserConsent
		{
			get
			{
				return isUserConsent;
			}
		}

		/// <summary>
		/// A paid licence counts as expired from the first day after its expiry date. For example,
		/// an expiry at 15:00 today is not expired today (midnight is earlier), but it is expired
		/// from tomorrow. A trial counts as expired only once it has started.
		/// </summary>
		public bool IsExpired
		{
			get
			{
				if (!IsTrial)
				{
					return DateTime.Today > ExpiryDate;
				}
				return IsTrialStarted && DateTime.Today > ExpiryDate;
			}
		}

		/// <summary>
		/// A trial whose ExpiryDate is still DateTime.MinValue, the default, counts as not started,
		/// so IsExpired stays false for it.
		/// </summary>
		public bool IsTrialStarted
		{
			get
			{
				return IsTrial && ExpiryDate != DateTime.MinValue;
			}
		}
		
		public void UpdateFromToken(string jwtToken)
		{
			JwtTokenParser jwtTokenParser = new JwtTokenParser(jwtToken);
			LicenseNumber = jwtTokenParser.LicenseNumber;
			// ToDictionary throws ArgumentException if the token holds two claims of the same
			// type.
			Dictionary<string, string> dictionary = jwtTokenParser.Claims.ToDictionary((Claim k) => k.Type, (Claim c) => c.Value);
			// Each claim is copied only when it is present, so values the token lacks keep what
			// the constructor set.
			if (dictionary.TryGetValue("given_name", out var value))
			{
				FirstName = value;
			}
			if (dictionary.TryGetValue("family_name", out var value2))
			{
				LastName = value2;
			}
			if (dictionary.TryGetValue("email", out var value3))
			{
				Email = value3;
			}
			// bool.TryParse accepts "true" or "false" in any case; other text leaves IsTrial
			// unchanged.
			if (dictionary.TryGetValue("ltrl", out var value4) && bool.TryParse(value4, out var result))
			{
				IsTrial = result;
			}
			// "lexp" is read as Unix seconds and converted to local time; text that does not parse
			// leaves ExpiryDate unchanged.
			if (dictionary.TryGetValue("lexp", out var value5) && long.TryParse(value5, out var seconds))
			{
				ExpiryDate = DateTimeOffset.FromUnixTimeSeconds(seconds).LocalDateTime;
			}
		}
	}
}
