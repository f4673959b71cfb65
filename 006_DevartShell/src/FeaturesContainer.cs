using System;
using System.Collections.Generic;

namespace Devart.Shell
{
	public class FeaturesContainer : IFeaturesContainer
	{
		private readonly HashSet<string> features = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

		public void AddFeature (string name)
		{
			features.Add(name);
		}

		/// <summary>
		/// A null or empty name stands for no feature: always available.
		/// </summary>
		public bool IsAvailable (string name)
		{
			return string.IsNullOrEmpty(name) || features.Contains(name);
		}

		public IEnumerable<string> Features
		{
			get { return features; }
		}
	}
}
