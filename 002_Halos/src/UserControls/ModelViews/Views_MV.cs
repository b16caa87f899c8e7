using System.Data;

namespace Halos.UserControls.ModelViews
{
    /// <summary>
    /// Model of the views panel: the list of stored views and the one whose rows the results
    /// grid shows.
    /// </summary>
    public class Views_MV : ModelView
    {
        private DataTable _existingViews;

        public Views_MV(HalosContext context)
        {
            Context = context;
            RefreshExistingViews();
        }

        /// <summary>
        /// Id (Int32, as the combo box hands it to SelectedView) and Name of every stored view.
        /// </summary>
        public DataTable ExistingViews
        {
            get { return _existingViews; }
        }

        public int SelectedView
        {
            get { return Context.ViewResultsSelectedView; }
            set
            {
                if (value == Context.ViewResultsSelectedView)
                {
                    return;
                }
                Context.ViewResultsSelectedView = value;
                Context.RefreshDataToShow();
                NotifyPropertyChanged(nameof(SelectedView));
            }
        }

        public void RefreshExistingViews()
        {
            DataTable views = new DataTable("Views");
            views.Columns.Add("Id", typeof(int));
            views.Columns.Add("Name", typeof(string));
            foreach (DataRow row in Context.ViewsStorage.ReadTable("Views", "SELECT Id, Name FROM Views ORDER BY Id;").Rows)
            {
                views.Rows.Add(System.Convert.ToInt32(row["Id"]), row["Name"].ToString());
            }
            _existingViews = views;
            NotifyPropertyChanged(nameof(ExistingViews));
            // A deleted view cannot stay selected.
            if (views.Select("Id = " + Context.ViewResultsSelectedView).Length == 0)
            {
                SelectedView = 0;
            }
        }

        public void RefreshViewResults()
        {
            Context.RefreshDataToShow();
        }
    }
}
