using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using Devart.Shell;
using Newtonsoft.Json;

namespace App.Activation
{
	/// <summary>
	/// A licence file that lists products to activate together: a JSON array of entries with
	/// SiteCode and Version.
	/// </summary>
	internal class LicenseFile
	{
		private readonly List<IProductInfo> products;

		private LicenseFile(List<IProductInfo> products)
		{
			this.products = products;
		}

		/// <summary>
		/// The file's products, or null when it cannot be read or holds no list.
		/// </summary>
		public static LicenseFile Load(string path)
		{
			try
			{
				List<Entry> entries = JsonConvert.DeserializeObject<List<Entry>>(File.ReadAllText(path));
				if (entries == null)
				{
					return null;
				}
				List<IProductInfo> products = new List<IProductInfo>();
				foreach (Entry entry in entries)
				{
					if (entry != null && !string.IsNullOrEmpty(entry.SiteCode))
					{
						products.Add(entry);
					}
				}
				return new LicenseFile(products);
			}
			catch (Exception exception) when (exception is IOException || exception is UnauthorizedAccessException || exception is JsonException)
			{
				return null;
			}
		}

		public IEnumerable<IProductInfo> GetProducts()
		{
			return products;
		}

		private class Entry : IProductInfo
		{
			public string SiteCode { get; set; }

			public Version Version { get; set; }

			[JsonIgnore]
			public Icon Icon
			{
				get
				{
					return null;
				}
			}

			[JsonIgnore]
			public BuildType BuildType
			{
				get
				{
					return default(BuildType);
				}
			}

			public string GetString(string type)
			{
				return type == "SiteCode" ? SiteCode : null;
			}

			public Image GetImage(ProductImage imageType)
			{
				return null;
			}

			public Image GetImage(ProductImage imageType, double dpiX, double dpiY)
			{
				return null;
			}
		}
	}
}
