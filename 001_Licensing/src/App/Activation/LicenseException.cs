using System;
using Devart.Shell;

namespace App.Activation
{
	/// <summary>
	/// An activation failure, with its code and the product it concerns. A cancelled request is
	/// one whose InnerException is an OperationCanceledException.
	/// </summary>
	[Serializable]
	internal class LicenseException : Exception
	{
		public LicenseException(ErrorCode errorCode, string message, Exception innerException, IProductInfo product)
			: base(message, innerException)
		{
			ErrorCode = errorCode;
			Product = product;
		}

		public ErrorCode ErrorCode { get; private set; }

		public IProductInfo Product { get; private set; }

		public static LicenseException Create(ErrorCode errorCode, Exception innerException, IProductInfo product)
		{
			string message = "Activation failed: " + errorCode;
			if (innerException != null)
			{
				message += ". " + innerException.Message;
			}
			return new LicenseException(errorCode, message, innerException, product);
		}
	}
}
