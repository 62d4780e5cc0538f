using System.Collections.Generic;

namespace WelnoVex.General.Interfaces
{
    /// <summary>
    /// A list of records loaded from a file.
    /// </summary>
    public interface IDatRepository<T>
    {
        /// <summary>
        /// The records.
        /// </summary>
        List<T> ItemList { get; }
    }
}
