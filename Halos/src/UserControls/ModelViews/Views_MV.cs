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
                NotifyPropertyChanged(nameof(SelectedView));
            }
        }

        /// <summary>
        /// Brings the list in line with the stored views. The same table is kept and only the
        /// rows that changed are added or removed, so a bound list keeps its selection.
        /// </summary>
        public void RefreshExistingViews()
        {
            if (_existingViews == null)
            {
                _existingViews = new DataTable("Views");
                _existingViews.Columns.Add("Id", typeof(int));
                _existingViews.Columns.Add("Name", typeof(string));
                _existingViews.PrimaryKey = new[] { _existingViews.Columns["Id"] };
            }
            DataTable stored = Context.ViewsStorage.ReadTable("Views", "SELECT Id, Name FROM Views ORDER BY Id;");
            foreach (DataRow row in _existingViews.Select())
            {
                if (stored.Select("Id = " + row["Id"]).Length == 0)
                {
                    _existingViews.Rows.Remove(row);
                }
            }
            foreach (DataRow row in stored.Rows)
            {
                int id = System.Convert.ToInt32(row["Id"]);
                DataRow shown = _existingViews.Rows.Find(id);
                if (shown == null)
                {
                    _existingViews.Rows.Add(id, row["Name"].ToString());
                }
                else
                {
                    shown["Name"] = row["Name"].ToString();
                }
            }
            _existingViews.AcceptChanges();
            NotifyPropertyChanged(nameof(ExistingViews));
            // A deleted view cannot stay selected.
            if (_existingViews.Rows.Find(Context.ViewResultsSelectedView) == null)
            {
                SelectedView = 0;
            }
        }

        public void RefreshViewResults()
        {
            // The reloaded list leaves the combo box blank; raising the selection shows it again.
            NotifyPropertyChanged(nameof(SelectedView));
            Context.RefreshDataToShow();
        }
    }
}
