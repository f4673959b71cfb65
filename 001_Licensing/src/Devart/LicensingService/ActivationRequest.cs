/*
 * Holds the body of an activation request: the key, the machine id, the product's SiteCode string
 * and its version, all captured when the object is made. Only the DataMember-marked properties
 * belong to the data contract; the product object is kept for local use.
 */
using System;
using Devart.Shell;

namespace Devart.LicensingService
{
	[System.Runtime.Serialization.DataContractAttribute(Name = "ActivationRequest", Namespace = "http://schemas.datacontract.org/2004/07/Devart.DataLayer.Models")]
	[System.SerializableAttribute()]
	internal class ActivationRequest
	{
		private readonly IProductInfo productInfo;

		public ActivationRequest(IProductInfo productInfo, string licenseNumber, string hardwareId)
		{
			this.productInfo = productInfo;
			LicenseNumber = licenseNumber;
			HardwareId = hardwareId;
			Product = productInfo.GetString("SiteCode");
			if (productInfo.Version != null)
			{
				Version = new Version(productInfo.Version.Major, productInfo.Version.Minor, Math.Max(productInfo.Version.Build, 0), 0);
			}
		}

		internal IProductInfo ProductInfo
		{
			get
			{
				return productInfo;
			}
		}

		[System.Runtime.Serialization.DataMemberAttribute()]
		internal string HardwareId { get; set; }

		[System.Runtime.Serialization.DataMemberAttribute()]
		internal string LicenseNumber { get; set; }

		[System.Runtime.Serialization.DataMemberAttribute()]
		internal string Product { get; set; }

		[System.Runtime.Serialization.DataMemberAttribute()]
		internal Version Version { get; set; }
	}
}
