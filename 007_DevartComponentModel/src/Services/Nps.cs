/*
 * Immutable pair of a net promoter score and an optional comment, with no range check on the
 * score.
 */
namespace Devart.ComponentModel.Services
{
  /// <summary>
  /// Net promoter score.
  /// </summary>
  public class Nps
  {
    private readonly float _score;
    private readonly string _comment;

    public Nps(float score, string comment)
    {
      _score = score;
      _comment = comment;
    }

    public float Score
    {
      get { return _score; }
    }

    public string Comment
    {
      get { return _comment; }
    }
  }
}
