/*
 * Holds a status kind and a description, given directly or derived from an operation result's
 * severity. Two statuses are equal when both values match.
 */
using Devart.ComponentModel;
using Devart.ComponentModel.Runtime;

namespace Devart.Windows.Forms.Data
{
  public class Status
  {
    readonly StatusKind _kind;
    readonly string _description;

    public Status(StatusKind kind, string description)
    {
      _kind = kind;
      _description = description;
    }

    public Status(IResult result)
    {
      // Cancel maps to Info. A severity that matches none of these checks leaves the kind at the
      // enum's default value.
      if (result.Severity.IsCancel() || result.Severity.IsInfo())
        _kind = StatusKind.Info;
      else if (result.Severity.IsWarning())
        _kind = StatusKind.Warning;
      else if (result.Severity.IsError())
        _kind = StatusKind.Error;
      _description = result.Description;
    }

    public StatusKind Kind => _kind;
    public string Description => _description;

    public override int GetHashCode()
    => HashCodeBuilder.BuildHashCode(Kind, Description);

    public override bool Equals(object obj)
      => obj is Status status && status.Kind == Kind && status.Description == Description;

  }

}
