/*
 * Maps a fixed set of link names to web addresses and opens each one in a new window. The feature
 * and ordering pages open under a named window, and the other links use the default call.
 */
using System;
using System.Web;
using Devart.Shell;
using Devart.Shell.Common.Utils;

namespace Devart.SytaTor.Copilot.ViewModel
{
	public class LinkHandler
	{
		public const string DiscoverAllFeatures = "DiscoverAllFeatures";
		public const string BuyNow = "BuyNow";
		public const string RenewSubscription = "RenewSubscription";
		public const string TermsOfServices = "tos";
		public const string AiPolicy = "policy";

		private readonly IProductInfo _productInfo;
		
		public LinkHandler()
		{
			_productInfo = ServiceManager.Shell.ProductInfo;
		}

		public void OpenLink(string linkName)
		{
			string targetProduct = "sytator/ai-assistant";
			string link;
			switch (linkName)
			{
				case DiscoverAllFeatures:
					link = "https://www.vendor.example/" + targetProduct + "/";
					break;
				case BuyNow:
					link = "https://www.vendor.example/" + targetProduct + "/ordering.html";
					break;
				case RenewSubscription:
					// Uses the product's customer portal base plus a licenses query. The product
					// path is URL-encoded, so "sytator/ai-assistant" becomes
					// "sytator%2fai-assistant".
					link = _productInfo.GetString("CustomerPortalLink") +
						"/licenses?product=" + HttpUtility.UrlEncode(targetProduct);
					break;
				case TermsOfServices:
					link = $"https://www.vendor.example/{targetProduct}/terms-and-conditions.html";
					break;
				case AiPolicy:
					link = $"https://www.vendor.example/{targetProduct}/acceptable-use-policy.html";
					break;
				default:
					// An unknown name throws before any window is opened.
					throw new ArgumentOutOfRangeException(nameof(linkName));
			}

			if (linkName == DiscoverAllFeatures || linkName == BuyNow)
				MiscUtils.OpenLinkNewWindow(link, "Features");
			else
				MiscUtils.OpenLinkNewWindow(link);
		}
	}
}
