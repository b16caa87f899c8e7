using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Halos.Data;
using Halos.Properties;

namespace Halos
{
    /// <summary>
    /// Recipes part of the context: the active recipes as stored, the one in use, the copy being
    /// edited, their versioned saves and discards, import, and the result groups recipes file
    /// their results under. The provider gives the context's bound properties the Changed events
    /// Mono's bindings listen to.
    /// </summary>
    [System.ComponentModel.TypeDescriptionProvider(typeof(global::Halos.CommonTools.PropertyChangedEventsProvider))]
    public partial class HalosContext
    {
        /// <summary>
        /// WorkFlow of a signature: a saved version, or the last version of a discarded recipe.
        /// </summary>
        internal const long WorkFlowSaved = 0;
        internal const long WorkFlowDiscarded = 1;

        private static readonly string[] RecipeSettingsTables = { "RecipeSignatures", "CaptureSettings", "SegmentationSettings", "HougTransformSettings",
            "CenterCandidatesSettings", "CandidateContoursSettings", "InterpolatedContoursSettings", "ValidContoursSettings" };

        private List<Recipe> _existingRecipes = new List<Recipe>();
        private Recipe _currentRecipe;
        private Recipe _editedRecipe;
        private List<ResultsGroup> _existingResultGroups;

        #region Recipes

        /// <summary>
        /// The active (not discarded) recipes ordered by name, as ReadRecipes last read them.
        /// </summary>
        public List<Recipe> ExistingRecipes
        {
            get { return _existingRecipes; }
        }

        public Recipe CurrentRecipe
        {
            get { return _currentRecipe; }
            set
            {
                _currentRecipe = value;
                NotifyPropertyChanged(nameof(CurrentRecipe));
                NotifyPropertyChanged(nameof(RecipeComment));
            }
        }

        /// <summary>
        /// The copy of the current recipe the recipe settings screen changes.
        /// </summary>
        public Recipe EditedRecipe
        {
            get { return _editedRecipe; }
            set
            {
                _editedRecipe = value;
                NotifyPropertyChanged(nameof(EditedRecipe));
            }
        }

        /// <summary>
        /// The recipe captures, processing and drawings use: the edited one on the recipe settings
        /// screen, the current one elsewhere.
        /// </summary>
        public Recipe ActiveRecipe
        {
            get { return State == ProcessState.RecipeSettings && EditedRecipe != null ? EditedRecipe : CurrentRecipe; }
        }

        public string RecipeComment
        {
            get { return CurrentRecipe?.Comment ?? string.Empty; }
            set
            {
                if (CurrentRecipe != null)
                    CurrentRecipe.Comment = value;
                NotifyPropertyChanged(nameof(RecipeComment));
            }
        }

        /// <summary>
        /// Reads the active recipes with their settings and signatures. The current recipe is
        /// replaced by the version just read under its name, or by the default recipe when its
        /// name is no longer active.
        /// </summary>
        public void ReadRecipes()
        {
            DataTable recipes = SettingsStorage.ReadTable("Recipes", "SELECT * FROM Recipes WHERE UTCDiscardedTime IS NULL ORDER BY Name;");
            Dictionary<string, DataTable> settings = RecipeSettingsTables.ToDictionary(name => name,
                name => SettingsStorage.ReadTable(name, "SELECT * FROM " + name + " WHERE Recipe IN (SELECT Id FROM Recipes WHERE UTCDiscardedTime IS NULL);"));

            List<Recipe> list = new List<Recipe>();
            foreach (DataRow row in recipes.Rows)
            {
                DataSet set = new DataSet();
                DataTable recipeTable = recipes.Clone();
                recipeTable.ImportRow(row);
                set.Tables.Add(recipeTable);
                foreach (KeyValuePair<string, DataTable> table in settings)
                {
                    DataTable part = table.Value.Clone();
                    part.TableName = table.Key;
                    foreach (DataRow settingsRow in table.Value.Select("Recipe = " + row["Id"]))
                        part.ImportRow(settingsRow);
                    set.Tables.Add(part);
                }
                Recipe recipe = new Recipe(set);
                // The Recipes row constructor leaves AutoInc at its default.
                recipe.AutoInc = Convert.ToBoolean(row["AutoInc"]);
                list.Add(recipe);
            }

            string currentName = CurrentRecipe?.Name;
            _existingRecipes = list;
            NotifyPropertyChanged(nameof(ExistingRecipes));
            Recipe current = list.Find(r => r.Name == currentName);
            if (current != null)
                CurrentRecipe = current;
            else
                SetDefaultRecipe();
        }

        /// <summary>
        /// The first active recipe by name becomes the current one.
        /// </summary>
        public void SetDefaultRecipe()
        {
            CurrentRecipe = ExistingRecipes.FirstOrDefault();
        }

        public bool checkIfProtectedRecipe(string name)
        {
            return new RecipeWriter_SQLite().NameIsProtected(name, SettingsStorage);
        }

