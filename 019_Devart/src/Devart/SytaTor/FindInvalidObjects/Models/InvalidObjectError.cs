/*
 * Describes one error found in an invalid object: its message and severity, the name of the object
 * it refers to (whole and as qualifier parts), and two text spans, Position and ScriptPosition.
 * ToString prefixes the message according to severity.
 */
using System;
using System.Collections.Specialized;
using System.Runtime.Serialization;
using Devart.Shell;

namespace Devart.SytaTor.FindInvalidObjects.Models
{
	public class InvalidObjectError
	{
		private string _message;
		private string _brokenObjectName;
		private readonly NameValueCollection _brokenObjectNameParts;
		private ErrorType _type;
		private TextSpan _position;
		private TextSpan _scriptPosition;

		/// <summary>
		/// Initial capacity only; the name-parts collection grows if more parts are added.
		/// </summary>
		private const int QualifierCapacity = 3;

		public InvalidObjectError()
		{
			_brokenObjectNameParts = new NameValueCollection(QualifierCapacity);
		}

		public string Message
		{
			get { return _message; }
			set { _message = value; }
		}

		public string BrokenObjectName
		{
			get { return _brokenObjectName; }
			set { _brokenObjectName = value; }
		}

		public NameValueCollection BrokenObjectNameParts
		{
			get { return _brokenObjectNameParts; }
		}

		public ErrorType Type
		{
			get { return _type; }
			set { _type = value; }
		}

		public TextSpan Position
		{
			get { return _position; }
			set { _position = value; }
		}

		[DataMember]
		public TextSpan ScriptPosition
		{
			get { return _scriptPosition; }
			set { _scriptPosition = value; }
		}

		public override string ToString()
		{
			switch (this.Type)
			{
				case ErrorType.Critical:
					return "Critical Error: " + Message;
				case ErrorType.NonCritical:
					return "Non Critical Error: " + Message;
				default:
					// Any ErrorType other than Critical or NonCritical makes ToString throw rather
					// than return text.
					throw new InvalidOperationException(string.Format("Unknown the {0} error type.", Type));
			}
		}
	}
}
