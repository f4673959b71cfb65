using System;

namespace Devart.SytaTor.Compare
{
	/// <summary>
	/// The script of one object for callers outside a comparison (documentation, search results). When the
	/// comparison service has a GetAlterScript of its own, that one is called instead.
	/// </summary>
	public static class ComparisonServiceExtensions
	{
		/// <summary>
		/// With no target, the script that creates the source, as its server writes it. Turning one object into
		/// another needs the comparison engine.
		/// </summary>
		public static string GetAlterScript(this IComparisonService service, IDbObject source, IDbObject target, ISchemaComparisonOptions options, bool includeDependent, bool useTransaction, bool includeComments)
		{
			if (target != null)
				throw new NotSupportedException("Altering one object into another needs the comparison engine.");
			return source.GetDdlText(options);
		}
	}
}
