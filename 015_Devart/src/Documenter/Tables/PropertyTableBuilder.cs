/*
 * Renders a list of properties as a bordered HTML table with one row per property. A property
 * whose value is itself a sequence of properties becomes a collapsed panel, and the panel's body
 * is another PropertyTableBuilder over that sequence, so nesting recurses as deep as the data
 * goes. Every other property gets a name cell and a checkbox cell whose id is the property's key.
 * List must be assigned before Build is called.
 */
using System.Collections.Generic;
using System.IO;
using System.Web.UI;
using App.Bindings;
using Checkboxes;
using Devart.SytaTor.Documenter;
using Html.Panels;
using Html.Tables;
using HtmlRendering;
using Styling;

namespace Documenter.Tables
{
	class PropertyTableBuilder : IElementBuilder
	{
		private bool isNested;
		private IResourceUrlProvider style;
		private IHtmlImageProvider imageProvider;
		private string cssClass;

		/// <summary>
		/// The flag is only passed on, to the value cells and to nested builders. The constructor
		/// starts with the outer table's CSS classes, and BuildNested replaces them for inner
		/// tables.
		/// </summary>
		public PropertyTableBuilder(bool integratedUIMode)
		{
			SetIsNested(integratedUIMode);
			SetCssClass("table-bordered table-100");
		}

		public bool IsNested()
		{
			return isNested;
		}

		private void SetIsNested(bool value)
		{
			isNested = value;
		}

		public IResourceUrlProvider GetStyle()
		{
			return style;
		}

		public void SetStyle(IResourceUrlProvider value)
		{
			style = value;
		}

		public IHtmlImageProvider GetImageProvider()
		{
			return imageProvider;
		}

		public void SetImageProvider(IHtmlImageProvider value)
		{
			imageProvider = value;
		}

		public string GetCssClass()
		{
			return cssClass;
		}

		public void SetCssClass(string value)
		{
			cssClass = value;
		}

		public IEnumerable<object> List { get; set; }

		public void Build(TextWriter writer)
		{
			using (var resWriter = HtmlWriterHelper.CreateHtmlWriter(writer))
			{
				BuildTable(resWriter);
			}
		}

		private void BuildTable(HtmlTextWriter writer)
		{
			TableElementBuilder.OpenTable(writer, GetCssClass());
			// Each element is cast to IProperty, so an element of another type throws here, and so
			// does a null List.
			foreach (IProperty item in List)
			{
				writer.WriteFullBeginTag("tr");
				writer.WriteLine();
				writer.Indent++;

				// A value that is a sequence of properties marks a group, and a group fills the
				// whole row instead of using the two-cell layout.
				var list = item.Value as IEnumerable<IProperty>;
				if (list != null)
				{
					writer.WriteBeginTag("td");
					// Spanning two columns matches the name and checkbox cells of ordinary rows.
					// Zero padding lets the nested panel fill the cell.
					writer.WriteAttribute("colspan", "2");
					writer.WriteAttribute("style", "padding: 0px");
					writer.WriteLine(HtmlTextWriter.TagRightChar);
					writer.Indent++;
					BuildNested(writer, list, item);
					writer.WriteLine();
					writer.Indent--;
					writer.WriteEndTag("td");
					writer.WriteLine();
				}
				else
				{
					TableElementBuilder.WriteValueCell(writer, item.DisplayName, GetImageProvider(), IsNested(), null);
					writer.WriteBeginTag("td");
					writer.WriteAttribute("class", "check-column");
					writer.Write(HtmlTextWriter.TagRightChar);
					// The checkbox id is the key that PropertyKey returns for this property.
					new CheckboxElementBuilder()
					{
						CssClass = null,
						Id = DocumentBindingExtensions.PropertyKey(item)
					}.Build(writer);
					writer.WriteEndTag("td");
					writer.WriteLine();
				}
				writer.Indent--;
				writer.WriteEndTag("tr");
				writer.WriteLine();
			}
			TableElementBuilder.CloseTable(writer);
		}

		private void BuildNested(HtmlTextWriter writer, IEnumerable<IProperty> value, IProperty item)
		{
			PanelElementBuilder panel = new PanelElementBuilder();
			panel.SetHeaderText(item.DisplayName);
			panel.SetHeaderTag("h4");
			panel.SetCssClass("panel-nested");
			panel.SetCheckBoxClass(string.Empty);
			panel.SetCollapsed(true);
			// Only includable groups get a checkbox id on their panel header. The checkbox class
			// is empty in both cases.
			if (item is IIncludable)
				panel.SetCheckBoxId(DocumentBindingExtensions.PropertyKey(item));
			panel.SetContext(GetStyle());
			// The inner builder takes this builder's nested flag and style, uses the nested table
			// classes, and renders the group's own properties as its List.
			PropertyTableBuilder builder = new PropertyTableBuilder(IsNested());
			builder.SetCssClass("table-bordered table-bordered-nested table-100");
			builder.List = value;
			builder.SetStyle(GetStyle());
			panel.SetBodyBuilder(builder);
			panel.Build(writer);
		}
	}
}
