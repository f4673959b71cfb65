namespace Devart.SytaTor.DataGeneration.Core.Common
{
	/// <summary>
	/// The check characters of the book and serial numbering schemes.
	/// </summary>
	public static class CheckDigitCalculator
	{
		/// <summary>
		/// ISBN-10 and ISSN: the digits weighted from length+1 down to 2, the check makes the sum divisible by 11;
		/// a check of 10 is written X.
		/// </summary>
		public static char Modulo11(string digits)
		{
			int sum = 0;
			for (int i = 0; i < digits.Length; i++)
				sum += (digits[i] - '0') * (digits.Length + 1 - i);
			int check = (11 - sum % 11) % 11;
			return check == 10 ? 'X' : (char)('0' + check);
		}
	}
}
