/*
 * Disposable device contract: port setup, top and back lights, external trigger callback.
 */
using System;

namespace Halos
{
    public interface IFlashDeviceControl : IDisposable
    {
        void DevicePortInit();
        void SetLight(bool top, bool back);
        Action ExternalTrigger { get; set; }
    }
}
