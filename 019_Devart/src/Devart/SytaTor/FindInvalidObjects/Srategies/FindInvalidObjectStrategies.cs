/*
 * Runs one invalid-object search per Find call. Each call disposes the previous TextCache,
 * resolves a fresh strategy from the container, creates a new cache and runs the strategy's Find
 * on a pool task. Failures are traced and rethrown, and the strategy reference is cleared in every
 * case.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

using Devart.SytaTor.FindInvalidObjects.Interfaces;
using Devart.Shell;
using Devart.Shell.Common;

namespace Devart.SytaTor.FindInvalidObjects.Srategies
{
    internal class FindInvalidObjectStrategies : IDisposable
    {
        private IFindInvalidObjectStrategy _strategy;
        private readonly IIocContainer _container;
        private TextCache _textCache;

        public FindInvalidObjectStrategies(IIocContainer container)
        {
            _container = container;
        }

        public async Task Find(FindInvalidObjectParameters parameters, IFindInvalidObjectProgress progress)
        {
            // The cache from the last run stays alive until the next Find or Dispose, not only
            // until its run ends.
            _textCache?.Dispose();

            _strategy = _container.Resolve<IFindInvalidObjectStrategy>();
            _textCache = new TextCache();

            try
            {
                // The token passed to StartNew only stops a task that has not started yet; once
                // running, the strategy has to watch progress.CancellationToken itself.
                await Task.Factory.StartNew(() => _strategy.Find(_container, progress, parameters, _textCache), progress.CancellationToken);
            }
            catch (Exception ex)
            {
                Tracer.WriteException(ex);
                throw;
            }
            finally
            {
                ReleaseStrategy();
            }
        }

        public void Abort()
        {
            ReleaseStrategy();
        }

        public void Dispose()
        {
            _textCache?.Dispose();
            ReleaseStrategy();
        }

        private void ReleaseStrategy()
        {
            if (_strategy != null)
                _strategy = null;
        }
    }
}
