using System;

namespace Devart.SytaTor.DataGeneration
{
	/// <summary>
	/// The IDgPreviewFormatter that turns a generator's values into the text of the preview grid.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, Inherited = false)]
	public sealed class DgPreviewFormatterAttribute : Attribute
	{
		public DgPreviewFormatterAttribute(Type formatterType)
		{
			FormatterType = formatterType;
		}

		public Type FormatterType { get; }
	}
}
