using System;

namespace Devart.LicensingService
{
	/// <summary>
	/// Lock flags. used for machines unique identification (activation, validation).
	/// </summary>
	[Flags]
	[System.Runtime.Serialization.DataContractAttribute(Name = "LockFlags", Namespace = "http://schemas.datacontract.org/2004/07/Devart.DataLayer.Models")]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
	enum LockFlags
	{
		/// <summary>
		/// No flags specified.
		/// </summary>
		[System.Runtime.Serialization.EnumMemberAttribute()]
		Empty = 0,
		/// <summary>
		/// Use BIOS information.
		/// </summary>
		[System.Runtime.Serialization.EnumMemberAttribute()]
		BIOS = 1,
		/// <summary>
		/// Use CPU information.
		/// </summary>
		[System.Runtime.Serialization.EnumMemberAttribute()]
		CPU = 2,
		/// <summary>
		/// Use hard drive information.
		/// </summary>
		[System.Runtime.Serialization.EnumMemberAttribute()]
		HDD = 4,
		/// <summary>
		/// Use network adapter information.
		/// </summary>
		[System.Runtime.Serialization.EnumMemberAttribute()]
		MAC = 8,
		/// <summary>
		/// Use mainboard information.
		/// </summary>
		[System.Runtime.Serialization.EnumMemberAttribute()]
		Mainboard = 0x10,
		/// <summary>
		/// Use operating system information.
		/// </summary>
		[System.Runtime.Serialization.EnumMemberAttribute()]
		OS = 0x20
	}
}
