/*
 * Builds a license summary screen in code: a logo, the product title and a rounded panel with
 * license type, licensee, number, expiry date, token balance and a progress bar, plus a close
 * link. The labels are refilled from the resolved CopilotModel each time the control becomes
 * visible, so they show the model as it is at that moment. The panel's background colour comes
 * from the visual style service, is recomputed on every style change, and its subscription ends in
 * Dispose. The close link raises Closed, and the copy button puts the shown values on the
 * clipboard.
 */
namespace CopilotViews
{
	using System;
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using System.Text;
	using System.Windows.Forms;
	using Devart.SytaTor;
	using Devart.SytaTor.Copilot.Data;
	using Devart.SytaTor.Copilot.Resources;
	using Devart.Shell;
	using Devart.Shell.Common.Utils;
	using Devart.Windows.Forms;
	using Devart.Windows.Forms.XtraEditors;
	using DevExpress.Utils;
	using DevExpress.XtraEditors;
	using DevExpress.XtraEditors.Controls;
	using DevExpress.XtraEditors.Repository;

	/// <summary>
	/// Represents the Copilot license info view.
	/// </summary>
	internal class LicenseInfoView : DXtraUserControl
	{
		private readonly IIocContainer container;
		private readonly DLabelControl lbLicenseNumber;
		private readonly DSimpleButton btCopyLicenseInfo;
		private readonly DLabelControl lbLicenseType;
		private readonly DLabelControl lbLicenseExpirationDate;
		private readonly DLabelControl lbLicensee;
		private readonly DLabelControl lbTokenBalance;
		private readonly DLabelControl lbTokenBalanceExpiration;
		private readonly DProgressBarControl pbTokenBalance;
		/// <summary>
		/// Subscription returned by ServiceManager for the style service's create and destroy
		/// callbacks; disposed together with the control.
		/// </summary>
		private readonly IDisposable styleSubscriber;
		/// <summary>
		/// Stays Color.Empty until the first OnSkinChanged call, and until then the license panel
		/// is painted without its rounded fill.
		/// </summary>
		private Color rectangleBackground;

