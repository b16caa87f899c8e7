/*
 * Remote command source: exposes the last message, notifies observers or errors, and confirms
 * executed commands.
 */
using System;

namespace Halos.RemoteController
{
    public interface ICommandListener
    {
        string LastReceivedMessage { get; }
        void NotifyObservers ();
        void NotifyError(Exception e);
        void AddObserver(IObserver<ICommandListener> observer);
        void RemoveObserver (IObserver<ICommandListener> observer);
        void ConfirmExecution(string executedCommand);
    }
}
