/*
 * Converts a set of links to an XML file and back. The link-list constructor wraps each link in a
 * LinkSerializationModel, and Serialize writes them under a LinksRepository root, as a Links
 * element holding one Link element per entry. DeserializeLinkList reads that file back into this
 * model, and DeserializeDatabaseLinks then turns each entry into a link through ToLink. Both
 * XmlSerializer instances get RepositoryInfoSerializer.AvailableModels as extra types, so the
 * repository info types it lists can be written and read back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using Devart.SytaTor.VersionControl;
using Devart.SytaTor.VersionControl.Serialization;

namespace Devart.SytaTor.SourceControl
{
    [Serializable]
    [XmlRoot("LinksRepository")]
    public class LinkListSerializationModel
    {
        public LinkListSerializationModel()
        {
            this.Links = new List<LinkSerializationModel>();
        }

        /// <summary>
        /// A null sequence is allowed and leaves Links as the empty list created by the
        /// parameterless constructor, so an empty Links element is written.
        /// </summary>
        public LinkListSerializationModel(IEnumerable<IDatabaseToVersionControlLink> links)
            : this()
        {
            if (links != null)
            {
                foreach (var link in links)
                {
                    this.Links.Add(new LinkSerializationModel(link));
                }
            }
        }

        [XmlArrayItem("Link"), XmlArray("Links")]
        public List<LinkSerializationModel> Links { get; set; }

        public void Serialize(string filePath)
        {
            var ser = new XmlSerializer(typeof(LinkListSerializationModel),
                RepositoryInfoSerializer.AvailableModels);

            // FileMode.Create makes a new file or truncates an existing one, and FileShare.Read
            // lets other readers open the file while it is written.
            using (Stream stream = File.Open(filePath, FileMode.Create, FileAccess.ReadWrite, FileShare.Read))
                ser.Serialize(stream, this);
        }

        internal static void Serialize(IEnumerable<IDatabaseToVersionControlLink> links, string filePath)
        {
            var linksSerializationModel = new LinkListSerializationModel(links);
            linksSerializationModel.Serialize(filePath);
        }

        public static LinkListSerializationModel DeserializeLinkList(string filePath)
        {
            var ser = new XmlSerializer(typeof(LinkListSerializationModel),
                RepositoryInfoSerializer.AvailableModels);

            LinkListSerializationModel links = null;
            // FileMode.Open throws when the file does not exist, and a malformed document makes
            // Deserialize throw instead of returning a partial list.
            using (Stream stream = File.Open(filePath, FileMode.Open, FileAccess.Read, FileShare.Read))
                links = (LinkListSerializationModel)ser.Deserialize(stream);

            return links;
        }

        public static List<IDatabaseToVersionControlLink> DeserializeDatabaseLinks(string filePath)
        {
            var linkList = DeserializeLinkList(filePath);

            var result = new List<IDatabaseToVersionControlLink>();
            // Entries are converted in file order, and the first entry that fails a ToLink check
            // stops the whole load with that exception.
            foreach (LinkSerializationModel link in linkList.Links)
            {
                result.Add(link.ToLink());
            }
            return result;
        }
    }
}
