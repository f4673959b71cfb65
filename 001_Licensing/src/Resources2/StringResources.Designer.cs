using DevExpress.Utils.Svg;
using System.Drawing;

namespace Resources2
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
	[System.Diagnostics.DebuggerNonUserCodeAttribute()]
	internal class StringResources {
		private static global::System.Resources.ResourceManager resourceMan;
		private static global::System.Globalization.CultureInfo resourceCulture;
		internal StringResources() {
		}
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		internal static global::System.Resources.ResourceManager ResourceManager {
			get {
				if ((resourceMan == null)) {
					global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Devart.SytaTor.Core.Resources.ProductPresentation", typeof(StringResources).Assembly);
					resourceMan = temp;
				}
				return resourceMan;
			}
		}
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		internal static global::System.Globalization.CultureInfo Culture {
			get {
				return resourceCulture;
			}
			set {
				resourceCulture = value;
			}
		}
		internal static Bitmap About {
			get {
				object obj = ResourceManager.GetObject("About", resourceCulture);
				return ((Bitmap)(obj));
			}
		}
		internal static string Logo {
			get {
				return ResourceManager.GetString("Logo", resourceCulture);
			}
		}
		internal static string LogoFull {
			get {
				return ResourceManager.GetString("LogoFull", resourceCulture);
			}
		}
		internal static byte[] SvgLogo {
			get {
				object obj = ResourceManager.GetObject("SvgLogo", resourceCulture);
				return ((byte[])(obj));
			}
		}
		internal static Icon Studio {
			get {
				object obj = ResourceManager.GetObject("Studio", resourceCulture);
				return ((Icon)(obj));
			}
		}
	}
}
