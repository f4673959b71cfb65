using System.Collections.Generic;
using System.Text;
using Devart.SytaTor.Documenter;
using Styling;

namespace ResourceUrls
{
    /// <summary>
    /// Maps models to page paths, using a registered URL when there is one and a generated uid
    /// otherwise.
    /// </summary>
    class ResourceUrlResolver : IResourceUrlProvider
    {
        Dictionary<IDocModel, string> urls = new Dictionary<IDocModel, string>(20);
        string baseUrl;

        public string GetBaseUrl() { return baseUrl; }
        public void SetBaseUrl(string value) { baseUrl = value; }

        #region IResourceUrlProvider Members

        public string GetDisplayName(IDocModel model)
        {
            string str = null;
            if (urls.TryGetValue(model, out str))
            {
                // A registered URL still gets the base URL prefix, because Ref adds no folder.
                return ResolveUrl(ResourceType.Ref, str);
            }
            return ResolveUrl(ResourceType.Ref, UidHelper.CreateUid(model));
        }

        /// <summary>
        /// Get relative path for resource with specified resource type.
        /// </summary>
        /// <param name="resourceType">Resource type for path formation.</param>
        /// <param name="uid">Model uid for path formation.</param>
        /// <returns>Return relative resource path.</returns>
        public string ResolveUrl(ResourceType resourceType, string uid)
        {
            // Ref and any unlisted type get no folder segment. For example, base "doc" with Image
            // and "a.png" gives "doc/Images/a.png" (the folder the assets and a custom logo are copied to), and Ref with "x.html" gives "doc/x.html".
            string foldername = string.Empty;
            switch (resourceType)
            {
                case ResourceType.Script:
                    foldername = "scripts";
                    break;
                case ResourceType.Style:
                    foldername = "styles";
                    break;
                case ResourceType.Image:
                    foldername = "Images";
                    break;
                case ResourceType.Ref:
                    break;
            }
            StringBuilder sb = new StringBuilder();
            if (!string.IsNullOrEmpty(GetBaseUrl())) { sb.Append(GetBaseUrl()).Append("/"); }
            if (!string.IsNullOrEmpty(foldername)) { sb.Append(foldername).Append("/"); }
            sb.Append(uid);
            return sb.ToString();
        }

        /// <summary>
        /// Add URL for model to URL storage.
        /// </summary>
        /// <param name="model">Model for URL storage.</param>
        /// <param name="url">URL for URL storage.</param>
        public void RegisterUid(IDocModel model, string url) { urls.Add(model, url); }

        #endregion
    }
}
