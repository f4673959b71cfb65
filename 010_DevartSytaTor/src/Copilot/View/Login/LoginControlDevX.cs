/*
 * Builds the concrete login screen for LoginViewModel inside a scrollable host. The screen is a
 * fixed-width, horizontally centered column holding a logo, the product title, sign-in and Get Pro
 * buttons, an accordion of feature descriptions and the inherited status label. The accordion is
 * drawn from named HTML templates, and OnQueryAccordionElementData supplies their data fields,
 * including a per-item hover flag kept by the mouse handlers. The buttons are bound to view model
 * commands, and a click on the closing group element calls DiscoverAllFeatures.
 */
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Mvvm;
using DevExpress.Utils.MVVM;
using DevExpress.Utils.Svg;
using DevExpress.XtraEditors;
using Devart.Windows.Forms;
using Devart.Windows.Forms.Drawing;
using Devart.Windows.Forms.XtraEditors;
using Devart.SytaTor.Copilot;
using Devart.SytaTor.Copilot.Resources;
using Devart.SytaTor.Copilot.ViewModel.Login;
using Devart.Shell;
using DevExpress.XtraBars.Navigation;
using Images = Devart.SytaTor.Copilot.Resources.Images;
using Style = Devart.SytaTor.Copilot.Resources.Style;

namespace Devart.SytaTor.Copilot.View.Login
{
	internal class LoginControlDevX : LoginControl<LoginViewModel>
	{
		/// <summary>
		/// Four expandable feature items plus one trailing group element; Single mode keeps at most
		/// one item expanded.
		/// </summary>
		private readonly DAccordeonControl _acLogin;

		private readonly DSimpleButton _btTrial;
		private readonly DSimpleButton _btGetPro;

