/*
 * Declares storage operations for Environment versions: write a new version with a reason, read
 * all versions as a table, read the current one.
 */
using System;
using System.Data;

namespace Halos.Data
{
    public abstract class EnvironmentWriter
    {
        public abstract long WriteToStorage(Environment value, IStorage storage, HalosContext context, string reasonForChange);
        public abstract DataTable ReadTableFromStorage(IStorage storage);
        public abstract Environment ReadObjectFromStorage(IStorage storage);
    }
}
