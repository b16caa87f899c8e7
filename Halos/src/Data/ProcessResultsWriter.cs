using System.Data;

namespace Halos.Data
{
    /// <summary>
    /// Provides functionality to write a ProcessResults into any storage, a database for instance.
    /// </summary>
    public abstract class ProcessResultsWriter
    {
        /// <summary>
        /// Writes the specified instance of <seealso cref="ProcessResults"/> into the specified <paramref name="storage"/> object.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="appliedRecipe"></param>
        /// <param name="storage"></param>
        /// <param name="context">The current context holding the application state</param>
        /// <returns></returns>
        public abstract long WriteProcessResultsToStorage(ProcessResults value, Recipe appliedRecipe, IStorage storage, HalosContext context);

        /// <summary>
        /// Writes the last verification performed with the correct camera to the storage.
        /// </summary>
        /// <param name="ProcessResults"></param>
        /// <param name="CameraSN"></param>
        /// <param name="storage"></param>
        /// <returns></returns>
        public abstract long WriteLastVerificationToStorage(long ProcessResults, string CameraSN, IStorage storage);

        /// <summary>
        /// Reads all the ProcessResults created from the storage.
        /// </summary>
        /// <param name="storage">The object implementing the IStorage interface used to access a storage system like a database.</param>
        /// <returns>A table with all the Process Results.</returns>
        public abstract DataTable ReadProcessResultsFromStorage(IStorage storage);
    }
}
