using System.Data.SQLite;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Halos.Data;

namespace Halos
{
    /// <summary>
    /// Stores the images of a result in the Images table: the captured image as 'Captured' and
    /// the results overlay as 'ResultsProcess', each under its own image GUID and the result's
    /// GUID, as PNG.
    /// </summary>
    public class ImageProcessWritter_SQLite
    {
        internal const string CapturedType = "Captured";
        internal const string ProcessedType = "ResultsProcess";

        /// <summary>
        /// When the results are the context's current ones the overlay is drawn again from what
        /// is painted, so halos edited by hand after processing are stored as shown.
        /// </summary>
        public void WriteImagesToStorage(ProcessResults results, IStorage imagesStorage, HalosContext context)
        {
            Image processed = results.ProcessedImage;
            if (ReferenceEquals(results, context.Results) && context.ScaledImage != null && context.ResultsToPaint != null)
                processed = context.GetResultsOverlay();

            SQLiteConnection connection = (SQLiteConnection)imagesStorage.Connect();
            try
            {
                using (SQLiteTransaction transaction = connection.BeginTransaction())
                {
                    InsertImage(connection, results.CapturedImageGUID, results.Guid, CapturedType, results.CapturedImage);
                    InsertImage(connection, results.ProcessedImageGUID, results.Guid, ProcessedType, processed);
                    transaction.Commit();
                }
            }
            finally
            {
                imagesStorage.Disconnect(connection);
            }
        }

        private static void InsertImage(SQLiteConnection connection, string imageGUID, string resultGUID, string imageType, Image image)
        {
            using (SQLiteCommand command = new SQLiteCommand("INSERT INTO Images (GUID, ProcessResultGUID, ImageType, Image) VALUES (@guid, @result, @type, @image);", connection))
            {
                command.Parameters.Add(new SQLiteParameter("@guid", imageGUID));
                command.Parameters.Add(new SQLiteParameter("@result", resultGUID));
                command.Parameters.Add(new SQLiteParameter("@type", imageType));
                command.Parameters.Add(new SQLiteParameter("@image", ToBytes(image)));
                command.ExecuteNonQuery();
            }
        }

        private static byte[] ToBytes(Image image)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                image.Save(stream, ImageFormat.Png);
                return stream.ToArray();
            }
        }

        /// <summary>
        /// The bitmap is copied so it does not depend on the stream staying open.
        /// </summary>
        internal static Bitmap FromBytes(byte[] bytes)
        {
            using (MemoryStream stream = new MemoryStream(bytes))
            using (Image image = Image.FromStream(stream))
            {
                Bitmap bitmap = new Bitmap(image);
                bitmap.SetResolution(image.HorizontalResolution, image.VerticalResolution);
                return bitmap;
            }
        }
    }
}
