/*
 * A preview control that shows one blank page sized by page data, creating on first use a printing
 * system that holds one tiny empty brick so the viewer has a page to lay out.
 */
using System.Drawing;
using System.Runtime.CompilerServices;
using DevExpress.DocumentView;
using DevExpress.DocumentView.Controls;
using DevExpress.XtraPrinting;
using DevExpress.XtraPrinting.Native;

namespace DocumentPreview
{
	internal class BlankPreviewViewer : DocumentViewerBase
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal PrintingSystemBase EnsurePrintingSystem()
		{
			if (base.Document == null)
			{
				base.Document = BlankPreviewViewer.CreateBlankPrintingSystem();
			}
			return (PrintingSystemBase)base.Document;
		}

		protected override bool CanChangePageMargins
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return false;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void ApplyPageData(PageData pageData)
		{
			// Applies the page data to the printing system's page settings, then fits the whole
			// page in view and repaints the control and its children.
			this.EnsurePrintingSystem().PageSettings.Assign(pageData);
			base.ViewWholePage();
			base.Invalidate(true);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static PrintingSystemBase CreateBlankPrintingSystem()
		{
			PrintingSystemBase printingSystemBase = new PrintingSystemBase();
			// Drawing one empty 1x1 brick between Begin and End gives the document a page to
			// display.
			printingSystemBase.Begin();
			printingSystemBase.Graph.Modifier = BrickModifier.MarginalHeader;
			EmptyBrick brick = new EmptyBrick
			{
				Rect = new RectangleF(0f, 0f, 1f, 1f)
			};
			printingSystemBase.Graph.DrawBrick(brick);
			printingSystemBase.End();
			return printingSystemBase;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override void Dispose(bool disposing)
		{
			if (disposing && this.EnsurePrintingSystem() != null)
			{
				this.EnsurePrintingSystem().Dispose();
				base.Document = null;
			}
			base.Dispose(disposing);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override BackgroundPreviewPainter CreateBackgroundPreviewPainter()
		{
			// Returning null leaves the preview without a background painter.
			return null;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal BlankPreviewViewer()
		{
			// A very small minimum zoom lets the whole-page view shrink large pages to fit.
			base.fMinZoom = 1E-05f;
			this.hScrollBar.Visible = (this.sidePanel.Visible = false);
			base.ViewControl.EnablePaintBackground = true;
			base.ViewControl.BackColor = Color.Empty;
		}
	}
}
