/*
 * Builds the HTML body for one documented object from its doc model. The result is a content div
 * that holds a description panel, a properties panel, and then one panel for each remaining
 * visible member. Callers set Model, Style, ImageProvider and the flags before Build. For each
 * member, CreateMemberBuilder picks a body builder by PresentationType and wraps it in a panel
 * that has a header, a count badge and an optional include checkbox. IncludeFilter selects the
 * mode. When it is on, every item is shown and panels get include checkboxes. When it is off,
 * items marked not Included are hidden.
 */
using Devart.SytaTor;
using Devart.SytaTor.Documenter;
using Devart.Shell;
using System.Collections.Generic;
using System.IO;

namespace DocumentLayout
{
	internal class DocumentElementBuilder : IElementBuilder
	{
      /// <summary>
      /// Chains to the container constructor with null. The container is used only to construct the
      /// script builder, which then receives null.
      /// </summary>
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	public DocumentElementBuilder() : this(null)
	{
	}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public DocumentElementBuilder(IIocContainer container)
	{
		this.container = container;
		// IncludeFilter stays false. A new builder therefore filters out excluded items, passes
		// true to SetCollapsible and shows copy buttons on scripts.
		this.IsExpanded = true;
		this.AreScriptsEnabled = true;
	}

    private IIocContainer container;

	/// <summary>
	/// Model must be set before Build, because Build and CreateMemberBuilder dereference it without
	/// a null check.
	/// </summary>
	private IDocModel model;

	public IDocModel Model
	{
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		get
		{
			return this.model;
		}
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		set
		{
			this.model = value;
		}
	}

	private Styling.IResourceUrlProvider style;

	public Styling.IResourceUrlProvider Style
	{
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		get
		{
			return this.style;
		}
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		set
		{
			this.style = value;
		}
	}

	private IHtmlImageProvider imageProvider;

	public IHtmlImageProvider ImageProvider
	{
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		get
		{
			return this.imageProvider;
		}
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		set
		{
			this.imageProvider = value;
		}
	}

	/// <summary>
	/// When true, IsIncluded accepts everything and panels get include checkboxes. In the same
	/// mode, lists get links, text editors switch to editing and SectionsToInclude is rendered.
	/// When false, all of these are off and excluded items are hidden.
	/// </summary>
	private bool includeFilter;

	public bool IncludeFilter
	{
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		get
		{
			return this.includeFilter;
		}
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		set
		{
			this.includeFilter = value;
		}
	}

	private bool isExpanded;

	public bool IsExpanded
	{
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		get
		{
			return this.isExpanded;
		}
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		set
		{
			this.isExpanded = value;
		}
	}

	private bool areScriptsEnabled;

