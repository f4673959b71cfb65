/*
 * Renders one documentation model as Markdown-style text into a TextWriter. Build writes the
 * Description member first, then a Properties heading and table, then every other visible and
 * included member in model order. Each member is sent through ConversionFunctions by its
 * PresentationType to a converter that returns an element builder, or null when there is nothing
 * to show. GetElementBuilder puts each non-null builder under a heading with a named anchor and an
 * item count. Model, style sheet and image provider are read when Build runs, so they must be set
 * before it is called.
 */
using System.Collections.Generic;
using System.IO;
using Devart.SytaTor;
using Devart.SytaTor.Documenter;
using Devart.Shell;
using DocModelOperations;
using ElementBuilding;
using Documenter.Markdown.Headings;
using Documenter.Markdown.Links;
using Documenter.Markdown.Tables;
using Documenter.Markdown.Sections;
using Documenter.Markdown.Paragraphs;
using MarkdownTables;

namespace DocumentElementBuilders
{
	class DocumentBuilder : IElementBuilder
	{
		private readonly IIocContainer container;
		private IDocModel model;
		private IDocNameFormatter styleSheet;
		private IHtmlImageProvider imageProvider;

		/// <summary>
		/// Maps each presentation type to its converter. A type with no entry gives no builder, so
		/// that member is silently skipped. List and ListOfIncluded share one converter, which
		/// tells them apart by PresentationType.
		/// </summary>
		private readonly Dictionary<PresentationType, ElementBuilderResolver> ConversionFunctions = new Dictionary<PresentationType, ElementBuilderResolver>();

		public DocumentBuilder()
		{
			ConversionFunctions.Add(PresentationType.ListOfIncluded, ConvertListOfIncludedValuesToElement);
			ConversionFunctions.Add(PresentationType.List, ConvertListOfIncludedValuesToElement);
			ConversionFunctions.Add(PresentationType.PropertyTable, ConvertPropertyTableToElement);
			ConversionFunctions.Add(PresentationType.Script, ConvertScriptToElement);
			ConversionFunctions.Add(PresentationType.Table, ConvertTableToElement);
            ConversionFunctions.Add(PresentationType.TableNameDescription, ConvertTableNameDescription);
			ConversionFunctions.Add(PresentationType.Text, ConvertTextToElement);
            ConversionFunctions.Add(PresentationType.Code, ConvertCodeToElement);
		}

		public DocumentBuilder(IIocContainer container)
			: this()
		{
			this.container = container;
		}

		public IDocModel Model
		{
			get { return model; }
			set { model = value; }
		}

		public IDocNameFormatter GetStyleSheet()
		{
			return this.styleSheet;
		}

		public void SetStyleSheet(IDocNameFormatter value)
		{
			this.styleSheet = value;
		}

		public IHtmlImageProvider GetImageProvider()
		{
			return this.imageProvider;
		}

		public void SetImageProvider(IHtmlImageProvider value)
		{
			this.imageProvider = value;
		}

		public void Build(TextWriter writer)
		{
			// The description is handled here and left out of the member loop by name, so it
			// appears exactly once and comes first.
			IProperty description = model.GetMember("Description");
			if (description != null && IsIncluded(description))
			{
				if (description.Visible)
				{
					IElementBuilder descriptionBuilder = this.GetElementBuilder(description);
					if (descriptionBuilder != null)
					{
						descriptionBuilder.Build(writer);
					}
				}
			}
			// This blank line is written even when there is no description.
			writer.WriteLine();

			// The property collection itself may be IIncludable. If it is and is not included, the
			// whole properties table and its trailing blank line are skipped.
			if (IsIncluded(model.Properties))
			{
				IElementBuilder tableFactory = this.ConvertPropertyTableToElement(model.Properties);
				if (tableFactory != null)
				{
					tableFactory.Build(writer);
				}

				writer.WriteLine();
			}

			// A member whose converter returns null writes nothing at all, not even its heading or
			// blank line.
			foreach (IProperty item in model.Members)
			{
				if (item.Visible && IsIncluded(item) && (item.Name != "Description"))
				{
					var factory = this.GetElementBuilder(item);
					if (factory != null)
					{
						factory.Build(writer);
						writer.WriteLine();
					}
				}
			}
		}

