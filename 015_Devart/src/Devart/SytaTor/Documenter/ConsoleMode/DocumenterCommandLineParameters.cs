/*
 * Holds the documenter's command-line settings on top of the connection parameters it inherits, as
 * plain get/set properties. No property validates or changes its value, so null or empty strings
 * are stored exactly as given. Until they are set, the string properties are null, Breadcrumbs is
 * false and DocumentFormat holds the enum's zero value.
 */
using Devart.SytaTor;
using Devart.SytaTor.UI.CommandLineSettingsEditor;

namespace Devart.SytaTor.Documenter.ConsoleMode
{
	public class DocumenterCommandLineParameters : ConnectableCommandLineParameters
	{
		private string projFile;

		private string databases;

		private FileFormat documentFormat;

		private string author;

		private string copyright;

		private string created;

		private string docLogo;

		private string docTitle;

		private string docDescription;

		private bool breadcrumbs;

		public string ProjFile
		{
			get
			{
				return this.projFile;
			}
			set
			{
				this.projFile = value;
			}
		}

		public string Databases
		{
			get
			{
				return this.databases;
			}
			set
			{
				this.databases = value;
			}
		}

		public FileFormat DocumentFormat
		{
			get
			{
				return this.documentFormat;
			}
			set
			{
				this.documentFormat = value;
			}
		}

		public string Author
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

		public string Created
		{
			get
			{
				return this.created;
			}
			set
			{
				this.created = value;
			}
		}

		public string DocLogo
		{
			get
			{
				return this.docLogo;
			}
			set
			{
				this.docLogo = value;
			}
		}

		public string DocTitle
		{
			get
			{
				return this.docTitle;
			}
			set
			{
				this.docTitle = value;
			}
		}

		public string DocDescription
		{
			get
			{
				return this.docDescription;
			}
			set
			{
				this.docDescription = value;
			}
		}

		public bool Breadcrumbs
		{
			get
			{
				return this.breadcrumbs;
			}
			set
			{
				this.breadcrumbs = value;
			}
		}
	}
}
