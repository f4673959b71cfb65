using System;
using System.ComponentModel;
using Devart.Shell;

namespace Devart.LicensingService
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.Runtime.Serialization.DataContractAttribute(Name = "LicenseStatusRequest", Namespace = "http://schemas.datacontract.org/2004/07/Devart.DataLayer.Models")]
	[System.SerializableAttribute()]
	internal class LicenseStatusRequest : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged
	{
		private readonly IProductInfo productInfo;

		[global::System.NonSerializedAttribute()]
		private System.Runtime.Serialization.ExtensionDataObject extensionDataField;

		[global::System.Runtime.Serialization.OptionalFieldAttribute()]
		private string EditionField;

		[global::System.Runtime.Serialization.OptionalFieldAttribute()]
		private string HardwareIdField;

		[global::System.Runtime.Serialization.OptionalFieldAttribute()]
		private string LicenseNumberField;

		[global::System.Runtime.Serialization.OptionalFieldAttribute()]
		private string ProductField;

		[global::System.Runtime.Serialization.OptionalFieldAttribute()]
		private System.Version VersionField;

		public LicenseStatusRequest(IProductInfo productInfo, string licenseNumber, string hardwareId)
		{
			this.productInfo = productInfo;
			HardwareId = hardwareId;
			Product = productInfo.GetString("SiteCode");
			Version = new Version(productInfo.Version.Major, productInfo.Version.Minor, productInfo.Version.Build, 0);
			LicenseNumber = licenseNumber;
		}

		internal IProductInfo ProductInfo
		{
			get
			{
				return productInfo;
			}
		}

		[global::System.ComponentModel.BrowsableAttribute(false)]
		public System.Runtime.Serialization.ExtensionDataObject ExtensionData
		{
			get
			{
				return this.extensionDataField;
			}
			set
			{
				this.extensionDataField = value;
			}
		}

		[global::System.Runtime.Serialization.DataMemberAttribute()]
		internal string Edition
		{
			get
			{
				return this.EditionField;
			}
			set
			{
				if ((object.ReferenceEquals(this.EditionField, value) != true))
				{
					this.EditionField = value;
					this.RaisePropertyChanged("Edition");
				}
			}
		}

		[global::System.Runtime.Serialization.DataMemberAttribute()]
		internal string HardwareId
		{
			get
			{
				return this.HardwareIdField;
			}
			set
			{
				if ((object.ReferenceEquals(this.HardwareIdField, value) != true))
				{
					this.HardwareIdField = value;
					this.RaisePropertyChanged("HardwareId");
				}
			}
		}

		[global::System.Runtime.Serialization.DataMemberAttribute()]
		internal string LicenseNumber
		{
			get
			{
				return this.LicenseNumberField;
			}
			set
			{
				if ((object.ReferenceEquals(this.LicenseNumberField, value) != true))
				{
					this.LicenseNumberField = value;
					this.RaisePropertyChanged("LicenseNumber");
				}
			}
		}

		[global::System.Runtime.Serialization.DataMemberAttribute()]
		internal string Product
		{
			get
			{
				return this.ProductField;
			}
			set
			{
				if ((object.ReferenceEquals(this.ProductField, value) != true))
				{
					this.ProductField = value;
					this.RaisePropertyChanged("Product");
				}
			}
		}

		[global::System.Runtime.Serialization.DataMemberAttribute()]
		internal Version Version
		{
			get
			{
				return this.VersionField;
			}
			set
			{
				if ((object.ReferenceEquals(this.VersionField, value) != true))
				{
					this.VersionField = value;
					this.RaisePropertyChanged("Version");
				}
			}
		}

		public event PropertyChangedEventHandler PropertyChanged;

		protected void RaisePropertyChanged(string propertyName)
		{
			PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
			if ((propertyChanged != null))
			{
				propertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
	}
}
