using System;
using System.Text;

namespace Devart.ComponentModel
{
  /// <summary>
  /// Reads a stored value that is not in the protected form of OptionFormatter: its bytes are the
  /// value's UTF-8 text. StoredOption.Parse takes it as the fallback formatter.
  /// </summary>
  public sealed class LegacyFormatter : ICustomFormatter
  {
    public static readonly LegacyFormatter Default = new LegacyFormatter();

    private LegacyFormatter()
    {
    }

    public string Format(string format, object arg, IFormatProvider formatProvider)
    {
      return Encoding.UTF8.GetString((byte[])arg);
    }
  }
}
