namespace Devart.SytaTor.Resources
{
	/// <summary>
	/// The large (32x32) pictures of file types, as XAML. The program holds none of the art: each is empty, which
	/// XamlImage shows as a blank picture.
	/// </summary>
	public static class FileTypesLarge
	{
		public const string Html_32 = "";

		public const string Pdf_32 = "";

		public const string Markdown_32x = "";

		public const string Csv_32 = "";

		public const string Xls_32 = "";
	}
}
