/*
 * Disposable image source: reports name and serial, captures calibrated images with optional
 * lighting and exposure, calibrates from a HalosContext, and returns home.
 */
using System;
using System.Drawing;
using Halos.Data;

namespace Halos
{
    public interface IImageAcquisition : IDisposable
    {
        string GetName();
        string GetSerialNumber();

        Image GetNewImage(Calibration calibration, double exposureTime);
        Image GetNewImage(bool TopLight, bool BackLight, Calibration calibration);
        Image GetNewImage(bool TopLight, bool BackLight, Calibration calibration, double exposureTime);

        Calibration Calibrate(HalosContext context);
        bool GoToHome();
    }
}
