
/*
 * Contract for an object that takes a data binding and a commands binding in two separate calls.
 */
namespace Devart.SytaTor.Documenter
{
    public interface IBindable
    {
        void BindModel(DataBinding binding);
        void BindCommands(CommandsBinding binding);
    }
}
