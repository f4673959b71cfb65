/*
 * Produces strings whose length is drawn evenly between the clamped MinLength and MaxLength. The
 * text is either words from a fixed list joined by single spaces and cut to that length, or random
 * ASCII letters.
 */
using System;
using System.Text;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.Options;

namespace Devart.SytaTor.DataGeneration.Generators.Base
{
	/// <summary>
	/// Text of MinLength..MaxLength characters: words from a small vocabulary, or random letters.
	/// </summary>
	public class StringGenerator : DataGenerator<string>
	{
		private static readonly string[] Words =
		{
			"alpha", "bravo", "river", "stone", "cloud", "north", "light", "green", "table", "paper",
			"house", "music", "field", "water", "night", "silver", "garden", "market", "window", "summer"
		};

		private const string Letters = "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ";

		public StringGenerator(IGeneratorOptions options)
			: base(options)
		{
		}

		protected override string GenerateNextRandom(IDgContext context)
		{
			StringGeneratorOptions options = (StringGeneratorOptions)Options;
			int max = Math.Max(0, options.MaxLength);
			// Negative bounds become 0, and a MinLength above MaxLength is lowered to it, so such
			// options give strings of exactly MaxLength.
			int min = Math.Max(0, Math.Min(options.MinLength, max));
			int length = Random.Next(min, max + 1);
			StringBuilder builder = new StringBuilder(length);
			if (options.UseWords)
			{
				// Words are appended until the text reaches the length, then cut: for length 7,
				// alpha plus a space plus stone gives 11 characters, which are cut to 'alpha s'.
				while (builder.Length < length)
				{
					if (builder.Length > 0)
						builder.Append(' ');
					builder.Append(Words[Random.Next(Words.Length)]);
				}
				// A word cut at the end still leaves no trailing space.
				builder.Length = length;
				if (length > 0 && builder[length - 1] == ' ')
					builder[length - 1] = Letters[Random.Next(26)];
			}
			else
			{
				for (int i = 0; i < length; i++)
					builder.Append(Letters[Random.Next(Letters.Length)]);
			}
			return builder.ToString();
		}
	}
}
