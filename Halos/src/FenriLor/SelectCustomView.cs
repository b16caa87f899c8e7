using Halos.Properties;
using Halos.UserControls.AuxiliaryForms;

namespace FenriLor
{
    /// <summary>
    /// Lists the stored custom views; OK (or a double-click) hands back the chosen one.
    /// </summary>
    public class SelectCustomView : ListPickDialog
    {
        public SelectCustomView(Halos.HalosContext context)
            : base(Resources.CustomViews, Resources.ViewName, "ViewName")
        {
            lstItems.DataSource = ManageCustomViews.ReadCustomViews(context.ViewsStorage);
        }

        public CustomView SelectedCustomView
        {
            get { return (CustomView)lstItems.SelectedItem; }
        }
    }
}
