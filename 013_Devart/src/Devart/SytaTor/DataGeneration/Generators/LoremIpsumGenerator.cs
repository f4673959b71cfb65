using System;
using System.Text;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.Options;

namespace Devart.SytaTor.DataGeneration.Generators
{
	/// <summary>
	/// Lorem ipsum text: sentences of the placeholder words, each begun with a capital and ended with a full stop,
	/// cut at a word so that the text fits the column.
	/// </summary>
	public class LoremIpsumGenerator : DataGenerator<string>
	{
		public static readonly string[] Words =
		{
			"lorem", "ipsum", "dolor", "sit", "amet", "consectetur", "adipiscing", "elit", "sed", "do", "eiusmod", "tempor",
			"incididunt", "ut", "labore", "et", "dolore", "magna", "aliqua", "enim", "ad", "minim", "veniam", "quis",
			"nostrud", "exercitation", "ullamco", "laboris", "nisi", "aliquip", "ex", "ea", "commodo", "consequat", "duis",
			"aute", "irure", "in", "reprehenderit", "voluptate", "velit", "esse", "cillum", "fugiat", "nulla", "pariatur"
		};

		public LoremIpsumGenerator(IGeneratorOptions options)
			: base(options)
		{
		}

		protected override string GenerateNextRandom(IDgContext context)
		{
			StringGeneratorOptions options = (StringGeneratorOptions)Options;
			int max = Math.Max(1, options.MaxLength);
			int min = Math.Max(1, Math.Min(options.MinLength, max));
			int length = Random.Next(min, max + 1);
			StringBuilder text = new StringBuilder();
			bool sentenceStart = true;
			int wordsInSentence = 0;
			while (true)
			{
				string word = Words[Random.Next(Words.Length)];
				if (sentenceStart)
					word = char.ToUpperInvariant(word[0]) + word.Substring(1);
				wordsInSentence++;
				bool sentenceEnd = wordsInSentence >= 4 && Random.Next(4) == 0;
				string piece = (text.Length > 0 ? " " : string.Empty) + word + (sentenceEnd ? "." : string.Empty);
				if (text.Length + piece.Length > length)
					break;
				text.Append(piece);
				sentenceStart = sentenceEnd;
				if (sentenceEnd)
					wordsInSentence = 0;
			}
			// A column too short for one whole word gets the start of one.
			if (text.Length == 0)
				return "Lorem".Substring(0, Math.Min(length, 5));
			return text.ToString();
		}
	}
}
