/*
 * Three contracts: a lookup of model builders by object type, a factory that makes
 * change-notifying view models from a document model and an included section, and a named included
 * flag.
 */
using System.ComponentModel;
using Devart.SytaTor.Documenter.ViewModel;
using Devart.Shell;

namespace Devart.SytaTor.Documenter
{
    public interface IModelBuilderProvider
    {
        IModelBuilder GetBuilder(DbObjectType dbObjectType);
    }

    public interface IViewModelFactory
    {
        INotifyPropertyChanged CreateViewModel(IDocModel model, IIncludedSection includedSection);
        IEventAggregator Events { get; set; }
    }

    public interface IIncludedValue
    {
        string Name { get; }
        bool Included { get; }
    }

}
