using Devart.ComponentModel.Properties;
using Devart.ComponentModel;


namespace Devart.ComponentModel.Runtime
{
  /// <summary>
  /// Represents the result of a validation.
  /// </summary>
  public class ValidationResult : IResult
  {
    /// <summary>
    /// Creates a validation success instance.
    /// </summary>
    public static readonly ValidationResult OKResult = new ValidationResult(Severity.Success, description: null);

    private readonly Severity severity;
    private readonly string description;

    /// <summary>
    /// Private so instances come only from OKResult and the factory methods, keeping severity
    /// limited to Success, Warning or Error.
    /// </summary>
    private ValidationResult(Severity severity, string description)
    {
      this.severity = severity;
      this.description = description;
    }

    /// <summary>
    /// Gets the severity of the message.
    /// </summary>
    public Severity Severity
    {
      get { return severity; }
    }

    /// <summary>
    /// Gets the message.
    /// </summary>
    public string Description
    {
      get { return description; }
    }

    /// <summary>
    /// Serves as the default hash function.
    /// </summary>
    public override int GetHashCode()
    {
      // Must combine the same two fields Equals compares, otherwise equal results could hash
      // differently.
      return HashCodeBuilder.BuildHashCode(Severity, Description);
    }

    /// <summary>
    /// Determines whether the specified System.Object is equal to the current System.Object.
    /// </summary>
    public override bool Equals(object obj)
    {
      var result = obj as ValidationResult;
      // Value equality, so a fresh result with Success and a null description equals OKResult.
      return result != null && result.Severity == Severity && result.Description == Description;
    }

    /// <summary>
    /// Creates a new error ValidationResult with given description.
    /// </summary>
    /// <param name="description">Message description.</param>
    public static ValidationResult CreateError(string description)
    {
      return new ValidationResult(Severity.Error, description);
    }

    /// <summary>
    /// Creates a new warning ValidationResult with given description.
    /// </summary>
    /// <param name="description">Message description.</param>
    public static ValidationResult CreateWarning(string description)
    {
      return new ValidationResult(Severity.Warning, description);
    }

    /// <summary>
    /// Validate whether input string is empty.
    /// </summary>
    /// <param name="value">Input value.</param>
    /// <param name="fieldName">Field name to be specified in error message.</param>
    public static ValidationResult ValidateNonEmpty(string value, string fieldName)
    {
      // Empty or null input is the only failure; whitespace-only input passes.
      if (!string.IsNullOrEmpty(value))
        return OKResult;
      // The field name is checked only on the failure path, so a null or empty fieldName goes
      // unnoticed while values are valid.
      return CreateError(string.Format(Resources.NonEmptyFieldValidationError, Argument.VerifyNotNullOrEmpty(fieldName, nameof(fieldName))));
    }
  }
}
