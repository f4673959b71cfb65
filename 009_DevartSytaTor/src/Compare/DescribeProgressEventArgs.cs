using System;

namespace Devart.SytaTor.Compare
{
	/// <summary>
	/// How far the reading of one side has come: the group and object read and the position in percent (100 when done).
	/// </summary>
	public class DescribeProgressEventArgs : EventArgs
	{
		public string GroupName { get; set; }

		public string SubGroupName { get; set; }

		public string ObjectName { get; set; }

		public int Position { get; set; }
	}
}
