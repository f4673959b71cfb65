/*
 * Pairs an item's Uid with its included flag, both written as XML attributes; SerializationModel
 * builds one of these for each entry of the document's included items.
 */
using System;
using System.Xml.Serialization;

namespace Devart.SytaTor.Documenter.Serialization
{
	[Serializable]
	public class IncludedSerializationModel
	{
		private string m_Uid;
		private bool m_Included;

		internal IncludedSerializationModel()
		{
		}

		internal IncludedSerializationModel(string uid, bool included)
		{
			Uid = uid;
			Included = included;
		}

		[XmlAttribute]
		public string Uid
		{
			get { return m_Uid; }
			set { m_Uid = value; }
		}

		[XmlAttribute]
		public bool Included
		{
			get { return m_Included; }
			set { m_Included = value; }
		}

	}
}