	public bool AreScriptsEnabled
	{
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		get
		{
			return this.areScriptsEnabled;
		}
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		set
		{
			this.areScriptsEnabled = value;
		}
	}

      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      public void Build(TextWriter writer)
      {
         using (System.Web.UI.HtmlTextWriter html = HtmlRendering.HtmlWriterHelper.CreateHtmlWriter(writer))
         {
            // The matching Indent-- and WriteEndTag at the end of the block keep the div and the
            // indentation balanced.
            HtmlRendering.HtmlWriterHelper.BeginTagWithClass(html, "div", "content");
            html.Indent++;
            // The description is fetched on its own so it always renders first. The member loop
            // below skips it by name so it is not rendered twice.
            IProperty description = this.Model.GetMember("Description");
            if (description != null && this.IsIncluded(description) && description.Visible)
            {
               IElementBuilder descriptionBuilder = this.CreateMemberBuilder(description);
               if (descriptionBuilder != null)
               {
                  descriptionBuilder.Build(writer);
               }
            }
            html.WriteLine();
            // The properties collection is tested as a single item. With IncludeFilter off, it is
            // dropped only when it implements IIncludable and is not Included.
            if (this.IsIncluded(this.Model.Properties))
            {
               IElementBuilder propertiesBuilder = this.CreatePropertiesPanel(this.Model.Properties);
               if (propertiesBuilder != null)
               {
                  propertiesBuilder.Build(writer);
               }
               html.WriteLine();
            }
            // Members render in model order. A line break is written only after a member that
            // actually produced a panel.
            foreach (IProperty member in this.Model.Members)
            {
               if (member.Visible && this.IsIncluded(member) && !(member.Name == "Description"))
               {
                  IElementBuilder memberBuilder = this.CreateMemberBuilder(member);
                  if (memberBuilder != null)
                  {
                     memberBuilder.Build(writer);
                     html.WriteLine();
                  }
               }
            }
            html.Indent--;
            html.WriteEndTag("div");
         }
      }

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      private IElementBuilder CreatePropertiesPanel(IEnumerable<IProperty> properties)
		{
			// The table is fully configured before HasVisibleProperties is checked. When that
			// check fails, null is returned and Build writes nothing for the properties.
			DocumenterHtml.PropertyTableBuilder table = new DocumenterHtml.PropertyTableBuilder(this.IncludeFilter);
			table.SetImageProvider(this.ImageProvider);
			table.SetStyle(this.Style);
			table.List = properties;
			table.SetNameHeader(DocumenterSR.NameColumn);
			table.SetValueHeader(DocumenterSR.ValueColumn);
			table.SetIncludeHeader(DocumenterSR.IncludeColumn);
         if (!table.HasVisibleProperties())
         {
            return null;
         }
			Html.Panels.PanelElementBuilder panel = new Html.Panels.PanelElementBuilder();
			panel.SetContext(this.Style);
			panel.SetHeaderText(DocumenterSR.Properties);
			panel.SetCollapsible(this.IsExpanded);
			IIncludable includable = properties as IIncludable;
			// The include checkbox appears only when the collection is IIncludable and the filter
			// mode is on. Its id comes from IncludableKey, and its state comes from Included.
			if (includable != null && this.IncludeFilter)
			{
				panel.SetCheckBoxId(App.Bindings.DocumentBindingExtensions.IncludableKey(includable));
				panel.SetChecked(includable.Included);
			}
			// The properties panel never shows a count badge.
			panel.SetBadge(string.Empty);
			panel.SetBodyBuilder(table);
			return panel;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      private IElementBuilder CreateMemberBuilder(IProperty property)
		{
			// builder stays null for a presentation type not matched below. In that case a panel
			// is still returned, with a null body builder. Null is returned only when the chosen
			// body has nothing to show, or for SectionsToInclude when IncludeFilter is off.
			IElementBuilder builder = null;
			string badge = string.Empty;
			Html.Panels.PanelElementBuilder panel;
			IIncludable includable;
			if (property.PresentationType == PresentationType.ListOfIncluded || property.PresentationType == PresentationType.List)
			{
				DocumentListing.ModelListBuilder list = new DocumentListing.ModelListBuilder();
				list.SetImageProvider(this.ImageProvider);
				list.SetUrlResolver(this.Style);
				list.SetLinksEnabled(this.IncludeFilter);
				// ListOfIncluded and List differ only in this flag. The flag also decides whether
				// the badge counts every item or only the included ones.
				list.SetOnlyIncluded(property.PresentationType == PresentationType.ListOfIncluded);
				// Value is cast to IEnumerable<object>, so a value of any other type throws
				// InvalidCastException here.
				list.List = (IEnumerable<object>)property.Value;
				badge = this.CountItems(list.List, list.GetOnlyIncluded());
				builder = list;
				// The emptiness check runs after the badge is computed, and returning null drops
				// the whole panel, header included.
				if (!list.HasIncludedItems())
				{
					return null;
				}
			}
			else if (property.PresentationType == PresentationType.PropertyTable)
			{
				DocumenterHtml.PropertyTableBuilder propertyTable = new DocumenterHtml.PropertyTableBuilder(this.IncludeFilter);
				propertyTable.SetImageProvider(this.ImageProvider);
				propertyTable.SetStyle(this.Style);
				propertyTable.List = (IEnumerable<object>)property.Value;
				propertyTable.SetNameHeader(DocumenterSR.NameColumn);
				propertyTable.SetValueHeader(DocumenterSR.ValueColumn);
				propertyTable.SetIncludeHeader(DocumenterSR.IncludeColumn);
				builder = propertyTable;
				if (!propertyTable.HasVisibleProperties())
				{
					return null;
				}
			}
			else if (property.PresentationType == PresentationType.Script)
			{
				Scripts.SqlScriptBuilder script = new Scripts.SqlScriptBuilder(this.container);
				script.SetShowCopyButton(this.AreScriptsEnabled);
				script.Model = Model;
				script.Text = property.Value.ToString();
				builder = script;
			}
			else if (property.PresentationType == PresentationType.Table)
			{
				Html.Tables.TableElementBuilder table = new Html.Tables.TableElementBuilder(this.IncludeFilter);
				table.SetImageProvider(this.ImageProvider);
				table.SetMappingContext(this.Style);
				table.List = (IEnumerable<object>)property.Value;
				// Table badges always count only included items; non-IIncludable items are counted
				// as well.
				badge = this.CountItems(table.List, true);
				builder = table;
				if (!table.HasVisibleProperties())
				{
					return null;
				}
			}
			else if (property.PresentationType == PresentationType.TableNameDescription)
			{
				ModelDocumentation.ModelListBuilder models = new ModelDocumentation.ModelListBuilder();
				models.SetShowAll(this.IncludeFilter);
				models.SetModelKind(this.Style);
				models.List = (IEnumerable<object>)property.Value;
				badge = this.CountItems(models.List, true);
				builder = models;
				if (!models.HasModels())
				{
					return null;
				}
			}
			else if (property.PresentationType == PresentationType.SectionsToInclude)
			{
				// Sections to include exist only in filter mode; without it the member produces no
				// panel at all.
				if (!this.IncludeFilter)
				{
					return null;
				}
				Documenter.Tables.PropertyTableBuilder sections = new Documenter.Tables.PropertyTableBuilder(this.IncludeFilter);
				sections.SetStyle(this.Style);
				sections.List = (IEnumerable<object>)property.Value;
				builder = sections;
			}
			else if (property.PresentationType == PresentationType.Text)
			{
				InlineEditorHtml.InlineEditorBuilder editor = new InlineEditorHtml.InlineEditorBuilder();
				// Text is editable only in filter mode, and the editor id is derived from the
				// property by PropertyKey.
				editor.SetIsEditing(this.IncludeFilter);
				editor.Text = property.Value.ToString();
				editor.Id = App.Bindings.DocumentBindingExtensions.PropertyKey(property);
				editor.SetPlaceholder(property.DisplayName);
				builder = editor;
			}
			else if (property.PresentationType == PresentationType.Code)
			{
				builder = new CodeElements.CodeBlockBuilder
				{
					Text = property.Value.ToString()
				};
			}
			panel = new Html.Panels.PanelElementBuilder();
			panel.SetContext(this.Style);
			panel.SetHeaderText(property.DisplayName);
			// The raw property name becomes the panel's element id.
			panel.Id = property.Name;
			panel.SetCollapsible(this.IsExpanded);
			includable = property as IIncludable;
			if (includable != null && this.IncludeFilter)
			{
				panel.SetCheckBoxId(App.Bindings.DocumentBindingExtensions.IncludableKey(includable));
				panel.SetChecked(includable.Included);
			}
			// The badge is null when CountItems counted zero. It is an empty string for the
			// script, sections, text and code types, which never count.
			panel.SetBadge(badge);
			panel.SetBodyBuilder(builder);
			return panel;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private string CountItems(IEnumerable<object> items, bool onlyIncluded = true)
		{
			int count = 0;
			foreach (object item in items)
			{
				if (onlyIncluded)
				{
					IIncludable includable = item as IIncludable;
					if (includable == null)
					{
						count++;
					}
					else if (includable.Included)
					{
						count++;
					}
				}
				else
				{
					count++;
				}
			}
			// An empty or fully excluded sequence yields null rather than "0", so no zero badge is
			// shown.
			if (count <= 0)
			{
				return null;
			}
			return count.ToString();
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private bool IsIncluded(object item)
		{
			// In filter mode every item counts as included, so excluded items stay visible for
			// their checkboxes. Otherwise only non-IIncludable items and those with Included set
			// pass.
			if (this.IncludeFilter)
			{
				return true;
			}
			IIncludable includable = item as IIncludable;
			return includable == null || includable.Included;
		}
	}
}
