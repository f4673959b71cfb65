/*
 * Shows web search results as a list drawn from an HTML template, with item selection turned off.
 * The template takes its look from one shared style, and a BindingList serves as the data source,
 * so Populate only has to change that list. Populate clears the list, then adds each model and
 * asks it to refresh its image.
 */
namespace CopilotViews
{
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Windows.Forms;
	using Devart.SytaTor.Copilot.Resources;
	using Devart.SytaTor.Copilot.ViewModel.WebSearch;
	using Devart.Shell;
	using Devart.Shell.Common.Utils;
	using Devart.Windows.Forms;
	using Devart.Windows.Forms.XtraEditors;
	using DevExpress.Utils;
	using DevExpress.Utils.Html;
	using DevExpress.XtraEditors;

	/// <summary>
	/// Represents a view with search item for <see cref="WebSearchViewModel"/>.
	/// </summary>
	internal class WebSearchModelsView : DXtraUserControl
	{
		private readonly ListBoxControl lbxWebSources;
		private readonly BindingList<WebSearchViewModel> bindingList;

		/// <summary>
		/// Holds one shared style instance, identified by its key, that is applied to the item
		/// template.
		/// </summary>
		private static class ThemeStyles
		{
			internal static Devart.SytaTor.Copilot.Resources.Style WebSourceItem = new WebSourceItemStyle();

			internal sealed class WebSourceItemStyle : Devart.SytaTor.Copilot.Resources.Style
			{
				public WebSourceItemStyle() : base("WebSourceItem")
				{
				}
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="WebSearchModelsView"/> class.
		/// </summary>
		/// <param name="container">Service provider.</param>
		public WebSearchModelsView(IIocContainer container)
		{
			this.ClientSize = new System.Drawing.Size(320, 240);
			Padding = new System.Windows.Forms.Padding(8);

			this.lbxWebSources = new ListBoxControl()
			{
				Name = "lbxWebSources",
				Dock = DockStyle.Fill,
				ItemAutoHeight = true,
				HtmlImages = Devart.SytaTor.Copilot.Resources.Images.SvgImages,
				BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder,
				SelectionMode = System.Windows.Forms.SelectionMode.None
			};

			this.AutoScroll = true;

			var ItemTemplate = new HtmlTemplate();

			this.lbxWebSources.HtmlTemplates.Add(ItemTemplate);
			// The style is applied after the template is added to the list box.
			ThemeStyles.WebSourceItem.Apply(ItemTemplate);

			this.Controls.Add(this.lbxWebSources);

			Scaling.AutoScale(this, System.Windows.Forms.AutoScaleMode.Font);
			// The minimum size is the client size after font scaling, so the control can't shrink
			// below its scaled 320 by 240 starting size.
			this.MinimumSize = this.ClientSize;
			this.bindingList = new BindingList<WebSearchViewModel>();
			// Because the source is a BindingList, the Clear and Add calls in Populate update the
			// list box without rebinding.
			this.lbxWebSources.DataSource = this.bindingList;
		}

		/// <inheritdoc />
		protected override void OnLookAndFeelChanged()
		{
			// The background colour is set before the base handler runs, so the base sees the new
			// colour.
			this.Appearance.BackColor = ServiceManager.VisualStyle.GetColor(SkinColors.BackgroundPrimary);
			base.OnLookAndFeelChanged();
		}

		/// <summary>
		/// Populates the table with specified models.
		/// </summary>
		/// <param name="webSearchModels">Models to populate.</param>
		public void Populate(IEnumerable<WebSearchViewModel> webSearchModels)
		{
			// Earlier results are removed first; an empty sequence leaves the list empty.
			this.bindingList.Clear();
            foreach (var viewModel in webSearchModels)
			{
				this.bindingList.Add(viewModel);
				// Each image is refreshed after its model has been added to the bound list.
				viewModel.UpdateImage();
			}
		}
	}
}
