using System.Collections.Generic;
using WelnoVex.General.Messaging;

namespace WelnoVex.General.Interfaces
{
    /// <summary>
    /// Checks the records of a repository.
    /// </summary>
    public interface IDatRepositoryValidator<T>
    {
        /// <summary>
        /// Checks repositoryList and returns one message per problem found.
        /// </summary>
        List<MessageArgs> Validate(List<T> repositoryList);
    }
}
