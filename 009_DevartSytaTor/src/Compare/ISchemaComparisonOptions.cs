using Devart.Shell;

namespace Devart.SytaTor.Compare
{
	public interface ISchemaComparisonOptions : IOptionGroup
	{
		/// <summary>
		/// Adds the group's options to these options (read and set through them); a later group's option of the same
		/// name takes its place.
		/// </summary>
		void RegisterOptionGroup(IOptionGroup group);
	}
}
