/*
 * Turns JSON text messages pushed by a UDP command listener into actions on the shared
 * HalosContext. OnNext queues each received message under a lock on the list, then posts a
 * callback to the context's synchronization context, and that callback takes the oldest queued
 * message and runs ExecuteCommand with it. ExecuteCommand parses the text into a RemoteCommand and
 * dispatches on its command name to select a recipe, set the plate id, capture and process an
 * image, or save results. It then sends the command back as a confirmation through the listener.
 * The listener reference is replaced on every notification, so confirmations go to whichever
 * listener reported most recently.
 */
namespace Halos.RemoteController
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Runtime.Serialization;
    using System.Runtime.Serialization.Json;
    using System.Text;
    using System.Windows.Forms;
    using global::Halos.Data;
    using global::Halos.Properties;

    internal class RunRemoteController : IObserver<ICommandListener>, IDisposable
    {
        private HalosContext _context;
        private UdpCommandListener _commandListener;
        /// <summary>
        /// Pending messages: each OnNext appends one and each posted callback removes index 0, so
        /// messages run in arrival order even though a callback does not carry its own message.
        /// </summary>
        private List<string> _receivedMessages = new List<string>();
        private object _commandLock = new object();

        private RunRemoteController()
        {

        }

        public RunRemoteController(HalosContext context)
            : this()
        {
            this._context = context;
        }

        #region IObserver<ICommandListener> Members

        public void OnCompleted()
        {
        }

        public void OnError(Exception error)
        {
            // Rethrows on the notifying thread. A failure inside ConfirmExecution during
            // ExecuteCommand comes back here and lands in ExecuteCommand's general catch, so it is
            // shown in a message box. An error from the listener's receive loop is raised on that
            // background thread instead.
            throw error;
        }

        public void OnNext(ICommandListener value)
        {
            // The cast requires the notifying listener to be a UdpCommandListener; it is kept so
            // ExecuteCommand can send confirmations.
            this._commandListener = (UdpCommandListener)value;
            lock (this._receivedMessages)
            {
                this._receivedMessages.Add(value.LastReceivedMessage);
            }

            // Posting moves command execution off the UDP thread onto the synchronization
            // context's thread, so HalosContext and the message boxes are used there.
            this._context.SyncContext.Post((o) =>
            {
                string message;
                lock (this._receivedMessages)
                {
                    message = this._receivedMessages[0];
                    _receivedMessages.Remove(message);
                }

                this.ExecuteCommand(message);
            }, null);
        }

        #endregion

        #region IDisposable Members

        public void Dispose()
        {
        }

        #endregion

        private void ExecuteCommand(string strCommand)
        {
            try
            {
                // Serialises command runs if ExecuteCommand is ever entered from more than one
                // thread.
                lock (this._commandLock)
                {
                    // ASCII encoding turns any non-ASCII character into '?' before parsing.
                    MemoryStream stream = new MemoryStream(ASCIIEncoding.ASCII.GetBytes(strCommand));
                    DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(RemoteCommand));
                    // Malformed JSON throws SerializationException, which the first catch
                    // swallows: no action, no confirmation, no message.
                    RemoteCommand command = (RemoteCommand)ser.ReadObject(stream);

                    // A command name that matches no case does nothing and sends no confirmation.
                    switch (command.command)
                    {
                        case "recipe":
                            // Find returns the default value when no recipe name matches, and that
                            // value is still assigned as the current recipe.
                            this._context.CurrentRecipe = this._context.ExistingRecipes.Find((recipe) =>
                            {
                                return recipe.Name == command.value;
                            });

                            // The confirmation echoes the command, value and id as JSON.
                            this._commandListener.ConfirmExecution(command.ToString());

                            break;

                        case "plate_id":

                            this._context.PlateId = command.value;

                            this._commandListener.ConfirmExecution(command.ToString());

                            break;

                        case "play":

                            this._context.Capture();

                            // Processing runs only when Capture produced an image, but the play
                            // command is confirmed either way.
                            if (this._context.CapturedImage != null)
                            {
                                this._context.RunProcess();
                            }

                            this._commandListener.ConfirmExecution(command.ToString());

                            break;

                        case "save":
                            // With no results the save is confirmed without writing anything.
                            if (this._context.Results == null)
                            {
                                this._commandListener.ConfirmExecution(command.ToString());
                                break;
                            }
                            long id = this._context.ResultsWritter.WriteProcessResultsToStorage(this._context.Results, this._context.CurrentRecipe, this._context.ResultsStorage, this._context);

                            // Images are written before the result id is checked, so they are
                            // written even when the results write reports failure.
                            new ImageProcessWritter_SQLite().WriteImagesToStorage(this._context.Results, this._context.ImagesStorage, this._context);

                            // A negative id means the results were not stored. On success the
                            // context is reset for the next plate. On failure the exception
                            // reaches the general catch, so the sender gets no confirmation.
                            if (id >= 0)
                            {
                                this._context.PlateId = String.Empty;
                                this._context.CapturedImage = null;
                                this._context.CurrentPresentationMode = HalosContext.PresentationMode.captured;
                                this._context.InteractionMode = HalosContext.InteractionModeEnum.NoInteraction;
                                this._context.ClearResults();

                                this._context.RefreshDataToShow();
                            }
                            else
                            {
                                throw new ApplicationException(Resources.ResultsCouldNotBeSaved);
                            }
                            this._commandListener.ConfirmExecution(command.ToString());
                            break;
                    }
                }
            }
            catch (SerializationException)
            {
            }
            catch (Exception ex)
            {
                // A command that fails while running is shown to the operator; the sender gets no
                // confirmation.
                MessageBox.Show(ex.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }

    /// <summary>
    /// The JSON keys command, value and id map to the fields; a key absent from the message leaves
    /// its field null.
    /// </summary>
    [System.Runtime.Serialization.DataContract]
    internal class RemoteCommand
    {
        [System.Runtime.Serialization.DataMember(Name = "command")]
        internal string command;
        [System.Runtime.Serialization.DataMember(Name = "value")]
        internal string value;
        [System.Runtime.Serialization.DataMember(Name = "id")]
        internal string id;

        public override string ToString()
        {
            // Builds the JSON by concatenation, and null fields become empty strings, e.g. command
            // play, no value, id 7 gives {"command":"play","value":"","id":"7"}.
            return "{" + "\"command\":\"" + command + "\"" + ",\"value\":" + "\"" + value + "\"" + ",\"id\":" + "\"" + id + "\"" + "}";
        }
    }
}
