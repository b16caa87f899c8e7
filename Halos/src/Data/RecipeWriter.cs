namespace Halos.Data
{
    /// <summary>
    /// Storage contract for recipes: insert, update, replace, deactivate by name and protection
    /// checks. The methods that change stored recipes take a signature as the reason for the
    /// change.
    /// </summary>
    public abstract class RecipeWriter
    {
        /// <summary>
        /// Updates a recipe into the specified storage.
        /// </summary>
        /// <param name="recipe">The recipe to be written.</param>
        /// <param name="storage">The storage system.</param>
        /// <param name="signature">The signature that justifies the creation or overwriting of this recipe.</param>
        /// <returns></returns>
        public abstract bool UpdateRecipeIntoStorage(Recipe recipe, IStorage storage, RecipeSignature signature);

        /// <summary>
        /// Writes the recipe into storage.
        /// </summary>
        /// <param name="recipe">The recipe to be written.</param>
        /// <param name="storage">The storage system.</param>
        /// <param name="overwriteProtectedRecipes">Weather it is allowed to overwrite protected recipes or not.</param>
        /// <returns>The recipe unique identifier</returns>
        public abstract long WriteRecipeToStorage(Recipe recipe, IStorage storage, bool overwriteProtectedRecipes);

        /// <summary>
        /// Gets the id of a recipe from the storage.
        /// </summary>
        /// <param name="name">The name of the Recipe.</param>
        /// <param name="storage">The storage system.</param>
        /// <returns></returns>
        public abstract long GetActiveRecipeIdFromName(string name, IStorage storage);

        /// <summary>
        /// Overrides the recipe by deleting and writting a new one into the specified storage.
        /// </summary>
        /// <param name="recipe">The recipe to be written.</param>
        /// <param name="storage">The storage system.</param>
        /// <param name="signature">The signature that justifies the creation or overwriting of this recipe.</param>
        /// <returns></returns>
        public abstract long OverrideRecipeIntoStorage(Recipe recipe, IStorage storage, RecipeSignature signature);

        /// <summary>
        /// Removes from being active the specified recipe providing the name of it
        /// </summary>
        /// <param name="name">Name of the recipe you are trying to remove</param>
        /// <param name="storage">The storage system.</param>
        /// <param name="signature">The signature that justifies the creation or overwriting of this recipe.</param>
        public abstract void DeleteRecipeByName(string name, IStorage storage, RecipeSignature signature);

        /// <summary>
        /// Checks weather the name name is already protected or not on the given storage
        /// </summary>
        /// <param name="name">The name of the recipe to check</param>
        /// <param name="storage">The storage where to check</param>
        /// <returns>true if it is, false otherwise</returns>
        public abstract bool NameIsProtected(string name, IStorage storage);
    }
}
