/*
 * Receivers are chained via SetNextReceiver and handed image interaction events with their
 * context.
 */
namespace Halos.ImageInteraction
{
    public interface IImageInteractionReceiver
    {
        void SetNextReceiver(IImageInteractionReceiver next);
        void EventRaised(ImageInteraction value, HalosContext Context);
    }
}
