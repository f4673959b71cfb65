using System;
using Devart.Shell;

namespace Devart.LicensingService
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.Runtime.Serialization.DataContractAttribute(Name = "LicenseDeactivationRequest", Namespace = "http://schemas.datacontract.org/2004/07/Devart.DataLayer.Models")]
	[System.SerializableAttribute()]
	internal class LicenseDeactivationRequest : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged
	{
		private readonly IProductInfo productInfo;

		[global::System.NonSerializedAttribute()]
		private System.Runtime.Serialization.ExtensionDataObject extensionDataField;

		[global::System.Runtime.Serialization.OptionalFieldAttribute()]
		private string ActivationKeyField;

		[global::System.Runtime.Serialization.OptionalFieldAttribute()]
		private string HardwareIdField;

		[global::System.Runtime.Serialization.OptionalFieldAttribute()]
		private string LicenseNumberField;

		public LicenseDeactivationRequest(IProductInfo productInfo, string licenseNumber, string hardwareId, string activationKey)
		{
			this.productInfo = productInfo;
			LicenseNumber = licenseNumber;
			ActivationKey = activationKey;
			HardwareId = hardwareId;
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
		internal string ActivationKey
		{
			get
			{
				return this.ActivationKeyField;
			}
			set
			{
				if ((object.ReferenceEquals(this.ActivationKeyField, value) != true))
				{
					this.ActivationKeyField = value;
					this.RaisePropertyChanged("ActivationKey");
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

		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

		protected void RaisePropertyChanged(string propertyName)
		{
			System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
			if ((propertyChanged != null))
			{
				propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
			}
		}
	}
}
