/*
 * Renders a list of arbitrary objects as HTML: a "ul" of "li" rows when the list has items, or a
 * muted "not found" span when it is empty. When a URL resolver is set, items that are doc models
 * and resolve to a non-empty URL become links, or muted text when links are off and the model is
 * not included; collections also get a small icon. All other items are written as encoded ToString
 * text. The setters store the settings that Build and HasIncludedItems read later, so List and the
 * providers must be set before either is called.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web.UI;
using Devart.SytaTor.Documenter;
using HtmlDocuments;
using HtmlRendering;
using Styling;

namespace DocumentListing
{
    /// <summary>
    /// Writes its output to the TextWriter passed to Build; the fields below are configuration and
    /// are read only while building.
    /// </summary>
    class ModelListBuilder : IElementBuilder
    {
        /// <summary>
        /// Needed for any link: when null, every item is written as plain text.
        /// </summary>
        IResourceUrlProvider urlResolver;
        /// <summary>
        /// Used only for collection icons, and not null-checked there.
        /// </summary>
        IHtmlImageProvider imageProvider;
        bool linksEnabled;
        /// <summary>
        /// When true, models whose Included flag is false are left out of the output entirely.
        /// </summary>
        bool onlyIncluded;

        #region IDocParamList Members

        /// <summary>
        /// Backing store for List; it is enumerated more than once per Build, so it should be a
        /// re-readable collection, not a one-shot sequence.
        /// </summary>
        IEnumerable<object> items;

        public IEnumerable<object> List
        {
            get { return items; }
            set { items = value; }
        }

        #endregion

        public IResourceUrlProvider GetUrlResolver() { return urlResolver; }
        public void SetUrlResolver(IResourceUrlProvider b) { urlResolver = b; }
        public IHtmlImageProvider GetImageProvider() { return imageProvider; }
        public void SetImageProvider(IHtmlImageProvider b) { imageProvider = b; }
        public bool GetLinksEnabled() { return linksEnabled; }
        public void SetLinksEnabled(bool b) { linksEnabled = b; }
        public bool GetOnlyIncluded() { return onlyIncluded; }
        public void SetOnlyIncluded(bool b) { onlyIncluded = b; }

        /// <summary>
        /// Returns true when every item counts, otherwise only if at least one item is included.
        /// Items that are not models are skipped, as they have no Included flag, and an empty list
        /// gives false.
        /// </summary>
        public bool HasIncludedItems()
        {
            if (!GetOnlyIncluded()) { return true; }
            foreach (object obj in List)
            {
                IDocModel model = obj as IDocModel;
                if (model != null && ((IIncludable)model).Included) { return true; }
            }
            return false;
        }

        #region IElementBuilder Members

        public void Build(TextWriter par)
        {
            using (HtmlTextWriter textWriter = HtmlWriterHelper.CreateHtmlWriter(par))
            {
                // Count() walks the sequence once. The flag is fixed here, so a non-empty list
                // whose items are all skipped by OnlyIncluded still produces an empty "ul".
                var flg = List.Count() > 0;
                if (flg)
                {
                    HtmlWriterHelper.BeginTagWithClass(textWriter, "ul", "items-list");
                    textWriter.Indent++;
                }
                else
                {
                    textWriter.WriteBeginTag("span");
                    textWriter.WriteAttribute("class", "text-muted");
                    textWriter.Write('>');
                    textWriter.Write(Devart.SytaTor.DocumenterSR.ItemsNoFound);
                    textWriter.WriteEndTag("span");
                }
                foreach (object item in List)
                {
                    // Without a resolver no URL can be built, so control falls through to the
                    // plain-text row at the bottom of the loop.
                    if (GetUrlResolver() != null)
                    {
                        IDocModel doc = item as IDocModel;
                        if (doc != null)
                        {
                            // An excluded model gets no "li" at all, unlike an unresolvable one.
                            if (GetOnlyIncluded() && !((IIncludable)doc).Included) { continue; }
                            string str = HtmlDocumentBuilder.ResolveDocUrl(GetUrlResolver(), doc);
                            // An empty URL also drops through to the plain-text row, showing
                            // ToString instead of DisplayName.
                            if (!string.IsNullOrEmpty(str))
                            {
                                /*
                                <li>
                                 	<a href="...">
                                 		<span>...</span>
                                 	</a>
                                 </li>		
                                 */
                                textWriter.WriteFullBeginTag("li");
                                // A collection is also an IDocModel here, so it gets the same link
                                // handling plus an icon first.
                                DocModelCollection docs = item as DocModelCollection;
                                if (docs != null)
                                {
                                    textWriter.WriteBeginTag("img");
                                    var objTypeName = doc.Name;
                                    // The icon defaults to the collection's own Name but is
                                    // replaced by the first child's ObjectType; an empty
                                    // collection keeps its Name.
                                    var fd = docs.FirstOrDefault();
                                    if (fd != null)
                                    {
                                        objTypeName = fd.ObjectType;
                                    }
                                    // GetImageProvider must be set whenever a collection can
                                    // appear, since it is called without a null check.
                                    textWriter.WriteAttribute("src", HtmlDocumentBuilder.ResolveResource(GetUrlResolver(), ResourceType.Image, GetImageProvider().GetImage(objTypeName)));
                                    textWriter.WriteAttribute("class", "image-small");
                                    // The trailing true makes HtmlTextWriter encode the display
                                    // name inside the attribute.
                                    textWriter.WriteAttribute("title", doc.DisplayName, true);
                                    textWriter.WriteLine(" />");
                                }
                                // If OnlyIncluded is on, every model reaching here is already
                                // included, so the link branch always runs; the muted branch is
                                // reachable only when OnlyIncluded and LinksEnabled are both off.
                                if (GetLinksEnabled() || ((IIncludable)doc).Included)
                                {
                                    textWriter.WriteBeginTag("a");
                                    textWriter.WriteAttribute("href", str, true);
                                    textWriter.WriteAttribute("data-mapping-enabled", "true");
                                    textWriter.Write('>');
                                    textWriter.WriteFullBeginTag("span");
                                    textWriter.WriteEncodedText(doc.DisplayName);
                                    textWriter.WriteEndTag("span");
                                    textWriter.WriteEndTag("a");
                                }
                                else
                                {
                                    textWriter.WriteBeginTag("span");
                                    textWriter.WriteAttribute("class", "text-muted");
                                    textWriter.Write('>');
                                    textWriter.WriteEncodedText(doc.DisplayName);
                                    textWriter.WriteEndTag("span");
                                }
                                textWriter.WriteEndTag("li");
                                textWriter.WriteLine();
                                // Skips the plain-text fallback below, which would otherwise emit
                                // a second row for this item.
                                continue;
                            }
                        }
                    }
                    textWriter.WriteFullBeginTag("li");
                    textWriter.WriteEncodedText(item.ToString());
                    textWriter.WriteEndTag("li");
                    textWriter.WriteLine();
                }
                // Uses the same flag as the opening branch so the indent and the "ul" are closed
                // only if they were opened.
                if (flg)
                {
                    textWriter.Indent--;
                    textWriter.WriteEndTag("ul");
                }
            }
        }

        #endregion
    }
}
