/*
 * Gives grid views registered under the reported name a CompareGridViewInfo, and
 * CompareGridControl registers it for its views. The view passed in must be a CheckColumnGridView,
 * or the cast throws.
 */
using Devart.SytaTor.DataEditor.XtraGrid.Registrator;
using Devart.SytaTor.DataEditor.XtraGrid.ViewInfo;
using Devart.Shell.Controls;
using System.Resources;
using System.Windows.Forms;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Drawing;
using DevExpress.XtraGrid.Editors;
using DevExpress.XtraGrid.Registrator;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Base.ViewInfo;
using Devart.SytaTor.DataEditor.XtraGrid;

namespace Devart.SytaTor.Compare
{
    public class DataGridViewInfoRegistrator : DataEditorGridInfoRegistrator
    {
        public override string ViewName => "BaseCompareGridView";

        public override BaseViewInfo CreateViewInfo(BaseView view)
        {
            return new CompareGridViewInfo((CheckColumnGridView)view);
        }
    }
}
