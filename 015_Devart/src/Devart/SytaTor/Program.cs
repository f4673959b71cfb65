/*
 * Defines the shared pieces of a documentation generator and the identifiers it uses to reach its
 * document models. A command-line generator turns documenter parameter values into option text and
 * passes any option it does not handle to its base class. Type signature records round-trip
 * through XML text. A DocModelIdentifier pairs an object type with a name, and the lookup helpers
 * use that pair to find models in a map keyed by object type. BidirectionalRelations keeps two
 * dictionaries in step so that links can be walked from either end.
 */
#nullable disable
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Devart.SytaTor;
using Devart.SytaTor.Documenter;
using Devart.SytaTor.Documenter.ConsoleMode;
using Devart.Shell;
using Devart.SytaTor.UI.CommandLineSettingsEditor;

namespace Devart.SytaTor
{
    public class DocumenterConstants
    {
        public const string DefaultStyle = "Default";
        public const string RootModelUid = "Root[Project]";
        public const string Server = "Server";
        public const string Root = "Root";
        public const string List = "List";
        public const string Project = "Project";
        public const string IncludedProperty = "Included";
        public const string ValueProperty = "Value";
        public const string CheckStateProperty = "CheckState";
        public const string ReaderProvider = "DocumenterReaderProvider";
        /// <summary>
        /// A .NET custom date-time format: a literal underscore, then the four-digit year, month
        /// and day joined by hyphens, another underscore, and 24-hour hours, minutes and seconds,
        /// so a time of 14:05:09 ends in "_14-05-09".
        /// </summary>
        public const string TimestampFormat = "_yyyy-MM-dd_HH-mm-ss";
    }
}
namespace Devart.SytaTor.DataExport.ConsoleMode
{
    /// <summary>
    /// Builds the text for documenter options by attribute name; any name it does not recognize
    /// goes to the base generator.
    /// </summary>
    public class DocumenterCommandLineGenerator : ConnectableCommandLineGenerator
    {
        protected const string YesConst = "Y";
        protected const string NoConst = "N";

        public DocumenterCommandLineGenerator(IIocContainer container, DocumenterCommandLineParameters parameters)
            : base(container, parameters)
        {
        }

        protected override void AppendAttributeText(StringBuilder sb, string attributeName)
        {
            // The cast holds as long as Parameters is the object given to the constructor, which
            // only accepts DocumenterCommandLineParameters.
            DocumenterCommandLineParameters parameters = (DocumenterCommandLineParameters)Parameters;
            switch (attributeName)
            {
                // "document" passes no value, so the base overload builds the text from the name
                // alone.
                case "document":
                    AppendFormatedAttributeText(sb, attributeName);
                    break;
                // "projfile" and "doclogo" use AppendFileAttributeText, and GetFileAttributeValue
                // below maps these same two names to ProjFile and DocLogo.
                case "projfile":
                    AppendFileAttributeText(sb, attributeName);
                    break;
                case "database":
                    AppendFormatedAttributeText(sb, attributeName, parameters.Databases, true);
                    break;
                case "documentformat":
                    // DocumentFormat is written as its ToString text.
                    AppendFormatedAttributeText(sb, attributeName, parameters.DocumentFormat.ToString());
                    break;
                case "created":
                    AppendFormatedAttributeText(sb, attributeName, parameters.Created, true);
                    break;
                case "author":
                    AppendFormatedAttributeText(sb, attributeName, parameters.Author, true);
                    break;
                case "copyright":
                    AppendFormatedAttributeText(sb, attributeName, parameters.Copyright, true);
                    break;
                case "doclogo":
                    AppendFileAttributeText(sb, attributeName);
                    break;
                case "doctitle":
                    AppendFormatedAttributeText(sb, attributeName, parameters.DocTitle, true);
                    break;
                case "docdescription":
                    AppendFormatedAttributeText(sb, attributeName, parameters.DocDescription, true);
                    break;
                case "breadcrumbs":
                    // The boolean is written as a letter; for example, Breadcrumbs set to true
                    // gives "Y".
                    AppendFormatedAttributeText(sb, attributeName, parameters.Breadcrumbs ? YesConst : NoConst);
                    break;
                default:
                    base.AppendAttributeText(sb, attributeName);
                    break;
            }
        }

        /// <summary>
        /// Returns the path values for the two file options handled here and asks the base class
        /// for any other name.
        /// </summary>
        protected override string GetFileAttributeValue(string optionName)
        {
            DocumenterCommandLineParameters parameters = (DocumenterCommandLineParameters)Parameters;
            switch (optionName)
            {
                case "doclogo":
                    return parameters.DocLogo;
                case "projfile":
                    return parameters.ProjFile;
                default:
                    return base.GetFileAttributeValue(optionName);
            }
        }
    }
}
namespace Devart.SytaTor.Documenter
{
    [Serializable]
    public class DocumenterException : MessageException
    {
        /// <summary>
        /// Set only by the three-argument constructor; every other constructor leaves DatabaseName
        /// null.
        /// </summary>
        private string database;

        public DocumenterException()
        {
        }

