using System;

namespace Devart.Windows.Forms.Accessible
{
  /// <summary>
  /// UI autotest mode: set by the environment variable DEVART_UI_AUTOTEST=1 (or true), read once per process.
  /// </summary>
  public static class AccessibilitySettings
  {
    private static readonly Lazy<bool> autotestMode = new Lazy<bool>(() =>
    {
      string value = System.Environment.GetEnvironmentVariable("DEVART_UI_AUTOTEST");
      return value == "1" || string.Equals(value, "true", StringComparison.OrdinalIgnoreCase);
    });

    public static bool IsInUIAutotestMode() => autotestMode.Value;
  }
}
