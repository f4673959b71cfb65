/*
 * A CSV filter followed by an All files entry, both written as description and pattern pairs.
 */
namespace Devart.Shell
{
	public static partial class GlossaryRes
	{
		public static string CsvFileFilter
		{
			get { return "CSV files (*.csv)|*.csv|All files (*.*)|*.*"; }
		}
	}
}
