using System.Xml;
using Devart.Shell;
using Devart.SytaTor.Compare;

namespace Devart.SytaTor.SourceControl
{
	/// <summary>
	/// The options of one link: its working copy (SourceFolderPath), the base folder of the last
	/// committed state (DatabaseFolderPath), whether dependencies go with the chosen objects, and
	/// the comparison options its commits and get-latests run with. Kept in the link's own file.
	/// </summary>
	public interface ISourceControlOptions : IOptionGroup
	{
		string SourceFolderPath { get; set; }

		string DatabaseFolderPath { get; set; }

		bool IncludeDependencies { get; set; }

		ISchemaComparisonOptions SchemaComparisonOptions { get; }

		IDataComparisonOptions DataComparisonOptions { get; }

		void Save(XmlWriter xmlOut);

		void Load(XmlReader xmlIn);
	}
}