        public bool GetUserConfirmationToDeleteRecipe(IWin32Window owner)
        {
            return MessageBox.Show(owner, Resources.DeleteRecipe + "?", Application.ProductName, MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK;
        }

        /// <summary>
        /// Stores the recipe signed by the current user. When a recipe with its name is active the
        /// recipe becomes that one's new version (the old row is discarded, Parent points to it);
        /// otherwise it is stored as a new recipe. Returns the id of the row written.
        /// </summary>
        internal long SaveRecipe(Recipe recipe)
        {
            RecipeWriter_SQLite writer = new RecipeWriter_SQLite();
            RecipeSignature signature = new RecipeSignature { User = CurrentUser.Id, WorkFlow = WorkFlowSaved };
            Recipe copy = (Recipe)recipe.Clone();
            copy.CreatedBy = CurrentUser.Id;
            long activeId = writer.GetActiveRecipeIdFromName(copy.Name, SettingsStorage);
            if (activeId >= 0)
            {
                copy.Id = activeId;
                if (!writer.UpdateRecipeIntoStorage(copy, SettingsStorage, signature))
                    throw new ApplicationException(Resources.NoRowsInserted);
                return writer.GetActiveRecipeIdFromName(copy.Name, SettingsStorage);
            }
            copy.RecipeSignatures = new List<RecipeSignature> { signature };
            copy.WorkFlow = signature.WorkFlow;
            long id = writer.WriteRecipeToStorage(copy, SettingsStorage, false);
            if (id < 0)
                throw new ApplicationException(Resources.NoRowsInserted);
            return id;
        }

        /// <summary>
        /// Discards the active recipe with this id. The discard is versioned: a last version
        /// created by and signed for the user who discards it is written, then discarded, so the
        /// audit trail shows who did it.
        /// </summary>
        public void DeleteRecipeById(int id, int userId)
        {
            RecipeWriter_SQLite writer = new RecipeWriter_SQLite();
            Recipe recipe = ExistingRecipes.Find(r => r.Id == id);
            if (recipe == null)
                throw new ApplicationException(Resources.NoRowsUpdated);
            if (writer.NameIsProtected(recipe.Name, SettingsStorage))
                throw new ApplicationException(Resources.NotAllowedToDeleteThisRecipe + " " + recipe.Name);

            RecipeSignature signature = new RecipeSignature { User = userId, WorkFlow = WorkFlowDiscarded };
            Recipe last = (Recipe)recipe.Clone();
            last.CreatedBy = userId;
            if (!writer.UpdateRecipeIntoStorage(last, SettingsStorage, signature))
                throw new ApplicationException(Resources.NoRowsUpdated);
            writer.DeleteRecipeByName(recipe.Name, SettingsStorage, signature);
        }

        /// <summary>
        /// Stores every recipe of an exported recipe file. A name already active is skipped when
        /// skipRepeated, otherwise the user is asked for another name.
        /// </summary>
        public void ImportMethod(string path, bool skipRepeated, HalosContext context)
        {
            foreach (Recipe recipe in RecipeImport.getRecipe(path, context))
            {
                new RecipeFiller_string_XMLNode().saveRecipe(recipe, context, skipRepeated, false);
            }
            context.ReadRecipes();
        }

        #endregion

        #region Result groups

        /// <summary>
        /// The result groups not discarded, by name.
        /// </summary>
        public List<ResultsGroup> ExistingResultGroups
        {
            get
            {
                if (_existingResultGroups == null)
                    _existingResultGroups = ReadResultGroups();
                return _existingResultGroups;
            }
        }

        /// <summary>
        /// Reads the groups again. The screens' group combos reload and select the first group,
        /// which their handlers write into the recipes: the recipes get their groups back, and the
        /// screens select them again on the CurrentRecipe change.
        /// </summary>
        public void UpdateResultsGroup()
        {
            long? currentGroup = CurrentRecipe?.ResultGroup, editedGroup = EditedRecipe?.ResultGroup;
            _existingResultGroups = ReadResultGroups();
            NotifyPropertyChanged(nameof(ExistingResultGroups));
            if (CurrentRecipe == null)
                return;
            CurrentRecipe.ResultGroup = currentGroup;
            if (EditedRecipe != null)
                EditedRecipe.ResultGroup = editedGroup;
            NotifyPropertyChanged(nameof(CurrentRecipe));
        }

        public void btnCreateResultsGroup()
        {
            using (global::Halos.UserControls.AuxiliaryForms.ManageResultsGroups form = new global::Halos.UserControls.AuxiliaryForms.ManageResultsGroups(this))
            {
                form.ShowDialog();
            }
        }

        private List<ResultsGroup> ReadResultGroups()
        {
            DataTable table = ResultsStorage.ReadTable("ResultsGroup", "SELECT Id, Name, Text FROM ResultsGroup WHERE UTCDiscardedTime IS NULL ORDER BY Name;");
            return table.Rows.Cast<DataRow>().Select(r => new ResultsGroup { id = (long)r["Id"], name = r["Name"].ToString(), text = r["Text"].ToString() }).ToList();
        }

        #endregion
    }
}