		/// <summary>
		/// Unlike the IProperty overload, this wraps the table in its own heading with a fixed
		/// Properties anchor. It returns null when no property is visible, so no empty heading is
		/// written.
		/// </summary>
		IElementBuilder ConvertPropertyTableToElement(IEnumerable<IProperty> properties)
		{
			var builder = new PropertyTableBuilder();
			builder.ImageProvider = GetImageProvider();
			builder.Resolver = GetStyleSheet();
			builder.List = properties;
			builder.FirstHeader = DocumenterSR.NameColumn;
			builder.SecondHeader = DocumenterSR.ValueColumn;
			builder.Title = DocumenterSR.IncludeColumn;

			if (!builder.HasVisibleProperties())
			{
				return null;
			}

			var b = new HeadingBuilder();
			b.Resolver = GetStyleSheet();
			b.Title = string.Format("<a name=\"{0}\"></a>{1}", Devart.SytaTor.DocumenterSR.Properties, Devart.SytaTor.DocumenterSR.Properties);
			b.Body = builder;

			return b;
		}

		/// <summary>
		/// Converts the list of included values to element.
		/// </summary>
		/// <param name="property">The property.</param>
		/// <param name="content">The content.</param>
		/// <returns></returns>
		IElementBuilder ConvertListOfIncludedValuesToElement(IProperty property, ref string content)
		{
			var builder = new ModelListBuilder();
			builder.ImageProvider = GetImageProvider();
			builder.Resolver = GetStyleSheet();
			// Only ListOfIncluded hides excluded items, and the count in content uses the same
			// flag.
			builder.FilterIncluded = property.PresentationType == PresentationType.ListOfIncluded;
			builder.List = (IEnumerable<object>)property.Value;
			// content returns through ref to GetElementBuilder, which uses it as the heading
			// Anchor.
			content = NormalizeContent(builder.List, builder.FilterIncluded);

			// Returning null here suppresses the section, heading included.
			if (!builder.HasIncludedItems())
			{
				return null;
			}

			return builder;
		}

		/// <summary>
		/// Converts the property table to element.
		/// </summary>
		/// <param name="property">The property.</param>
		/// <param name="content">The content.</param>
		/// <returns></returns>
		IElementBuilder ConvertPropertyTableToElement(IProperty property, ref string content)
		{
            // Returns the bare table, because GetElementBuilder adds the heading. content is not
            // set, so the Anchor stays an empty string.
            var builder = new PropertyTableBuilder();
			builder.ImageProvider = GetImageProvider();
			builder.Resolver = GetStyleSheet();
			builder.List = (IEnumerable<object>)property.Value;
			builder.FirstHeader = DocumenterSR.NameColumn;
			builder.SecondHeader = DocumenterSR.ValueColumn;
			builder.Title = DocumenterSR.IncludeColumn;

			if (!builder.HasVisibleProperties())
			{
				return null;
			}

			return builder;
		}

		/// <summary>
		/// Converts the script to element.
		/// </summary>
		/// <param name="property">The property.</param>
		/// <param name="content">The content.</param>
		/// <returns></returns>
		IElementBuilder ConvertScriptToElement(IProperty property, ref string content)
		{
			// Script values use the Markdown code block builder, while Code values, below, use the
			// CodeListings builder. A null Value throws on ToString.
			Documenter.Markdown.CodeBlocks.CodeBlockBuilder builder = new Documenter.Markdown.CodeBlocks.CodeBlockBuilder()
			{
				Text = property.Value.ToString()
			};

			return builder;
		}
		
		/// <summary>
		/// Converts the table to element.
		/// </summary>
		/// <param name="property">The property.</param>
		/// <param name="content">The content.</param>
		/// <returns></returns>
		IElementBuilder ConvertTableToElement(IProperty property, ref string content)
		{
			var builder = new MarkdownTableBuilder();
			builder.SetImageProvider(GetImageProvider());
			builder.SetLinkResolver(GetStyleSheet());
			builder.List = (IEnumerable<object>)property.Value;
			// The count always ignores excluded items, whatever the builder later shows.
			content = NormalizeContent(builder.List, true);

			if (!builder.HasVisibleProperty())
			{
				return null;
			}

			return builder;
		}

