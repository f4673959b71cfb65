/*
 * Produces the tree navigation page and, along the way, the data script that fills it. Build
 * writes the HTML shell: a head with script and stylesheet links, a search box, an expand/collapse
 * dropdown and an empty div with id tree. While linking scripts, AddScriptLinks calls
 * CreateTreeData, which writes the data file into the output directory. That file holds a
 * document-ready handler that embeds the model as JSON and sets up the treeview plugin on #tree,
 * followed by an embedded script. The resource provider, image provider, model, Servers, target,
 * output directory and style name are all read during Build, so every one of them must be set
 * beforehand.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web.UI;
using Devart.SytaTor;
using Devart.SytaTor.Documenter;
using HtmlRendering;
using Newtonsoft.Json;
using ResourceUrls;

namespace Documenter.TreeViewHtml
{
	class TreeViewHtmlBuilder : IElementBuilder
	{
		private IHtmlImageProvider imageProvider;
		private ResourceUrlResolver resourceProvider;
		private GenerationModel model;
		private string target;
		private string outputDirectory;
		private string customStyleFileName;

		public IHtmlImageProvider GetImageProvider()
		{
			return imageProvider;
		}

		public void SetImageProvider(IHtmlImageProvider value)
		{
			imageProvider = value;
		}

		public ResourceUrlResolver GetResourceProvider()
		{
			return resourceProvider;
		}

		public void SetResourceProvider(ResourceUrlResolver value)
		{
			resourceProvider = value;
		}

		public GenerationModel GetModel()
		{
			return model;
		}

		public void SetModel(GenerationModel value)
		{
			model = value;
		}

		public DocModelCollection Servers { get; set; }

		public string GetTarget()
		{
			return target;
		}

		public void SetTarget(string value)
		{
			target = value;
		}

		public string GetOutputDirectory()
		{
			return outputDirectory;
		}

		public void SetOutputDirectory(string value)
		{
			outputDirectory = value;
		}

		public string GetCustomStyleFileName()
		{
			return customStyleFileName;
		}

		public void SetCustomStyleFileName(string value)
		{
			customStyleFileName = value;
		}

		public void Build(TextWriter writer)
		{
			using (var resWriter = HtmlWriterHelper.CreateHtmlWriter(writer))
			{
				resWriter.WriteLineNoTabs("<!DOCTYPE HTML>");
				HtmlWriterHelper.BeginTagWithAttribute(resWriter, "html", "lang", "en");
				resWriter.WriteFullBeginTag("head");
				resWriter.Indent++;
				resWriter.WriteLine();

				resWriter.WriteBeginTag("meta");
				resWriter.WriteAttribute("http-equiv", "content-type");
				resWriter.WriteAttribute("content", "text/html;charset=utf-8");
				resWriter.WriteLine(" />");

				resWriter.WriteFullBeginTag("title");
				resWriter.WriteEncodedText("Tree");
				resWriter.WriteEndTag("title");
				resWriter.WriteLine();

				// Scripts are linked before styles. Linking scripts also creates the data file on
				// disk, so an output directory that cannot be written makes Build throw here.
				AddScriptLinks(resWriter);
				AddStyleLinks(resWriter);

				resWriter.Indent--;
				resWriter.WriteEndTag("head");
				resWriter.WriteLine();

				resWriter.WriteFullBeginTag("body");
				resWriter.WriteLine();
				resWriter.Indent++;

				HtmlWriterHelper.BeginTagWithClass(resWriter, "div", "input-group");

				resWriter.Indent++;
				HtmlWriterHelper.WriteOpenTag(resWriter, "input", new[]
				{
					Tuple.Create("type", "text"),
					Tuple.Create("id", "input-search"),
					Tuple.Create("class", "form-control"),
					Tuple.Create("placeholder", DocumenterSR.SearchFor)
				});

				HtmlWriterHelper.BeginTagWithClass(resWriter, "div", "input-group-btn");

				resWriter.Indent++;
				HtmlWriterHelper.WriteOpenTag(resWriter, "button", new[]
				{
					Tuple.Create("type", "button"),
					Tuple.Create("class", "btn btn-default"),
					Tuple.Create("data-toggle", "dropdown")
				});

				resWriter.Indent++;
				HtmlWriterHelper.WriteEmptyTag(resWriter, "span", new[]
				{
					Tuple.Create("class", "icon-actions icon-small actions-btn-span")
				});
				resWriter.Indent--;

				resWriter.WriteEndTag("button");
				resWriter.WriteLine();

				HtmlWriterHelper.BeginTagWithClass(resWriter, "ul", "dropdown-menu dropdown-menu-right");

				resWriter.Indent++;
				resWriter.WriteFullBeginTag("li");
				resWriter.WriteBeginTag("a");
				resWriter.WriteAttribute("id", "btn-expand-nodes");
				resWriter.WriteAttribute("href", "#");
				resWriter.Write(HtmlTextWriter.TagRightChar);
				resWriter.Write(DocumenterSR.Expand);
				resWriter.WriteEndTag("a");
				resWriter.WriteEndTag("li");
				resWriter.WriteLine();

				HtmlWriterHelper.WriteOpenTag(resWriter, "li", new[]
				{
					Tuple.Create("role", "separator"),
					Tuple.Create("class", "divider")
				});

				resWriter.WriteFullBeginTag("li");
				resWriter.WriteBeginTag("a");
				resWriter.WriteAttribute("id", "btn-collapse-nodes");
				resWriter.WriteAttribute("href", "#");
				resWriter.Write(HtmlTextWriter.TagRightChar);
				resWriter.Write(DocumenterSR.Collapse);
				resWriter.WriteEndTag("a");
				resWriter.WriteEndTag("li");
				resWriter.WriteLine();

				resWriter.Indent--;
				resWriter.WriteEndTag("ul");
				resWriter.WriteLine();
				resWriter.Indent--;

				resWriter.WriteEndTag("div");
				resWriter.WriteLine();
				resWriter.Indent--;
				resWriter.WriteEndTag("div");
				resWriter.WriteLine();

				resWriter.WriteBeginTag("div");
				resWriter.WriteAttribute("id", "tree");
				resWriter.WriteLine(" />");

				resWriter.Indent--;
				resWriter.WriteEndTag("body");
				resWriter.WriteLine();

				resWriter.WriteEndTag("html");
			}
		}

		private void AddScriptLinks(HtmlTextWriter writer)
		{
			string link = null;
			// jQuery comes first because Bootstrap and the treeview plugin are jQuery plugins and
			// need it already loaded.
			string[] scriptNames = { "jquery-1.12.0.min.js", "bootstrap.min.js", "clipboard.min.js", "bootstrap-treeview.js" };
			foreach (var name in scriptNames)
			{
				link = GetResourceProvider().ResolveUrl(ResourceType.Script, name);
				HtmlWriterHelper.WriteScriptReference(writer, link);
			}

			// The data script is referenced last so that it runs after the treeview plugin is
			// defined. The same resolved URL is both the script src and, joined to the output
			// directory, the path of the file written, which keeps the two in step.
			link = GetResourceProvider().ResolveUrl(ResourceType.Script, "treeview-data.js");
			CreateTreeData(link);

			HtmlWriterHelper.WriteScriptReference(writer, link);
		}

		private void AddStyleLinks(HtmlTextWriter writer)
		{
			// The custom stylesheet is linked first, so at equal specificity the rules in
			// bootstrap-treeview.css and main.css take precedence over it.
			HtmlWriterHelper.WriteStylesheetReference(writer, GetResourceProvider().ResolveUrl(ResourceType.Style, GetCustomStyleFileName()));
			HtmlWriterHelper.WriteStylesheetReference(writer, GetResourceProvider().ResolveUrl(ResourceType.Style, "bootstrap-treeview.css"));
			HtmlWriterHelper.WriteStylesheetReference(writer, GetResourceProvider().ResolveUrl(ResourceType.Style, "main.css"));
		}

		private void CreateTreeData(string link)
		{
			// File.CreateText overwrites any earlier data file at this path.
			using (var writer = File.CreateText(Path.Combine(GetOutputDirectory(), link)))
			{
				writer.Write("$(document).ready(function () {");
				writer.WriteLine();

				writer.Write("var data = ");
				GenerateDataWithJsonWriter(writer);
				writer.WriteLine(';');

				writer.Write("$('#tree').treeview({");
				// levels 3 sets how deep the plugin expands the tree at start. injectStyle false
				// leaves styling to the linked stylesheets, and the icon paths are relative to the
				// page.
				writer.Write("levels: 3,");
				writer.Write("data: data,");
				writer.Write("enableLinks: true,");
				writer.Write("injectStyle: false,");
				writer.Write("highlightSelected: true,");
				writer.Write("collapseIcon: 'images/tree-node-expanded.svg',");
				writer.Write("expandIcon: 'images/tree-node-collapsed.svg'");
				writer.WriteLine("});");

				writer.Write("});");
				writer.WriteLine();

				// The embedded tree.js is appended after the ready handler in the same file. The
				// resource name must match exactly; otherwise the stream is null and the
				// StreamReader constructor throws.
				var stream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("Devart.SytaTor.Documenter.Html.Scripts.Design.tree.js");
				using (stream)
				{
					var reader = new StreamReader(stream);
					writer.Write(reader.ReadToEnd());
				}
			}
		}

		/// <summary>
		/// Builds the top-level array. For example, an included model, servers A and B included and
		/// server C excluded give four objects: the model, the Servers collection, A and B. The
		/// servers are siblings of the Servers node rather than its children, and C is absent.
		/// </summary>
		private void GenerateDataWithJsonWriter(StreamWriter streamWriter)
		{
			var writer = new JsonTextWriter(streamWriter);
			writer.WriteStartArray();
			if (GetModel().Included)
			{
				writer.WriteStartObject();
				AddModelProperties(writer, GetModel());
				writer.WriteEndObject();
			}

			writer.WriteStartObject();
			// The Servers collection node is written in every case, with its own display
			// properties and no nodes.
			AddModelProperties(writer, Servers);
			writer.WriteEndObject();
			foreach (DocModel server in Servers)
			{
				//If the server isn't included into the documentation, do not export it at all.
				if (server.Included)
				{
					writer.WriteStartObject();
					AddModelProperties(writer, server);
					AddModelNodes(writer, server.GetIncludedCollections());
					writer.WriteEndObject();
				}
			}
			writer.WriteEndArray();
		}

		/// <summary>
		/// Writes text, href and target for every node, and writes icon only when the image
		/// provider returns a name for the object type.
		/// </summary>
		private void AddModelProperties(JsonTextWriter writer, IDocModel model)
		{
			writer.WritePropertyName("text");
			writer.WriteValue(model.DisplayName);

			var imageName = GetImageProvider().GetImage(model.ObjectType);
			if (!string.IsNullOrEmpty(imageName))
			{
				writer.WritePropertyName("icon");
				writer.WriteValue(GetResourceProvider().ResolveUrl(ResourceType.Image, imageName));
			}

			writer.WritePropertyName("href");
			// The href value is whatever GetDisplayName on the resource provider returns for the
			// model. The target is the same for every node.
			writer.WriteValue(GetResourceProvider().GetDisplayName(model));

			writer.WritePropertyName("target");
			writer.WriteValue(GetTarget());
		}

		private void AddObjectNodes(JsonTextWriter writer, IEnumerable<IDocModel> objects)
		{
			// An empty sequence writes no nodes key at all, so leaf entries carry only their
			// display properties instead of an empty array.
			if (!objects.Any())
				return;

			writer.WritePropertyName("nodes");
			writer.WriteStartArray();
			foreach (var @object in objects)
			{
				writer.WriteStartObject();
				AddModelProperties(writer, @object);
				AddModelNodes(writer, @object.GetIncludedCollections());
				writer.WriteEndObject();
			}
			writer.WriteEndArray();
		}

		private void AddModelNodes(JsonTextWriter writer, IEnumerable<IDocModelCollection> collections)
		{
			if (!collections.Any())
				return;

			writer.WritePropertyName("nodes");
			writer.WriteStartArray();
			foreach (var collection in collections)
			{
				writer.WriteStartObject();
				AddModelProperties(writer, collection);
				// A collection with objects lists only those objects, and its sub-collections are
				// written only when ObjectsCount is 0. If every object is excluded,
				// GetIncludedObjects is empty and the node gets no nodes key.
				if (collection.ObjectsCount > 0)
					AddObjectNodes(writer, collection.GetIncludedObjects());
				else
					AddModelNodes(writer, collection.GetIncludedCollections());
				writer.WriteEndObject();
			}
			writer.WriteEndArray();
		}
	}
}
