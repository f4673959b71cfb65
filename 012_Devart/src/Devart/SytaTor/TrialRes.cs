namespace Devart.SytaTor
{
  /// <summary>
  /// Texts of the trial and activation screens.
  /// </summary>
  internal static class TrialRes
  {
    public static string ActivationControl_lbTitle_Text => "Product Activation";

    public static string ActivationControl_lbHowToActivate_Text => "<href>How to activate?</href>";
  }
}
