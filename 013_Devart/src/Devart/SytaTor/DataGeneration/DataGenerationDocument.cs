using System.IO;
using System.Linq;
using Devart.Shell;
using Devart.Shell.Common.Document;
using Devart.SytaTor.DataGeneration.Serialization;
using Devart.SytaTor.DataGeneration.Views;

namespace Devart.SytaTor.DataGeneration
{
	/// <summary>
	/// A data generation project: the connection, the settings and the tables with their columns' generators, read
	/// from and saved to a .dgen file. Its one view, Design, lists them.
	/// </summary>
	public class DataGenerationDocument : Document
	{
		public const string DesignView = "Design";

		private DataGenerationProjectView designControl;

		public DataGenerationDocument(string providerId, IDocumentData documentData)
			: base(documentData)
		{
			ProviderId = providerId;
			Project = new DgDocument();
			RegisterView(new DocumentView(this, DesignView, DataGeneratorSR.DesignViewCaption, null, null, -1));
		}

		public string ProviderId { get; }

		public DgDocument Project { get; private set; }

		/// <summary>
		/// Reads the project; a file that is not one raises InvalidDataException and leaves the document as it was.
		/// </summary>
		public override void Load(string fileName)
		{
			Project = DgDocument.Load(fileName);
			Moniker = fileName;
			Name = Path.GetFileName(fileName);
			IsNew = false;
			SetModified(false);
			designControl?.Bind(Project);
		}

		public void Save(string fileName)
		{
			Project.Save(fileName);
			Moniker = fileName;
			Name = Path.GetFileName(fileName);
			IsNew = false;
			SetModified(false);
		}

		public override IDocumentViewControl CreateViewControl(IDocumentView view)
		{
			if (view.Name != DesignView)
				return null;
			if (designControl == null)
			{
				designControl = new DataGenerationProjectView();
				designControl.Bind(Project);
				designControl.Changed += (sender, e) => SetModified(true);
			}
			((DocumentView)Views.First(v => v.Name == DesignView)).Control = designControl;
			view.Visible = true;
			return designControl;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				designControl?.Dispose();
			base.Dispose(disposing);
		}
	}
}
