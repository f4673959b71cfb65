/*
 * Adds license details to the product information by forwarding each license member to an
 * ILicenseInfo that the subclass creates on first use. ValidateLicense runs the validation first
 * and then copies the license edition into ProductEditionSite. That update refreshes
 * ProductEdition and throws for an edition code that GetEdition does not know.
 */
using System;
using Devart.Shell;
using Devart.Windows.Forms.Drawing;
using System.Windows.Forms;

namespace Devart.SytaTor.Core
{
  public abstract class TrialProductInfo : ProductInfo, ILicenseInfo
  {
    ILicenseInfo licInfo;

    #region Licensing

    ILicenseInfo LicInfo
    {
      // A non-null license object is created once and reused; if CreateLicenseInfo returns null,
      // the next access calls it again.
      get { return licInfo ?? (licInfo = CreateLicenseInfo()); }
    }

    protected abstract ILicenseInfo CreateLicenseInfo();

    public string HardwareId
    {
      get { return LicInfo.HardwareId; }
    }

    public bool EvaluationEnabled
    {
      get { return LicInfo.EvaluationEnabled; }
    }

    public ILicenseOwner Owner
    {
      get { return LicInfo.Owner; }
    }

    public bool Licensed
    {
      get { return LicInfo.Licensed; }
    }

    public string EvaluationText
    {
      get { return LicInfo.EvaluationText; }
    }

    public string Edition
    {
      get { return LicInfo.Edition; }
    }

    public DateTime? ExpirationDate
    {
      get { return LicInfo.ExpirationDate; }
    }

    public bool IsExpired
    {
      get { return LicInfo.IsExpired; }
    }

    public string Type
    {
      get { return LicInfo.Type; }
    }

    public void ValidateLicense(bool showExpiredForm = true)
    {
      LicInfo.ValidateLicense(showExpiredForm);
      ProductEditionSite = LicInfo.Edition;
    }

    public string AnalyticsLicenseType
    {
      get { return LicInfo.AnalyticsLicenseType; }
    }

    #endregion Licensing
  }
}
