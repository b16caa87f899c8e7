/*
 * Holds a results group's id, name and text. GetIdFromName looks up an id by name (quotes doubled)
 * and returns null when the query gives nothing back.
 */
using System;
using System.Data.SQLite;
using Halos;

namespace Halos.Data
{
    public class ResultsGroup
    {
        // Properties //
        public long id { get; set; }
        public string name { get; set; }
        public string text { get; set; }

        public static long? GetIdFromName(string name, IStorage storage)
        {
            long? id = null;
            string s = storage.ReadString("SELECT * FROM ResultsGroup where Name='" + name.Replace("'","''") + "';");
            if (!string.IsNullOrWhiteSpace(s))
                id = long.Parse(s);

            return id;
        }
    }
}
