/*
 * Generic observer contract: Notify receives each item a subject pushes.
 */
namespace Halos.CommonTools.SubjectObserver
{
    public interface IObserver<T>
    {
        void Notify(T item);
    }
}
