/*
 * Bundles the three manual halo tools into one receiver. Each event enters the first tool, passes
 * down the fixed internal chain, and then goes to this receiver's own successor.
 */
namespace Halos.ImageInteraction {
  public class ManualHalosInteraction : IImageInteractionReceiver {
    private IImageInteractionReceiver _next;
    private IImageInteractionReceiver[] _chain;

    public ManualHalosInteraction() {
      var removeHalos = new RemoveHalos();
      var addCircularHalo = new AddCircularHalo();
      var addFreeFormHalo = new AddFreeFormHalo();

      IImageInteractionReceiver[] objects = new IImageInteractionReceiver[] {
                                                                              removeHalos,
                                                                              addCircularHalo,
                                                                              addFreeFormHalo
                                                                            };

      // Links remove, circular and free-form in that order; each forwards every event, so all
      // three see it and act only in their own interaction mode.
      for (int i = 1; i < objects.Length; i++) {
        objects[i - 1].SetNextReceiver(objects[i]);
      }

      _chain = objects;
    }

    public void SetNextReceiver(IImageInteractionReceiver next) {
      _next = next;
    }

    public void EventRaised(ImageInteraction value, HalosContext Context) {
      // The internal chain finishes before the outer successor is called.
      _chain[0].EventRaised(value, Context);
      if (_next != null)
        _next.EventRaised(value, Context);
    }
  }
}
