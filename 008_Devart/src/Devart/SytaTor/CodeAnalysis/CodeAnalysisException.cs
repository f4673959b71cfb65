using System;
using System.Runtime.Serialization;

namespace Devart.SytaTor.CodeAnalysis
{
	/// <summary>
	///   Represents an <see cref="T:System.Exception" /> during code analysis.
	/// </summary>
	[Serializable]
	public class CodeAnalysisException : Exception
	{
		/// <summary>
		///  Initializes a new instance of <see cref="CodeAnalysisException"/>.
		/// </summary>
		public CodeAnalysisException()
		{
		}

		/// <summary>
		///  Initializes a new instance of <see cref="CodeAnalysisException"/>class with specified <see cref="Exception.Message"/>.
		/// </summary>
		/// <param name="message"><see cref="Exception.Message"/></param>
		public CodeAnalysisException(string message) : base(message)
		{
		}

		/// <summary>
		/// Initializes a new instance of <see cref="CodeAnalysisException"/>class with specified<see cref="Exception.Message"/> and inner exception<see cref="Exception.InnerException"/>.
		/// </summary>
		/// <param name="message"><see cref="Exception.Message"/></param>
		/// <param name="inner"><see cref="Exception.InnerException"/></param>
		public CodeAnalysisException(string message, Exception inner) : base(message, inner)
		{
		}

		/// <summary>
		///  Initializes a new instance of <see cref="CodeAnalysisException"/> with serialized data.
		/// </summary>
		/// <param name="info">The <see cref="T:System.Runtime.Serialization.SerializationInfo" /> that holds the serialized object data about the exception being thrown.</param>
		/// <param name="context">The <see cref="T:System.Runtime.Serialization.StreamingContext" /> that contains contextual information about the source or destination.</param>
		/// <exception cref="T:System.Runtime.Serialization.SerializationException">The class name is null or <see cref="P:System.Exception.HResult" /> is zero (0).</exception>
		/// <exception cref="T:System.ArgumentNullException">
		///     <paramref name="info" /> is <see langword="null" />.
		///   </exception>
		protected CodeAnalysisException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}
	}
}
