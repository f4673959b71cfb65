using Devart.Shell;
using Devart.SytaTor.Compare.Interfaces;

namespace Devart.SytaTor
{
	/// <summary>
	/// A warning about an object an operation (a synchronization) works on: its object, a short title (Synopsis), the
	/// text, how grave it is, its image, and - when the user may choose how it is resolved - its resolve configuration.
	/// </summary>
	public class WarningInfo
	{
		public WarningInfo(string objectName, string synopsis, string description, ErrorCategory category)
		{
			ObjectName = objectName;
			Synopsis = synopsis;
			Description = description;
			Category = category;
		}

		public string ObjectName { get; }

		public string Synopsis { get; }

		public string Description { get; }

		public ErrorCategory Category { get; }

		public int ImageId { get; set; }

		/// <summary>
		/// The ways the warning may be resolved and the one chosen; null when there is no choice.
		/// </summary>
		public IWarningResolveConfiguration ResolveConfiguration { get; set; }

		public override string ToString()
		{
			return string.IsNullOrEmpty(ObjectName) ? Description : ObjectName + ": " + Description;
		}
	}
}
