using System;
using System.Configuration;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Text;
using Devart.Shell;
using Devart.Shell.Common.Utils;
using DevExpress.Utils.Svg;

namespace Devart.SytaTor.Core
{
  public abstract class ProductInfo : IProductInfo
  {
    #region Protected constants

    protected const string Studio = "sytaTor Studio";
    protected const string HttpsDevart = "https://www.devart.example/";
    protected const string HttpsDocsDevart = "https://docs.devart.example/";
    protected const string HttpsBlogDevart = "https://blog.devart.example/";
    protected const string HttpsDevartUserVoice = "https://feedback.devart.example/";

    #endregion Protected constants

    #region Private members

    /// <summary>
    /// The link and text fields below stay null until a subclass calls the matching Set method or
    /// property. GetString then turns null into an empty string, but keys that build on a field,
    /// such as ActivationLink, still append to it.
    /// </summary>
    private string homePage;
    private string supportAddress;
    private string newAddress;
    private string orderLink;
    private string blogLink;
    private string docLink;
    private string gettingStartedLink;
    private string videoTutorialsLink;
    private string feedbackLink;
    private string moreToolsLink;
    private string suggestFeatureLink;
    private string editionComparisonLink;
    private string productEdition;
    private string productEditionSite;

    /// <summary>
    /// Assigned only in the constructor, from the assembly attribute.
    /// </summary>
    private readonly string configFolderName;
    private string analyticsProduct;
    private string analyticsProvider;
    /// <summary>
    /// Cache for the Icon property; it stays null until a load succeeds.
    /// </summary>
    private Icon icon;
    private string siteCode;
    private string topProductName;
    private string topProductLink;
    private string productName;
    private string productShortName;
    private string productFullName;
    private string adConfig;
    private string imageResourceName;
    private string iconResourceName;
    private string aboutImageName;
    private string customerPortalLink;
    private string gitSourceControlLink;
    private string codeAnalysisRuleLink;
    private string configureDebuggerLink;
    private string editionUpgradeLink;
    private string productUpgradeLink;
    private string visualStudioGalleryLink;
    /// <summary>
    /// Starts as the assembly version of the concrete subclass; SetVersion can replace it.
    /// </summary>
    private Version version;

    #endregion Private members

    #region Abstract methods and fields

    public abstract SvgImage GetLogo();

    #endregion Abstract methods and fields

    #region Constructor

    /// <summary>
    /// The assembly of the concrete subclass, found through GetType(), must carry a
    /// ProductInfoAttribute, because the constructor reads that attribute's members directly.
    /// </summary>
    public ProductInfo()
    {
      // Default resource names, which a subclass may change through the matching properties. The
      // icon name only matters before Icon is first read, because a loaded icon is cached.
      imageResourceName = "App.png";
      iconResourceName = "App.ico";
      aboutImageName = "About.jpg";

      Assembly assembly = GetType().Assembly;
      var attrs = Attribute.GetCustomAttribute(assembly, typeof(ProductInfoAttribute)) as ProductInfoAttribute;

      ProductShortName = attrs.ProductName;

      // With name N, prefix P, company C and build type B, ProductName becomes "N P" and
      // ProductFullName becomes "C N B P". An empty prefix or build type is left out together with
      // its space, while the company name is always appended.
      var builder = new StringBuilder(ProductShortName);
      if (!string.IsNullOrEmpty(attrs.ProductPrefix))
        builder.Append(" ").Append(attrs.ProductPrefix);
      ProductName = builder.ToString();

      // Setting the length to zero reuses the builder for the full name.
      builder.Length = 0;
      builder.Append(attrs.CompanyName).Append(" ").Append(ProductShortName);
      if (!string.IsNullOrEmpty(attrs.BuildType))
        builder.Append(" ").Append(attrs.BuildType);
      if (!string.IsNullOrEmpty(attrs.ProductPrefix))
        builder.Append(" ").Append(attrs.ProductPrefix);
      ProductFullName = builder.ToString();

      configFolderName = attrs.ConfigFolderName;
      Version = assembly.GetName().Version;

      CustomerPortalLink = "https://secure.devart.example";
      EditionUpgradeLink = "https://www.devart.example/edition-upgrade.html";
      ProductUpgradeLink = "https://www.devart.example/product-upgrade.html";
    }

