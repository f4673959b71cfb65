namespace Devart.LicensingService
{
	/// <summary>
	/// Lisense status.
	/// </summary>
	[System.Runtime.Serialization.DataContractAttribute(Name = "LisenseStatus", Namespace = "http://schemas.datacontract.org/2004/07/Devart.DataLayer.Models")]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
	enum LisenseStatus
	{
		/// <summary>
		/// Wrong lisense status (typically product is not activated on server).
		/// </summary>
		[System.Runtime.Serialization.EnumMemberAttribute()]
		None = 0,
		/// <summary>
		/// Lisense period has expired.
		/// </summary>
		[System.Runtime.Serialization.EnumMemberAttribute()]
		Expired = 1,
		/// <summary>
		/// Lisense is valid.
		/// </summary>
		[System.Runtime.Serialization.EnumMemberAttribute()]
		Valid = 2,
		/// The lisense will expire in the next 2 weeks.
		[System.Runtime.Serialization.EnumMemberAttribute()]
		ExpiredInTwoWeeksOrLess = 4,
		/// <summary>
		/// The user does not have active maintenance.
		/// </summary>
		[System.Runtime.Serialization.EnumMemberAttribute()]
		OutOfDate = 5
	}
}
