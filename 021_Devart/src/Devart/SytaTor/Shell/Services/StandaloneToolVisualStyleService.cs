using System;
using System.Collections.Generic;
using System.Linq;
using Devart.Shell;

namespace Devart.SytaTor.Shell.Services
{
    /// <summary>
    /// The visual styles the standalone tool offers.
    /// </summary>
    public class StandaloneToolVisualStyleService
    {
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
    }
}
