namespace Halos.Data
{
    /// <summary>
    /// A user as stored in the Users table of the settings database.
    /// </summary>
    public class User
    {
        public long Id { get; set; }
        public string Guid { get; set; }
        public string Name { get; set; }
        public string Password { get; set; }
    }
}
