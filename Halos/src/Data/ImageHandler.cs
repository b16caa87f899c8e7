using System.Data.SQLite;
using System.Drawing;

namespace Halos.Data
{
    /// <summary>
    /// Reads the stored pictures a report prints: a result's image from the Images storage and a
    /// potency test's graph from APT_TestLayout.
    /// </summary>
    public class ImageHandler
    {
        private readonly HalosContext _context;

        public ImageHandler(HalosContext context)
        {
            _context = context;
        }

        /// <summary>
        /// fileName is an image GUID (e.g. ProcessResults.CapturedImage): that image; or a result
        /// GUID: its captured image with the processed overlay drawn on it. Null when not stored.
        /// </summary>
        public Bitmap ReadImage(string fileName)
        {
            Bitmap picture = null;
            Bitmap overlay = null;
            SQLiteConnection connection = (SQLiteConnection)_context.ImagesStorage.Connect();
            try
            {
                using (SQLiteCommand command = new SQLiteCommand("SELECT GUID, ImageType, Image FROM Images WHERE GUID = @name OR ProcessResultGUID = @name;", connection))
                {
                    command.Parameters.Add(new SQLiteParameter("@name", fileName));
                    using (SQLiteDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            Bitmap image = ImageProcessWritter_SQLite.FromBytes((byte[])reader[2]);
                            if (reader.GetString(0) == fileName)
                            {
                                return image;
                            }
                            if (reader.GetString(1) == ImageProcessWritter_SQLite.CapturedType)
                            {
                                picture = image;
                            }
                            else
                            {
                                overlay = image;
                            }
                        }
                    }
                }
            }
            finally
            {
                _context.ImagesStorage.Disconnect(connection);
            }
            if (picture != null && overlay != null)
            {
                using (Graphics graphics = Graphics.FromImage(picture))
                {
                    graphics.DrawImage(overlay, new Rectangle(0, 0, picture.Width, picture.Height));
                }
            }
            return picture ?? overlay;
        }

        /// <summary>
        /// The graph saved with the potency test whose APT_TestLayout.Id is fileName.
        /// </summary>
        public Bitmap ReadTestResults(string fileName)
        {
            SQLiteConnection connection = (SQLiteConnection)_context.ResultsStorage.Connect();
            try
            {
                using (SQLiteCommand command = new SQLiteCommand("SELECT GraphicsResults FROM APT_TestLayout WHERE Id = @id;", connection))
                {
                    command.Parameters.Add(new SQLiteParameter("@id", fileName));
                    byte[] bytes = command.ExecuteScalar() as byte[];
                    return bytes == null ? null : ImageProcessWritter_SQLite.FromBytes(bytes);
                }
            }
            finally
            {
                _context.ResultsStorage.Disconnect(connection);
            }
        }
    }
}