		public LoginControlDevX(IIocContainer c)
			: base(c)
		{
			// Minimum size of 440x600, used later as the basis for the scroll size.
			DTableLayoutPanel tlpLayout = new DTableLayoutPanel
			{
				Name = "tlpLayout",
				MinimumSize = new Size(440, 600)
			};

			SvgImageBox imLogo = new SvgImageBox()
			{
				SvgImage = Images.Logo,
				Anchor = AnchorStyles.None,
				Name = "imLogo",
				Size = new Size(75, 75),
				Margin = Padding.Empty
			};

			LabelControl lbProductTitle = new DLabelControl()
			{
				Name = "lbProductTitle",
				Anchor = AnchorStyles.None,
				Text = CopilotSR.CopilotProductName,
				Margin = Padding.Empty
			};
			lbProductTitle.Appearance.Font = new Font("Segoe UI Semibold", 18F);

			_btTrial = new DSimpleButton()
			{
				Name = "btTrial",
				Anchor = AnchorStyles.Left | AnchorStyles.Right,
				Text = CopilotSR.LoginViewSignInButton
			};
			_btTrial.Appearance.BackColor = DevExpress.LookAndFeel.DXSkinColors.FillColors.Primary;
			_btTrial.AppearanceDisabled.ForeColor = DevExpress.LookAndFeel.DXSkinColors.ForeColors.DisabledText;

			_btGetPro = new DSimpleButton()
			{
				Name = "btGetPro",
				Anchor = AnchorStyles.Left | AnchorStyles.Right,
				Text = CopilotSR.LoginViewGetProButton,
				Padding = new Padding(8, 0, 8, 0)
			};
			_btGetPro.ImageOptions.SvgImage = Images.Pro;
			_btGetPro.ImageOptions.SvgImageSize = ImageResource.Size_16x16;
			_btGetPro.ImageOptions.ImageToTextAlignment = ImageAlignToText.RightCenter;

			_acLogin = new DAccordeonControl
			{
				Name = "accordionControl",
				Dock = DockStyle.Top,
				ScrollBarMode = ScrollBarMode.AutoCollapse,
				ExpandElementMode = ExpandElementMode.Single,
				DistanceBetweenRootGroups = 8,		
				Margin = Padding.Empty
			};

			// Templates are applied before any elements are added, so every item renders with
			// these named styles.
			LoginStyles.Item.Apply(_acLogin.HtmlTemplates.Item);
			LoginStyles.ItemContent.Apply(_acLogin.HtmlTemplates.ItemContent);
			LoginStyles.AllFeatures.Apply(_acLogin.HtmlTemplates.Group);
			AddAccordeonItem(_acLogin, 
				"langToSql",
				CopilotSR.LoginViewLanguageToSql,
				CopilotSR.LoginViewLanguageToSqlDescription,
				Images.TextToSql);
			AddAccordeonItem(_acLogin, 
				"schemaAware",
				CopilotSR.LoginViewSchemaAware,
				CopilotSR.LoginViewSchemaAwareDescription,
				Images.SchemaAware);
			AddAccordeonItem(_acLogin, 
				"sqlTrouble",
				CopilotSR.LoginViewSqlTroubleshooting, 
				CopilotSR.LoginViewSqlTroubleshootingDescription,
				Images.SqlTroubleshooting);
			AddAccordeonItem(_acLogin, 
				"errorsAnalysis",
				CopilotSR.LoginViewErrorAnalysis,
				CopilotSR.LoginViewErrorAnalysisDescription,
				Images.ErrorAnalysis);
			// Added last so it sits below the feature items; it is a Group with no content
			// container, and it is recognised by its name in OnAccordionElementClick.
			AddAllFeaturesAccordeonItem(_acLogin);

			DTableLayoutPanel tlpButtons = new DTableLayoutPanel
			{
				Name = "tlpButtons",
				Dock = DockStyle.None,
				Anchor = AnchorStyles.None
			};
			// Two columns at 50 each: the sign-in button hugs the left and Get Pro hugs the right.
			tlpButtons.BeginLayout()
				.Add(_btTrial, 0, 0)
				.FillHorizontally(50).Stick(AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left)
				.Add(_btGetPro, 1, 0)
				.FillHorizontally(50).Stick(AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right)
				.EndLayout();

			// Columns 0 and 2 take 50 each around the fixed 360-pixel column 1, which centers the
			// content; rows 1 to 5 hold the logo, title, buttons, accordion and status, with row 0
			// filled at 40 and a trailing fill of 60.
			tlpLayout.BeginLayout()
				.FillVertically(0, 40)
				.FillHorizontally(0, 50)
				.FillHorizontally(2, 50)
				.Add(imLogo.IndentBottom(2), 1, 1)
				.FixedColumnWidth(360)
				.Add(lbProductTitle.IndentBottom(3), 1, 2)
				.Add(tlpButtons.IndentBottom(3), 1, 3)
				.Add(_acLogin, 1, 4)
				.Add(_lbStatus.IndentBottom(3).Stick(AnchorStyles.Left | AnchorStyles.Right), 1, 5)
				.FillVertically(60)
				.EndLayout();

			// Host that scrolls when the window is smaller than the layout instead of clipping it.
			DScrollableControl sc = new DScrollableControl()
			{
				Name = "scMain"
			};
			sc.Controls.Add(tlpLayout);

			Controls.Add(sc);

			Scaling.AutoScale(this, AutoScaleMode.Font);
			// Set after AutoScale so the scroll minimum uses the scaled preferred size.
			sc.AutoScrollMinSize = tlpLayout.PreferredSize;

			_acLogin.QueryHtmlElementData += OnQueryAccordionElementData;
			_acLogin.ElementClick += OnAccordionElementClick;
			_acLogin.HtmlElementMouseOver += OnHtmlElementMouseOver;
			_acLogin.HtmlElementMouseOut += OnHtmlElementMouseOut;

			// Runs last because the bindings reference both buttons and the status label, all of
			// which must exist by now.
			InitializeBindings();
		}

