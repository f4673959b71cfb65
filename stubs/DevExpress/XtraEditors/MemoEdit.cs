// Stand-in for DevExpress.XtraEditors.MemoEdit (DevExpress WinForms is not served): a multi-line TextBox; with
// AutoHeightEnabled a change of its text makes it as high as its lines and raises HeightChanged; ViewInfo measures it;
// scrollHelper holds its scroll bar.
// Keys typed in it reach its KeyDown, as DevExpress's memo raises them (a handler may suppress the key press).
using System;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.ViewInfo;

namespace DevExpress.XtraEditors
{
	public class MemoEdit : TextEdit, IAutoHeightControlEx
	{
		protected readonly ScrollHelper scrollHelper = new ScrollHelper();
		private bool autoHeightEnabled;
		private EventHandler heightChanged;

		public MemoEdit()
		{
			TextBox.Multiline = true;
			TextBox.AcceptsReturn = true;
			TextBox.KeyDown += (sender, e) => OnKeyDown(e);
			TextBox.TextChanged += (sender, e) =>
			{
				if (!autoHeightEnabled)
					return;
				using (var cache = new DevExpress.Utils.Drawing.GraphicsCache(CreateGraphics()))
					Height = ((IHeightAdaptable)ViewInfo).CalcHeight(cache, TextBox.ClientSize.Width) + Height - TextBox.ClientSize.Height;
				heightChanged?.Invoke(this, EventArgs.Empty);
			};
		}

		public new RepositoryItemMemoEdit Properties => (RepositoryItemMemoEdit)base.Properties;

		protected override RepositoryItemTextEdit CreateProperties() => new RepositoryItemMemoEdit();

		protected override bool HasTextHeight => false;

		protected BaseStyleControlViewInfo ViewInfo => new MemoEditViewInfo(this);

		bool IAutoHeightControlEx.AutoHeightEnabled
		{
			get { return autoHeightEnabled; }
			set { autoHeightEnabled = value; }
		}

		event EventHandler IAutoHeightControl.HeightChanged
		{
			add { heightChanged += value; }
			remove { heightChanged -= value; }
		}

		public override void EndInit()
		{
			base.EndInit();
			TextBox.ScrollBars = Properties.ScrollBars;
			TextBox.WordWrap = Properties.WordWrap;
		}

		protected class ScrollHelper
		{
			public VScrollBar VScroll { get; } = new VScrollBar();
		}
	}
}
