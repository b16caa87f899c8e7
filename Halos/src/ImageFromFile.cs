/*
 * Lets the user pick an image file from disk in place of a device capture, through the same
 * acquisition interface the camera source implements. The light and exposure arguments are
 * ignored. Calibrate only clears the captured image and returns null. The last chosen path is
 * stored in the context configuration, so the next file dialog opens where the user left off.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Drawing;

using Halos.Data;

namespace Halos
{
    public class ImageFromFile : IImageAcquisition, IDisposable
    {
        // hide default constructor
        private ImageFromFile() : base() { }

        /// <summary>
        /// Context must be set: the capture methods read SearchForFile and Configuration from it.
        /// </summary>
        public ImageFromFile(HalosContext context) : this()
        {
            Context = context;
        }

        private string _name = "From File";
        public string Name
        {
            get { return _name; }
        }
        public HalosContext Context { get; set; }

        public bool GoToHome()
        {
            return true;
        }

        public Image GetNewImage(bool TopLight, bool BackLight, Calibration calibration)
        {
            return GetNewImage(TopLight, BackLight, calibration, 0);
        }

        /// <summary>
        /// Returns null when Context.SearchForFile is false or the dialog is cancelled. Otherwise
        /// it returns the bitmap loaded from the chosen file.
        /// </summary>
        public Image GetNewImage(bool TopLight, bool BackLight, Calibration calibration, double exposureTime)
        {

            //lector de bitmap a fitxer i el torna
            string thePath = @"C:\Users\labuser\Desktop\melange\Images\Flash\RpD 2012.01.11\recomptes totals\PCA\Ecoli PCA reflected.bmp";

            Image bitmap = null;
            FileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Filter = "Image Files(*.BMP;*.JPG;*.GIF;*.PNG)|*.BMP;*.JPG;*.GIF;*.PNG";
            if (Context.SearchForFile)
            {
                bitmap = null;
                // The full path saved after a successful pick is split here into the dialog's
                // starting folder and its preselected file name.
                string lastPath = Context.Configuration.GetValue("lastCapturedPathFromFile");
                if (!string.IsNullOrWhiteSpace(lastPath))
                {
                    openFileDialog.InitialDirectory = Path.GetDirectoryName(lastPath);
                    openFileDialog.FileName = Path.GetFileName(lastPath);
                }
                if (openFileDialog.ShowDialog() == DialogResult.OK)
                {
                    thePath = openFileDialog.FileName;
                    Context.Configuration.SetValue("lastCapturedPathFromFile", thePath);
                    // Only the bare file name without its extension is kept as the last captured
                    // path. The full path goes to the configuration.
                    Context.LastImageCapturedPath = Path.GetFileNameWithoutExtension(thePath);

                    bitmap = new Bitmap(thePath);
                }
            }
            // Disposed on both the pick and no-pick paths, once the dialog is no longer needed.
            openFileDialog.Dispose();
            return bitmap;
        }

        public Image GetNewImage(Calibration calibration, double exposureTime)
        {
            // takes the image from a file chosen by the user
            return GetNewImage(false, false, Context.CurrentCalibration, exposureTime);
        }

        /// <summary>
        /// A file source has no calibration, so callers get null. The captured image is cleared so
        /// nothing stale stays on display.
        /// </summary>
        public Calibration Calibrate(HalosContext context)
        {
            context.CapturedImage = null;

            return null;
        }

        public string GetName()
        {
            return Name;
        }

        public string GetSerialNumber()
        {
            return "FromFile";
        }

        public void Dispose() { }
    }
}
