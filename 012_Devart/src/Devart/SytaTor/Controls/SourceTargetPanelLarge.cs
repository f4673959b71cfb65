using System.Drawing;
using System.Windows.Forms;
using Devart.Shell;
using DevExpress.XtraEditors;

namespace Devart.SytaTor.Controls
{
	/// <summary>
	/// The header of a dialog that works from a source to a target: the source's picture, server and database, an arrow,
	/// then the target's picture, server and database. Pictures are the shell's images by index.
	/// </summary>
	public class SourceTargetPanelLarge : UserControl
	{
		private readonly TableLayoutPanel layout = new TableLayoutPanel();
		private readonly PictureBox sourcePicture = new PictureBox();
		private readonly PictureBox arrowPicture = new PictureBox();
		private readonly PictureBox targetPicture = new PictureBox();
		private readonly LabelControl sourceServer = new LabelControl();
		private readonly LabelControl sourceDatabase = new LabelControl();
		private readonly LabelControl targetServer = new LabelControl();
		private readonly LabelControl targetDatabase = new LabelControl();
		private int sourceImageIndex = -1;
		private int targetImageIndex = -1;
		private int arrowImageIndex = -1;

		public SourceTargetPanelLarge()
		{
			layout.Dock = DockStyle.Fill;
			layout.ColumnCount = 5;
			layout.RowCount = 2;
			layout.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 40F));
			layout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
			layout.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 40F));
			layout.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 40F));
			layout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
			foreach (PictureBox picture in new[] { sourcePicture, arrowPicture, targetPicture })
			{
				picture.Size = new Size(32, 32);
				picture.SizeMode = PictureBoxSizeMode.CenterImage;
			}
			sourceDatabase.Font = VisualStyleConstants.FontUIBold;
			targetDatabase.Font = VisualStyleConstants.FontUIBold;
			layout.Controls.Add(sourcePicture, 0, 0);
			layout.SetRowSpan(sourcePicture, 2);
			layout.Controls.Add(sourceServer, 1, 0);
			layout.Controls.Add(sourceDatabase, 1, 1);
			layout.Controls.Add(arrowPicture, 2, 0);
			layout.SetRowSpan(arrowPicture, 2);
			layout.Controls.Add(targetPicture, 3, 0);
			layout.SetRowSpan(targetPicture, 2);
			layout.Controls.Add(targetServer, 4, 0);
			layout.Controls.Add(targetDatabase, 4, 1);
			Controls.Add(layout);
		}

		/// <summary>
		/// As large as its layout prefers and its padding (an auto-sized panel is as high as its two rows).
		/// </summary>
		public override Size GetPreferredSize(Size proposedSize)
		{
			return layout.GetPreferredSize(proposedSize) + Padding.Size;
		}

		public string SourceServer
		{
			get { return sourceServer.Text; }
			set { sourceServer.Text = value; }
		}

		public string SourceDatabase
		{
			get { return sourceDatabase.Text; }
			set { sourceDatabase.Text = value; }
		}

		public string TargetServer
		{
			get { return targetServer.Text; }
			set { targetServer.Text = value; }
		}

		public string TargetDatabase
		{
			get { return targetDatabase.Text; }
			set { targetDatabase.Text = value; }
		}

		public int SourceImageIndex
		{
			get { return sourceImageIndex; }
			set { sourceImageIndex = value; sourcePicture.Image = GetImage(value); }
		}

		public int TargetImageIndex
		{
			get { return targetImageIndex; }
			set { targetImageIndex = value; targetPicture.Image = GetImage(value); }
		}

		public int ArrowImageIndex
		{
			get { return arrowImageIndex; }
			set { arrowImageIndex = value; arrowPicture.Image = GetImage(value); }
		}

		private static Image GetImage(int index)
		{
			return index < 0 ? null : ServiceManager.Images?.GetImage(index);
		}

		/// <summary>
		/// How a side's server text is cut when it does not fit (a scripts folder's path in its middle).
		/// </summary>
		public DevExpress.Utils.Trimming SourceServerTrimming
		{
			get { return sourceServer.Appearance.TextOptions.Trimming; }
			set { sourceServer.Appearance.TextOptions.Trimming = value; }
		}

		public DevExpress.Utils.Trimming TargetServerTrimming
		{
			get { return targetServer.Appearance.TextOptions.Trimming; }
			set { targetServer.Appearance.TextOptions.Trimming = value; }
		}

		/// <summary>
		/// The connection categories of the sides (their colours), where the shell keeps them.
		/// </summary>
		public ICategory SourceCategory { get; set; }

		public ICategory TargetCategory { get; set; }

		/// <summary>
		/// Whether the arrow points from the source to the target.
		/// </summary>
		public bool SynchronizationDirection { get; set; } = true;
	}
}
