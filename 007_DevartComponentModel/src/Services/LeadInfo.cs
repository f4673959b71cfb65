/*
 * Mutable record of a prospective customer's contact and company details, all held as strings,
 * including the employee and server counts, with no validation.
 */
namespace Devart.ComponentModel.Services
{
  /// <summary>
  /// Every property stays null until it is set.
  /// </summary>
  public class LeadInfo
  {
    /// <summary>
    /// Gets or sets a the value of FullName;
    /// </summary>
    public string FullName { get; set; }

    /// <summary>
    /// Gets or sets a the value of Email;
    /// </summary>
    public string Email { get; set; }

    /// <summary>
    /// Gets or sets a the value of CompanyName;
    /// </summary>
    public string CompanyName { get; set; }

    /// <summary>
    /// Gets or sets a the value of Role;
    /// </summary>
    public string Role { get; set; }

    /// <summary>
    /// Gets or sets a the value of NumberOfEmployees;
    /// </summary>
    public string NumberOfEmployees { get; set; }

    /// <summary>
    /// Gets or sets a the value of NumberOfServers;
    /// </summary>
    public string NumberOfServers { get; set; }
  }
}