    #endregion Constructor

    #region Protected Properties

    protected string ProductEdition
    {
      get { return productEdition; }
      private set { productEdition = value; }
    }

    protected string ProductEditionSite
    {
      get { return productEditionSite; }
      set
      {
        // Assigning the current value again, including null at the start, skips the edition
        // lookup.
        if (productEditionSite != value)
        {
          productEditionSite = value;
          // GetEdition throws InvalidOperationException for a code it does not know, so only
          // recognised codes such as Std or Pro should be set here.
          ProductEdition = GetEdition(productEditionSite);
        }
      }
    }


    #endregion Protected Properties

    #region protected members

    /// <summary>
    /// Searches the manifest resources of the assembly that holds this base class, not the
    /// subclass's assembly. It loads the first resource whose name ends with IconResourceName,
    /// ignoring case, and returns null when nothing matches or the stream is missing.
    /// </summary>
    protected virtual Icon LoadIcon()
    {
      foreach (var name in Assembly.GetExecutingAssembly().GetManifestResourceNames())
      {
        if (name.EndsWith(iconResourceName, StringComparison.InvariantCultureIgnoreCase))
        {
          var stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(name);
          if (stream != null)
            return new Icon(stream);
        }
      }
      return null;
    }

    protected string ProductName
    {
      get { return productName; }
      private set { productName = value; }
    }

    protected string ProductShortName
    {
      get { return productShortName; }
      private set { productShortName = value; }
    }

    protected string ProductFullName
    {
      get { return productFullName; }
      private set { productFullName = value; }
    }

    protected string AdConfig
    {
      get { return adConfig; }
      set { adConfig = value; }
    }

    protected string ImageResourceName
    {
      get { return imageResourceName; }
      set { imageResourceName = value; }
    }

    protected string IconResourceName
    {
      get { return iconResourceName; }
      set { iconResourceName = value; }
    }

    protected string AboutImageName
    {
      get { return aboutImageName; }
      set { aboutImageName = value; }
    }

    protected string CustomerPortalLink
    {
      get { return customerPortalLink; }
      set { customerPortalLink = value; }
    }

    protected string GitSourceControlLink
    {
      get { return gitSourceControlLink; }
      set { gitSourceControlLink = value; }
    }

    protected string CodeAnalysisRuleLink
    {
      get { return codeAnalysisRuleLink; }
      set { codeAnalysisRuleLink = value; }
    }

    protected string ConfigureDebuggerLink
    {
      get { return configureDebuggerLink; }
      set { configureDebuggerLink = value; }
    }

    protected string EditionUpgradeLink
    {
      get { return editionUpgradeLink; }
      set { editionUpgradeLink = value; }
    }

    protected string ProductUpgradeLink
    {
      get { return productUpgradeLink; }
      set { productUpgradeLink = value; }
    }

    /// <summary>
    /// Overrides the assembly version read in the constructor.
    /// </summary>
    protected void SetVersion(Version productVersion)
    {
      Version = productVersion;
    }

    /// <summary>
    /// This method and the other Set methods only store a value for GetString to return under its
    /// key; they do no validation.
    /// </summary>
    protected void SetHomePage(string address)
    {
      homePage = address;
    }

    protected void SetSupport(string address)
    {
      supportAddress = address;
    }

    protected void SetFindOutMore(string address)
    {
      newAddress = address;
    }

    protected void SetOrderLink(string address)
    {
      orderLink = address;
    }

    protected void SetBlogLink(string address)
    {
      blogLink = address;
    }

    protected void SetDocumentationLink(string address)
    {
      docLink = address;
    }

    protected void SetGettingStartedLink(string address)
    {
      gettingStartedLink = address;
    }

    protected void SetVideoTutorialsLink(string address)
    {
      videoTutorialsLink = address;
    }

    protected void SetFeedbackLink(string address)
    {
      feedbackLink = address;
    }

    protected void SetMoreToolsLink(string address)
    {
      moreToolsLink = address;
    }

