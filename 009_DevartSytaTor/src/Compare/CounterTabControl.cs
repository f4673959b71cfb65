/*
 * A tab control whose pages can carry a counter text, drawn as a rounded badge at the right end of
 * each tab's content area. The Set methods store the texts per page in a dictionary. The painter
 * reads them back through GetCounterText and MeasureCounterText while drawing each header; it is
 * installed by the registrator the constructor adds to the default paint styles. The counter font
 * is made on first use from the control's font family at 7 points, and it is disposed with the
 * control only if it was made.
 */
using Devart.SytaTor.Interfaces;
using Devart.Shell.Common.Utils;
using DevExpress.Data.Filtering;
using DevExpress.Skins;
using DevExpress.Utils.Drawing;
using DevExpress.XtraTab;
using DevExpress.XtraTab.Drawing;
using DevExpress.XtraTab.Registrator;
using DevExpress.XtraTab.ViewInfo;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

namespace Devart.SytaTor.Compare
{
    internal class CounterTabControl : XtraTabControl
    {
        /// <summary>
        /// Lazy, so no font exists until a badge needs one; Dispose checks IsValueCreated rather
        /// than creating a font only to dispose it.
        /// </summary>
        private readonly Lazy<Font> counterFont;

        /// <summary>
        /// Pages without an entry show no badge, and setting a page again replaces its text.
        /// </summary>
        private Dictionary<XtraTabPage, string> counterTexts = new Dictionary<XtraTabPage, string>();

        public CounterTabControl()
        {
            this.counterFont = new Lazy<Font>(new Func<Font>(this.CreateCounterFont));
            // Adds the badge painter's registrator to the shared default paint-style collection.
            PaintStyleCollection.DefaultPaintStyles.Add(new CounterTabViewInfoRegistrator());
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.counterFont.IsValueCreated)
            {
                this.counterFont.Value.Dispose();
            }
            base.Dispose(disposing);
        }

        public string GetCounterText(XtraTabPage page)
        {
            // A page with no entry yields an empty string, which the painter treats as no badge.
            if (!this.counterTexts.ContainsKey(page))
            {
                return string.Empty;
            }
            return this.counterTexts[page];
        }

        public SizeF MeasureCounterText(XtraTabPage page)
        {
            if (!this.counterTexts.ContainsKey(page))
            {
                return SizeF.Empty;
            }
            SizeF sizeF;
            // A Graphics is created from the control for each measurement and disposed right away.
            using (Graphics graphics = this.CreateGraphics())
            {
                sizeF = graphics.MeasureString(this.counterTexts[page], this.CounterFont);
            }
            return sizeF;
        }

        public Font CounterFont
        {
            get
            {
                return this.counterFont.Value;
            }
        }

        public PageViewInfoCollection GetAllPages()
        {
            return base.ViewInfo.HeaderInfo.AllPages;
        }

        public void SetCounterText(XtraTabPage page, string text)
        {
            this.counterTexts[page] = text;
        }

        public void SetCounter(XtraTabPage page, long count)
        {
            // Formatted with the invariant culture, so the text does not depend on the current
            // culture.
            this.SetCounterText(page, count.ToString(CultureInfo.InvariantCulture));
        }

        public int GetCounterWidth(XtraTabPage page)
        {
            // The measured width, truncated, plus 5 scaled pixels of padding. For example, a text
            // 14.7 wide gives 14 plus the padding.
            return (int)this.MeasureCounterText(page).Width + WinUtils.Scale(5);
        }

        private Font CreateCounterFont()
        {
            return new Font(this.Font.FontFamily.Name, 7f);
        }

        /// <summary>
        /// Sets the count the page's tab shows.
        /// </summary>
        public void SetPageCount(XtraTabPage page, long count)
        {
            this.SetCounter(page, count);
        }

        /// <summary>
        /// Sets the count text the page's tab shows ("3 | 5").
        /// </summary>
        public void SetPageCount(XtraTabPage page, string count)
        {
            this.SetCounterText(page, count);
        }

        /// <summary>
        /// The page's caption with its count: what its tab shows.
        /// </summary>
        public string GetPageText(XtraTabPage page)
        {
            string counter = this.GetCounterText(page);
            // With no counter the caption stands alone; otherwise a single space joins them, so
            // "Rows" and "12" give "Rows 12".
            return string.IsNullOrEmpty(counter) ? page.Text : page.Text + " " + counter;
        }

        /// <summary>
        /// The page tabs' view infos (their bounds), in the pages' order.
        /// </summary>
        public PageViewInfoCollection GetViewInfo()
        {
            return this.GetAllPages();
        }

