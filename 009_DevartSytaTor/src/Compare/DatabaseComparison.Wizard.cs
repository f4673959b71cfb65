using Devart.Shell;

namespace Devart.SytaTor.Compare
{
	/// <summary>
	/// What the comparison wizards ask of a comparison: how its sides' reading went, forgetting its result, and handing
	/// its settings to another comparison.
	/// </summary>
	public abstract partial class DatabaseComparison
	{
		/// <summary>
		/// Null before the first run.
		/// </summary>
		public ComparisonDescriber Describer
		{
			get { return CurrentOperation == null ? null : new ComparisonDescriber(CurrentOperation); }
		}

		/// <summary>
		/// Forgets the result of the last run.
		/// </summary>
		public void Clear()
		{
			Result = null;
		}

		/// <summary>
		/// Gives the other comparison this one's sides, a copy of its options and the objects its document left out.
		/// </summary>
		public void CopyTo(DatabaseComparison target)
		{
			target.SourceProvider = SourceProvider;
			target.TargetProvider = TargetProvider;
			target.SourceToTargetDirection = SourceToTargetDirection;
			target.Options = Options == null ? null : (IOptionGroup)Options.Clone();
			Mapper.CopyTo(target.Mapper);
			foreach (string name in ExcludedObjects)
				target.ExcludedObjects.Add(name);
		}
	}
}
