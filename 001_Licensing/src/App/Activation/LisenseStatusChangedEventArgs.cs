/*
 * Event data that carries only the new LisenseStatus value, fixed when the object is made.
 */
using System;
using Devart.LicensingService;

namespace App.Activation
{
	internal class LisenseStatusChangedEventArgs : EventArgs
	{
		public LisenseStatusChangedEventArgs(LisenseStatus status)
		{
			Status = status;
		}

		public LisenseStatus Status { get; private set; }
	}
}
