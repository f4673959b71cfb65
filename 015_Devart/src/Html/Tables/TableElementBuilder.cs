/*
 * Renders a list of documentation models as an HTML table: one header row taken from the first
 * model that has any visible property, then one row per such model. Models whose properties are
 * all hidden are skipped entirely. Each model's Description member, when present, is pulled out of
 * the normal column order and written as the last column, as an inline editor when visible. The
 * internal static helpers open and close the table, write header cells and format single values as
 * booleans, links to other models, key icons or encoded text.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web.UI;
using Devart.SytaTor;
using Devart.SytaTor.Documenter;
using Devart.SytaTor.Documenter.Model;
using App.Bindings;
using HtmlDocuments;
using HtmlRendering;
using InlineEditorHtml;
using Styling;

namespace Html.Tables
{
	internal class TableElementBuilder : IElementBuilder
	{
		private IResourceUrlProvider mappingContext;
		private IHtmlImageProvider imageProvider;
		private string caption;
		private bool includeAllLinks;
		private string descriptionColumn;

		/// <summary>
		/// includeAllLinks is fixed at construction; it turns every model reference into a link and
		/// puts description editors into editing mode.
		/// </summary>
		public TableElementBuilder(bool includeAllLinks)
		{
			SetIncludeAllLinks(includeAllLinks);
			SetDescriptionColumn(DocumenterSR.DescriptionColumn);
		}

		#region IElementBuilder Members

		public IResourceUrlProvider GetMappingContext()
		{
			return mappingContext;
		}

		public void SetMappingContext(IResourceUrlProvider value)
		{
			mappingContext = value;
		}

		public IHtmlImageProvider GetImageProvider()
		{
			return imageProvider;
		}

		public void SetImageProvider(IHtmlImageProvider value)
		{
			imageProvider = value;
		}

		public string GetCaption()
		{
			return caption;
		}

		public void SetCaption(string value)
		{
			caption = value;
		}

		public bool GetIncludeAllLinks()
		{
			return includeAllLinks;
		}

		private void SetIncludeAllLinks(bool value)
		{
			includeAllLinks = value;
		}

		public string GetDescriptionColumn()
		{
			return descriptionColumn;
		}

		public void SetDescriptionColumn(string value)
		{
			descriptionColumn = value;
		}

		/// <summary>
		/// Each item must be an IDocModel, because Build and HasVisibleProperties cast every
		/// element.
		/// </summary>
		public IEnumerable<object> List { get; set; }

		/// <summary>
		/// Returns true when at least one model has at least one visible property, which is the
		/// condition under which Build writes any rows.
		/// </summary>
		public bool HasVisibleProperties()
		{
			return List.Any(m => ((IDocModel)m).Properties.Any(p => p.Visible));
		}

		public void Build(TextWriter sw)
		{
			using (var w = HtmlWriterHelper.CreateHtmlWriter(sw))
			{
				Build(w);
			}
		}

		/// <summary>
		/// showDescription acts as a first-row flag: the header is written once, from the first
		/// model with a visible property, and later models reuse its column layout. counter
		/// supplies tab indexes 1, 2, 3 and so on to description editors in row order.
		/// </summary>
		private void Build(HtmlTextWriter w)
		{
			bool showDescription = true;
			IProperty descProp = null;
			int counter = 1;
			foreach (IDocModel item in this.List)
			{
				var props = item.Properties;
				// This is equivalent to Any(p => p.Visible); a model with no visible property
				// produces no row.
				if (!props.All(p => !p.Visible))
				{
					// descProp is looked up for each model, so the reference comparisons below
					// exclude that model's own Description object from the ordinary columns.
					descProp = item.GetMember("Description");

					if (showDescription)
					{
						OpenTable(w, "table-bordered table-100");
						w.WriteFullBeginTag("tr");
						w.WriteLine();
						w.Indent++;
						int count = 0;
						foreach (IProperty prop in props)
						{
							if (prop.Visible && !ReferenceEquals(prop, descProp))
							{
								WriteHeaderCell(w, prop.DisplayName);
								count++;
							}
						}

						if (descProp != null)
						{
							// The description column narrows when more than two other columns are
							// shown: with three visible columns it gets column-description-35, and
							// with two it gets column-description-60.
							WriteHeaderCell(w, GetDescriptionColumn(), count > 2 ? "column-description-35" : "column-description-60");
						}
						w.Indent--;
						w.WriteEndTag("tr");
						w.WriteLine();
						showDescription = false;
					}

					w.WriteFullBeginTag("tr");
					w.WriteLine();
					w.Indent++;

					foreach (IProperty prop in props)
					{
						// The description is left out here and written after the loop, so it
						// always fills the last column, matching the header order.
						if (prop.Visible && !ReferenceEquals(prop, descProp))
						{
							WriteValueCell(w, prop.Value, GetImageProvider(), GetIncludeAllLinks(), GetMappingContext());
						}
					}

					if (descProp != null)
					{
						// A visible description becomes an inline editor keyed by the model. A
						// hidden one still fills the last cell as a plain value, so the row keeps
						// the header's column count.
						if (descProp.Visible)
						{
							var cell = new InlineEditorBuilder();
							cell.Id = DocumentBindingExtensions.ModelKey(item);
							cell.SetPlaceholder(descProp.DisplayName);
							cell.SetIsEditing(GetIncludeAllLinks());
							cell.SetTabIndex(counter++);

							cell.Text = Convert.ToString(descProp.Value);
							WriteElementCell(w, cell);
						}
						else
						{
							WriteValueCell(w, descProp.Value, GetImageProvider(), GetIncludeAllLinks(), GetMappingContext());
						}
					}

					w.Indent--;
					w.WriteEndTag("tr");
					w.WriteLine();
				}
			}
			CloseTable(w);
		}

		#endregion

		#region -- Static --

		/// <summary>
		/// Reverses OpenTable: its two Indent-- calls match the two Indent++ calls around the
		/// tbody.
		/// </summary>
		internal static void CloseTable(HtmlTextWriter w)
		{
			w.Indent--;
			w.WriteEndTag("tbody");
			w.WriteLine();
			w.Indent--;
			w.WriteEndTag("table");
		}

		/// <summary>
		/// A null or empty classStyle leaves only the base classes table table-hover; otherwise
		/// classStyle is appended, giving for example table table-hover table-bordered table-100
		/// for the main table.
		/// </summary>
		internal static void OpenTable(HtmlTextWriter w, string classStyle)
		{
			if (string.IsNullOrEmpty(classStyle))
			{
				HtmlWriterHelper.BeginTagWithClass(w, "table", "table table-hover");
			}
			else
			{
				HtmlWriterHelper.BeginTagWithClass(w, "table", "table table-hover " + classStyle);
			}
			w.Indent++;
			w.WriteFullBeginTag("tbody");
			w.WriteLine();
			w.Indent++;
		}

		internal static void WriteElementCell(HtmlTextWriter w, IElementBuilder builder)
		{
			w.WriteFullBeginTag("td");
			w.WriteLine();
			w.Indent++;
			builder.Build(w);
			w.WriteLine();
			w.Indent--;
			w.WriteEndTag("td");
			w.WriteLine();
		}

		/// <summary>
		/// A null value writes an empty cell, and booleans always go through WriteBoolValue.
		/// Without a context, any other value is written as encoded text. With a context, a
		/// DocModel becomes a link, or a muted name when neither included nor model.Included is
		/// set, and a KeyModelReference becomes one icon link per key.
		/// </summary>
		internal static void WriteValueCell(HtmlTextWriter w, object prop, IHtmlImageProvider htmlProvider, bool included, IResourceUrlProvider context = null)
		{
			w.WriteFullBeginTag("td");
			if (prop is Boolean)
			{
				WriteBoolValue(w, (Boolean)prop);
			}
			else if (prop != null)
			{
				if (context != null)
				{
					DocModel model = prop as DocModel;
					if (model != null)
					{
						if (included || model.Included)
						{
							w.WriteBeginTag("a");
							w.WriteAttribute("href", HtmlDocumentBuilder.ResolveDocUrl(context, model));
							w.WriteAttribute("data-mapping-enabled", "true");
							w.Write('>');
							w.WriteFullBeginTag("span");
							w.Write(model.Name);
							w.WriteEndTag("span");
							w.WriteEndTag("a");
						}
						else
						{
							w.WriteBeginTag("span");
							w.WriteAttribute("class", "text-muted");
							w.Write('>');
							w.Write(model.Name);
							w.WriteEndTag("span");
						}
					}
					else
					{
						KeyModelReference model2 = prop as KeyModelReference;
						if (model2 != null)
						{
							foreach (KeyModelInfo key in model2.Keys)
							{
								w.WriteFullBeginTag("div");
								w.Indent++;
								w.WriteBeginTag("a");
								w.WriteAttribute("class", "anchor-link");
								w.WriteAttribute("href", "#" + key.KeyMember);
								w.Write('>');
								w.WriteBeginTag("img");
								// A KeyCount of 0 keeps the plain image class, and any other count
								// adds top alignment. Only counts above 1 also show the number as
								// a badge, so a count of 1 is aligned but has no badge.
								if (key.KeyCount == 0)
								{
									w.WriteAttribute("class", "image-small");
								}
								else
								{
									w.WriteAttribute("class", "image-small vertical-align-top");
								}
								w.WriteAttribute("src", HtmlDocumentBuilder.ResolveResource(context, ResourceType.Image, htmlProvider.GetImage(key.ObjectType)));
								w.WriteAttribute("data-toggle", "tooltip");
								w.WriteAttribute("title", key.Description);
								w.WriteLine(" />");
								if (key.KeyCount > 1)
								{
									HtmlWriterHelper.BeginTagWithClass(w, "span", "badge badge-small");
									w.Write(key.KeyCount);
									w.WriteEndTag("span");
								}
								w.WriteEndTag("a");
								w.Indent--;
								w.WriteEndTag("div");
							}
						}
						else
						{
							w.WriteEncodedText(prop.ToString());
						}
					}
				}
				else
				{
					w.WriteEncodedText(prop.ToString());
				}

			}
			w.WriteEndTag("td");
			w.WriteLine();
		}

		/// <summary>
		/// Booleans are shown as True or False text inside a p element with class value-true or
		/// value-false.
		/// </summary>
		private static void WriteBoolValue(HtmlTextWriter w, Boolean value)
		{
			w.WriteBeginTag("p");
			if (value)
			{
				w.WriteAttribute("class", "value-true");
				w.Write('>');
				w.Write("True");
			}
			else
			{
				w.WriteAttribute("class", "value-false");
				w.Write('>');
				w.Write("False");
			}
			w.WriteEndTag("p");
		}

		/// <summary>
		/// The class attribute is written only when cStyle is non-empty.
		/// </summary>
		internal static void WriteHeaderCell(HtmlTextWriter w, string text, string cStyle = null)
		{
			w.WriteBeginTag("th");
			if (!string.IsNullOrEmpty(cStyle))
			{
				w.WriteAttribute("class", cStyle);
			}
			w.Write('>');
			w.Write(text);
			w.WriteEndTag("th");
			w.WriteLine();
		}
		#endregion
	}
}
