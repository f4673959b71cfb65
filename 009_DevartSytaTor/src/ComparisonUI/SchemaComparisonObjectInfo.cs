/*
 * Plain holder that copies a comparison object's moniker, object type, include flag and operation
 * into settable properties.
 */
using System;
using Devart.SytaTor.Compare;
using Devart.SytaTor.DbObjects;
using Devart.SytaTor;

namespace ComparisonUI
{
	internal class SchemaComparisonObjectInfo
	{
		private string name;

		private string type;

		private bool includeInScript;

		private SyncActions? operation;

		public string Name
		{
			get
			{
				return name;
			}
			set
			{
				name = value;
			}
		}

		public string Type
		{
			get
			{
				return type;
			}
			set
			{
				type = value;
			}
		}

		public bool IncludeInScript
		{
			get
			{
				return includeInScript;
			}
			set
			{
				includeInScript = value;
			}
		}

		public SyncActions? Operation
		{
			get
			{
				return operation;
			}
			set
			{
				operation = value;
			}
		}

		/// <summary>
		/// The explicit cast builds a fresh snapshot, so later changes to the source object are not
		/// reflected in it. A null source throws when its members are read.
		/// </summary>
		public static explicit operator SchemaComparisonObjectInfo(SchemaComparisonObject obj)
		{
			SchemaComparisonObjectInfo info = new SchemaComparisonObjectInfo
			{
				Name = obj.Moniker,
				Type = obj.ObjectType
			};
			info.IncludeInScript = obj.IncludeInScript;
			info.Operation = obj.Operation;
			return info;
		}
	}
}
