using System;

namespace App.ObjectRepository
{
    /// <summary>
    /// A server load was asked for while the last one of the same connection still runs.
    /// </summary>
    [Serializable]
    internal sealed class AlreadyRunningException : InvalidOperationException
    {
        public AlreadyRunningException()
            : base("The metadata of this connection are being loaded already.")
        {
        }
    }
}