		/// <summary>
		/// Builds a content container holding a wrapped description label, plus an item that owns
		/// that container. The item goes into Elements and the container into Controls. Names
		/// derive from name: "langToSql" gives the container "langToSql", the label "lblangToSql"
		/// and the item "acelangToSql".
		/// </summary>
		private void AddAccordeonItem(
			AccordionControl accordionControl,
			string name, 
			string title,
			string description, 
			SvgImage icon)
		{
			AccordionContentContainer acc = new AccordionContentContainer { Name = name };
			LabelControl lbDesc = new DLabelControl(true)
			{
				Dock = DockStyle.Top,
				Text = description,
				Name = "lb" + name,
				Padding = new Padding(12, 0, 12, 12)
			};
			lbDesc.Appearance.FontSizeDelta = 1;
			acc.Controls.Add(lbDesc);

			DAccordeonItem ace = 
				new DAccordeonItem
				{
					Name = "ace" + name,
					Style = ElementStyle.Item,
					Text = title,
					ContentContainer = acc
				};
			ace.ImageOptions.SvgImage = icon;

			accordionControl.Elements.Add(ace);
			accordionControl.Controls.Add(acc);
		}

		private void AddAllFeaturesAccordeonItem(
			AccordionControl acl)
		{
			var ace = new AccordionControlElement
			{
				Name = "aceAllFeatures",
				Style = ElementStyle.Group,
				Text = CopilotSR.LoginViewDiscoverAllFeatures
			};
			acl.Elements.Add(ace);
		}

		/// <summary>
		/// Binds the two button commands, then calls base for the status, hyperlink and waiting
		/// bindings.
		/// </summary>
		protected override void InitializeBindings()
		{
			_mvvmContext.OfType<LoginViewModel>()
				.BindCommand(_btTrial, vm => vm.SignInAsync)
				.BindCommand(_btGetPro, vm => vm.GetLicense)
				;

			base.InitializeBindings();
		}

		private void OnHtmlElementMouseOver(object sender, AccordionHtmlElementEventArgs e)
		{
			// Only set while collapsed, so an expanded item does not show its hover look;
			// mouse-out always clears it.
			if (e.Item is DAccordeonItem accordeonImageElement)
			{
				if (!accordeonImageElement.Expanded)
				{
					accordeonImageElement.Hovered = true;
				}
			}
		}

		private void OnHtmlElementMouseOut(object sender, AccordionHtmlElementEventArgs e)
		{
			if (e.Item is DAccordeonItem accordeonImageElement)
			{
				accordeonImageElement.Hovered = false;
			}
		}

		private void OnAccordionElementClick(object sender, ElementClickEventArgs e)
		{
			// Matches the name set in AddAllFeaturesAccordeonItem; renaming either one breaks this
			// click.
			if (e.Element.Name == "aceAllFeatures")
			{
				_mvvmContext.GetViewModel<LoginViewModel>().DiscoverAllFeatures();
			}
		}

		/// <summary>
		/// Answers field requests from the HTML templates by field name; any other field name is
		/// left without a value.
		/// </summary>
		private void OnQueryAccordionElementData(object sender, QueryAccordionHtmlElementDataEventArgs e)
		{
			switch (e.FieldName)
			{
				case "Expanded":
					e.Value = e.Element.Expanded;
					break;
				case "Hovered":
					e.Value = ((DAccordeonItem)e.Element).Hovered;
					break;
				case "ExpandImage":
					// An expanded element shows the Collapse icon, and a collapsed one shows the
					// Expand icon.
					e.Value = e.Element.Expanded ? Images.Collapse : Images.Expand;
					break;
			}
		}

		/// <summary>
		/// Style instances named after the HTML templates they configure in the constructor.
		/// </summary>
		private sealed class LoginStyles
		{
			internal static Style Item = new ItemStyle();
			internal static Style ItemContent = new ItemContentStyle();
			internal static Style AllFeatures = new AllFeaturesStyle();

			internal sealed class ItemStyle : Style
			{
				public ItemStyle()
					: base("LoginAccordeonItem")
				{
				}
			}

			internal sealed class ItemContentStyle : Style
			{
				public ItemContentStyle()
					: base("LoginAccordeonItemContent")
				{
				}
			}

			internal sealed class AllFeaturesStyle : Style
			{
				public AllFeaturesStyle()
					: base("LoginAccordeonAllFeatures")
				{
				}

				/// <summary>
				/// Makes the all-features group template also carry the shared link style.
				/// </summary>
				protected override Style[] IncludedStyles
				{
					get
					{
						return new Style[] { Styles.Link };
					}
				}
			}
		}
	}
}
