/*
 * Lets a component receive barcode input, passed to it as a string.
 */
namespace Halos.CommonTools
{
    public interface IBarcodeReceiver
    {
        void BarcodeInput(string text);
    }
}
