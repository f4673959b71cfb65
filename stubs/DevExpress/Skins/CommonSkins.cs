// Stand-in for DevExpress.Skins.CommonSkins, Skin and CommonColors (DevExpress WinForms is not served): a skin's named
// colours, here the system colours.
using System.Collections.Generic;
using System.Drawing;
using DevExpress.LookAndFeel;

namespace DevExpress.Skins
{
	public static class CommonColors
	{
		public const string DisabledText = "DisabledText";
		public const string Window = "Window";
		public const string WindowText = "WindowText";
	}

	public class Skin
	{
		public SkinColorCollection Colors { get; } = new SkinColorCollection();
	}

	public class SkinColorCollection
	{
		private static readonly Dictionary<string, Color> colors = new Dictionary<string, Color>
		{
			{ CommonColors.DisabledText, SystemColors.GrayText },
			{ CommonColors.Window, SystemColors.Window },
			{ CommonColors.WindowText, SystemColors.WindowText },
		};

		public Color this[string name] => colors.TryGetValue(name, out Color color) ? color : Color.Empty;
	}

	public static class CommonSkins
	{
		private static readonly Skin skin = new Skin();

		/// <summary>
		/// Ignores lookAndFeel and always returns one shared skin of system colours. DevExpress
		/// returns the skin that the look and feel selects.
		/// </summary>
		public static Skin GetSkin(UserLookAndFeel lookAndFeel) => skin;
	}
}
