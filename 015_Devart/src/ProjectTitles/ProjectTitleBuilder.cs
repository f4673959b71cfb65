using System;
using System.IO;
using DocModelOperations;
using Documenter.Markdown.Paragraphs;

namespace ProjectTitles
{
	#region Using Directives

	using Devart.SytaTor.Documenter;
	using Devart.Shell;

	using QuoteBlocks;

	#endregion

	class ProjectTitleBuilder : IElementBuilder
	{
		private string author;
		private bool showDetails;
		private bool showTrial;
		private IDocNameFormatter pathResolver;

		public string Title { get; set; }
		public string Description { get; set; }
		public string TitleImage { get; set; }
		public string Copyright { get; set; }
		public string CreatedDateFormat { get; set; }
		public string Header { get; set; }

		public ProjectTitleBuilder()
		{
			SetShowDetails(true);
		}

		public string GetAuthor()
		{
			return author;
		}

		public void SetAuthor(string value)
		{
			author = value;
		}

		public bool GetShowDetails()
		{
			return showDetails;
		}

		public void SetShowDetails(bool value)
		{
			showDetails = value;
		}

		public bool GetShowTrial()
		{
			return showTrial;
		}

		public void SetShowTrial(bool value)
		{
			showTrial = value;
		}

		public IDocNameFormatter GetPathResolver()
		{
			return pathResolver;
		}

		public void SetPathResolver(IDocNameFormatter value)
		{
			pathResolver = value;
		}

		public void Build(TextWriter writer)
		{
			// Unlike the cover page, the header here does not depend on a breadcrumb setting.
			if (!string.IsNullOrEmpty(Header))
			{
				writer.Write("###### ");
				writer.WriteLine(Header);
				writer.WriteLine("___");
			}

			writer.Write("# ");

			// The comparison is plain string equality, so a default logo skips the image and the
			// resolver call.
			if (TitleImage != GenerationModel.ProjectLogoDefault)
			{
				writer.Write("![{0}]({1}) ", "logo", GetPathResolver().EscapeText(TitleImage));
			}

			writer.WriteLine(Title);

			if (!string.IsNullOrEmpty(Description))
			{
				// Description text is handed to ParagraphElementBuilder and skipped when it is
				// null or empty.
				new ParagraphElementBuilder { Text = Description }.Build(writer);
			}

			if (GetShowDetails())
			{
				writer.WriteLine("___");
				writer.Write("###### ");
				writer.Write("Author: ");
				writer.WriteLine(GetAuthor());
				writer.Write("###### ");
				writer.WriteLine(Copyright);
				writer.Write("###### ");
				writer.Write("Created: ");
				// Uses local time at Build, so every build stamps a new value; a null format falls
				// back to the general date format.
				writer.WriteLine(DateTime.Now.ToString(CreatedDateFormat));
			}

			if (GetShowTrial())
			{
				writer.Write("# ");
				writer.Write("{0} Trial", Devart.Shell.ServiceManager.Shell.ProductInfo.GetString(ProductInfoString.CompanyName));
			}
		}
	}
}
