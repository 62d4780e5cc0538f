namespace WelnoVex.General.Messaging
{
    /// <summary>
    /// Where code reports a message; every message service created so far receives it.
    /// </summary>
    public static class Message
    {
        /// <summary>
        /// Hands args to the processor of every message service.
        /// </summary>
        public static void NewMessage(MessageArgs args)
        {
            MessageService.Deliver(args);
        }
    }
}
