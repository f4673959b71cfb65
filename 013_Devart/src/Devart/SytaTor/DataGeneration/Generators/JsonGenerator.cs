/*
 * Builds a one-line JSON object whose properties are each a number, a quoted word or a boolean.
 * Names are taken in order from a random start in a fixed list, wrapping around, so no name
 * repeats. A property is added only while the text, closing brace included, stays within
 * MaxLength; a MaxLength of 0 or less means no limit.
 */
using System;
using System.Globalization;
using System.Text;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.Options;

namespace Devart.SytaTor.DataGeneration.Generators
{
	/// <summary>
	/// JSON objects of numbers, strings and booleans under distinct names; properties that would pass MaxLength are left out.
	/// </summary>
	public class JsonGenerator : DataGenerator<string>
	{
		private static readonly string[] Names = { "id", "name", "city", "price", "count", "active", "code", "note", "rank", "email" };

		private static readonly string[] Words = { "alpha", "river", "stone", "cloud", "north", "green", "paper", "music", "field", "water" };

		public JsonGenerator(IGeneratorOptions options)
			: base(options)
		{
		}

		protected override string GenerateNextRandom(IDgContext context)
		{
			JSonGeneratorOptions options = (JSonGeneratorOptions)Options;
			int maxLength = options.MaxLength > 0 ? options.MaxLength : int.MaxValue;
			// MaxProperties is clamped to 1..10, the size of the name list.
			int count = Random.Next(1, Math.Max(1, Math.Min(options.MaxProperties, Names.Length)) + 1);
			int first = Random.Next(Names.Length);
			StringBuilder builder = new StringBuilder("{");
			for (int i = 0; i < count; i++)
			{
				string property = "\"" + Names[(first + i) % Names.Length] + "\": " + Value();
				string separator = builder.Length > 1 ? ", " : string.Empty;
				// With MaxLength 20, {"id": 42 is 9 characters long; adding , "name": true would
				// need 9 + 2 + 12 + 1 = 24, so the loop stops and returns {"id": 42}.
				if (builder.Length + separator.Length + property.Length + 1 > maxLength)
					break;
				builder.Append(separator).Append(property);
			}
			return builder.Append('}').ToString();
		}

		private string Value()
		{
			switch (Random.Next(3))
			{
				case 0:
					return Random.Next(0, 100000).ToString(CultureInfo.InvariantCulture);
				case 1:
					return "\"" + Words[Random.Next(Words.Length)] + "\"";
				default:
					return Random.Next(2) == 0 ? "false" : "true";
			}
		}
	}
}
