using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using Newtonsoft.Json;

namespace Devart.SytaTor.Compare
{
	/// <summary>
	/// Writes a scripts folder structure as text (its entries in JSON) and reads it back, so that an option group keeps it in
	/// its settings file.
	/// </summary>
	public class ScriptFolderEntriesDataModelConverter : TypeConverter
	{
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
		}

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			if (!(value is string text))
				return base.ConvertFrom(context, culture, value);
			ScriptFolderEntriesDataModel model = ScriptFolderEntriesDataModel.CreateDefault();
			model.FillFrom(JsonConvert.DeserializeObject<List<ScriptFolderEntry>>(text));
			return model;
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(string) && value is ScriptFolderEntriesDataModel model)
				return JsonConvert.SerializeObject(model);
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}
}
