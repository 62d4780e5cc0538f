using System;
using System.Collections.Generic;
using WelnoVex.General.Interfaces;
using WelnoVex.General.Messaging;

namespace WelnoVex.General.Repositories
{
    /// <summary>
    /// Holds the records read from a file by a persistence class.
    /// </summary>
    public class DatRepository<T> : IDatRepository<T>
    {
        private List<T> itemList = new List<T>();

        /// <summary>
        /// The records; empty until a load succeeds.
        /// </summary>
        public List<T> ItemList
        {
            get { return itemList; }
        }

        /// <summary>
        /// Replaces the records with those persist reads. A failed read keeps the old records,
        /// sends an Error message and returns it.
        /// </summary>
        public MessageArgs LoadFromFile(IDatRepositoryPersist<T> persist)
        {
            try
            {
                itemList = persist.LoadRepository();
            }
            catch (Exception e)
            {
                MessageArgs failed = new MessageArgs(MessageType.Error, persist.FileName + " could not be loaded", e.Message);
                Message.NewMessage(failed);
                return failed;
            }
            return new MessageArgs(MessageType.OK, itemList.Count + " records loaded from " + persist.FileName, string.Empty);
        }
    }
}
