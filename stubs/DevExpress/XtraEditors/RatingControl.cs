// Stand-in for DevExpress.XtraEditors.RatingControl and RepositoryItemRatingControl (DevExpress WinForms is not
// served): a rating of 0 to ItemCount picked on a track bar; EditValue is the rating as a decimal.
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
	public class RatingControl : BaseEdit
	{
		public RatingControl()
		{
			TrackBar.Scroll += (sender, e) => base.EditValue = (decimal)TrackBar.Value;
		}

		public TrackBar TrackBar => (TrackBar)InnerControl;

		protected override Control CreateInnerControl() => new TrackBar { Minimum = 0, Maximum = 5 };

		public new RepositoryItemRatingControl Properties { get; } = new RepositoryItemRatingControl();

		protected override RepositoryItem PropertiesCore => Properties;

		public override object EditValue
		{
			get { return base.EditValue; }
			set
			{
				TrackBar.Maximum = Properties.ItemCount;
				TrackBar.Value = value == null ? 0 : System.Math.Max(0, System.Math.Min(Properties.ItemCount, (int)System.Convert.ToDecimal(value)));
				base.EditValue = value;
			}
		}

		protected override void OnHandleCreated(System.EventArgs e)
		{
			base.OnHandleCreated(e);
			TrackBar.Maximum = Properties.ItemCount;
		}
	}
}

namespace DevExpress.XtraEditors.Repository
{
	public class RepositoryItemRatingControl : RepositoryItem
	{
		public int ItemCount { get; set; } = 5;

		public int ItemIndent { get; set; }
	}
}
