using Devart.SytaTor.DataEditor.XtraGrid.ViewInfo;
using Devart.Shell.Common.Utils;
using DevExpress.XtraGrid.Columns;

namespace Devart.SytaTor.Compare
{
    internal class CompareGridViewInfo : DataEditorGridViewInfo
    {
        public CompareGridViewInfo(Devart.Shell.Controls.CheckColumnGridView view) : base(view)
        {
        }

        /// <summary>
        /// Paired value columns get 20 scaled pixels beyond the base best width; separators and the
        /// two marker fields do not.
        /// </summary>
        public override int CalcColumnBestWidth(GridColumn column)
        {
            int extraWidth = 0;
            if (column.Tag != null && column.Caption != "90bdf650-6bb8-425d-9e61-b5f89825b137" && column.FieldName != "{5A187EF9-D2FB-4B56-863A-C23A24D086AA}" && column.FieldName != "{44BA8083-BA0C-42AA-98AD-7EB9EB0D97F8}")
            {
                extraWidth = WinUtils.Scale(20);
            }
            return base.CalcColumnBestWidth(column) + extraWidth;
        }
    }
}
