using System;
using System.Text;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.Options;

namespace Devart.SytaTor.DataGeneration.Generators
{
	/// <summary>
	/// Grammatical nonsense: sentences of the form "The [adjective] [noun] [verb] the [adjective] [noun] [adverb].",
	/// as many whole sentences (or words of one) as fit a length between the options' bounds.
	/// </summary>
	public class TwaddleGenerator : DataGenerator<string>
	{
		public static readonly string[] Adjectives = { "quiet", "bright", "curious", "ancient", "clever", "silent", "golden", "rapid", "gentle", "strange" };
		public static readonly string[] Nouns = { "river", "engine", "teacher", "garden", "system", "window", "market", "planet", "report", "village" };
		public static readonly string[] Verbs = { "follows", "builds", "watches", "answers", "carries", "finds", "moves", "opens", "covers", "meets" };
		public static readonly string[] Adverbs = { "slowly", "again", "together", "today", "quietly", "twice", "carefully", "soon", "eagerly", "there" };

		public TwaddleGenerator(IGeneratorOptions options)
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
			while (true)
			{
				string[] words = Sentence().Split(' ');
				foreach (string word in words)
				{
					string piece = text.Length == 0 ? word : " " + word;
					if (text.Length + piece.Length > length)
						return text.Length > 0 ? text.ToString() : word.Substring(0, Math.Min(word.Length, length));
					text.Append(piece);
				}
			}
		}

		private string Sentence()
		{
			return string.Format("The {0} {1} {2} the {3} {4} {5}.", Pick(Adjectives), Pick(Nouns), Pick(Verbs), Pick(Adjectives), Pick(Nouns), Pick(Adverbs));
		}

		private string Pick(string[] words)
		{
			return words[Random.Next(words.Length)];
		}
	}
}
