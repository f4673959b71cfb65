using System;
using System.Collections.Generic;
using System.Text;
using Devart.SytaTor.DataGeneration.Extentions;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.Options;

namespace Devart.SytaTor.DataGeneration.Generators
{
	/// <summary>
	/// The words of the options' text in a random order, as many as fit a length between the options' bounds.
	/// </summary>
	public class ShuffledTextGenerator : DataGenerator<string>
	{
		private static readonly char[] Separators = { ' ', '\t', '\r', '\n' };

		public ShuffledTextGenerator(IGeneratorOptions options)
			: base(options)
		{
		}

		protected override string GenerateNextRandom(IDgContext context)
		{
			ShuffledTextGeneratorOptions options = (ShuffledTextGeneratorOptions)Options;
			List<string> words = new List<string>((options.Text ?? string.Empty).Split(Separators, StringSplitOptions.RemoveEmptyEntries));
			if (words.Count == 0)
				return string.Empty;
			int max = Math.Max(1, options.MaxLength);
			int min = Math.Max(1, Math.Min(options.MinLength, max));
			int length = Random.Next(min, max + 1);
			StringBuilder text = new StringBuilder();
			// The words go round again, each time in another order, until the length is reached.
			while (true)
			{
				words.Shuffle(Random);
				foreach (string word in words)
				{
					string piece = text.Length == 0 ? word : " " + word;
					if (text.Length + piece.Length > length)
						return text.Length > 0 ? text.ToString() : word.Substring(0, Math.Min(word.Length, length));
					text.Append(piece);
				}
			}
		}
	}
}
