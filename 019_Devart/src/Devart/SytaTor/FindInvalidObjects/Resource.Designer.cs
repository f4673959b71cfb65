using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;

namespace Devart.SytaTor.FindInvalidObjects;

[GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
[DebuggerNonUserCode]
internal class Resource
{
    private static System.Resources.ResourceManager resourceMan;

    private static System.Globalization.CultureInfo resourceCulture;

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    internal static System.Resources.ResourceManager ResourceManager
    {
        get
        {
            if (object.ReferenceEquals(resourceMan, null))
            {
                System.Resources.ResourceManager resourceManager = new System.Resources.ResourceManager("Devart.SytaTor.FindInvalidObjects.Resource", typeof(Resource).Assembly);
                resourceMan = resourceManager;
            }
            return resourceMan;
        }
    }

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    internal static System.Globalization.CultureInfo Culture
    {
        get
        {
            return resourceCulture;
        }
        set
        {
            resourceCulture = value;
        }
    }

    internal static string Devart => ResourceManager.GetString("Devart", resourceCulture);

    internal Resource()
    {
    }
}
