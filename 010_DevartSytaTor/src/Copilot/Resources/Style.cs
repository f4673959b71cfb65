using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using DevExpress.Utils.Html;
using DevExpress.XtraEditors;

namespace Devart.SytaTor.Copilot.Resources
{
    /// <summary>
    /// An HTML template and its CSS, read from the assistant's resources by the style's name
    /// (Html/&lt;name&gt;.html, Css/&lt;name&gt;.css); the CSS of the included styles comes first.
    /// A resource the assembly does not hold reads as an empty string.
    /// </summary>
    public abstract class Style
    {
        private static readonly Dictionary<string, string> cache = new Dictionary<string, string>();

        protected Style()
            : this(null)
        {
        }

        protected Style(string name)
        {
            HtmlName = name ?? GetType().Name;
        }

        public string HtmlName { get; }

        /// <summary>
        /// True keeps the text read once for the life of the program.
        /// </summary>
        protected virtual bool UseCache => false;

        protected virtual Style[] IncludedStyles => new Style[0];

        public string Html => ReadResource(HtmlName, "Html");

        public string Css => string.Concat(IncludedStyles.Select(s => s.Css).Concat(new[] { ReadResource(HtmlName, "Css") }));

        public void Apply(HtmlTemplate template)
        {
            template.Set(Html, Css);
        }

        public void Apply(HtmlContentControl control)
        {
            Apply(control.HtmlTemplate);
        }

        protected string ReadResource(string name, string kind)
        {
            string resourceName = $"{typeof(Style).Namespace}.{kind}.{name}.{kind.ToLowerInvariant()}";
            if (UseCache)
            {
                lock (cache)
                {
                    if (!cache.TryGetValue(resourceName, out string cached))
                        cache[resourceName] = cached = Read(resourceName);
                    return cached;
                }
            }
            return Read(resourceName);
        }

        private static string Read(string resourceName)
        {
            using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName))
            {
                if (stream == null)
                    return string.Empty;
                using (StreamReader reader = new StreamReader(stream))
                    return reader.ReadToEnd();
            }
        }
    }
}
