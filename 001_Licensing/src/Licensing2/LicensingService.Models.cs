using System;
using System.ComponentModel;
using Newtonsoft.Json;

namespace Licensing2
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.Runtime.Serialization.DataContractAttribute(Name = "ProductLicense", Namespace = "http://schemas.datacontract.org/2004/07/Devart.DataLayer.Models")]
	[System.SerializableAttribute()]
	internal class ProductLicense : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged
	{
		private string hardwareId;

		private string edition;

		[global::System.NonSerializedAttribute()]
		private System.Runtime.Serialization.ExtensionDataObject extensionDataField;

		[global::System.Runtime.Serialization.OptionalFieldAttribute()]
		private System.DateTime LastModifiedDateField;

		[global::System.Runtime.Serialization.OptionalFieldAttribute()]
		private byte[] LicenseDataField;

		[global::System.Runtime.Serialization.OptionalFieldAttribute()]
		private string LicenseNumberField;

		[global::System.Runtime.Serialization.OptionalFieldAttribute()]
		private string ProductField;

		[global::System.Runtime.Serialization.OptionalFieldAttribute()]
		private System.Version VersionField;

		public string HardwareID
		{
			get
			{
				return hardwareId;
			}
			set
			{
				hardwareId = value;
			}
		}

		public string Edition
		{
			get
			{
				return edition;
			}
			set
			{
				edition = value;
			}
		}

		public static ProductLicense FromJson(string content)
		{
			return JsonConvert.DeserializeObject<ProductLicense>(content);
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
		internal System.DateTime LastModifiedDate
		{
			get
			{
				return this.LastModifiedDateField;
			}
			set
			{
				if ((this.LastModifiedDateField.Equals(value) != true))
				{
					this.LastModifiedDateField = value;
					this.RaisePropertyChanged("LastModifiedDate");
				}
			}
		}

		[global::System.Runtime.Serialization.DataMemberAttribute()]
		internal byte[] LicenseData
		{
			get
			{
				return this.LicenseDataField;
			}
			set
			{
				if ((object.ReferenceEquals(this.LicenseDataField, value) != true))
				{
					this.LicenseDataField = value;
					this.RaisePropertyChanged("LicenseData");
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
		internal System.Version Version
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
