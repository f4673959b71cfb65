/*
 * Declares an internal enum of three renderer kinds; with no explicit values, Inbuilt is 0,
 * ExternalAssembly 1 and HDD 2.
 */
namespace Shell.Db4oStartPage
{
  using System.Reflection;

  internal enum ERenderer
  {
    [Obfuscation(Exclude = true, StripAfterObfuscation = false)] Inbuilt,
    [Obfuscation(Exclude = true, StripAfterObfuscation = false)] ExternalAssembly,
    [Obfuscation(Exclude = true, StripAfterObfuscation = false)] HDD
  }
}
