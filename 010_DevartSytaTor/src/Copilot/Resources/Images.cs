using DevExpress.Utils;
using DevExpress.Utils.Svg;

namespace Devart.SytaTor.Copilot.Resources
{
    /// <summary>
    /// The assistant's SVG images, read from its resources by name; the assembly holds none, so
    /// each is a blank placeholder. SvgImages holds them under their names for the HTML templates.
    /// </summary>
    internal static class Images
    {
        public static SvgImage Logo => Get(nameof(Logo));
        public static SvgImage Pro => Get(nameof(Pro));
        public static SvgImage TextToSql => Get(nameof(TextToSql));
        public static SvgImage SchemaAware => Get(nameof(SchemaAware));
        public static SvgImage SqlTroubleshooting => Get(nameof(SqlTroubleshooting));
        public static SvgImage ErrorAnalysis => Get(nameof(ErrorAnalysis));
        public static SvgImage Expand => Get(nameof(Expand));
        public static SvgImage Collapse => Get(nameof(Collapse));
        public static SvgImage CollapseLeft => Get(nameof(CollapseLeft));
        public static SvgImage NewChat => Get(nameof(NewChat));
        public static SvgImage ChatList => Get(nameof(ChatList));
        public static SvgImage Copy => Get(nameof(Copy));
        public static SvgImage Web => Get(nameof(Web));

        public static readonly SvgImageCollection SvgImages = new SvgImageCollection();

        private static SvgImage Get(string name)
        {
            return SvgImage.FromResources($"{typeof(Images).Namespace}.Images.{name}.svg", typeof(Images).Assembly);
        }
    }
}
