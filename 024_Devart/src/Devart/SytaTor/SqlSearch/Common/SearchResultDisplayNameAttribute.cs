/*
 * Supplies display names for search result properties. Once SetProvider has passed a non-null
 * provider, every instance asks that provider for the name under its resource name. Otherwise the
 * base attribute's resource lookup applies.
 */
using System;
using Devart.Shell.Core.Interfaces.Attributes;

namespace Devart.SytaTor.SqlSearch.Common
{
	internal class SearchResultDisplayNameAttribute : ResourceDisplayNameAttribute
	{
		/// <summary>
		/// Static, so one provider serves all instances; passing null to SetProvider restores the
		/// base lookup.
		/// </summary>
		private static ISearchResultItemProvider searchResultItemProvider;

		internal SearchResultDisplayNameAttribute(Type resourceType, string resourceName)
			: base(resourceType, resourceName)
		{
		}

		public override string DisplayName
		{
			get
			{
				if (searchResultItemProvider != null)
				{
					return searchResultItemProvider.GetPropertyDisplayName(ResourceName);
				}
				return base.DisplayName;
			}
		}

		public static void SetProvider(ISearchResultItemProvider provider)
		{
			searchResultItemProvider = provider;
		}
	}
}
