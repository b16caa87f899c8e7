/*
 * Enumeration of two license key roots, each with a fixed integer value.
 */
namespace Halos
{
    public enum LicenseKeyRoot
    {
        SphereFlashHalos = 31573,
        SphereFlashColonies = 25265
    }
}
