namespace Devart.SytaTor.Core
{
  /// <summary>
  /// Texts of the product's identity.
  /// </summary>
  internal static class StringsRes
  {
    public static string DevartCopyrightFormat
    {
      get { return "Copyright © 2002-{0} Devart. All rights reserved."; }
    }
  }
}
