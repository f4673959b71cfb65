using System.IO;
using System.Web.UI;
using HtmlRendering;
using Devart.SytaTor;
using Devart.SytaTor.Documenter;

namespace HtmlFooter
{
	internal class FooterBuilder : IElementBuilder
	{
		private string author;
		private string copyright;
		private string createdDate;

		public string Autor 
        {
            get 
			{
				return this.author;
			}
            set 
			{
				this.author = value;
			}
        }

        public string Copyright 
        {
            get 
			{
				return this.copyright;
			}
            set 
			{
				this.copyright = value;
			}
        }

		public string GetCreatedDate() 
		{
			return this.createdDate;
		}

		public void SetCreatedDate(string value) 
		{
			this.createdDate = value;
		}

		public void Build(TextWriter writer)
        {
            using (System.Web.UI.HtmlTextWriter w = HtmlWriterHelper.CreateHtmlWriter(writer))
            {
                HtmlWriterHelper.BeginTagWithClass(w, "div", "footer");

                w.Indent++;

                w.WriteBeginTag("div");
                w.WriteAttribute("class", "col-xs-4");
                w.Write(HtmlTextWriter.TagRightChar);
                // The label and its value are joined by a non-breaking space so they stay together
                // when the column wraps.
                w.WriteEncodedText(DocumenterSR.Author);
                w.Write("&nbsp;");
                w.WriteEncodedText(Autor);
                w.WriteEndTag("div");
                w.WriteLine();

                w.WriteBeginTag("div");
                w.WriteAttribute("class", "col-xs-4 align-center");
                w.Write(HtmlTextWriter.TagRightChar);
                w.WriteEncodedText(Copyright);
                w.WriteEndTag("div");
                w.WriteLine();

                w.WriteBeginTag("div");

                w.WriteAttribute("class", "col-xs-4 align-right");

                w.Write(HtmlTextWriter.TagRightChar);
                w.WriteEncodedText(DocumenterSR.Created);
                w.Write("&nbsp;");
                // The date is stored and written as a string exactly as set, with no formatting
                // applied here.
                w.WriteEncodedText(GetCreatedDate());

                w.WriteEndTag("div");
                w.WriteLine();

                w.Indent--;
                w.WriteEndTag("div");
                
                w.WriteLine();

            }
        }

        public void WritePage(TextWriter writer, string mainStyle, Styling.IResourceUrlProvider resourceUrlProvider) 
		{
			using(System.Web.UI.HtmlTextWriter htmlWriter = HtmlWriterHelper.CreateHtmlWriter(writer)) 
			{
				// The empty array and the one-element array holding "main.css" go to the document
				// start writer along with the "footer" name and mainStyle.
				HtmlDocuments.HtmlDocumentBuilder.WriteDocumentStart(htmlWriter, "footer", mainStyle, resourceUrlProvider, new string[0], new string[1]{"main.css"});
				// Build writes into the same writer between the start and end calls, so the footer
				// div lands inside the document those calls open and close.
				this.Build(htmlWriter);
				HtmlDocuments.HtmlDocumentBuilder.WriteDocumentEnd(htmlWriter);
			}
		}

	}
}