    protected void SetSuggestFeatureLink(string address)
    {
      suggestFeatureLink = address;
    }

    protected void SetEditionComparisonLink(string address)
    {
      editionComparisonLink = address;
    }

    protected void SetSiteCode(string siteCode)
    {
      this.siteCode = siteCode;
    }

    protected void SetVisualStudioGalleryLink(string url)
    {
      visualStudioGalleryLink = url;
    }

    protected void SetTopProduct(string name, string link)
    {
      topProductName = name;
      topProductLink = link;
    }

    /// <summary>
    /// GetString returns these values under the AnalyticsProduct and AnalyticsProvider keys.
    /// </summary>
    protected void IdentifyAnalytics(string product, string provider)
    {
      analyticsProduct = product;
      analyticsProvider = provider;
    }

    #endregion protected members

    #region Public properties

    /// <summary>
    /// Constant, whatever the subclass.
    /// </summary>
    public BuildType BuildType
    {
      get { return BuildType.ReleaseCore; }
    }

    public Icon Icon
    {
      // Loads the icon on first access and caches it. A null from LoadIcon is not cached, so every
      // later access searches the resources again.
      get { return icon ?? (icon = LoadIcon()); }
    }

    public Version Version
    {
      get { return version; }
      private set { version = value; }
    }

    #endregion Public properties

    #region Public methods

    /// <summary>
    /// A null or empty name gives null without touching resources; otherwise the bitmap is read
    /// from the subclass's assembly.
    /// </summary>
    private Image LoadImage(string name)
    {
      if (string.IsNullOrEmpty(name))
        return null;
      return MiscUtils.GetBitmap(GetType().Assembly, name);
    }

    public Image GetImage(ProductImage imageType)
    {
      // Passes the Windows scale factor for both axes.
      return GetImage(imageType, WinUtils.ScaleFactor, WinUtils.ScaleFactor);

    }

    /// <summary>
    /// The base version ignores dpiX and dpiY, and it returns null for any image type other than
    /// Logo and AboutDialog.
    /// </summary>
    public virtual Image GetImage(ProductImage imageType, double dpiX, double dpiY)
    {
      switch (imageType)
      {
        case ProductImage.Logo:
          return LoadImage(ImageResourceName);
        case ProductImage.AboutDialog:
          return LoadImage(AboutImageName);

        default:
          return null;
      }
    }

    /// <summary>
    /// Never returns null: unset fields and unknown keys both come back as an empty string.
    /// </summary>
    public virtual string GetString(string type)
    {
      return GetStringValue(type) ?? string.Empty;
    }

