using Devart.Shell;

namespace Devart.SytaTor.Compare
{
	/// <summary>
	/// Checks a data synchronization's options before they are kept: the script must take at least one kind of
	/// records (different, only in the source, only in the target).
	/// </summary>
	public static class ComparisonOptionValidator
	{
		private static readonly string[] RecordKinds = { "CheckDifferent", "CheckOnlyInSource", "CheckOnlyInTarget" };

		/// <summary>
		/// Throws a MessageException (the wizard shows it and stays on the page) when the options that name kinds of
		/// records take none of them; options that name none of the kinds pass.
		/// </summary>
		public static void Validate(IOptionGroup options)
		{
			bool named = false;
			foreach (string kind in RecordKinds)
			{
				if (!options.IsOptionSupported(kind))
					continue;
				named = true;
				if (options.GetValue(kind) as bool? == true)
					return;
			}
			if (named)
				throw new MessageException(CompareSR.DataSynchronizationSelectKindsOfRecords);
		}
	}
}
