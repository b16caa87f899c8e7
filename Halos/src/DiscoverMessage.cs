using System.Runtime.Serialization;

namespace Halos
{
    /// <summary>
    /// Reply of a flash device to the discovery broadcast, sent as JSON:
    /// {"camera_sn":"...","sphereflash":"...","r_sn":"..."}. camera_sn is the serial of the camera
    /// mounted on that device, sphereflash the device's own serial.
    /// </summary>
    [DataContract]
    public class DiscoverMessage
    {
        [DataMember]
        public string camera_sn;

        [DataMember]
        public string sphereflash;

        [DataMember]
        public string r_sn;
    }
}
