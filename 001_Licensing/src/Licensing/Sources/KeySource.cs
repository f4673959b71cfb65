/*
 * Three key sources with implicit values Inbuilt = 0, ExternalAssembly = 1 and HDD = 2.
 */
using System.Reflection;

namespace Licensing.Sources
{
	enum KeySource
	{
		[Obfuscation(Exclude = true, StripAfterObfuscation = false)]
		Inbuilt,
		[Obfuscation(Exclude = true, StripAfterObfuscation = false)]
		ExternalAssembly,
		[Obfuscation(Exclude = true, StripAfterObfuscation = false)]
		HDD
	}
}
