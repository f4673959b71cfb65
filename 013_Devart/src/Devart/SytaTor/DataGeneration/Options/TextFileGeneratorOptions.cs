using System;

namespace Devart.SytaTor.DataGeneration.Options
{
	/// <summary>
	/// The text file whose lines the text-file generator gives, and the length values are cut to.
	/// </summary>
	[Serializable]
	public class TextFileGeneratorOptions : StringGeneratorOptions
	{
		public TextFileGeneratorOptions()
		{
		}

		public TextFileGeneratorOptions(DgColumn column, DgSettings settings)
			: base(column, settings)
		{
		}

		public string FileName { get; set; }

		/// <summary>
		/// The file's encoding by web name; empty for UTF-8 (a byte order mark is followed).
		/// </summary>
		public string EncodingName { get; set; }
	}
}
