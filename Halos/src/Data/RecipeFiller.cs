using System;

namespace Halos.Data
{
    /// <summary>
    /// Base filler whose fillMethod always returns null; Dispose does nothing, so using blocks
    /// around derived fillers release nothing.
    /// </summary>
    public class RecipeFiller<T> : IDisposable
    {
        /// <summary>
        /// Method to fill the recipe class with its string
        /// </summary>
        /// <param name="origin">Fill parameter</param>
        /// <returns>Recipe</returns>
        public Recipe fillMethod(T origin)
        {
            // Always null; derived classes provide their own fill entry point instead.
            return null;
        }
        /// <summary>
        /// Dispose the object to release resources
        /// </summary>
        void IDisposable.Dispose()
        {
        }
    }
}
