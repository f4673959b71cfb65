using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Devart.SytaTor.Compare;

namespace Devart.SytaTor.SourceControl
{
	/// <summary>
	/// The objects an operation must take along: the changed objects of the comparison of its two sides that the checked
	/// objects depend on (through the dependencies built for the operation's source side, and theirs in turn) and that are
	/// not checked themselves.
	/// </summary>
	internal class GetAdditionalDependencies : SourceControlOperations.SourceControlTask
	{
		private IComparisonResult comparisonResult;
		private IEnumerable<ComparisonObjectTreeNode> checkedObjects;
		private SourceControlOperations.SourceControlLocation targetType;
		private ICollection<ISchemaComparisonObject> result = new List<ISchemaComparisonObject>();

		public GetAdditionalDependencies(SourceControlOperations.LinkWizardModel model, Committing.CommitContext context)
			: base(model, context)
		{
		}

		public void SetComparisonResult(IComparisonResult value)
		{
			comparisonResult = value;
		}

		public void SetCheckedObjects(IEnumerable<ComparisonObjectTreeNode> value)
		{
			checkedObjects = value;
		}

		public void SetTargetType(SourceControlOperations.SourceControlLocation value)
		{
			targetType = value;
		}

		public ICollection<ISchemaComparisonObject> GetResult()
		{
			return result;
		}

		protected override Task ExecuteCoreAsync(CancellationToken cancellationToken)
		{
			// The dependencies of the side the objects come from: the database's for a commit, the working copy's for get latest.
			IDictionary<IDbObject, IList<DependencyInfo>> dependencies = targetType == SourceControlOperations.SourceControlLocation.Database
				? SourceControlModel.GetModifiedObjectDependencies() : SourceControlModel.GetNewObjectDependencies();
			List<ISchemaComparisonObject> found = new List<ISchemaComparisonObject>();
			if (comparisonResult != null && dependencies != null)
			{
				List<ISchemaComparisonObject> changed = comparisonResult.ComparisonObjects.OfType<ISchemaComparisonObject>().Where(o => o.State != ComparisonState.Equal).ToList();
				HashSet<string> taken = new HashSet<string>(checkedObjects.Select(o => Key(o.Source ?? o.Target)));
				Queue<string> pending = new Queue<string>(taken);
				while (pending.Count > 0)
				{
					cancellationToken.ThrowIfCancellationRequested();
					string key = pending.Dequeue();
					foreach (KeyValuePair<IDbObject, IList<DependencyInfo>> entry in dependencies.Where(d => Key(d.Key) == key))
					{
						foreach (DependencyInfo dependency in entry.Value)
						{
							string dependsOn = Key(dependency.DependsOn);
							if (!taken.Add(dependsOn))
								continue;
							ISchemaComparisonObject match = changed.FirstOrDefault(o => Key((IDbObject)(o.Source ?? o.Target)) == dependsOn);
							if (match == null)
								continue;
							found.Add(match);
							pending.Enqueue(dependsOn);
						}
					}
				}
			}
			result = found;
			return Task.CompletedTask;
		}

		private static string Key(IDbObject dbObject)
		{
			return dbObject.ObjectType + "|" + dbObject.Name.ToUpperInvariant();
		}
	}
}
