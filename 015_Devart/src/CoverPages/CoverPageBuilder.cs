using System.IO;
using DocModelOperations;
using Devart.SytaTor.Documenter;
using Devart.Shell;

namespace CoverPages
{
	class CoverPageBuilder : IElementBuilder
	{
		private string author;
		private string createdDate;
		private IElementBuilder contentBuilder;
		private IDocModel[] breadcrumbModels;
		private IDocNameFormatter pathResolver;
		private bool showMetadata;
		private bool showTrial;

		public string TitleImage { get; set; }
		public string Title { get; set; }
		public string Copyright { get; set; }
		public bool EnableBreadcrumbs { get; set; }
		public string Header { get; set; }

		public CoverPageBuilder()
		{
			// The metadata footer is on by default, while the trial line stays off.
			SetShowMetadata(true);
		}

		public string GetAuthor()
		{
			return author;
		}

		public void SetAuthor(string value)
		{
			author = value;
		}

		public string GetCreatedDate()
		{
			return createdDate;
		}

		public void SetCreatedDate(string value)
		{
			createdDate = value;
		}

		public IElementBuilder GetContentBuilder()
		{
			return contentBuilder;
		}

		public void SetContentBuilder(IElementBuilder value)
		{
			contentBuilder = value;
		}

		public IDocModel[] GetBreadcrumbModels()
		{
			return breadcrumbModels;
		}

		public void SetBreadcrumbModels(IDocModel[] value)
		{
			breadcrumbModels = value;
		}

		public IDocNameFormatter GetPathResolver()
		{
			return pathResolver;
		}

		public void SetPathResolver(IDocNameFormatter value)
		{
			pathResolver = value;
		}

		public bool GetShowMetadata()
		{
			return showMetadata;
		}

		public void SetShowMetadata(bool value)
		{
			showMetadata = value;
		}

		public bool GetShowTrial()
		{
			return showTrial;
		}

		public void SetShowTrial(bool value)
		{
			showTrial = value;
		}

		public void Build(TextWriter writer)
		{
			if (EnableBreadcrumbs && !string.IsNullOrEmpty(Header))
			{
				writer.Write("###### ");
				writer.WriteLine(Header);
				writer.WriteLine("___");
			}

			// When breadcrumbs are enabled the model array is dereferenced, so it must not be
			// null. For models [A, B, C] the trail is A>[B](link)>C, and A is also linked if its
			// cover page is included.
			if (EnableBreadcrumbs && GetBreadcrumbModels().Length != 0)
			{
				var root = GetBreadcrumbModels()[0];

				// The root is linked only when its "CoverPage" property reports Included;
				// otherwise its name is written as plain text.
				if (DocModelExtensions.GetPropertyValue<IIncludable>(root, "CoverPage").Included)
				{
					var link = ResolveLinkPath(GetPathResolver(), root);
					writer.Write("[{0}]({1})", root.DisplayName, link);
				}
				else
				{
					writer.Write(root.DisplayName);
				}

				// Middle entries are always linked, without the Included check that the root gets.
				for (var i = 1; i < GetBreadcrumbModels().Length - 1; i++)
				{
					writer.Write(">");

					var link = ResolveLinkPath(GetPathResolver(), GetBreadcrumbModels()[i]);
					writer.Write("[{0}]({1})", GetBreadcrumbModels()[i].DisplayName, link);
				}

				writer.Write(">");
				// The last entry is written as plain text and ends the trail line.
				writer.WriteLine(GetBreadcrumbModels()[GetBreadcrumbModels().Length - 1].DisplayName);
			}

			writer.WriteLine();
			writer.WriteLine();

			writer.Write("# ");
			// With RelativePathResolver, EscapeText turns the image name into a path under Images
			// with one "../" per directory level of the current owner.
			writer.Write("![{0}]({1}) ", "logo", GetPathResolver().EscapeText(this.TitleImage));
			writer.WriteLine(this.Title);

			writer.WriteLine();

			// The content builder's output goes between the title and the footer.
			GetContentBuilder().Build(writer);

			if (GetShowMetadata())
			{
				writer.WriteLine("___");
				writer.Write("###### ");
				writer.Write("Author: ");
				writer.WriteLine(GetAuthor());
				writer.Write("###### ");
				writer.WriteLine(Copyright);
				writer.Write("###### ");
				writer.Write("Created: ");
				writer.WriteLine(GetCreatedDate());
			}

			if (GetShowTrial())
			{
				writer.Write("# ");
				// The trial line takes the company name from the shell's ProductInfo.
				writer.Write("{0} Trial", Devart.Shell.ServiceManager.Shell.ProductInfo.GetString(ProductInfoString.CompanyName));
			}
		}

		/// <summary>
		/// With a resolver this asks BuildLabel for a relative path, which RelativePathResolver
		/// returns as null for an unregistered model. Without a resolver the model's Name is used
		/// instead.
		/// </summary>
		public static string ResolveLinkPath(IDocNameFormatter resolver, IDocModel model)
		{
			if (resolver != null)
			{
				return resolver.BuildLabel(model, true);
			}

			return model.Name;
		}
	}
}
