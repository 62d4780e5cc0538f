// Stand-in for Volante (an embedded object database): a small working store. Indexes live in memory
// inside the root object; Commit writes the root and everything it reaches to the file given to
// Open (BinaryFormatter, so stored classes must be [Serializable]), and Open reads it back.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace Volante
{
    /// <summary>
    /// An object the database can store.
    /// </summary>
    public interface IPersistent
    {
    }

    /// <summary>
    /// Base class of stored objects.
    /// </summary>
    [Serializable]
    public class Persistent : IPersistent
    {
    }

    /// <summary>
    /// Whether an index allows one object per key.
    /// </summary>
    public enum IndexType
    {
        /// <summary>One object per key.</summary>
        Unique
    }

    /// <summary>
    /// Objects stored by key.
    /// </summary>
    public interface IIndex<K, V> where V : class, IPersistent
    {
        /// <summary>The object under key, or null.</summary>
        V Get(K key);
        /// <summary>Number of objects in the index.</summary>
        int Count { get; }
        /// <summary>Stores obj under key; false (nothing stored) when a unique index has the key.</summary>
        bool Put(K key, V obj);
        /// <summary>Removes the object under key.</summary>
        void RemoveKey(K key);
    }

    /// <summary>
    /// An index over the value of one field of the stored objects.
    /// </summary>
    public interface IFieldIndex<K, V> where V : class, IPersistent
    {
    }

    /// <summary>
    /// An object database kept in one file.
    /// </summary>
    public interface IDatabase
    {
        /// <summary>Opens the database in the file, reading back what it holds.</summary>
        void Open(string filePath);
        /// <summary>The root object, from which every stored object is reached.</summary>
        IPersistent Root { get; set; }
        /// <summary>A new empty index.</summary>
        IIndex<K, V> CreateIndex<K, V>(IndexType indexType) where V : class, IPersistent;
        /// <summary>A new empty index over the named field.</summary>
        IFieldIndex<K, V> CreateFieldIndex<K, V>(string fieldName, IndexType indexType) where V : class, IPersistent;
        /// <summary>Writes the root and all it reaches to the file.</summary>
        void Commit();
        /// <summary>Closes the database.</summary>
        void Close();
        /// <summary>True between Open and Close.</summary>
        bool IsOpened { get; }
    }

    /// <summary>
    /// Makes databases.
    /// </summary>
    public static class DatabaseFactory
    {
        /// <summary>A new database, not yet opened.</summary>
        public static IDatabase CreateDatabase()
        {
            return new Database();
        }
    }

    [Serializable]
    internal class Index<K, V> : IIndex<K, V> where V : class, IPersistent
    {
        private readonly Dictionary<K, V> items = new Dictionary<K, V>();

        public V Get(K key)
        {
            V obj;
            return items.TryGetValue(key, out obj) ? obj : null;
        }

        public int Count { get { return items.Count; } }

        public bool Put(K key, V obj)
        {
            if (items.ContainsKey(key)) return false;
            items.Add(key, obj);
            return true;
        }

        public void RemoveKey(K key)
        {
            items.Remove(key);
        }
    }

    [Serializable]
    internal class FieldIndex<K, V> : IFieldIndex<K, V> where V : class, IPersistent
    {
        private readonly string fieldName;

        public FieldIndex(string fieldName)
        {
            this.fieldName = fieldName;
        }
    }

    internal class Database : IDatabase
    {
        private string filePath;

        public IPersistent Root { get; set; }
        public bool IsOpened { get; private set; }

        public void Open(string filePath)
        {
            this.filePath = filePath;
            if (File.Exists(filePath))
            {
                using (FileStream stream = File.OpenRead(filePath))
                {
                    Root = (IPersistent)new BinaryFormatter().Deserialize(stream);
                }
            }
            IsOpened = true;
        }

        public IIndex<K, V> CreateIndex<K, V>(IndexType indexType) where V : class, IPersistent
        {
            return new Index<K, V>();
        }

        public IFieldIndex<K, V> CreateFieldIndex<K, V>(string fieldName, IndexType indexType) where V : class, IPersistent
        {
            return new FieldIndex<K, V>(fieldName);
        }

        public void Commit()
        {
            using (FileStream stream = File.Create(filePath))
            {
                new BinaryFormatter().Serialize(stream, Root);
            }
        }

        public void Close()
        {
            IsOpened = false;
            Root = null;
        }
    }
}
