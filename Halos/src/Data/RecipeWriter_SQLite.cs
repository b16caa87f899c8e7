/*
 * Saves recipes to SQLite as one row in Recipes, one row in each settings table and one row per
 * signature, all keyed by the id of the new Recipes row. Recipes are versioned rather than
 * rewritten: an update stamps UTCDiscardedTime on the old row and inserts a new row whose Parent
 * is the old id, and a delete only stamps that time on the active rows for a name. The write
 * methods share one order: check the storage type, open a transaction, insert the main row to get
 * an id, insert the daughter rows with that id, then commit. Any exception rolls the whole write
 * back and is reported through the return value.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;

namespace Halos.Data
{
    /// <summary>
    /// The rows a recipe owns are linked only through the Recipe column, which holds the id that
    /// InsertRecipeMainTable returned. Reads therefore have to pick the version whose
    /// UTCDiscardedTime is null to find the active recipe for a name.
    /// </summary>
    public class RecipeWriter_SQLite : RecipeWriter
    {
        #region methods
        /// <summary>
        /// Versions an existing recipe. A clone is written so the caller's object is untouched on
        /// failure; on success the caller's recipe takes the new version's Id, so a second update
        /// of the same object versions the new row.
        /// </summary>
        public override bool UpdateRecipeIntoStorage(Recipe recipe, IStorage storage, RecipeSignature signature)
        {
            // The check compares exact types, so a class derived from StorageSQLite is rejected
            // too. The cast on the Connect line relies on this check having passed.
            if (storage.GetType() != typeof(StorageSQLite))
                throw new ArgumentException("Bad type parameter. Expected:'StorageSQLite' but was " + storage.GetType().ToString(), "RecipeWriter_SQLite.SettingsStorage");

            // The Id is needed to find the row that gets discarded and to become the new row's
            // Parent. OverrideRecipeIntoStorage handles the case with no Id by inserting instead.
            if (!recipe.Id.HasValue)
                throw new ArgumentException("Recipe need a valid Id in order to be updated", "RecipeWriter_SQLite.recipe");

            // Every step below uses this one connection, so all of them run inside the transaction
            // opened next and are committed or rolled back together.
            SQLiteConnection _conn = ((StorageSQLite)storage).Connect() as SQLiteConnection;
            SQLiteTransaction _transaction = _conn.BeginTransaction();

            // Clone the recipe to avoid downstream problems and changes propagation 
            Recipe cRecipe = (Recipe)recipe.Clone();

            try
            {
                // When writing to medium, better to renew some info/
                cRecipe.Guid = Guid.NewGuid().ToString();
                // The signature is added only to the clone. On rollback the caller's list is left
                // as it was, and on success the signature is saved by InsertRecipeSignatures
                // together with the clone's other signatures.
                cRecipe.RecipeSignatures.Add(signature);
                // The new version takes the WorkFlow of the signature that created it. Example: a
                // signature with WorkFlow 3 saves the new Recipes row with WorkFlow 3.
                cRecipe.WorkFlow = signature.WorkFlow;

                // Update mode, insert recipe as a offspring 
                cRecipe.Parent = cRecipe.Id;
                // Insert main table with the corresponding "Parent"
                cRecipe.Id = UpdateRecipeMainTable(_conn, cRecipe);

                // main table entry has been created so it's time to create the daughters
                InsertDaughtersTables(_conn, cRecipe);

                // The commit is reached only after the old row is discarded, the new row is
                // inserted and every daughter table is written. Without the commit, none of these
                // changes is kept.
                _transaction.Commit();
            }
            catch (Exception _ex)
            {
                // A failure in any step lands here, including NoRowsUpdated when the Id matches no
                // row. The rollback restores the old row as active, and the caller only sees
                // false.
                Console.WriteLine("RecipeWriter_SQLite.UpdateRecipeIntoStorage exception caught!!!. " + _ex.Message);
                _transaction.Rollback();
                return false;
            }

            // The caller's recipe now names the active version.
            recipe.Id = cRecipe.Id;
            // Example: a recipe with Id 7 is saved as a new row (say 12) whose Parent is 7, and
            // row 7 is discarded. The caller's recipe then holds Id 12, so calling the update
            // again discards row 12 rather than row 7.
            return true;
        }

        /// <summary>
        /// Works like UpdateRecipeIntoStorage, but also accepts a recipe with no Id and returns the
        /// new id, or -1 on failure, instead of a bool.
        /// </summary>
        public override long OverrideRecipeIntoStorage(Recipe recipe, IStorage storage, RecipeSignature signature)
        {
            // The type check runs before the connection is opened, so a wrong storage throws
            // ArgumentException to the caller rather than returning -1.
            if (storage.GetType() != typeof(StorageSQLite))
                throw new ArgumentException("Bad type parameter. Expected:'StorageSQLite' but was " + storage.GetType().ToString(), "RecipeWriter_SQLite.SettingsStorage");

            SQLiteConnection _conn = ((StorageSQLite)storage).Connect() as SQLiteConnection;
            SQLiteTransaction _transaction = _conn.BeginTransaction();

            // Clone the recipe to avoid downstream problems and changes propagation 
            Recipe cRecipe = (Recipe)recipe.Clone();

            // The Guid, signature and WorkFlow are changed on the clone only, so the caller's
            // recipe is left as it was if this block fails.
            try
            {
                // When writing to medium, better to renew some info/
                cRecipe.Guid = Guid.NewGuid().ToString();
                // The signature is added whether or not the recipe has an Id, so even a first-time
                // insert through this path records a signature row.
                cRecipe.RecipeSignatures.Add(signature);
                cRecipe.WorkFlow = signature.WorkFlow;

                // Update mode, insert recipe as a offspring 
                if (cRecipe.Id.HasValue)
                    cRecipe.Parent = cRecipe.Id;

                // Insert main table with the corresponding "Parent"; without an Id there is no old
                // row to discard, so the recipe is inserted as a new one.
                cRecipe.Id = cRecipe.Id.HasValue ? UpdateRecipeMainTable(_conn, cRecipe) : InsertRecipeMainTable(_conn, cRecipe);

                // main table entry has been created so it's time to create the daughters
                InsertDaughtersTables(_conn, cRecipe);

                // The commit covers both the discard of the old row, when there was one, and every
                // insert made after it.
                _transaction.Commit();
            }
            catch (Exception _ex)
            {
                Console.WriteLine("RecipeWriter_SQLite.WriteRecipeToStorage exception caught!!!. " + _ex.Message);
                // The -1 returned here matches the failure value of WriteRecipeToStorage. The
                // caller's recipe keeps its old Id, because the Id is copied back only after this
                // block succeeds.
                _transaction.Rollback();
                return -1;
            }

            // The caller's recipe now names the active version, as the returned Id does.
            recipe.Id = cRecipe.Id;
            // Id always has a value at this point, because both UpdateRecipeMainTable and
            // InsertRecipeMainTable return a long and this line runs only after the commit.
            return cRecipe.Id.Value;
        }

        /// <summary>
        /// Inserts a new, unversioned recipe without cloning it and without setting a Parent. It
        /// returns the new id, or -1 if the transaction failed.
        /// </summary>
        public override long WriteRecipeToStorage(Recipe recipe, IStorage storage, bool overWriteProtectedRecipes)
        {
            // The protection check runs before the storage type check, and because & does not
            // short-circuit it queries storage even when overWriteProtectedRecipes is true. Only a
            // protected name with the flag false throws.
            if (NameIsProtected(recipe.Name, storage) & !overWriteProtectedRecipes)
                throw new ApplicationException(global::Halos.Properties.Resources.NotAllowedToModifyThisRecipe + " " + recipe.Name);

            // Any ApplicationException from the protection check and any ArgumentException from
            // this check are thrown to the caller. Only failures inside the transaction become -1.
            if (storage.GetType() != typeof(StorageSQLite))
                throw new ArgumentException("Bad type parameter. Expected:'StorageSQLite' but was " + storage.GetType().ToString(), "RecipeWriter_SQLite.SettingsStorage");

            SQLiteConnection _conn = ((StorageSQLite)storage).Connect() as SQLiteConnection;
            SQLiteTransaction _transaction = _conn.BeginTransaction();

            // The caller's recipe is changed in place. Its Guid is renewed before the insert, and
            // it stays renewed even if the insert is then rolled back.
            try
            {
                // When writing to medium, better to renew the info
                recipe.Guid = Guid.NewGuid().ToString();

                // Insert main table
                recipe.Id = InsertRecipeMainTable(_conn, recipe);

                // main table entry has been created so it's time to create the daughters
                InsertDaughtersTables(_conn, recipe);

                // The caller's recipe received the new Id before the daughter inserts ran. If a
                // daughter insert fails, the rollback removes the row, but recipe.Id still holds
                // that id.
                _transaction.Commit();
            }
            catch (Exception _ex)
            {
                Console.WriteLine("RecipeWriter_SQLite.WriteRecipeToStorage exception caught!!!. " + _ex.Message);
                // The exception is only written to the console. The caller must check for -1 to
                // notice the failure.
                _transaction.Rollback();
                return -1;
            }

            // This line runs only when the transaction committed, so the Id is the rowid of the
            // Recipes row that was just inserted.
            return recipe.Id.Value;
        }

        /// <summary>
        /// A name counts as protected when it appears in ProtectedMethods. An empty or whitespace
        /// result from the query is read as not protected.
        /// </summary>
        public override bool NameIsProtected(string name, IStorage storage)
        {
            // A null name is searched as an empty string. Each single quote is doubled so the name
            // stays inside the SQL string literal. Example: O'Brien becomes O''Brien.
            return !string.IsNullOrWhiteSpace(storage.ReadString("Select Name From ProtectedMethods Where Name = '" + (name ?? string.Empty).Replace("'", "''") + "';"));
        }

        /// <summary>
        /// Soft delete: rows are never removed. Every active row with this name gets a discard
        /// time, so the name no longer has an active version.
        /// </summary>
        public override void DeleteRecipeByName(string name, IStorage storage, RecipeSignature signature)
        {
            if (storage.GetType() != typeof(StorageSQLite))
                throw new ArgumentException("Bad type parameter. Expected:'StorageSQLite' but was " + storage.GetType().ToString(), "RecipeWriter_SQLite.SettingsStorage");

            StorageSQLite _storage = (StorageSQLite)storage;
            SQLiteConnection _conn = _storage.Connect() as SQLiteConnection;

            // A protected name throws before a transaction is opened, so nothing is written.
            if (NameIsProtected(name, _storage))
                throw new ApplicationException(global::Halos.Properties.Resources.NotAllowedToDeleteThisRecipe + " " + name);
            else
            {
                // The using block disposes the transaction. The explicit Rollback in the catch
                // undoes the update before that happens.
                using (SQLiteTransaction _transaction = _conn.BeginTransaction())
                {
                    try
                    {
                        // Only rows that are still active (UTCDiscardedTime is null) are stamped,
                        // so the discard time of earlier versions is kept.
                        string _sqlCommand = "UPDATE Recipes set UTCDiscardedTime = @UTCDiscardedTime WHERE Name = @Name and UTCDiscardedTime is null;";

                        List<SQLiteParameter> parameters = new List<SQLiteParameter>();
                        // The discard time is stored as UTC text in a fixed, sortable format with
                        // milliseconds, the same format UpdateRecipeMainTable writes.
                        parameters.Add(new SQLiteParameter("@UTCDiscardedTime", DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss.fff")));
                        parameters.Add(new SQLiteParameter("@Name", name ?? string.Empty));

                        using (SQLiteCommand command = new SQLiteCommand(_sqlCommand, _conn))
                        {
                            foreach (SQLiteParameter _parameter in parameters)
                                command.Parameters.Add(_parameter);

                            // Zero rows means no active recipe has this name. The exception is
                            // caught below, so the caller sees no error in that case either.
                            if (command.ExecuteNonQuery() <= 0)
                                throw new ApplicationException(global::Halos.Properties.Resources.NoRowsUpdated);
                        }

                        _transaction.Commit();
                    }
                    catch (Exception _ex)
                    {
                        Console.WriteLine("RecipeWriter_SQLite.DeleteRecipeByName exception caught!!!. " + _ex.Message);
                        // The exception is only logged. The method returns normally whether or not
                        // any rows were discarded.
                        _transaction.Rollback();
                    }
                }
            }
        }

        /// <summary>
        /// Transaction is open , note that there is no roolback even in case of exception so calling function has to take resposability of rolling it back or commiting
        /// </summary>
        /// <param name="_conn"></param>
        /// <param name="recipe"></param>
        public void InsertDaughtersTables(SQLiteConnection _conn, Recipe recipe)
        {
            // Every daughter insert reads recipe.Id for its Recipe column, so this method must run
            // only after the main table insert has set that Id.
            InsertRecipeCandidateContoursSettings(_conn, recipe);
            InsertRecipeCaptureSettings(_conn, recipe);
            InsertCenterCandidatesSettings(_conn, recipe);
            InsertHougTransformSettings(_conn, recipe);
            InsertInterpolatedContoursSettings(_conn, recipe);
            // Null entries in RecipeSignatures are skipped inside this call, and each remaining
            // signature becomes its own row.
            InsertRecipeSignatures(_conn, recipe);
            InsertSegmentationSettings(_conn, recipe);
            InsertValidContoursSettings(_conn, recipe);
        }

        /// <summary>
        /// Returns -1 when the type check passes but no single active row can be parsed, so -1
        /// stands for "not found" as well as for any read error.
        /// </summary>
        public override long GetActiveRecipeIdFromName(string name, IStorage storage)
        {
            long _id = -1;

            if (storage.GetType() != typeof(StorageSQLite))
                throw new ArgumentException("Bad type parameter. Expected:'StorageSQLite' but was " + storage.GetType().ToString(), "RecipeWriter_SQLite.SettingsStorage");

            // Quotes are doubled as in NameIsProtected, and only the row with no discard time is
            // selected.
            string _sqlCommand = "Select * from Recipes Where name ='" + (name ?? string.Empty).Replace("'", "''") + "' and UTCDiscardedTime is null;";
            try
            {
                // Whatever string ReadString yields for this query is parsed as a long. A null,
                // empty or non-numeric result throws here.
                _id = long.Parse(storage.ReadString(_sqlCommand));
            }
            catch
            {
                // Every exception from the read or the parse, not only FormatException, is turned
                // into -1.
                _id = -1;
            }

            return _id;
        }
        #endregion

        #region private methods
        /// <summary>
        /// The Old recipe (the one to be updated) is marked with a UTCDiscardedTime and the recipe is then inserted
        /// as a new register. Transaction is open , no roolback even in case of exception 
        /// so calling function has to take resposability of rolling it back or commiting
        /// </summary>
        /// <param name="_conn"></param>
        /// <param name="recipe"></param>
        /// <returns>longid of the inserted recipe</returns>
        private long UpdateRecipeMainTable(SQLiteConnection _conn, Recipe recipe)
        {
            // The Id is written straight into the SQL, and only the discard time is passed as a
            // parameter. The update does not require the row to be active, so an already discarded
            // row is stamped again.
            string _sqlCommand = "UPDATE Recipes set UTCDiscardedTime = @UTCDiscardedTime WHERE ID = " + recipe.Id.ToString() + ";";

            List<SQLiteParameter> parameters = new List<SQLiteParameter>();
            parameters.Add(new System.Data.SQLite.SQLiteParameter("@UTCDiscardedTime", DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss.fff")));

            using (SQLiteCommand _command = new SQLiteCommand(_sqlCommand, _conn))
            {
                foreach (SQLiteParameter _parameter in parameters)
                    _command.Parameters.Add(_parameter);

                // If no row has this Id, NoRowsUpdated is thrown before anything is inserted, and
                // the caller's catch rolls back.
                if (_command.ExecuteNonQuery() <= 0)
                    throw new ApplicationException(global::Halos.Properties.Resources.NoRowsUpdated);
            }

            // The discard and the insert run on the same connection and transaction, so the old
            // version is never left discarded without a new version. The new row's id is returned
            // as the update's result.
            return this.InsertRecipeMainTable(_conn, recipe);
        }

        /// <summary>
        /// Transaction is open , no roolback even in case of exception so calling function has to take resposability of rolling it back or commiting
        /// </summary>
        /// <param name="_conn"></param>
        /// <param name="recipe"></param>
        /// <returns>longid of the inserted recipe</returns>
        private long InsertRecipeMainTable(SQLiteConnection _conn, Recipe recipe)
        {
            // The column list and the placeholder list are built side by side, one pair per field,
            // so the two lists always have the same length and order.
            String _sqlCommand = "INSERT INTO Recipes ";
            String _sqlFields = string.Empty;
            String _sqlValues = string.Empty;
            List<SQLiteParameter> parameters = new List<SQLiteParameter>();


            string pName = "@Guid";
            // A recipe with no Guid gets one here, so no Recipes row is written without a Guid,
            // even through WriteRecipeToStorage.
            if (string.IsNullOrWhiteSpace(recipe.Guid))
                recipe.Guid = Guid.NewGuid().ToString();
            Object _value = recipe.Guid;
            _sqlFields = _sqlFields + "Guid";
            _sqlValues = _sqlValues + pName;
            parameters.Add(new SQLiteParameter(pName, _value));

            pName = "@Name";
            _value = recipe.Name;
            _sqlFields = _sqlFields + ", Name";
            _sqlValues = _sqlValues + ", " + pName;
            parameters.Add(new SQLiteParameter(pName, _value));

            pName = "@AutoInc";
            _value = recipe.AutoInc;
            _sqlFields = _sqlFields + ", AutoInc";
            _sqlValues = _sqlValues + ", " + pName;
            parameters.Add(new SQLiteParameter(pName, _value));

            pName = "@Comment";
            _value = recipe.Comment;
            _sqlFields = _sqlFields + ", Comment";
            _sqlValues = _sqlValues + ", " + pName; ;
            parameters.Add(new SQLiteParameter(pName, _value));

            pName = "@CreatedBy";
            // A missing CreatedBy is stored as -1 instead of NULL. ResultGroup below follows the
            // same rule.
            if (recipe.CreatedBy.HasValue)
                _value = recipe.CreatedBy.Value;
            else
                _value = -1;
            _sqlFields = _sqlFields + ", CreatedBy";
            _sqlValues = _sqlValues + ", " + pName; ;
            parameters.Add(new SQLiteParameter(pName, _value));


            pName = "@ResultGroup";
            if (recipe.ResultGroup.HasValue)
                _value = recipe.ResultGroup.Value;
            else
                _value = -1;
            _sqlFields = _sqlFields + ", ResultGroup";
            _sqlValues = _sqlValues + ", " + pName; ;
            parameters.Add(new SQLiteParameter(pName, _value));

            // The Parent column is left out when there is no parent, so WriteRecipeToStorage and a
            // first insert through OverrideRecipeIntoStorage produce rows whose Parent is whatever
            // the table defaults it to.
            if (recipe.Parent.HasValue)
            {
                pName = "@Parent";
                _value = recipe.Parent.Value;
                _sqlFields = _sqlFields + ", Parent";
                _sqlValues = _sqlValues + ", " + pName;
                parameters.Add(new SQLiteParameter(pName, _value));
            }

            pName = "@CreationTime";
            // CreationTime is taken from local time, while discard times are stored in UTC, so the
            // two columns are not in the same time zone.
            _value = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff");
            _sqlFields = _sqlFields + ", CreationTime";
            _sqlValues = _sqlValues + ", " + pName;
            parameters.Add(new SQLiteParameter(pName, _value));

            pName = "@DrawingColors";
            // Six colors are saved in one column as their ToString results joined by '#', in this
            // fixed order. A reader must split on '#' and expect six parts in the same order.
            _value = recipe.ColorForAutomaticHalo.ToString() + "#" + recipe.ColorForManualHalo.ToString() + "#" + recipe.ColorForHaloNumber.ToString() + "#" + recipe.ColorForImageDiameter.ToString() + "#" + recipe.ColorForPlateDiameter.ToString() + "#" + recipe.ColorForExpectedCenterArea.ToString();
            _sqlFields = _sqlFields + ", DrawingColors";
            _sqlValues = _sqlValues + ", " + pName;
            parameters.Add(new SQLiteParameter(pName, _value));

            // The discard time is written only when it is later than the cutoff in this check. A
            // default DateTime falls below the cutoff, so new versions are saved as active.
            if (recipe.UtcDiscardedTime > new DateTime(2010, 1, 1))
            {
                pName = "@UtcDiscardedTime";
                _value = recipe.UtcDiscardedTime.ToString("yyyy-MM-dd HH:mm:ss.fff");
                _sqlFields = _sqlFields + ", UtcDiscardedTime";
                _sqlValues = _sqlValues + ", " + pName;
                parameters.Add(new SQLiteParameter(pName, _value));
            }

            pName = "@WorkFlow";
            _value = recipe.WorkFlow;
            _sqlFields = _sqlFields + ", WorkFlow";
            _sqlValues = _sqlValues + ", " + pName;
            parameters.Add(new SQLiteParameter(pName, _value));

            // Example: with a Parent and no discard time, this yields INSERT INTO Recipes (Guid,
            // Name, AutoInc, Comment, CreatedBy, ResultGroup, Parent, CreationTime, DrawingColors,
            // WorkFlow) VALUES (@Guid, ..., @WorkFlow);
            _sqlCommand = _sqlCommand + "(" + _sqlFields + ") VALUES (" + _sqlValues + ");";

            using (SQLiteCommand _command = new SQLiteCommand(_sqlCommand, _conn))
            {
                foreach (SQLiteParameter _parameter in parameters)
                    _command.Parameters.Add(_parameter);

                // Unlike the daughter inserts, this insert checks the affected row count, because
                // the id read next would be meaningless without a new row.
                if (_command.ExecuteNonQuery() <= 0)
                    throw new ApplicationException(global::Halos.Properties.Resources.NoRowsInserted);
            }

            // In SQLite, last_insert_rowid() returns the rowid of the latest insert on this
            // connection. It must run right after the INSERT above, before any daughter insert
            // changes it.
            using (SQLiteCommand _command = new SQLiteCommand("SELECT last_insert_rowid();", _conn))
            {
                SQLiteDataReader _reader = _command.ExecuteReader();

                // SQLite returns the rowid as a 64-bit integer, which is why the value can be cast
                // directly to long.
                if (_reader.HasRows && _reader.Read())
                    return (long)_reader[0];
                else
                    throw new ApplicationException(global::Halos.Properties.Resources.LastRowIdNotFound);
            }
        }

        /// <summary>
        /// Transaction is open , no roolback even in case of exception so calling function has to take resposability of rolling it back or commiting
        /// </summary>
        /// <param name="_conn"></param>
        /// <param name="recipe"></param>
        private void InsertRecipeCandidateContoursSettings(SQLiteConnection _conn, Recipe recipe)
        {
            String _sqlCommand = "INSERT INTO CandidateContoursSettings ";
            String _sqlFields = string.Empty;
            String _sqlValues = string.Empty;
            List<SQLiteParameter> parameters = new List<SQLiteParameter>();

            string pName = "@Recipe";
            // recipe.Id is boxed as a nullable long. When it has a value, the column receives that
            // id.
            Object _value = recipe.Id;
            _sqlFields = _sqlFields + "Recipe";
            _sqlValues = _sqlValues + pName;
            parameters.Add(new SQLiteParameter(pName, _value));

            pName = "@TangentTol";
            _value = recipe.CandidateContoursSettings.TangentTol;
            _sqlFields = _sqlFields + ", TangentTol";
            _sqlValues = _sqlValues + ", " + pName;
            parameters.Add(new SQLiteParameter(pName, _value));

            _sqlCommand = _sqlCommand + "(" + _sqlFields + ") VALUES (" + _sqlValues + ");";

            using (SQLiteCommand _command = new SQLiteCommand(_sqlCommand, _conn))
            {
                foreach (SQLiteParameter _parameter in parameters)
                    _command.Parameters.Add(_parameter);

                // The affected row count is not checked here, unlike the main insert. A failure
                // shows up only as an exception, which the caller's transaction handling deals
                // with.
                _command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Transaction is open , no roolback even in case of exception so calling function has to take resposability of rolling it back or commiting
        /// </summary>
        /// <param name="_conn"></param>
        /// <param name="recipe"></param>
        private void InsertRecipeCaptureSettings(SQLiteConnection _conn, Recipe recipe)
        {
            string _sqlCommand = "INSERT INTO CaptureSettings ";
            string _sqlFields = string.Empty;
            string _sqlValues = string.Empty;
            List<SQLiteParameter> parameters = new List<SQLiteParameter>();

            string pName = "@Recipe";
            Object _value = recipe.Id;
            _sqlFields = _sqlFields + "Recipe";
            _sqlValues = _sqlValues + pName;
            parameters.Add(new SQLiteParameter(pName, _value));

            pName = "@ImageDiameter";
            // The capture fields are copied one to one into columns of the same name. The only
            // difference is that the AutoExposure property is saved in the Autoexposure column.
            _value = recipe.CaptureSettings.ImageDiameter;
            _sqlFields = _sqlFields + ", ImageDiameter";
            _sqlValues = _sqlValues + ", " + pName;
            parameters.Add(new SQLiteParameter(pName, _value));

            pName = "@PlateDiameter";
            _value = recipe.CaptureSettings.PlateDiameter;
            _sqlFields = _sqlFields + ", PlateDiameter";
            _sqlValues = _sqlValues + ", " + pName;
            parameters.Add(new SQLiteParameter(pName, _value));

            pName = "@PlateOffsetX";
            _value = recipe.CaptureSettings.PlateOffsetX;
            _sqlFields = _sqlFields + ", PlateOffsetX";
            _sqlValues = _sqlValues + ", " + pName;
            parameters.Add(new SQLiteParameter(pName, _value));

            pName = "@PlateOffsetY";
            _value = recipe.CaptureSettings.PlateOffsetY;
            _sqlFields = _sqlFields + ", PlateOffsetY";
            _sqlValues = _sqlValues + ", " + pName;
            parameters.Add(new SQLiteParameter(pName, _value));

            pName = "@PxlScaledSize";
            _value = recipe.CaptureSettings.PxlScaledSize;
            _sqlFields = _sqlFields + ", PxlScaledSize";
            _sqlValues = _sqlValues + ", " + pName;
            parameters.Add(new SQLiteParameter(pName, _value));

            pName = "@Smoothing";
            _value = recipe.CaptureSettings.Smoothing;
            _sqlFields = _sqlFields + ", Smoothing";
            _sqlValues = _sqlValues + ", " + pName;
            parameters.Add(new SQLiteParameter(pName, _value));

            pName = "@LightingMode";
            _value = recipe.CaptureSettings.LightingMode;
            _sqlFields = _sqlFields + ", LightingMode";
            _sqlValues = _sqlValues + ", " + pName;
            parameters.Add(new SQLiteParameter(pName, _value));


            pName = "@Autoexposure";
            _value = recipe.CaptureSettings.AutoExposure;
            _sqlFields = _sqlFields + ", Autoexposure";
            _sqlValues = _sqlValues + ", " + pName;
            parameters.Add(new SQLiteParameter(pName, _value));

            pName = "@ExposureValue";
            _value = recipe.CaptureSettings.ExposureValue;
            _sqlFields = _sqlFields + ", ExposureValue";
            _sqlValues = _sqlValues + ", " + pName;
            parameters.Add(new SQLiteParameter(pName, _value));

            _sqlCommand = _sqlCommand + "(" + _sqlFields + ") VALUES (" + _sqlValues + ");";

            using (SQLiteCommand _command = new SQLiteCommand(_sqlCommand, _conn))
            {
                foreach (SQLiteParameter _parameter in parameters)
                    _command.Parameters.Add(_parameter);

                // This command runs in the open transaction, so its row is rolled back along with
                // the main row if a later daughter insert fails.
                _command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Transaction is open , no roolback even in case of exception so calling function has to take resposability of rolling it back or commiting
        /// </summary>
        /// <param name="_conn"></param>
        /// <param name="recipe"></param>
        private void InsertCenterCandidatesSettings(SQLiteConnection _conn, Recipe recipe)
        {
            String _sqlCommand = "INSERT INTO CenterCandidatesSettings ";
            String _sqlFields = string.Empty;
            String _sqlValues = string.Empty;
            List<SQLiteParameter> parameters = new List<SQLiteParameter>();

            string pName = "@Recipe";
            Object _value = recipe.Id;
            _sqlFields = _sqlFields + "Recipe";
            _sqlValues = _sqlValues + pName;
            parameters.Add(new SQLiteParameter(pName, _value));

            pName = "@LayoutDiameter";
            // Like every daughter table, this table gets exactly one row per recipe version, keyed
            // by the new id.
            _value = recipe.CenterCandidatesSettings.LayoutDiameter;
            _sqlFields = _sqlFields + ", LayoutDiameter";
            _sqlValues = _sqlValues + ", " + pName;
            parameters.Add(new SQLiteParameter(pName, _value));

            pName = "@LayoutTolerance";
            _value = recipe.CenterCandidatesSettings.LayoutTolerance;
            _sqlFields = _sqlFields + ", LayoutTolerance";
            _sqlValues = _sqlValues + ", " + pName;
            parameters.Add(new SQLiteParameter(pName, _value));

            pName = "@MaxPeakRatio";
            _value = recipe.CenterCandidatesSettings.MaxPeakRatio;
            _sqlFields = _sqlFields + ", MaxPeakRatio";
            _sqlValues = _sqlValues + ", " + pName;
            parameters.Add(new SQLiteParameter(pName, _value));

            pName = "@MinPeakDistance";
            _value = recipe.CenterCandidatesSettings.MinPeakDistance;
            _sqlFields = _sqlFields + ", MinPeakDistance";
            _sqlValues = _sqlValues + ", " + pName;
            parameters.Add(new SQLiteParameter(pName, _value));

            _sqlCommand = _sqlCommand + "(" + _sqlFields + ") VALUES (" + _sqlValues + ");";

            using (SQLiteCommand _command = new SQLiteCommand(_sqlCommand, _conn))
            {
                foreach (SQLiteParameter _parameter in parameters)
                    _command.Parameters.Add(_parameter);

                _command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Transaction is open , no roolback even in case of exception so calling function has to take resposability of rolling it back or commiting
        /// </summary>
        /// <param name="_conn"></param>
        /// <param name="recipe"></param>
        private void InsertHougTransformSettings(SQLiteConnection _conn, Recipe recipe)
        {
            String _sqlCommand = "INSERT INTO HougTransformSettings ";
            String _sqlFields = string.Empty;
            String _sqlValues = string.Empty;
            List<SQLiteParameter> parameters = new List<SQLiteParameter>();

            string pName = "@Recipe";
            Object _value = recipe.Id;
            _sqlFields = _sqlFields + "Recipe";
            _sqlValues = _sqlValues + pName;
            parameters.Add(new SQLiteParameter(pName, _value));


            pName = "@Oversize";
            // The table and column names must match the schema exactly as spelled here, because
            // they are written into the SQL as literal text.
            _value = recipe.HougTransformSettings.Oversize;
            _sqlFields = _sqlFields + ", Oversize";
            _sqlValues = _sqlValues + ", " + pName;
            parameters.Add(new SQLiteParameter(pName, _value));

            pName = "@TangentBase";
            _value = recipe.HougTransformSettings.TangentBase;
            _sqlFields = _sqlFields + ", TangentBase";
            _sqlValues = _sqlValues + ", " + pName;
            parameters.Add(new SQLiteParameter(pName, _value));

            _sqlCommand = _sqlCommand + "(" + _sqlFields + ") VALUES (" + _sqlValues + ");";

            using (SQLiteCommand _command = new SQLiteCommand(_sqlCommand, _conn))
            {
                foreach (SQLiteParameter _parameter in parameters)
                    _command.Parameters.Add(_parameter);

                _command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Transaction is open , no roolback even in case of exception so calling function has to take resposability of rolling it back or commiting
        /// </summary>
        /// <param name="_conn"></param>
        /// <param name="recipe"></param>
        private void InsertInterpolatedContoursSettings(SQLiteConnection _conn, Recipe recipe)
        {
            String _sqlCommand = "INSERT INTO InterpolatedContoursSettings ";
            String _sqlFields = string.Empty;
            String _sqlValues = string.Empty;
            List<SQLiteParameter> parameters = new List<SQLiteParameter>();

            string pName = "@Recipe";
            Object _value = recipe.Id;
            _sqlFields = _sqlFields + "Recipe";
            _sqlValues = _sqlValues + pName;
            parameters.Add(new SQLiteParameter(pName, _value));

            pName = "@MaxInterpolated";
            _value = recipe.InterpolatedContoursSettings.MaxInterpolated;
            _sqlFields = _sqlFields + ", MaxInterpolated";
            _sqlValues = _sqlValues + ", " + pName;
            parameters.Add(new SQLiteParameter(pName, _value));

            pName = "@Roudness";
            // The property and the column share the spelling Roudness, and that spelling must
            // match the schema.
            _value = recipe.InterpolatedContoursSettings.Roudness;
            _sqlFields = _sqlFields + ", Roudness";
            _sqlValues = _sqlValues + ", " + pName;
            parameters.Add(new SQLiteParameter(pName, _value));


            _sqlCommand = _sqlCommand + "(" + _sqlFields + ") VALUES (" + _sqlValues + ");";

            using (SQLiteCommand _command = new SQLiteCommand(_sqlCommand, _conn))
            {
                foreach (SQLiteParameter _parameter in parameters)
                    _command.Parameters.Add(_parameter);

                _command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Transaction is open , no roolback even in case of exception so calling function has to take resposability of rolling it back or commiting
        /// </summary>
        /// <param name="_conn"></param>
        /// <param name="recipe"></param>
        private void InsertRecipeSignatures(SQLiteConnection _conn, Recipe recipe)
        {
            // The field and value strings are reset for each signature, so every INSERT lists only
            // its own columns.
            String _sqlCommand;
            String _sqlFields = string.Empty;
            String _sqlValues = string.Empty;
            List<SQLiteParameter> parameters;

            foreach (RecipeSignature _signature in recipe.RecipeSignatures)
            {
                // Null signatures are skipped, so a null signature passed to the update paths adds
                // no row.
                if (_signature != null)
                {
                    _sqlCommand = "INSERT INTO RecipeSignatures ";
                    parameters = new List<SQLiteParameter>();
                    _sqlFields = string.Empty;
                    _sqlValues = string.Empty;

                    string pName = "@Recipe";
                    Object _value = recipe.Id;
                    // Plain assignments start the lists for each signature, so nothing is carried
                    // over from the previous signature.
                    _sqlFields = "Recipe";
                    _sqlValues = pName;
                    parameters.Add(new SQLiteParameter(pName, _value));

                    pName = "@CreationTime";
                    // The signature keeps both a local and a UTC creation time. Both are stored as
                    // text in the same millisecond format.
                    _value = _signature.CreationTime.ToString("yyyy-MM-dd HH:mm:ss.fff");
                    _sqlFields = _sqlFields + ", CreationTime";
                    _sqlValues = _sqlValues + ", " + pName; ;
                    parameters.Add(new SQLiteParameter(pName, _value));

                    pName = "@User";
                    _value = _signature.User;
                    _sqlFields = _sqlFields + ", User";
                    _sqlValues = _sqlValues + ", " + pName; ;
                    parameters.Add(new SQLiteParameter(pName, _value));

                    pName = "@UtcCreationTime";
                    _value = _signature.UtcCreationTime.ToString("yyyy-MM-dd HH:mm:ss.fff");
                    _sqlFields = _sqlFields + ", UtcCreationTime";
                    _sqlValues = _sqlValues + ", " + pName; ;
                    parameters.Add(new SQLiteParameter(pName, _value));

                    pName = "@WorkFlow";
                    _value = _signature.WorkFlow;
                    _sqlFields = _sqlFields + ", WorkFlow";
                    _sqlValues = _sqlValues + ", " + pName;
                    parameters.Add(new SQLiteParameter(pName, _value));

                    _sqlCommand = _sqlCommand + "(" + _sqlFields + ") VALUES (" + _sqlValues + ");";

                    using (SQLiteCommand _command = new SQLiteCommand(_sqlCommand, _conn))
                    {
                        foreach (SQLiteParameter _parameter in parameters)
                            _command.Parameters.Add(_parameter);

                        // One INSERT is run per signature. An empty list writes no rows and raises
                        // no error.
                        _command.ExecuteNonQuery();
                    }
                }
            }
        }

        /// <summary>
        /// Transaction is open , no roolback even in case of exception so calling function has to take resposability of rolling it back or commiting
        /// </summary>
        /// <param name="_conn"></param>
        /// <param name="recipe"></param>
        private void InsertSegmentationSettings(SQLiteConnection _conn, Recipe recipe)
        {
            String _sqlCommand = "INSERT INTO SegmentationSettings ";
            String _sqlFields = string.Empty;
            String _sqlValues = string.Empty;
            List<SQLiteParameter> parameters = new List<SQLiteParameter>();

            string pName = "@Recipe";
            Object _value = recipe.Id;
            _sqlFields = _sqlFields + "Recipe";
            _sqlValues = _sqlValues + pName;
            parameters.Add(new SQLiteParameter(pName, _value));


            pName = "@FilterString";
            // FilterString is passed as a parameter, so any quotes or separators in it reach the
            // column unchanged.
            _value = recipe.SegmentationSettings.FilterString;
            _sqlFields = _sqlFields + ", FilterString";
            _sqlValues = _sqlValues + ", " + pName;
            parameters.Add(new SQLiteParameter(pName, _value));

            pName = "@Threshold";
            _value = recipe.SegmentationSettings.Threshold;
            _sqlFields = _sqlFields + ", Threshold";
            _sqlValues = _sqlValues + ", " + pName;
            parameters.Add(new SQLiteParameter(pName, _value));

            pName = "@ThresholdRange";
            _value = recipe.SegmentationSettings.ThresholdRange;
            _sqlFields = _sqlFields + ", ThresholdRange";
            _sqlValues = _sqlValues + ", " + pName;
            parameters.Add(new SQLiteParameter(pName, _value));

            pName = "@ContourMode";
            _value = recipe.SegmentationSettings.ContourMode;
            _sqlFields = _sqlFields + ", ContourMode";
            _sqlValues = _sqlValues + ", " + pName;
            parameters.Add(new SQLiteParameter(pName, _value));


            _sqlCommand = _sqlCommand + "(" + _sqlFields + ") VALUES (" + _sqlValues + ");";

            using (SQLiteCommand _command = new SQLiteCommand(_sqlCommand, _conn))
            {
                foreach (SQLiteParameter _parameter in parameters)
                    _command.Parameters.Add(_parameter);

                _command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Transaction is open , no roolback even in case of exception so calling function has to take resposability of rolling it back or commiting
        /// </summary>
        /// <param name="_conn"></param>
        /// <param name="recipe"></param>
        private void InsertValidContoursSettings(SQLiteConnection _conn, Recipe recipe)
        {
            String _sqlCommand = "INSERT INTO ValidContoursSettings ";
            String _sqlFields = string.Empty;
            String _sqlValues = string.Empty;
            List<SQLiteParameter> parameters = new List<SQLiteParameter>();

            string pName = "@Recipe";
            Object _value = recipe.Id;
            _sqlFields = _sqlFields + "Recipe";
            _sqlValues = _sqlValues + pName;
            parameters.Add(new SQLiteParameter(pName, _value));

            pName = "@FirstHaloOrientation";
            // The four validation fields are stored in the order shown, all in one row tied to
            // recipe.Id.
            _value = recipe.ValidContoursSettings.FirstHaloOrientation;
            _sqlFields = _sqlFields + ", FirstHaloOrientation";
            _sqlValues = _sqlValues + ", " + pName;
            parameters.Add(new SQLiteParameter(pName, _value));

            pName = "@HalosCount";
            _value = recipe.ValidContoursSettings.HalosCount;
            _sqlFields = _sqlFields + ", HalosCount";
            _sqlValues = _sqlValues + ", " + pName;
            parameters.Add(new SQLiteParameter(pName, _value));

            pName = "@MaxHaloDiam";
            _value = recipe.ValidContoursSettings.MaxHaloDiam;
            _sqlFields = _sqlFields + ", MaxHaloDiam";
            _sqlValues = _sqlValues + ", " + pName;
            parameters.Add(new SQLiteParameter(pName, _value));

            pName = "@MinHaloDiam";
            _value = recipe.ValidContoursSettings.MinHaloDiam;
            _sqlFields = _sqlFields + ", MinHaloDiam";
            _sqlValues = _sqlValues + ", " + pName;
            parameters.Add(new SQLiteParameter(pName, _value));


            _sqlCommand = _sqlCommand + "(" + _sqlFields + ") VALUES (" + _sqlValues + ");";

            using (SQLiteCommand _command = new SQLiteCommand(_sqlCommand, _conn))
            {
                foreach (SQLiteParameter _parameter in parameters)
                    _command.Parameters.Add(_parameter);

                // This is the last daughter insert InsertDaughtersTables makes. When it returns,
                // the caller may commit.
                _command.ExecuteNonQuery();
            }
        }
        #endregion
    }
}
