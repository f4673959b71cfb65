/*
 * Registers the feature's services with the container: the objects-explorer navigator as one
 * shared instance, and the progress reporter with a plain registration.
 */
using System.CodeDom.Compiler;
using Devart.SytaTor.FindInvalidObjects.Actions;
using Devart.SytaTor.FindInvalidObjects.Interfaces;
using Devart.Shell;
using Feature = Devart.Shell.IocRegistrationAttribute;

namespace Devart.SytaTor.FindInvalidObjects;

/// <summary>
/// The attribute ties this registration to the FindInvalidObjects feature.
/// </summary>
[Feature(Feature = "FindInvalidObjects")]
internal class IocModuleRegistration : IIocModuleRegistration
{
    public void Register(IIocContainerBuilder builder)
    {
        builder.RegisterSingletone<ObjectsExplorerNavigator, IObjectsExplorerNavigator>();
        builder.Register<ApplicationEvents.FindInvalidObjectProgress, IFindInvalidObjectProgress>();
    }
}