		/// <summary>
		/// Initializes a new instance of the <see cref="LicenseInfoView"/> class.
		/// </summary>
		/// <param name="container">Service provider.</param>
		public LicenseInfoView(IIocContainer container)
		{
			this.container = container;

			var tlpLayout = new DTableLayoutPanel()
			{
				Dock = DockStyle.Fill,
				Name = "tlpLayout",
				Padding = Paddings.DefaultPadding
			};
			var imLogo = new DPictureBox()
			{
				Anchor = AnchorStyles.None,
				Name = "imLogo",
				Margin = System.Windows.Forms.Padding.Empty,
				ImageOptions =
				{
					SvgImage = Devart.SytaTor.Copilot.Resources.Images.Logo
				}
			};

			var topFont = new Font("Segoe UI Semibold", 18);
			var lbProductTitle = new DLabelControl()
			{
				Name = "lbProductTitle",
				Anchor = AnchorStyles.None,
				Font = topFont,
				Text = CopilotSR.CopilotProductName,
			};

			var lbLicense = new DLabelControl() { Name = "lbLicense" };
			lbLicense.Appearance.FontSizeDelta = 4;

			var tlpLicense = new DTableLayoutPanel()
			{
				Name = "tlpLicense",
				Dock = DockStyle.Fill,
				Padding = new System.Windows.Forms.Padding(12)
			};
			// Paints the rounded background behind the license rows; see OnLicensePanelPaint.
			tlpLicense.Paint += this.OnLicensePanelPaint;

			var lbLicensedToText = new DLabelControl()
			{
				Name = "lbLicensedToText",
				Text = CopilotSR.LicenseInfoViewLicensedTo
			};

			var lbLicensedTo = new DLabelControl()
			{
				Name = "lbLicensedTo",
				Anchor = AnchorStyles.Right
			};

			var lbLicensedNumberText = new DLabelControl()
			{
				Name = "lbLicensedNumberText",
				Text = CopilotSR.LicenseInfoViewLicenseNumber
			};

			this.lbLicenseNumber = new DLabelControl()
			{
				Name = "lbLicenseNumber",
				Anchor = AnchorStyles.Right
			};

			this.btCopyLicenseInfo = new DSimpleButton()
			{
				Name = "btCopyLicenseInfo",
				PaintStyle = PaintStyles.Light,
				ToolTip = new Devart.Windows.Forms.Utils.ToolTipModel(Devart.Shell.ShellSR.CopyCmdTooltip),
				ImageOptions =
				{
					SvgImage = Devart.SytaTor.Copilot.Resources.Images.Copy,
					Location = ImageLocation.MiddleLeft
				},
				Anchor = AnchorStyles.Right
			};

			var lbExpirationDateText = new DLabelControl()
			{
				Name = "lbExpirationDateText",
				Text = CopilotSR.LicenseInfoViewExpirationDate
			};
			var lbExpirationDate = new DLabelControl()
			{
				Name = "lbExpirationDate",
				Anchor = AnchorStyles.Right
			};

			this.lbTokenBalance = new DLabelControl() { Name = "lbTokenBalance" };
			this.lbTokenBalanceExpiration = new DLabelControl()
			{
				Name = "lbTokenBalance",
				Anchor = AnchorStyles.Right
			};
			this.pbTokenBalance = new DProgressBarControl()
			{
				Name = "pbTokenBalance",
				Dock = DockStyle.Fill,
				Height = 8
			};
			var lbSeparator = new DSeparator(LabelLineOrientation.Horizontal)
			{
				Name = "lbSeparator"
			};

			var btnClose = new DHyperLinkEdit()
			{
				Name = "btnClose",
				Text = SR.CloseButtonText.Replace("&", string.Empty),
				Anchor = AnchorStyles.Top | AnchorStyles.Right
			};
			btnClose.Properties.Appearance.FontSizeDelta = 2;
			// Lets the Space key activate the close link.
			btnClose.Properties.StartKey = new DevExpress.Utils.KeyShortcut(Keys.Space);

			// Two-column grid with rows 0 to 6: captions on the left, values on the right. The
			// separator and the progress bar span both columns.
			tlpLicense.BeginLayout()
				.Add(lbLicense, 0, 0)
				.Add(this.btCopyLicenseInfo, 1, 0)
				.FillHorizontally(100)
				.Add(lbLicensedToText, 0, 1)
					.IndentTop(1)
				.Add(lbLicensedTo, 1, 1)
					.IndentTop(1)
				.Add(lbLicensedNumberText, 0, 2)
				.Add(this.lbLicenseNumber, 1, 2)
				.Add(lbExpirationDateText, 0, 3)
				.Add(lbExpirationDate, 1, 3)
				.Add(lbSeparator, 0, 4)
					.IndentTop(1).IndentBottom(1)
					.ColSpan(2)
				.Add(this.lbTokenBalance, 0, 5)
				.Add(this.lbTokenBalanceExpiration, 1, 5)
				.Add(this.pbTokenBalance, 0, 6)
					.ColSpan(2)
				.EndLayout();

			// Outer grid: the close link spans all three columns in row 0, and logo, title and
			// license panel sit in the middle column in rows 2 to 4.
			tlpLayout.BeginLayout()
				.Add(btnClose, 0, 0)
					.ColSpan(3)
					.FillHorizontally(0, 50)
					.FillVertically(1, 40)
				.Add(Paddings.IndentBottom(imLogo, 2), 1, 2)
				.Add(Paddings.IndentBottom(lbProductTitle, 2), 1, 3)
				.Add(tlpLicense, 1, 4)
					.FillHorizontally(2, 50)
					.FillVertically(5, 60)
				.EndLayout();

			var scrollContainer = new DScrollableControl()
			{
				Name = "scMain",
				Padding = System.Windows.Forms.Padding.Empty
			};
			scrollContainer.Controls.Add(tlpLayout);
			this.Controls.Add(scrollContainer);
			Devart.Windows.Forms.Scaling.AutoScale(this, System.Windows.Forms.AutoScaleMode.Font);
			// Set after AutoScale so the minimum scroll size uses the scaled preferred size of the
			// layout; a smaller control then shows scroll bars.
			scrollContainer.AutoScrollMinSize = tlpLayout.PreferredSize;

			// The locals are stored in fields only now; the copy handler and OnVisibleChanged read
			// them through these fields.
			this.lbLicensee = lbLicensedTo;
			this.lbLicenseType = lbLicense;
			this.lbLicenseExpirationDate = lbExpirationDate;

			btnClose.OpenLink += this.OpenLink;
			// Copies five lines: license type, then each caption followed by a space and its
			// value, then the token balance with its expiration in parentheses. There is no
			// trailing newline.
			this.btCopyLicenseInfo.Click += delegate
			{
				var builder = new StringBuilder(200);
				builder
					.AppendLine(this.lbLicenseType.Text)
					.AppendLine(lbLicensedToText.Text + " " + this.lbLicensee.Text)
					.AppendLine(lbLicensedNumberText.Text + " " + this.lbLicenseNumber.Text)
					.AppendLine(lbExpirationDateText.Text + " " + this.lbLicenseExpirationDate.Text)
					.Append(this.lbTokenBalance.Text + " (" + this.lbTokenBalanceExpiration.Text + ")");
				ClipboardUtils.SetDataToClipboard(builder.ToString());
			};
			this.styleSubscriber = ServiceManager.DoWhenServiceCreated<IVisualStyleService>(this.OnStyleServiceCreate, this.OnStyleServiceDestroy);
		}

