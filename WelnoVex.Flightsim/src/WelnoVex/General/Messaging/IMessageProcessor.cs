using System.Collections.Generic;

namespace WelnoVex.General.Messaging
{
    /// <summary>
    /// Decides what a message service does with each message and keeps the messages it accepts.
    /// </summary>
    public interface IMessageProcessor
    {
        /// <summary>
        /// The messages accepted since the last Clear, oldest first.
        /// </summary>
        List<MessageArgs> Messages { get; }

        /// <summary>
        /// Takes one message.
        /// </summary>
        void Process(MessageArgs args);

        /// <summary>
        /// Forgets the messages accepted so far.
        /// </summary>
        void Clear();
    }
}