        public DocumenterException(string message, Exception inner, string database)
            : base(message, inner)
        {
            this.DatabaseName = database;
        }

        public DocumenterException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Copies only e.Message and does not keep e as InnerException; e must not be null, because
        /// its Message is read.
        /// </summary>
        public DocumenterException(Exception e) : base(e.Message)
        {
        }

        public DocumenterException(string message, Exception inner) : base(message, inner)
        {
        }

        public string DatabaseName
        {
            get { return database; }
            private set { database = value; }
        }
    }
}

namespace Devart.SytaTor.Documenter
{
    /// <summary>
    /// Holds the names of a type and of its members as plain strings, with public get/set
    /// properties so XmlSerializer can write and read them.
    /// </summary>
    [Serializable]
    public class TypeSignature
    {
        private string typeName;
        private string name;
        private List<string> _inheritInterfaces;
        private List<string> _inheritObjects;
        private List<string> _methods;
        private List<string> _properties;

        /// <summary>
        /// The lists start empty so callers can call Add without null checks, although a setter can
        /// still replace a list with null.
        /// </summary>
        public TypeSignature()
        {
            InheritInterfaces = new List<string>();
            InheritObjects = new List<string>();
            Methods = new List<string>();
            Properties = new List<string>();
        }
        public string TypeName
        {
            get { return typeName; }
            set { typeName = value; }
        }
        public string Name
        {
            get { return name; }
            set { name = value; }
        }
        public List<string> InheritInterfaces
        {
            get { return _inheritInterfaces; }
            set { _inheritInterfaces = value; }
        }
        public List<string> InheritObjects
        {
            get { return _inheritObjects; }
            set { _inheritObjects = value; }
        }
        public List<string> Methods
        {
            get { return _methods; }
            set { _methods = value; }
        }
        public List<string> Properties
        {
            get { return _properties; }
            set { _properties = value; }
        }
    }
    /// <summary>
    /// Collects referenced assembly names, type signatures and exception messages, and converts the
    /// whole set to and from XML text.
    /// </summary>
    [Serializable]
    public class CodeSignatures
    {
        private List<string> _referenceAssemblies;
        private List<TypeSignature> _typeSignatureList;
        private List<string> exceptionMessages;

        /// <summary>
        /// ExceptionMessages is not created here and stays null until it is assigned, unlike the
        /// other two lists.
        /// </summary>
        public CodeSignatures()
        {
            ReferenceAssemblies = new List<string>();
            TypeSignatureList = new List<TypeSignature>();
        }

        public List<string> ReferenceAssemblies
        {
            get { return _referenceAssemblies; }
            set { _referenceAssemblies = value; }
        }
        public List<TypeSignature> TypeSignatureList
        {
            get { return _typeSignatureList; }
            set { _typeSignatureList = value; }
        }
        public List<string> ExceptionMessages
        {
            get { return exceptionMessages; }
            set { exceptionMessages = value; }
        }

        /// <summary>
        /// Returns the full XML serialization rather than a short description; FromString reverses
        /// it.
        /// </summary>
        public override string ToString()
        {
            System.Xml.Serialization.XmlSerializer xml = new System.Xml.Serialization.XmlSerializer(typeof(CodeSignatures));

            using (StringWriter stringWriter = new StringWriter())
            {
                xml.Serialize(stringWriter, this);

                return stringWriter.ToString();
            }
        }

        /// <summary>
        /// Expects XML in the shape that ToString writes; if the text cannot be read, Deserialize
        /// throws InvalidOperationException.
        /// </summary>
        public static CodeSignatures FromString(string code)
        {
            System.Xml.Serialization.XmlSerializer xml = new System.Xml.Serialization.XmlSerializer(typeof(CodeSignatures));
            using (StringReader textReader = new StringReader(code))
            {
                return (CodeSignatures)xml.Deserialize(textReader);
            }
        }
    }
    /// <summary>
    /// Carries the container and the connection support together; both are fixed at construction by
    /// private setters.
    /// </summary>
    public class BuilderContext
    {
        public IIocContainer Container { get; private set; }
        public IDataConnectionSupport ConnectionSupport { get; private set; }

        public BuilderContext(IIocContainer container, IDataConnectionSupport connectionSupport)
        {
            Container = container;
            ConnectionSupport = connectionSupport;
        }
    }
}
namespace TextCaching
{
    /// <summary>
    /// Registers a value and its text with a cache as soon as it is built, then reads the text back
    /// from the cache whenever the reference is used as a string.
    /// </summary>
    internal class CachedTextReference
    {
        private ITextCache cache;
        private object value;
        public CachedTextReference(ITextCache cache, object value, string text)
        {
            this.cache = cache;
            this.value = value;
            // Registration happens right away, so creating the reference changes the cache even if
            // its text is never read.
            this.cache.AddObject(value, text);
        }

        /// <summary>
        /// Lets the reference be used wherever a string is expected; converting a null reference
        /// throws, because ToString is called on obj.
        /// </summary>
        public static implicit operator string(CachedTextReference obj)
        {
            return obj.ToString();
        }