		/// <inheritdoc/>
		protected override void Dispose(bool disposing)
		{
			// Ends the style subscription before the base dispose, so OnSkinChanged is detached
			// from the service.
			this.styleSubscriber?.Dispose();
			base.Dispose(disposing);
		}

		/// <summary>
		/// Occurs when the close link is clicked.
		/// </summary>
		public event EventHandler Closed;

		/// <inheritdoc/>
		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);
			// Runs only when the control becomes visible, not when it is hidden.
			if (this.Visible)
			{
				var model = this.container.Resolve<CopilotModel>();
				this.lbLicensee.Text = model.User.Name;
				this.lbLicenseType.Text = model.User.License.LicenseType;
				this.lbLicenseNumber.Text = model.User.License.LicenseNumber;
				this.lbLicenseExpirationDate.Text = model.User.License.ExpiryDate.ToShortDateString();

				// ExpiresAt can be null, which gives 0 days. Ceiling rounds part days up: 1.2 days
				// left becomes 2.
				var daysLeft = Math.Ceiling((model.User.Balance.ExpiresAt - DateTime.UtcNow)?.TotalDays ?? 0);
				// The plural word is used only above one day; 1, 0 or a negative count takes the
				// singular form.
				var days = daysLeft > 1 ? CopilotSR.TrialDays : CopilotSR.TrialDay;
				this.lbTokenBalanceExpiration.Text = string.Format(CopilotSR.LicenseInfoViewTokenBalanceExpiration, daysLeft, days);
				this.lbTokenBalance.Text = string.Format(CopilotSR.LicenseInfoViewTokenBalance, model.User.TokensRemainingPercent);
				// The same percentage drives both the balance text and the bar position.
				this.pbTokenBalance.Position = model.User.TokensRemainingPercent;
			}
		}

		/// <summary>
		/// Handles the theme change event.
		/// </summary>
		/// <param name="sender">Event source.</param>
		/// <param name="args">event args.</param>
		private void OnSkinChanged(object sender, EventArgs args)
		{
			var service = (IVisualStyleService)sender;
			var hslColor = new HslColor(service.GetColor(SkinColors.DarkColor));
			// Makes the skin's dark colour slightly darker, for example a luminosity of 0.30
			// becomes 0.28, so the panel stands out from the background.
			hslColor.Luminosity -= 0.02f;
			this.rectangleBackground = hslColor.ToColor();
		}

		private void OnLicensePanelPaint(object sender, PaintEventArgs e)
		{
			// Nothing is filled until a style colour has been computed.
			if (this.rectangleBackground != Color.Empty)
			{
				var controlLicense = (Control)sender;
				// Width and height are reduced by one so the rounded path, with corner radius 8,
				// stays inside the control's bounds.
				var path = GraphicsUtils.CreateRoundedPath(0, 0, controlLicense.Width - 1, controlLicense.Height - 1, 8);
				e.Graphics.SmoothingMode = SmoothingMode.HighQuality;
				using (var brush = new SolidBrush(this.rectangleBackground))
				{
					e.Graphics.FillPath(brush, path);
				}
			}
		}

		/// <summary>
		/// Handles when close link was pressed.
		/// </summary>
		/// <param name="sender">Event source.</param>
		/// <param name="e">event args.</param>
		private void OpenLink(object sender, OpenLinkEventArgs e)
		{
			// Marks the event as handled so the editor does not run its own link handling; closing
			// is left to the Closed subscribers.
			e.Handled = true;
			this.Closed?.Invoke(this, EventArgs.Empty);
		}

		private void OnStyleServiceCreate(IVisualStyleService service)
		{
			service.StyleChanged += this.OnSkinChanged;
			// Called right away so the panel colour is set without waiting for the next style
			// change.
			this.OnSkinChanged(service, EventArgs.Empty);
		}

		private void OnStyleServiceDestroy(IVisualStyleService service)
		{
			// Detaches the handler when the service goes away, matching the subscription made in
			// OnStyleServiceCreate.
			service.StyleChanged -= this.OnSkinChanged;
		}
	}
}
