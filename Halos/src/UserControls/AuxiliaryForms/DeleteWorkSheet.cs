using System;
using System.Windows.Forms;
using Halos.Data;
using Halos.Properties;

namespace Halos.UserControls.AuxiliaryForms
{
    /// <summary>
    /// Lists the stored worksheets; Delete discards the chosen one after a confirmation.
    /// </summary>
    public class DeleteWorkSheet : ListPickDialog
    {
        private readonly IStorage _settingsStorage;
        private readonly HalosContext _context;

        public DeleteWorkSheet(IStorage settingsStorage, HalosContext context)
            : base(Resources.WorksheetManagement, Resources.Worksheet, "name", Resources.Delete)
        {
            _settingsStorage = settingsStorage;
            _context = context;
            btnAction.Click += new EventHandler(this.btnDelete_Click);
            lstItems.DataSource = WorksheetContext.ReadNames(_settingsStorage);
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            _context.reInitSessionTimer();
            if (lstItems.SelectedItem == null)
            {
                return;
            }
            string name = lstItems.GetItemText(lstItems.SelectedItem);
            if (MessageBox.Show(this, Resources.Delete + " '" + name + "'?", Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) != DialogResult.Yes)
            {
                return;
            }
            _context.WorksheetContext.Discard(name);
            lstItems.DataSource = WorksheetContext.ReadNames(_settingsStorage);
        }
    }
}
