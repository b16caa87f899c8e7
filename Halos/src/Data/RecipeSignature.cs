/*
 * Holds one recipe signature record: ids of the recipe, user and workflow plus local and UTC
 * creation times. A constructor reads these from a storage row, and Clone copies every field.
 */
using System;
using System.Data;

namespace Halos.Data
{
    public class RecipeSignature : ICloneable
    {
        private long? _id;
        private long? _recipe;
        private long? _user;
        private DateTime _utcCreationTime;
        private DateTime _creationTime;
        private long? _workFlow;

        public long? Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public long? Recipe
        {
            get { return _recipe; }
            set { _recipe = value; }
        }

        public long? User
        {
            get { return _user; }
            set { _user = value; }
        }

        public DateTime UtcCreationTime
        {
            get { return _utcCreationTime; }
            set { _utcCreationTime = value; }
        }

        public DateTime CreationTime
        {
            get { return _creationTime; }
            set { _creationTime = value; }
        }

        public long? WorkFlow
        {
            get { return _workFlow; }
            set { _workFlow = value; }
        }

        public RecipeSignature()
        {
            UtcCreationTime = DateTime.UtcNow;
            CreationTime = DateTime.Now;
        }

        /// <summary>
        /// Calls the default constructor first, so the times are set to now and then replaced by
        /// the row's values. Each column is cast directly, so a DBNull or a column of another type
        /// throws InvalidCastException.
        /// </summary>
        public RecipeSignature(DataRow row) : this()
        {
            Id = (long)row["Id"];
            Recipe = (long)row["Recipe"];
            User = (long)row["User"];
            UtcCreationTime = (DateTime)row["UTCCreationTime"];
            CreationTime = (DateTime)row["CreationTime"];
            WorkFlow = (long)row["WorkFlow"];
        }

        public object Clone()
        {
            // Every field is a value type or nullable value, so the copy shares no state with the
            // original.
            RecipeSignature clone = new RecipeSignature();
            clone.CreationTime = CreationTime;
            clone.Id = Id;
            clone.Recipe = Recipe;
            clone.User = User;
            clone.UtcCreationTime = UtcCreationTime;
            clone.WorkFlow = WorkFlow;
            return clone;
        }
    }
}
