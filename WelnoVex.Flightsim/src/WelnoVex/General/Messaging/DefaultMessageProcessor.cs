using System.Collections.Generic;
using System.Diagnostics;

namespace WelnoVex.General.Messaging
{
    /// <summary>
    /// Keeps every message whose kind is not in the filter and writes it to the trace listeners,
    /// led by the prefix, for example "FWIA Warning: C:\X cannot be found".
    /// </summary>
    public class DefaultMessageProcessor : IMessageProcessor
    {
        private readonly List<string> filter;
        private readonly string prefix;
        private readonly List<MessageArgs> messages = new List<MessageArgs>();

        /// <summary>
        /// filter names the message kinds (MessageType names) to drop; an empty filter keeps all.
        /// </summary>
        public DefaultMessageProcessor(List<string> filter, string prefix)
        {
            this.filter = filter;
            this.prefix = prefix;
        }

        /// <summary>
        /// The messages kept since the last Clear, oldest first.
        /// </summary>
        public List<MessageArgs> Messages
        {
            get { return messages; }
        }

        /// <summary>
        /// Keeps and traces args unless its kind is filtered out.
        /// </summary>
        public void Process(MessageArgs args)
        {
            if (filter.Contains(args.Status.ToString()))
            {
                return;
            }
            messages.Add(args);
            Trace.WriteLine(prefix + " " + args.Status + ": " + args.Message);
        }

        /// <summary>
        /// Forgets the messages kept so far.
        /// </summary>
        public void Clear()
        {
            messages.Clear();
        }
    }
}
