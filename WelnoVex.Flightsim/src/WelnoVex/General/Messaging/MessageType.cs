namespace WelnoVex.General.Messaging
{
    /// <summary>
    /// The kind of a message, from plain results to errors.
    /// </summary>
    public enum MessageType
    {
        /// <summary>
        /// An operation ended as expected.
        /// </summary>
        OK,

        /// <summary>
        /// An operation succeeded.
        /// </summary>
        Success,

        /// <summary>
        /// Information for the user about the program's input.
        /// </summary>
        Appinfo,

        /// <summary>
        /// A minor problem; the item concerned is left out.
        /// </summary>
        Weak,

        /// <summary>
        /// A problem that does not stop the operation.
        /// </summary>
        Warning,

        /// <summary>
        /// A problem that stops the operation.
        /// </summary>
        Error
    }
}
