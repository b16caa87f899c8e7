using System.Windows.Forms;

namespace Halos.UserControls.AuxiliaryForms
{
    /// <summary>
    /// The panel the potency-test steps paint their graph on: double buffered, and painted again
    /// whenever it is resized.
    /// </summary>
    public class GraphPanel : Panel
    {
        public GraphPanel()
        {
            DoubleBuffered = true;
            ResizeRedraw = true;
        }
    }
}
