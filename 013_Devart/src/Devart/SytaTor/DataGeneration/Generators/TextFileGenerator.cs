using System;
using System.IO;
using System.Linq;
using System.Text;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.Options;

namespace Devart.SytaTor.DataGeneration.Generators
{
	/// <summary>
	/// The non-empty lines of a text file in random order, each cut to the column's length.
	/// </summary>
	public class TextFileGenerator : DataGenerator<string>
	{
		private string[] lines;

		public TextFileGenerator(IGeneratorOptions options)
			: base(options)
		{
		}

		protected override string GenerateNextRandom(IDgContext context)
		{
			TextFileGeneratorOptions options = (TextFileGeneratorOptions)Options;
			if (lines == null)
			{
				if (string.IsNullOrEmpty(options.FileName) || !File.Exists(options.FileName))
					throw new FileNotFoundException(string.Format("The text file '{0}' of column '{1}' is not found.", options.FileName, options.Column?.Name), options.FileName);
				Encoding encoding = string.IsNullOrEmpty(options.EncodingName) ? Encoding.UTF8 : Encoding.GetEncoding(options.EncodingName);
				lines = File.ReadAllLines(options.FileName, encoding).Where(l => l.Trim().Length > 0).ToArray();
				if (lines.Length == 0)
					throw new InvalidOperationException(string.Format("The text file '{0}' has no lines.", options.FileName));
			}
			string line = lines[Random.Next(lines.Length)];
			int max = options.MaxLength > 0 ? options.MaxLength : line.Length;
			return line.Length > max ? line.Substring(0, max) : line;
		}
	}
}
