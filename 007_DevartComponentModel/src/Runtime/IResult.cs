/*
 * A result that carries a severity and a description text.
 */
namespace Devart.ComponentModel.Runtime
{
  public interface IResult
  {
    Severity Severity { get; }

    string Description { get; }
  }
}
