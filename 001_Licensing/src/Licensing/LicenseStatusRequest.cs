using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

namespace Licensing
{
    [Serializable]
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/Devart.DataLayer.Models", Name = "LicenseStatusRequest")]
    [GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    [DebuggerStepThrough]
    internal class LicenseStatusRequest : IExtensibleDataObject, INotifyPropertyChanged
    {
        [NonSerialized]
        private ExtensionDataObject extensionDataField;

        [OptionalField]
        private string editionField;

        [OptionalField]
        private string hardwareIdField;

        [OptionalField]
        private string licenseNumberField;

        [OptionalField]
        private string productField;

        private PropertyChangedEventHandler propertyChanged;

        [Browsable(false)]
        public ExtensionDataObject ExtensionData
        {
            get
            {
                return extensionDataField;
            }
            set
            {
                extensionDataField = value;
            }
        }

        [DataMember]
        internal string Edition
        {
            get
            {
                return editionField;
            }
            set
            {
                if ((object)editionField != value)
                {
                    editionField = value;
                    RaisePropertyChanged("Edition");
                }
            }
        }

        [DataMember]
        internal string HardwareId
        {
            get
            {
                return hardwareIdField;
            }
            set
            {
                if ((object)hardwareIdField != value)
                {
                    hardwareIdField = value;
                    RaisePropertyChanged("HardwareId");
                }
            }
        }

        [DataMember]
        internal string LicenseNumber
        {
            get
            {
                return licenseNumberField;
            }
            set
            {
                if ((object)licenseNumberField != value)
                {
                    licenseNumberField = value;
                    RaisePropertyChanged("LicenseNumber");
                }
            }
        }

        [DataMember]
        internal string Product
        {
            get
            {
                return productField;
            }
            set
            {
                if ((object)productField != value)
                {
                    productField = value;
                    RaisePropertyChanged("Product");
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            add
            {
                PropertyChangedEventHandler propertyChangedEventHandler = propertyChanged;
                PropertyChangedEventHandler propertyChangedEventHandler2;
                do
                {
                    propertyChangedEventHandler2 = propertyChangedEventHandler;
                    PropertyChangedEventHandler value2 = (PropertyChangedEventHandler)Delegate.Combine(propertyChangedEventHandler2, value);
                    propertyChangedEventHandler = global::System.Threading.Interlocked.CompareExchange(ref propertyChanged, value2, propertyChangedEventHandler2);
                }
                while ((object)propertyChangedEventHandler != propertyChangedEventHandler2);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            remove
            {
                PropertyChangedEventHandler propertyChangedEventHandler = propertyChanged;
                PropertyChangedEventHandler propertyChangedEventHandler2;
                do
                {
                    propertyChangedEventHandler2 = propertyChangedEventHandler;
                    PropertyChangedEventHandler value2 = (PropertyChangedEventHandler)Delegate.Remove(propertyChangedEventHandler2, value);
                    propertyChangedEventHandler = global::System.Threading.Interlocked.CompareExchange(ref propertyChanged, value2, propertyChangedEventHandler2);
                }
                while ((object)propertyChangedEventHandler != propertyChangedEventHandler2);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void RaisePropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler propertyChangedEventHandler = propertyChanged;
            if ((object)propertyChangedEventHandler != null)
            {
                propertyChangedEventHandler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
