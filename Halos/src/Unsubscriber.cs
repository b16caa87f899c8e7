/*
 * Token handed back when an image-interaction observer subscribes. Disposing it takes that
 * observer off the list the subscriber shares.
 */
using Halos.ImageInteraction;
using System.Collections.Generic;

namespace Halos
{
    public class Unsubscriber : System.IDisposable
    {
        private List<System.IObserver<ImageInteraction.ImageInteraction>> _observers;
        private System.IObserver<ImageInteraction.ImageInteraction> _observer;
        public Unsubscriber(List<System.IObserver<ImageInteraction.ImageInteraction>> observers,
                                                                                                                                                                                                                                      System.IObserver<ImageInteraction.ImageInteraction> observer)
        {
            this._observers = observers;
            this._observer = observer;
        }
        public void Dispose()
        {
            // The Contains check makes repeated Dispose calls harmless. A null observer is
            // ignored. The list is held by reference, so the removal is seen by its owner.
            if (_observer != null && _observers.Contains(_observer))
            {
                _observers.Remove(_observer);
            }
        }
    }
}
