/*
 * Contract that runs over a document model with progress reporting, in asynchronous and blocking
 * forms, and can be reset.
 */
using System.Threading.Tasks;
using Devart.SytaTor.Documenter;
using Devart.SytaTor.Repository;

namespace GenerationWorkflow
{
    internal interface IGenerationRunner
    {
        Task RunAsync(IDocModel model, IProgress progress);
        void Run(IDocModel model, IProgress progress);
        void Reset();
    }
}
