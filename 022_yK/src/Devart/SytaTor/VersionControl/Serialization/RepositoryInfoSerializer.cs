using System;
using System.Xml.Serialization;

namespace Devart.SytaTor.VersionControl.Serialization
{
	/// <summary>
	/// Holds a repository's serialization model inside a links file. AvailableModels are the model
	/// types the XmlSerializer of the file must know.
	/// </summary>
	[Serializable]
	public class RepositoryInfoSerializer
	{
		public static readonly Type[] AvailableModels = { typeof(RepositoryInfoSerializationModel) };

		public RepositoryInfoSerializer()
		{
		}

		public RepositoryInfoSerializer(IRepositoryInfo repositoryInfo)
		{
			SerializationModel = new RepositoryInfoSerializationModel(repositoryInfo);
		}

		[XmlElement("Model")]
		public RepositoryInfoSerializationModel SerializationModel { get; set; }
	}
}
