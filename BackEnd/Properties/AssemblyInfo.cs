using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Devart.Shell;

[assembly: AssemblyTitle("BackEnd")]
[assembly: AssemblyCompany("Devart")]
[assembly: AssemblyProduct("sytaTor Studio for MySQL")]
[assembly: AssemblyVersion("1.0.0.0")]
[assembly: AssemblyFileVersion("1.0.0.0")]
[assembly: ComVisible(false)]
[assembly: Guid("6F1C2B7E-3D4A-4E8B-9A51-2C7D0E4F8B13")]
[assembly: ProductInfo("Devart", "sytaTor Studio", ProductPrefix = "for MySQL", ConfigFolderName = "sytaTor Studio for MySQL")]
[assembly: InternalsVisibleTo("BackEnd.Tests")]
