using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Devart.Shell;

namespace Devart.SytaTor.Shell.Services
{
    /// <summary>
    /// The visual styles the standalone tool offers, and the visual style service the studio shell registers: its style
    /// is the Shell option "VisualStyle"; a change of that option raises StyleChanged.
    /// </summary>
    public class StandaloneToolVisualStyleService : IVisualStyleService
    {
        private VisualStyle style;

        public StandaloneToolVisualStyleService()
        {
            style = Style;
            ServiceManager.Options.OptionsChanged += OnOptionsChanged;
        }

        public static IEnumerable<VisualStyle> AllStyles
        {
            get { return Enum.GetValues(typeof(VisualStyle)).Cast<VisualStyle>(); }
        }

        /// <summary>
        /// A style the tool doesn't offer becomes the first one it does.
        /// </summary>
        public static VisualStyle EnsureStyleSupported(VisualStyle style)
        {
            return AllStyles.Contains(style) ? style : AllStyles.First();
        }

        public event EventHandler StyleChanged;

        public VisualStyle Style
        {
            get { return ServiceManager.Options.GetValue<VisualStyle>("Shell", "VisualStyle"); }
        }

        public bool IsDark
        {
            get { return Style == VisualStyle.Dark; }
        }

        /// <summary>
        /// The colours of the controls and texts (the skin's dark colour is the controls' background, which the
        /// assistant's licence card darkens a little): the system's under the light and blue styles, dark ones under the
        /// dark style; the other colours are not the service's (empty).
        /// </summary>
        public Color GetColor(SkinColors skinColor)
        {
            bool dark = Style == VisualStyle.Dark;
            switch (skinColor)
            {
                case SkinColors.ControlBackground:
                case SkinColors.ToolWindowBackgroundColor:
                case SkinColors.ContentBG:
                case SkinColors.DarkColor:
                    return dark ? Color.FromArgb(45, 45, 48) : SystemColors.Control;
                case SkinColors.ControlText:
                case SkinColors.ToolWindowTextColor:
                    return dark ? Color.FromArgb(241, 241, 241) : SystemColors.ControlText;
                case SkinColors.GrayText:
                case SkinColors.DisabledText:
                    return dark ? Color.FromArgb(153, 153, 153) : SystemColors.GrayText;
                case SkinColors.InfoBackgroundColor:
                    return dark ? Color.FromArgb(66, 66, 69) : SystemColors.Info;
                case SkinColors.EditorColorBack:
                    return dark ? Color.FromArgb(30, 30, 30) : SystemColors.Window;
                case SkinColors.EditorColorForBack:
                    return dark ? Color.FromArgb(45, 45, 48) : SystemColors.Control;
                case SkinColors.InfoTextColor:
                    return dark ? Color.FromArgb(241, 241, 241) : SystemColors.InfoText;
                default:
                    return Color.Empty;
            }
        }

        private void OnOptionsChanged(object sender, OptionsChangedEventArgs e)
        {
            if (e.GroupName != "Shell" || Style == style)
                return;
            style = Style;
            StyleChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