        public override string ToString()
        {
            // The text is not stored here: each call asks the cache for the text of value, so the
            // result is whatever the cache returns at that moment.
            return cache.GetObjectText(value);
        }
    }
}
namespace Devart.SytaTor.Documenter
{
    [System.Diagnostics.DebuggerDisplay("{ObjectType}: {Name}")]
    public class DocModelIdentifier
    {
        public string ObjectType;
        public string Name;

        /// <summary>
        /// Two identifiers are equal when ObjectType and Name both match under ordinal,
        /// case-sensitive string comparison; a null argument returns false.
        /// </summary>
        public override bool Equals(object obj)
        {
            DocModelIdentifier simpleSearch = (DocModelIdentifier)obj;
            if (simpleSearch == null)
            {
                return false;
            }
            // ObjectType and Name on this instance must be non-null.
            return ObjectType.Equals(simpleSearch.ObjectType) && Name.Equals(simpleSearch.Name);
        }

        public override int GetHashCode()
        {
            // Hashes the joined strings, so equal identifiers always hash the same; ("A","BC") and
            // ("AB","C") share a hash, yet Equals still tells them apart.
            return (ObjectType + Name).GetHashCode();
        }
    }
}

namespace RelationGraphs
{
    /// <summary>
    /// Stores many-to-many links between values of T in both directions, so either side can be
    /// looked up without a scan.
    /// </summary>
    internal class BidirectionalRelations<T>
    {
        /// <summary>
        /// Keyed by parent; each set holds that parent's children.
        /// </summary>
        private Dictionary<T, HashSet<T>> childToParentMap;
        /// <summary>
        /// Keyed by child; each set holds that child's parents.
        /// </summary>
        private Dictionary<T, HashSet<T>> parentToChildMap;

        public BidirectionalRelations()
        {
            childToParentMap = new Dictionary<T, HashSet<T>>();
            parentToChildMap = new Dictionary<T, HashSet<T>>();
        }

        /// <summary>
        /// Updates both maps; for example, AddRelation(c, p) puts c in childToParentMap[p] and p in
        /// parentToChildMap[c], and adding the same pair again changes nothing because the sets
        /// ignore repeats.
        /// </summary>
        public void AddRelation(T child, T parent)
        {
            if (childToParentMap.ContainsKey(parent))
            {
                childToParentMap[parent].Add(child);
            }
            else
            {
                HashSet<T> children = new HashSet<T>();
                children.Add(child);
                childToParentMap.Add(parent, children);
            } if (parentToChildMap.ContainsKey(child))
            {
                parentToChildMap[child].Add(parent);
            }
            else
            {
                HashSet<T> parents = new HashSet<T>();
                parents.Add(parent);
                parentToChildMap.Add(child, parents);
            }
        }

        public void Clear()
        {
            childToParentMap.Clear();
            parentToChildMap.Clear();
        }

        /// <summary>
        /// Returns the children of parent as the stored set itself, so later AddRelation calls show
        /// up in it; an unknown parent gives a new empty list.
        /// </summary>
        public IEnumerable<T> GetForward(T parent)
        {
            if (childToParentMap.ContainsKey(parent))
            {
                return childToParentMap[parent];
            }
            return new List<T>();
        }

        /// <summary>
        /// Mirrors GetForward: returns the stored set of the child's parents, or a new empty list
        /// when the child is unknown.
        /// </summary>
        public IEnumerable<T> GetBackward(T child)
        {
            if (parentToChildMap.ContainsKey(child))
            {
                return parentToChildMap[child];
            }
            return new List<T>();
        }
    }
}

namespace DocModelLookup
{
    internal static class DocModelIdentifierExtensions
    {
        /// <summary>
        /// Returns the first model under ObjectType whose Name equals the identifier's Name, or
        /// null when the type key is absent or no name matches; the identifier's Name must be
        /// non-null.
        /// </summary>
        internal static IDocModel FindDocModel(this DocModelIdentifier identifier,IDictionary<string, IList<IDocModel>> documentModelMap)
        {
            if (!documentModelMap.ContainsKey(identifier.ObjectType))
            {
                return null;
            }
            return documentModelMap[identifier.ObjectType].Where(m => identifier.Name.Equals(m.Name)).FirstOrDefault();
        }

        /// <summary>
        /// The batch form of FindDocModel: identifiers with no match are skipped, so the result can
        /// be shorter than the input, keeps the input's order, and holds a model twice if two
        /// identifiers find it.
        /// </summary>
        internal static List<IDocModel> FindDocModels(this IEnumerable<DocModelIdentifier> documentModelIdentifiers, IDictionary<string, IList<IDocModel>> documentModelMap)
        {
            List<IDocModel> documentModels = new List<IDocModel>();
            foreach (var identifier in documentModelIdentifiers)
            {
                if (!documentModelMap.ContainsKey(identifier.ObjectType))
                {
                    continue;
                }
                IDocModel model = documentModelMap[identifier.ObjectType].Where(m => identifier.Name.Equals(m.Name)).FirstOrDefault();
                if (model != null)
                {
                    documentModels.Add(model);
                }
            }
            return documentModels;
        }
    }
}
