/*
 * Immutable holder for a license number and its owner's e-mail and name, filled once through the
 * constructor and read through get-only properties.
 */
namespace Devart.ComponentModel
{
  public class LicenseInfo
  {
    private readonly string _number;
    private readonly string _ownerEmail;
    private readonly string _ownerFirstName;
    private readonly string _ownerLastName;

    /// <summary>
    /// Stores the arguments as given, with no checks, so any of them may be null.
    /// </summary>
    public LicenseInfo(string number, string ownerEmail, string ownerFirstName, string ownerLastName)
    {
      _number = number;
      _ownerEmail = ownerEmail;
      _ownerFirstName = ownerFirstName;
      _ownerLastName = ownerLastName;
    }

    public string Number
    {
      get { return _number; }
    }

    public string OwnerEmail
    {
      get { return _ownerEmail; }
    }

    public string OwnerFirstName
    {
      get { return _ownerFirstName; }
    }

    public string OwnerLastName
    {
      get { return _ownerLastName; }
    }
  }
}