    /// <summary>
    /// Keys must match exactly, including case. Several values are built on each call rather than
    /// read from a field.
    /// </summary>
    string GetStringValue(string type)
    {
      switch (type)
      {
        case "WebAddress":
          return homePage;
        case "SupportLink":
          return supportAddress;
        case "FeedbackLink":
          return feedbackLink;
        case "MoreToolsLink":
          return moreToolsLink;
        case "VisualStudioGalleryLink":
          return visualStudioGalleryLink;
        case "CompanyName":
          return "Devart";
        case "ProductName":
        // Both keys return the same name.
        case "EnvironmentName":
          return ProductName;
        case "ProductFullName":
          return ProductFullName;
        case "FindOutMoreLink":
          return newAddress;
        case "RevisionHistory":
          {
            // Every "/ru" in the result is removed, so a home page of site/ru gives
            // site/revision_history.html. A null home page gives /revision_history.html.
            return (homePage + "/revision_history.html").Replace("/ru", string.Empty);
          }
        case "Copyright":
          // Formats the current year on each call, using the shell's culture.
          return string.Format(ServiceManager.Shell.Culture, StringsRes.DevartCopyrightFormat, DateTime.Now.Year.ToString());
        case "Eula":
          return "https://www.devart.example/using-website/eula.html";
        case "OrderLink":
          return orderLink;
        case "CommandLineLauncher":
          return GetCommandLineLauncherPath();

        case "ProductShortName":
          return ProductShortName;
        case "ConfigFolderName":
          return configFolderName;
        case "AnalyticsProduct":
          return analyticsProduct;
        case "ProductEdition":
          return ProductEdition;
        case "ProductCulture":
          return GetLanguage();
        case "TopProductName":
          return topProductName;
        case "ActivationLink":
          // No slash is inserted, so the documentation link must end with one. A null link leaves
          // only the relative path.
          return docLink + "getting-started/activation.html";
        case "ProductEditionSite":
          return productEditionSite;
        case "ProductUpgradeLink":
          return ProductUpgradeLink;
        case "SuggestFeatureLink":
          return suggestFeatureLink;
        case "EditionUpgradeLink":
          return EditionUpgradeLink;
        case "CustomerPortalLink":
          return CustomerPortalLink;
        case "GettingStartedLink":
          return gettingStartedLink;
        case "VideoTutorialsLink":
          return videoTutorialsLink;
        case "BlogLink":
          return blogLink;
        case "SiteCode":
          return siteCode;
        case "AdConfig":
          return AdConfig;
        case "DocumentationLink":
          return docLink;
        case "AnalyticsProvider":
          return analyticsProvider;
        case "EditionComparisonLink":
          return editionComparisonLink;
        case "ConfigureDebuggerLink":
          return ConfigureDebuggerLink;
        case "TopProductFeaturesLink":
          // Here a slash is inserted, so the top product link should not end with one.
          return topProductLink + "/features.html";
        case "TopProductDownloadLink":
          return topProductLink + "/download.html";
        case "GitSourceControlLink":
          return GitSourceControlLink;
        case "CodeAnalysisRuleLink":
          return CodeAnalysisRuleLink;
        default:
          return string.Empty;
      }
    }

    /// <summary>
    /// Opens the exe configuration for the subclass's assembly on every call. Returns its culture
    /// app setting, or an empty string when that setting is absent.
    /// </summary>
    string GetLanguage()
    {
      System.Configuration.Configuration config = ConfigurationManager.OpenExeConfiguration(GetType().Assembly.Location);
      if (config.AppSettings.Settings["culture"] != null)
        return config.AppSettings.Settings["culture"].Value;
      return string.Empty;
    }

    /// <summary>
    /// Only the culture ru-RU yields a suffix: "ru", or "ru/" when withSlash is true. Any other
    /// culture gives an empty string, even when withSlash is true.
    /// </summary>
    public string GetLocalizationSuffix(bool withSlash)
    {
      var result = string.Empty;
      if (GetLanguage() == "ru-RU")
        result = "ru";

      if (withSlash && result.Length > 0)
        result += "/";

      return result;
    }

    /// <summary>
    /// Maps a short edition code to its full name, ignoring case, so std gives Standard. Null or
    /// any other value throws InvalidOperationException.
    /// </summary>
    public static string GetEdition(string edition)
    {
      if (string.Equals(edition, "Free", StringComparison.InvariantCultureIgnoreCase))
        return "Free";
      if (string.Equals(edition, "Exp", StringComparison.InvariantCultureIgnoreCase))
        return "Express";
      if (string.Equals(edition, "Std", StringComparison.InvariantCultureIgnoreCase))
        return "Standard";
      if (string.Equals(edition, "Pro", StringComparison.InvariantCultureIgnoreCase))
        return "Professional";
      if (string.Equals(edition, "Ent", StringComparison.InvariantCultureIgnoreCase))
        return "Enterprise";
      if (string.Equals(edition, "Ru", StringComparison.InvariantCultureIgnoreCase))
        return "Русская редакция";
      throw new InvalidOperationException("Unknown Edition type: " + edition);
    }

    /// <summary>
    /// Replaces the assembly file's extension with .com in the same folder, so an assembly at
    /// dir\Tool.exe gives dir\Tool.com.
    /// </summary>
    string GetCommandLineLauncherPath()
    {
      string exeName = Path.GetFileNameWithoutExtension(GetType().Assembly.Location);
      exeName += ".com";
      return Path.Combine(Path.GetDirectoryName(GetType().Assembly.Location), exeName);
    }


    #endregion Public methods
  }
}
