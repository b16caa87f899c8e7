/*
 * Backs a form for building named custom column views. The constructor fills List1 with the
 * visible columns of the ProcessResults view and caches the Views table, while List2 holds the
 * columns chosen for the view, in display order. AddItem and RemoveItem move a column between the
 * two lists, and Up and Down swap the selected column's Position with its neighbour and then
 * re-sort List2. The btn methods open the SelectCustomView dialog to delete or load a stored view,
 * or they check ViewName and List2 and save them through ManageCustomViews, reporting the outcome
 * as an integer code or a string. Each change raises NotifyPropertyChanged so that bound controls
 * refresh.
 */
using FenriLor;
using Halos.Data;
using Halos.UserControls;
using Halos.UserControls.AuxiliaryForms;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace Halos.UserControls.ModelViews
{

    public class frmCustomViews_MV : ModelView
    {
        public frmCustomViews_MV(HalosContext context)
        {
            // Context has to be assigned first, because ExistingColumns and the Views read below
            // both go through Context.ViewsStorage.
            this.Context = context;
            List1 = ExistingColumns();
            // This snapshot of the Views table is read once here, and both CheckIfNameExists and
            // ModificationsAreAllowed filter it in memory.
            _existingViewNames = Context.ViewsStorage.ReadTable("Views", "Select * from Views;");
        }

        public int Precision
        {
            get
            {
                return _precision;
            }

            set
            {
                _precision = value;
                NotifyPropertyChanged("Precision");
            }
        }

        public List<Column> List1
        {
            get
            {
                return _list1;
            }
            set
            {
                _list1 = value;
                NotifyPropertyChanged("List1");
            }
        }

        private int _precision = 1;
        private List<Column> _list1 = new List<Column>();
        private List<Column> _list2 = new List<Column>();
        string _viewName = string.Empty;
        FenriLor.Column _selectedItem;
        const string DEFAULT_VIEW_NAME = "ProcessResults";

        DataTable _existingViewNames;

        public FenriLor.Column SelectedItem
        {
            get
            {
                return _selectedItem;
            }
            set
            {
                // The Position, Header, Format, Precision and FormatVisible properties are all
                // computed from the selected column, so each one is raised here along with
                // SelectedItem.
                _selectedItem = value;
                NotifyPropertyChanged("SelectedItem");
                NotifyPropertyChanged("SelectedItemPosition");
                NotifyPropertyChanged("SelectedItemHeader");
                NotifyPropertyChanged("SelectedItemFormat");
                NotifyPropertyChanged("SelectedItemPrecision");
                NotifyPropertyChanged("FormatVisible");
            }
        }

        public int? SelectedItemPosition
        {
            get
            {
                if (SelectedItem is null) { return null; }
                else
                {
                    return (int)SelectedItem.Position;
                }
            }
        }

        public string SelectedItemHeader
        {
            get
            {
                if (SelectedItem is null) { return string.Empty; }
                else { return SelectedItem.HeaderText; }
            }
            set
            {
                if (SelectedItem is null) { return; }
                else
                {
                    // The header is written straight onto the Column object that List2 shares, so
                    // List2 is raised as well and its displayed text refreshes.
                    SelectedItem.HeaderText = value;
                    NotifyPropertyChanged("SelectedItemHeader");
                    NotifyPropertyChanged("List2");
                }
            }
        }
        public string SelectedItemFormat
        {
            get
            {
                if (SelectedItem is null) { return string.Empty; }
                // Format holds a format letter followed by an optional precision. For example,
                // "F2" gives "F" here, while an empty or one-character Format is returned as it
                // is.
                if (SelectedItem.Format.Length <= 1)
                {
                    return SelectedItem.Format;
                }
                else
                {
                    return SelectedItem.Format.Substring(0, 1);
                }
            }
        }

        public int SelectedItemPrecision
        {
            get
            {
                // Null selection and one-character formats both yield 0. For "F2", the text after
                // the first character is "2", which parses to 2. int.Parse throws FormatException
                // if that remainder is not an integer.
                if (SelectedItem is null) { return default; }
                else if (SelectedItem.Format.Length <= 1) { return 0; }
                else
                    return int.Parse(SelectedItem.Format.Substring(1));
            }
        }
        public bool FormatVisible
        {
            get
            {
                if (SelectedItem is null) { return false; }
                // ToUpper makes the check case-insensitive, so "real" and "Real" also show the
                // format controls.
                if (SelectedItem.Type.ToUpper() == "REAL") { return true; }
                else { return false; }
            }
        }


        public CustomView SelectedCustomView
        {
            get
            {
                return _selectedCustomView;
            }
            set
            {
                _selectedCustomView = value;
            }
        }
        private CustomView _selectedCustomView;

        public List<Column> List2
        {
            get
            {
                return _list2;
            }
            set
            {
                _list2 = value;
                NotifyPropertyChanged("List2");
            }
        }

        public string ViewName
        {
            get
            {
                return _viewName;
            }
            set
            {
                _viewName = value;
                NotifyPropertyChanged("ViewName");
            }
        }


        public List<Column> ExistingColumns()
        {
            List<Column> list = new List<Column>();

            Column c;

            // The subquery resolves the Id of the ProcessResults view by its name. Only rows
            // marked Visible='YES' are returned, in ascending position.
            string queryExistingColumns = "Select * from Columns Where View =(Select Id From Views where Name='" + DEFAULT_VIEW_NAME + "') And Visible='YES' order by position asc;";

            DataTable columnsTable = Context.ViewsStorage.ReadTable("Columns", queryExistingColumns);

            foreach (DataRow row in columnsTable.Rows)
            {
                c = new Column();
                c.OriginalId = int.Parse(row["Id"].ToString());
                c.View = int.Parse(row["View"].ToString());
                // OriginalHeaderText keeps the stored header even when a resource string replaces
                // HeaderText, and btnEditView matches columns on this value.
                c.OriginalHeaderText = row["HeaderText"].ToString();
                c.HeaderText = row["HeaderText"].ToString();
                c.ResourcesHeaderText = GetTextFromResources(row["IdResources"].ToString());

                // ResourceManager.GetString returns null when no resource has that name, so the
                // stored header is kept unless a non-blank translation exists.
                if (!string.IsNullOrWhiteSpace(c.ResourcesHeaderText))
                { c.HeaderText = c.ResourcesHeaderText; }

                c.FieldOnSource = row["FieldOnSource"].ToString();
                c.Type = row["Type"].ToString();
                c.Format = row["Format"].ToString();
                c.Visible = row["Visible"].ToString().ToUpper().Contains("YES");
                list.Add(c);
            }

            return list;
        }

        private string GetTextFromResources(string IdResources)
        {
            string value = Properties.Resources.ResourceManager.GetString(IdResources);
            return value;
        }


        public void AddItem(Column c)
        {//Agrega a la lista derecha de la linea de tiempo en una posicion acorde al index siguiente a los que se encuentran en la parte derecha.
            // The new position equals the current count. For example, with three chosen columns at
            // 0, 1 and 2, the added one gets 3 and lands at the end.
            c.Position = List2.Count();
            List2.Add(c);
            List1.Remove(c);
            NotifyPropertyChanged("List1");
            NotifyPropertyChanged("List2");
        }

        public void RemoveItem(FenriLor.Column c)
        {

            // The returned column is appended to the end of List1, not put back in its former
            // place.
            List1.Add(c);
            List2.Remove(c);

            MyListComparator listComparer = new MyListComparator();
            List2.Sort(listComparer);

            // Renumbering after the sort keeps positions contiguous from 0. For example, removing
            // the column at 1 from 0, 1, 2, 3 leaves 0, 1, 2.
            int pos = 0;
            foreach (Column column in List2)
            {
                column.Position = pos;
                pos++;
            }

            NotifyPropertyChanged("List1");
            NotifyPropertyChanged("List2");
        }
        public void Up()
        {
            if (SelectedItem is null) { return; }

            // The first column cannot move up.
            if (SelectedItem.Position == 0) { return; }

            foreach (FenriLor.Column c in List2)
            {
                // The swap is made with the column one place above. For example, a selection at 2
                // trades with the column at 1, so the neighbour becomes 2 and the selection
                // becomes 1.
                if (c.Position == SelectedItem.Position - 1)
                {
                    c.Position++;
                    SelectedItem.Position--;
                    break;
                }
            }

            MyListComparator listComparer = new MyListComparator();
            // List2 is re-sorted with MyListComparator after the swap, as in RemoveItem, before
            // the list is raised.
            List2.Sort(listComparer);

            NotifyPropertyChanged("List2");

        }
        public void Down()
        {
            if (SelectedItem is null) { return; }

            // When the selection is the last column, no column holds Position + 1, so the loop
            // swaps nothing and only the sort runs.
            if (SelectedItem.Position == List2.Count) { return; }

            foreach (FenriLor.Column c in List2)
            {
                if (c.Position == SelectedItem.Position + 1)
                {
                    c.Position--;
                    SelectedItem.Position++;
                    break;
                }
            }

            MyListComparator listComparer = new MyListComparator();
            List2.Sort(listComparer);

            NotifyPropertyChanged("List2");

        }

        private static string EscapeFilterValue(string value)
        {
            // In a DataTable.Select filter, a single quote inside a quoted value is written as two
            // quotes. For example, O'Neil becomes O''Neil.
            return value == null ? null : value.Replace("'", "''");
        }

        private bool ModificationsAreAllowed(string name)
        {
            DataRow[] rows = _existingViewNames.Select("Name ='" + EscapeFilterValue(name) + "' and Id > 3");//id0: historial, id1: tiempo real, id2: resultados, id3: familias/tipos.
            // This returns true only when a view with this name exists and its Id is greater than
            // 3.
            if (rows.Length != 0) { return true; }
            return false;
        }

        private bool CheckIfNameExists(string name)
        {
            // The name check covers every row in the snapshot, including the built-in views.
            DataRow[] rows = _existingViewNames.Select("Name ='" + EscapeFilterValue(name) + "'");
            if (rows.Length != 0) { return true; }
            return false;
        }

        private void ClearMe()
        {
            ViewName = string.Empty;
        }

        public string btnDeleteView()
        {
            string result = null;

            using (SelectCustomView frm = new SelectCustomView(Context))
            {
                string name = null;
                // A null result is returned when the dialog is cancelled, when nothing was
                // selected, or when DeleteCustomView itself returns null.
                switch (frm.ShowDialog())
                {
                    case DialogResult.Cancel:
                        {
                            result = null;
                            break;
                        }

                    case DialogResult.OK:
                        SelectedCustomView = frm.SelectedCustomView;
                        if (SelectedCustomView != null)
                        {
                            name = SelectedCustomView.ViewName;
                            result = ManageCustomViews.DeleteCustomView(name, Context.ViewsStorage);
                            // A null result from DeleteCustomView is taken as success. When the
                            // deleted view is the one currently loaded, its name is cleared from
                            // the form.
                            if (result == null & name == ViewName)
                            {
                                ClearMe();
                            }
                        }
                        break;
                }
            }
            return result;
        }

        public int btnEditView()
        {
            // The return codes are 0 when OK is pressed, -2 when the dialog is cancelled, and -1
            // for any other dialog result.
            int result = -1;
            using (SelectCustomView frm = new SelectCustomView(Context))
            {
                switch (frm.ShowDialog())
                {
                    case DialogResult.Cancel:
                        {
                            result = -2;
                            break;
                        }

                    case DialogResult.OK:
                        result = 0;

                        SelectedCustomView = frm.SelectedCustomView;
                        if (SelectedCustomView is object)
                        {
                            List1.Clear();
                            List2.Clear();
                            foreach (Column c in SelectedCustomView.List)
                            {
                                // Hidden columns of the stored view are dropped, so they reappear
                                // in List1 only through the ExistingColumns pass below.
                                if (c.Visible)
                                    List2.Add(c);
                            }

                            foreach (Column c in ExistingColumns())
                            {
                                bool blnFound = false;
                                foreach (Column cleft in List2)
                                {
                                    // A default column counts as already chosen when its
                                    // OriginalHeaderText matches a chosen column, so renamed
                                    // headers still match.
                                    if (cleft.OriginalHeaderText == c.OriginalHeaderText)
                                    {
                                        blnFound = true;
                                        break;
                                    }
                                }

                                if (!blnFound)
                                {
                                    List1.Add(c);
                                }
                            }

                            // Both lists were changed in place, so assigning them to themselves
                            // runs the setters and raises their change notifications.
                            List2 = List2;

                            List1 = List1;

                            ViewName = SelectedCustomView.ViewName;
                        }

                        break;
                }
            }

            return result;
        }

        public int btnCreateView()
        {
            int result = -1;

            // The return codes are -3 for a blank name, -4 for no chosen columns, -2 for a name
            // already present in the Views snapshot, and 0 after the view is created.
            if (string.IsNullOrWhiteSpace(ViewName))
            { result = -3; return result; }

            if (List2.Count == 0)
            { result = -4; return result; }

            if (!CheckIfNameExists(ViewName))
            {
                // The new view takes the DataSource of the view with Id 0 and stores the columns
                // of List2 in their current positions.
                CustomView cv = new CustomView(ViewName, List2, Context.ViewsStorage.ReadString("Select DataSource from Views Where Id = 0;"));
                ManageCustomViews.CreateCustomView(cv, Context.ViewsStorage);
                result = 0;
            }
            else
            {
                result = -2;
            }

            return result;
        }
    }
}