		/// <summary>
		/// Converts the table name description to element.
		/// </summary>
		/// <param name="property">The property.</param>
		/// <param name="content">The content.</param>
		/// <returns></returns>
		IElementBuilder ConvertTableNameDescription(IProperty property, ref string content)
		{
			// Lists items as name and description sections. The count ignores excluded items.
			var builder = new ModelSectionBuilder();
			builder.Resolver = GetStyleSheet();
			builder.List = (IEnumerable<object>)property.Value;
			content = NormalizeContent(builder.List, true);

			if (!builder.HasItems())
			{
				return null;
			}

			return builder;
		}

		/// <summary>
		/// Converts the text to element.
		/// </summary>
		/// <param name="property">The property.</param>
		/// <param name="content">The content.</param>
		/// <returns></returns>
		IElementBuilder ConvertTextToElement(IProperty property, ref string content)
		{
			// Text values are never suppressed, even when empty.
			ParagraphElementBuilder builder = new ParagraphElementBuilder()
			{
				Text = property.Value.ToString()
			};

			return builder;
		}

		/// <summary>
		/// Converts the code element.
		/// </summary>
		/// <param name="property">The property.</param>
		/// <param name="content">The content.</param>
		/// <returns></returns>
		IElementBuilder ConvertCodeToElement(IProperty property, ref string content)
		{
			CodeListings.CodeBlockBuilder builder = new CodeListings.CodeBlockBuilder()
			{
				Text = property.Value.ToString()
			};

			return builder;
		}

		/// <summary>
		/// Gets the element builder.
		/// </summary>
		/// <param name="property">The property.</param>
		/// <returns></returns>
		IElementBuilder GetElementBuilder(IProperty property)
		{
			IElementBuilder builder = null;
			string content = string.Empty;

			ElementBuilderResolver factory;
			// An unmapped presentation type returns null, and the caller writes nothing for it.
			if (!ConversionFunctions.TryGetValue(property.PresentationType, out factory))
			{
				return null;
			}

			// The converter may fill content with an item count. Converters that leave it keep
			// string.Empty.
			builder = factory.Invoke(property, ref content);
			if (builder == null)
			{
				return null;
			}

			var sectionBuilder = new HeadingBuilder();
			sectionBuilder.Resolver = GetStyleSheet();
			// For example, Name "Columns" with DisplayName "Columns" gives <a
			// name="Columns"></a>Columns, the anchor of a link to "#Columns".
			sectionBuilder.Title = string.Format("<a name=\"{0}\"></a>{1}", property.Name, property.DisplayName);
			// For example, a Columns list with three included items gets Anchor "3".
			sectionBuilder.Anchor = content;
			sectionBuilder.Body = builder;

			return sectionBuilder;
		}

		/// <summary>
		/// Normalizes the content.
		/// </summary>
		/// <param name="values">The values.</param>
		/// <param name="includeCheck">if set to <c>true</c> [include check].</param>
		/// <returns></returns>
		string NormalizeContent(IEnumerable<object> values, bool includeCheck = true)
		{
			// Counts the items that the heading reports. For example, one included item, one
			// excluded item and one plain string give "2" with includeCheck true and "3" with it
			// false. Values that are not IIncludable always count. An empty sequence gives null
			// rather than "0".
			int count = 0;
			foreach (object val in values)
			{
				if (includeCheck)
				{
					IIncludable inc = val as IIncludable;
					if (inc == null)
					{
						count++;
					}
					else if (inc.Included)
					{
						count++;
					}
				}
				else
				{
					count++;
				}
			}

			return count > 0 ? count.ToString() : null;
		}

		/// <summary>
		/// Determines whether [is included] [the specified value].
		/// </summary>
		/// <param name="value">The value.</param>
		/// <returns>
		///   <c>true</c> if [is included] [the specified value]; otherwise, <c>false</c>.
		/// </returns>
		bool IsIncluded(object value)
		{
			// Values that do not implement IIncludable count as included, so only an explicit
			// Included of false hides them.
			IIncludable inc = value as IIncludable;
			return inc == null || inc.Included;
		}
	}
}
