#nullable enable
namespace SourceControlOperations
{
    using Devart.SytaTor;
    using Devart.SytaTor.Compare;
    using System.Collections.Generic;
    using System.Threading;
    using System.Threading.Tasks;
    using Devart.Shell;
    using System;

    internal partial class CompareTask: SourceControlTask
    {
        private ISchemaComparison comparison;

        public CompareTask(LinkWizardModel model, Devart.SytaTor.SourceControl.Committing.CommitContext sourceControlCommandContext)
            : base(model, sourceControlCommandContext)
        {
            comparison = sourceControlCommandContext.Container.Resolve<IComparisonService>().Container.Resolve<ISchemaComparison>();
            // Cloned so that the flag set below and any later option changes stay off the model's
            // own options.
            comparison.Options = (IOptionGroup)model.Options.SchemaComparisonOptions.Clone();
            comparison.UpdateStatusBar = false;
            comparison.Options.SetValue("IgnoreObjectTypeFilter", true);
        }

        protected override void Dispose(bool disposing)
        {
            // The disposing flag is ignored; the comparison is disposed on every Dispose call.
            comparison.Dispose();
        }

        public IEnumerable<IDbObject>? LeftObjects { get; set; }

        public IEnumerable<IDbObject>? RightObjects { get; set; }

        public IComparisonResult? ComparisonResult { get; private set; }

        protected override Task ExecuteCoreAsync(CancellationToken cancellationToken)
        {
            return Task.Run(delegate
            {
                // Runs on a thread-pool thread. ComparisonResult is assigned only if the
                // comparison returns, so read it after the task completes.
                ComparisonResult = CompareObjects(LeftObjects, RightObjects, cancellationToken);
            });
        }

        /// <summary>
        /// Every object on either side is checked first, so an unsupported type throws before any
        /// dictionary is filled. A null side is skipped. Each type seen on either side gets a list
        /// in both dictionaries. For example, one left table and no right objects give left[table]
        /// with one entry and right[table] as an empty list. Existing keys are kept, and duplicate
        /// objects are added again.
        /// </summary>
        private static void SplitByObjectType(IEnumerable<IDbObject> leftDbObjects, IEnumerable<IDbObject> rightDbObjects, IDictionary<string, IList<IDbObject>> leftDbObjectsDictionary, IDictionary<string, IList<IDbObject>> rightDbObjectsDictionary, string[] objectTypes)
        {
            List<string> list = new List<string>(objectTypes);
            foreach (IEnumerable<IDbObject> dbObjects in new IEnumerable<IDbObject>[] {leftDbObjects, rightDbObjects})
            {
                if (dbObjects == null)
                    continue;
                foreach (IDbObject dbObject in dbObjects)
                {
                    if (list.Contains(dbObject.ObjectType))
                        continue;
                    throw new NotSupportedException();
                }
            }
            if (leftDbObjects != null)
            {
                foreach (IDbObject leftDbObject in leftDbObjects)
                {
                    // The ContainsKey checks stop Add from throwing when a key already exists from
                    // earlier objects or from the caller.
                    if (!leftDbObjectsDictionary.ContainsKey(leftDbObject.ObjectType))
                        leftDbObjectsDictionary.Add(leftDbObject.ObjectType, new List<IDbObject>());
                    if (!rightDbObjectsDictionary.ContainsKey(leftDbObject.ObjectType))
                        rightDbObjectsDictionary.Add(leftDbObject.ObjectType, new List<IDbObject>());
                    leftDbObjectsDictionary[leftDbObject.ObjectType].Add(leftDbObject);
                }
            }
            if (rightDbObjects != null)
            {
                foreach (IDbObject rightDbObject in rightDbObjects)
                {
                    if (!leftDbObjectsDictionary.ContainsKey(rightDbObject.ObjectType))
                        leftDbObjectsDictionary.Add(rightDbObject.ObjectType, new List<IDbObject>());
                    if (!rightDbObjectsDictionary.ContainsKey(rightDbObject.ObjectType))
                        rightDbObjectsDictionary.Add(rightDbObject.ObjectType, new List<IDbObject>());
                    rightDbObjectsDictionary[rightDbObject.ObjectType].Add(rightDbObject);
                }
            }
        }
    }
}
