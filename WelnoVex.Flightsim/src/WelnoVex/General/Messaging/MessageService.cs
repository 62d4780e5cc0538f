using System.Collections.Generic;

namespace WelnoVex.General.Messaging
{
    /// <summary>
    /// A receiver of the messages sent through Message.NewMessage. Every service created stays
    /// registered and gets each message through its processor.
    /// </summary>
    public class MessageService
    {
        private static readonly List<MessageService> services = new List<MessageService>();
        private readonly IMessageProcessor processor;

        private MessageService(IMessageProcessor processor)
        {
            this.processor = processor;
        }

        /// <summary>
        /// The processor that handles this service's messages.
        /// </summary>
        public IMessageProcessor Processor
        {
            get { return processor; }
        }

        /// <summary>
        /// The messages the processor kept since the last clear.
        /// </summary>
        public List<MessageArgs> Messages
        {
            get { return processor.Messages; }
        }

        /// <summary>
        /// Registers a new service that passes each message on to processor.
        /// </summary>
        public static MessageService CreateNewService(IMessageProcessor processor)
        {
            MessageService service = new MessageService(processor);
            lock (services)
            {
                services.Add(service);
            }
            return service;
        }

        /// <summary>
        /// Empties the kept messages of every service; the services stay registered.
        /// </summary>
        public static void ClearAllServices()
        {
            lock (services)
            {
                foreach (MessageService service in services)
                {
                    service.processor.Clear();
                }
            }
        }

        internal static void Deliver(MessageArgs args)
        {
            lock (services)
            {
                foreach (MessageService service in services)
                {
                    service.processor.Process(args);
                }
            }
        }
    }
}
