/*
 * Maps each Edition value to a display word and to a short identifier such as "Std" or "Ent". Both
 * switches return null for any value outside the five listed cases.
 */
namespace Devart.ComponentModel
{
  public static class EditionExtensions
  {
    public static string GetDisplayText(this Edition edition)
    {
      switch (edition)
      {
        case Edition.Free:
          return "Free";
        
        case Edition.Express:
          return "Express";
        
        case Edition.Standard:
          return "Standard";
        
        case Edition.Professional:
          return "Professional";
        
        case Edition.Enterprise:
          return "Enterprise";
        
        default:
          return null;
      }
    }

    /// <summary>
    /// Unlike GetDisplayText, this gives abbreviated codes, except for Free, which keeps its full
    /// word.
    /// </summary>
    public static string GetId(this Edition edition)
    {
      switch (edition)
      {
        case Edition.Free:
          return "Free";
        
        case Edition.Express:
          return "Exp";
        
        case Edition.Standard:
          return "Std";

        case Edition.Professional:
          return "Pro";
        
        case Edition.Enterprise:
          return "Ent";
        
        default:
          return null;
      }
    }
  }
}
