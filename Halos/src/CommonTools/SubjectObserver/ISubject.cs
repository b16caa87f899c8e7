/*
 * Generic subject contract for registering, unregistering and notifying IObserver instances.
 */
namespace Halos.CommonTools.SubjectObserver
{
    public interface ISubject<T>
    {
        void RegisterObserver(IObserver<T> obs);
        void UnregisterObserver(IObserver<T> obs);
        void NotifyObservers(T item);
    }
}
