/*
 * Five lifecycle states; their implicit values run from 0 (Uninitialized) to 4 (Exception).
 */
namespace Halos.Pharmacopoeia
{
    public enum StateStatus
    {
        Uninitialized,
        Initialized,
        Running,
        Finished,
        Exception,
    }
}
