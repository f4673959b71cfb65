// Stand-in for DevExpress.Utils.AppearanceObjectEx, TextOptions, WordWrap and Trimming (DevExpress WinForms is not
// served): a named appearance with the text layout of a cell.
namespace DevExpress.Utils
{
	public enum WordWrap
	{
		Default,
		Wrap,
		NoWrap
	}

	public enum Trimming
	{
		Default,
		None,
		Character,
		Word,
		EllipsisCharacter,
		EllipsisWord,
		EllipsisPath
	}

	public class TextOptions
	{
		public WordWrap WordWrap { get; set; }

		public Trimming Trimming { get; set; }

		public HorzAlignment HAlignment { get; set; }

		public VertAlignment VAlignment { get; set; }

		public HKeyPrefix HotkeyPrefix { get; set; }

		/// <summary>Centred on both axes, cut with an ellipsis.</summary>
		public static TextOptions DefaultOptionsCenteredWithEllipsis
		{
			get { return new TextOptions { HAlignment = HorzAlignment.Center, VAlignment = VertAlignment.Center, Trimming = Trimming.EllipsisCharacter }; }
		}
	}

	public class AppearanceObjectEx : AppearanceObject
	{
		public string Name { get; set; }
	}
}