        /// <summary>
        /// The width the page's tab needs beside its caption: its picture's.
        /// </summary>
        public int GetPageLeftImageSize(XtraTabPage page)
        {
            // Zero when the page has no image.
            return page.Image == null ? 0 : page.Image.Width;
        }
    }

    internal class CounterTabViewInfoRegistrator : SkinViewInfoRegistrator
    {
        public override string ViewName
        {
            get
            {
                return "CustomViewInfoRegistrator";
            }
        }

        public override BaseTabPainter CreatePainter(IXtraTab tabControl)
        {
            return new CounterTabPainter(tabControl);
        }
    }

    internal class CounterTabPainter : SkinTabPainter
    {
        public CounterTabPainter(IXtraTab tabControl) : base(tabControl)
        {
        }

        protected override void DrawHeaderPage(TabDrawArgs e, BaseTabRowViewInfo row, BaseTabPageViewInfo pageInfo)
        {
            // The standard header is drawn first and the badge on top of it; pages without counter
            // text stop here.
            base.DrawHeaderPage(e, row, pageInfo);
            CounterTabControl tabControl = pageInfo.Page.TabControl as CounterTabControl;
            XtraTabPage page = pageInfo.Page as XtraTabPage;
            string counterText = tabControl.GetCounterText(page);
            if (string.IsNullOrEmpty(counterText))
            {
                return;
            }
            Font font = tabControl.CounterFont;
            // Width is the measured text plus 5 scaled pixels, and height adds 5 scaled pixels for
            // texts containing "|" or 4 otherwise. The badge is never narrower than it is tall.
            // For example, text 10×12 with unscaled padding gives width 15 and height 16, so the
            // badge is 16×16.
            int textWidth = (int)tabControl.MeasureCounterText(page).Width + WinUtils.Scale(5);
            int textHeight = (int)tabControl.MeasureCounterText(page).Height;
            int badgeHeight = textHeight + (counterText.Contains("|") ? WinUtils.Scale(5) : WinUtils.Scale(4));
            int rectHeight = badgeHeight;
            int rectWidth = (badgeHeight > textWidth) ? badgeHeight : textWidth;
            // Right-aligned and top-aligned in the tab's content area.
            int x = pageInfo.Content.X + pageInfo.Content.Width - rectWidth;
            int y = pageInfo.Content.Y;
            Rectangle rectangle = new Rectangle(x, y, rectWidth, rectHeight);
            // Radius 8, capped at half the badge width; FillRoundedRectangle applies the same cap
            // again.
            int radius = this.GetRadius(rectangle, 8);
            Skin skin = CommonSkins.GetSkin(tabControl.LookAndFeel);
            // Active tabs fill with their fore color and write in the window color, while inactive
            // tabs use translucent disabled-text and window-text colors.
            Color color = pageInfo.IsActiveState ? pageInfo.PaintAppearance.ForeColor : Color.FromArgb(50, skin.Colors[CommonColors.DisabledText]);
            this.FillRoundedRectangle(e.Cache, rectangle, radius, color);
            // A one-character counter is drawn one pixel further right inside the badge.
            Rectangle textRectangle = counterText.Length == 1 ? new Rectangle(rectangle.X + 1, rectangle.Y, rectangle.Width, rectangle.Height) : rectangle;
            Color fontColor = pageInfo.IsActiveState ? skin.Colors[CommonColors.Window] : Color.FromArgb(200, skin.Colors[CommonColors.WindowText]);
            this.DrawCounterText(e.Cache, textRectangle, counterText, fontColor, font);
        }

        private void DrawCounterText(GraphicsCache cache, Rectangle bounds, string text, Color color, Font font)
        {
            if (string.IsNullOrEmpty(text))
            {
                return;
            }
            // The smoothing mode is saved and restored, so later painting through the shared cache
            // keeps its previous mode.
            SmoothingMode smoothingMode = cache.Graphics.SmoothingMode;
            cache.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
            using (StringFormat format = new StringFormat
            {
                Alignment = StringAlignment.Center,
                LineAlignment = StringAlignment.Center
            })
            {
                cache.Graphics.DrawString(text, font, cache.GetSolidBrush(color), bounds, format);
            }
            cache.Graphics.SmoothingMode = smoothingMode;
        }

        private void FillRoundedRectangle(GraphicsCache cache, Rectangle bounds, int radius, Color color)
        {
            radius = this.GetRadius(bounds, radius);
            this.FillRoundedPath(cache, bounds, cache.GetSolidBrush(color), radius);
        }

        /// <summary>
        /// -1 means no radius was given, and the result is 5% of the width but at least 1, so width
        /// 100 gives 5. Any other value is capped at half the width.
        /// </summary>
        private int GetRadius(Rectangle bounds, int radius = -1)
        {
            if (radius != -1)
            {
                return Math.Min(radius, bounds.Width / 2);
            }
            return Math.Max(1, (int)((float)bounds.Width * 0.05f));
        }

        private GraphicsPath CreateRoundedRectanglePath(Rectangle bounds, int radius)
        {
            // Four quarter arcs of diameter 2 × radius sit in the corners, going clockwise from
            // the top-left. Consecutive arcs in one figure are joined by straight lines, which
            // form the edges, and filling closes the figure.
            GraphicsPath graphicsPath = new GraphicsPath();
            SizeF size = new SizeF((float)(radius * 2), (float)(radius * 2));
            PointF location = new PointF((float)bounds.X, (float)bounds.Y);
            RectangleF rect = new RectangleF(location, size);
            graphicsPath.AddArc(rect, 180f, 90f);
            rect.X = (float)(bounds.Right - radius * 2);
            graphicsPath.AddArc(rect, 270f, 90f);
            rect.Y = (float)(bounds.Bottom - radius * 2);
            graphicsPath.AddArc(rect, 0f, 90f);
            rect.X = (float)bounds.X;
            graphicsPath.AddArc(rect, 90f, 90f);
            return graphicsPath;
        }

        protected void FillRoundedPath(GraphicsCache cache, Rectangle bounds, Brush brush, int radius)
        {
            SmoothingMode smoothingMode = cache.Graphics.SmoothingMode;
            cache.Graphics.SmoothingMode = SmoothingMode.HighQuality;
            cache.Graphics.FillPath(brush, this.CreateRoundedRectanglePath(bounds, radius));
            cache.Graphics.SmoothingMode = smoothingMode;
        }
    }

}
