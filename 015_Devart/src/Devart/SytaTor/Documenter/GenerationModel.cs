/*
 * Cover-page model with its defaults: a fixed "CoverPage" name and id, a day/month/year date
 * format, empty text fields, the default logo, and a stylesheet path.
 */
using System.Globalization;

namespace Devart.SytaTor.Documenter
{
	public class GenerationModel : DocModel
	{
		public GenerationModel()
			: base("CoverPage")
		{
			Name = "CoverPage";
			Id = "CoverPage";
			DisplayName = DocumenterSR.CoverPageDisplayName;
			EnableBreadcrumbs = true;
			CreatedDateFormat = "dd/MM/yyyy";
			Copyright = DocumenterSR.AllRightsReserved;
			// The chained assignment sets all four fields to the empty string.
			Title = Description = Header = Author = "";
			TitleImage = ProjectLogoDefault;
			// Produces "bootstrap/Default.css" and uses the invariant culture so the path does not
			// depend on locale settings.
			Style = string.Format(CultureInfo.InvariantCulture, "bootstrap/{0}.css", "Default");
		}

		/// <summary>
		/// A mutable static field that the constructor reads, so changing it affects only models
		/// created afterward.
		/// </summary>
		public static string ProjectLogoDefault = "logo.svg";

		public bool EnableBreadcrumbs { get; set; }
		public string Title { get; set; }
		public string TitleImage { get; set; }
		public string Description { get; set; }
		public string Header { get; set; }
		public string Author { get; set; }
		public string CreatedDateFormat { get; set; }
		public string Copyright { get; set; }
		public string Style { get; set; }
	}
}
