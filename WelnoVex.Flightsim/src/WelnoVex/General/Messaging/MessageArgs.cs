using System;

namespace WelnoVex.General.Messaging
{
    /// <summary>
    /// One message: its kind, its text and an optional detail.
    /// </summary>
    public class MessageArgs : EventArgs
    {
        private MessageType status;
        private string message = string.Empty;
        private string detail = string.Empty;

        /// <summary>
        /// An OK message with no text.
        /// </summary>
        public MessageArgs()
        {
        }

        /// <summary>
        /// A message with the given kind, text and detail.
        /// </summary>
        public MessageArgs(MessageType status, string message, string detail)
        {
            this.status = status;
            this.message = message;
            this.detail = detail;
        }

        /// <summary>
        /// The kind of the message.
        /// </summary>
        public MessageType Status
        {
            get { return status; }
            set { status = value; }
        }

        /// <summary>
        /// The text of the message.
        /// </summary>
        public string Message
        {
            get { return message; }
            set { message = value; }
        }

        /// <summary>
        /// Further detail, empty when there is none.
        /// </summary>
        public string Detail
        {
            get { return detail; }
            set { detail = value; }
        }
    }
}
