/*
 * Chooses a synchronization strategy from the comparison kind string given at construction and
 * passes the parameters straight to that strategy.
 */
using System;
using Devart.Shell;

namespace Devart.SytaTor.Compare
{
	/// <summary>
	/// Makes the synchronization strategy of a kind of comparison ("SchemaCompare").
	/// </summary>
	public class SynchronizationStrategyFactory : ISynchronizationStrategyFactory
	{
		private readonly string comparisonKind;

		public SynchronizationStrategyFactory(string comparisonKind, IIocContainer container)
		{
			this.comparisonKind = comparisonKind;
			Container = container;
		}

		public IIocContainer Container { get; }

		public ISynchronizationStrategy CreateStrategy(SynchronizationFactoryParameters parameters)
		{
			// Matching is exact and case-sensitive: only SchemaCompare and DataCompare work, and
			// any other kind, null included, throws NotSupportedException when a strategy is
			// requested.
			if (comparisonKind == "SchemaCompare")
				return new SchemaSynchronizationStrategy(parameters);
			if (comparisonKind == "DataCompare")
				return new DataSynchronizationStrategy(parameters);
			throw new NotSupportedException("No synchronization strategy for " + comparisonKind + ".");
		}
	}
}
