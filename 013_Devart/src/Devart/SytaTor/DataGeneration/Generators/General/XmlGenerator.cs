using System.Globalization;
using System.Text;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.Options;

namespace Devart.SytaTor.DataGeneration.Generators.General
{
	/// <summary>
	/// Well-formed XML documents: a root of item elements with an id attribute and a text child each; items that
	/// would pass the column's length are left out.
	/// </summary>
	[DgOptionsType(typeof(StringGeneratorOptions))]
	public class XmlGenerator : DataGenerator<string>
	{
		private static readonly string[] Names = { "name", "city", "note", "code", "title" };

		private static readonly string[] Words = { "alpha", "river", "stone", "cloud", "north", "green", "paper", "music", "field", "water" };

		public XmlGenerator(IGeneratorOptions options)
			: base(options)
		{
		}

		protected override string GenerateNextRandom(IDgContext context)
		{
			StringGeneratorOptions options = (StringGeneratorOptions)Options;
			int maxLength = options.MaxAllowedLength > 0 ? options.MaxAllowedLength : int.MaxValue;
			int count = Random.Next(1, 6);
			StringBuilder items = new StringBuilder();
			for (int i = 0; i < count; i++)
			{
				string name = Names[Random.Next(Names.Length)];
				string item = string.Format(CultureInfo.InvariantCulture, "<item id=\"{0}\"><{1}>{2}</{1}></item>", Random.Next(1, 100000), name, Words[Random.Next(Words.Length)]);
				if ("<root></root>".Length + items.Length + item.Length > maxLength)
					break;
				items.Append(item);
			}
			return items.Length == 0 ? "<root/>" : "<root>" + items + "</root>";
		}
	}
}
