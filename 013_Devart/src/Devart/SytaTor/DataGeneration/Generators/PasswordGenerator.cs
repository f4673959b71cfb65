/*
 * Builds passwords from up to four character kinds chosen in the options, or from lower-case
 * letters alone when none is chosen. The first characters are drawn one per kind and the rest from
 * all kinds together. The list is then shuffled before it becomes a string.
 */
using System;
using System.Collections.Generic;
using Devart.SytaTor.DataGeneration.Extentions;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.Options;

namespace Devart.SytaTor.DataGeneration.Generators
{
	/// <summary>
	/// Passwords of a length between the options' bounds holding at least one character of each chosen kind.
	/// </summary>
	[DgGeneratedType("char")]
	[DgGeneratedType("varchar")]
	[DgGeneratedType("tinytext")]
	[DgGeneratedType("text")]
	[DgGeneratedType("mediumtext")]
	[DgGeneratedType("longtext")]
	[DgMatchPattern(Table = ".*", Column = ".*(password|passwd|pwd).*", Priority = 2)]
	[DgOptionsType(typeof(PasswordGeneratorOptions))]
	public class PasswordGenerator : DataGenerator<string>
	{
		public const string UpperCase = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
		public const string LowerCase = "abcdefghijklmnopqrstuvwxyz";
		public const string Digits = "0123456789";
		public const string SpecialChars = "!#$%&*+-=?@^_~";

		public PasswordGenerator(IGeneratorOptions options)
			: base(options)
		{
		}

		protected override string GenerateNextRandom(IDgContext context)
		{
			PasswordGeneratorOptions options = (PasswordGeneratorOptions)Options;
			List<string> kinds = new List<string>();
			if (options.UseUpperCase)
				kinds.Add(UpperCase);
			if (options.UseLowerCase)
				kinds.Add(LowerCase);
			if (options.UseDigits)
				kinds.Add(Digits);
			if (options.UseSpecialChars)
				kinds.Add(SpecialChars);
			if (kinds.Count == 0)
				kinds.Add(LowerCase);
			// Both bounds are raised to at least 1, and a MinLength above MaxLength is lowered to
			// it.
			int max = Math.Max(1, options.MaxLength);
			int min = Math.Max(1, Math.Min(options.MinLength, max));
			// The length is raised to the number of kinds but never above max. With four kinds and
			// a drawn length of 2 it becomes 4, while a MaxLength of 3 leaves out the fourth kind,
			// special characters.
			int length = Math.Max(Random.Next(min, max + 1), Math.Min(kinds.Count, max));
			string all = string.Concat(kinds);
			List<char> chars = new List<char>(length);
			// One character of each kind first (as far as the length allows), the rest from all of them.
			for (int i = 0; i < length; i++)
			{
				string alphabet = i < kinds.Count ? kinds[i] : all;
				chars.Add(alphabet[Random.Next(alphabet.Length)]);
			}
			// Without the shuffle, the leading characters would always follow the order upper,
			// lower, digit, special.
			chars.Shuffle(Random);
			return new string(chars.ToArray());
		}
	}
}
