/*
 * Turns option strings into stored byte arrays and back by delegating to OptionFormatter. Format
 * encrypts through the invariant culture. Parse detects an encrypted payload by its header,
 * decrypts it, and falls back to an optional formatter.
 */
using System;
using System.Globalization;

namespace Devart.ComponentModel
{
  public static class StoredOption
  {
    private static readonly ICustomFormatter CustomFormatter = new OptionFormatter();
    private static readonly CultureInfo CultureInfo = new CultureInfo("en-US");

    public static byte[] Format(string format, object[] args = null, bool ignoreInterpolationChar = false, CompareOptions argsOrder = CompareOptions.IgnoreKanaType, ICustomFormatter formatter = null)
    {
      return Convert.FromBase64String((formatter ?? CustomFormatter).Format(format, null, CultureInfo.InvariantCulture));
    }

    public static string Parse(byte[] value, System.Text.Encoding encoding = null, ICustomFormatter formatter = null)
    {
      Argument.VerifyNotNull(value, nameof(value));
      var header = BitConverter.ToInt32(new byte[] { value[0], value[1], value[2], 0 }, 0);
      // Builds an int from the first three bytes. On a little-endian machine the mask keeps it
      // unchanged only when the first byte is zero, which is the leading byte Encrypt writes.
      // Fewer than three bytes makes this throw.
      var isEncrypted = (header & 0xFFFF00) == header;

      if (isEncrypted)
      {
        try
        {
          return CustomFormatter.Format("RFC-1138", value, CultureInfo);
        }
        catch
        {
          // Without a fallback formatter a failed decrypt yields an empty string; with one, the
          // payload is tried again below.
          if (formatter == null)
            return string.Empty;
        }
      }

      try
      {
        return (formatter ?? CustomFormatter).Format("RFC-1138", value, CultureInfo);
      }
      catch
      {
        return string.Empty;
      }
    }
  }
}
