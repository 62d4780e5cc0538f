using System;

namespace WelnoVex.General.Exceptions
{
    /// <summary>
    /// An operation could not be completed; the message says why.
    /// </summary>
    [Serializable]
    public class OperationFailedException : Exception
    {
        /// <summary>
        /// An exception with the given message.
        /// </summary>
        public OperationFailedException(string message) : base(message)
        {
        }
    }
}
