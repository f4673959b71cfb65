/*
 * Holds a signed-in session: the token and token balance from a login result, plus its licence. A
 * display name and quota figures are computed from these.
 */
namespace Devart.SytaTor.Copilot.Data
{
	using Devart.SytaTor.Copilot.Client;
	using System;

	public class UserModel
	{
		private readonly string  token;
		private          string  name;
		private          TokenBalance   balance;
		private readonly LicenseModel license;

		public UserModel(LogInResult loginResult, LicenseModel license)
		{
			token              = loginResult.Token;
			this.Balance     = loginResult.Balance;
			this.license = license;
			// Join always inserts the space, so a missing last name leaves a trailing space and a
			// missing first name leaves a leading one.
			Name             = string.Join(" ", license.FirstName ?? string.Empty, license.LastName ?? string.Empty);
		}

		public string Token => token;

		public string Name
		{
			get
			{
				return name;
			}
			private set
			{
				this.name = value;
			}
		}

		public TokenBalance Balance
		{
			get
			{
				return balance;
			}
			private set
			{
				this.balance = value;
			}
		}

		public LicenseModel License => license;

		/// <summary>
		/// Uses integer division. For example, Total 1000 and Used 850 give 150*100/1000 = 15.
		/// Overuse clamps to 0, and a Total of 0 throws DivideByZeroException.
		/// </summary>
		public int TokensRemainingPercent => Math.Max(0, (Balance.Total - Balance.Used) * 100 / Balance.Total);

		public bool IsTokenQuotaNearLimit => TokensRemainingPercent <= 20;

		internal void UpdateBalance(TokenBalance balance)
		{
			Balance = balance;
		}
	}
}
