/*
 * Describes the schema comparison script preview tool window. The base constructor gets the script
 * preview window id, a localized caption and image descriptor 902; the window belongs to the
 * SchemaComparer feature, and each request creates a new ScriptPreviewControl.
 */
using Devart.Shell;
using Devart.Shell.Drawing;
using Devart.Shell.UI;
using Devart.Windows.Forms.Drawing;

namespace Devart.SytaTor.Compare.UI.Commands.SchemaSync
{
    class SchemaComparisonPreviewToolWindowInfo : ToolWindowInfo
    {
        public SchemaComparisonPreviewToolWindowInfo()
            : base(
                  ToolWindows.ScriptPreview,
                  SytaTor.CompareSR.SchemaComparisonPreviewWindow,
                  new ImageDescriptor(902))
        { }

        public override string Feature
        {
            get
            {
                return "SchemaComparer";
            }
        }
        public override IToolWindowControl CreateToolWindowControl()
        {
            return new Devart.SytaTor.Controls.ScriptPreviewControl();
        }
    }
}
