using Halos.Properties;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace Halos
{
    /// <summary>
    /// Asks for the report title and the fields to print. Blocked fields stay ticked. The ticked
    /// fields are kept between runs in a file of the data folder.
    /// </summary>
    public partial class ReportPrintSetup : Form
    {
        private const string CheckedFieldsFile = "ReportPrintSetup.txt";

        public ReportPrintSetup()
        {
            InitializeComponent();
            btnOK.Text = Resources.OK;
            btnCancel.Text = Resources.Cancel;
        }

        public List<int> BlockedFieldIndices { get; } = new List<int>();

        public string TitleLabel
        {
            set { lblTitle.Text = value; }
        }

        public string Title
        {
            get { return txtTitle.Text; }
            set { txtTitle.Text = value; }
        }

        public string FieldsLabel
        {
            set { lblFields.Text = value; }
        }

        /// <summary>
        /// Field captions and whether each is ticked, in list order.
        /// </summary>
        public Dictionary<string, bool> Fields
        {
            get
            {
                Dictionary<string, bool> fields = new Dictionary<string, bool>();
                for (int i = 0; i < clbFields.Items.Count; i++)
                {
                    fields.Add((string)clbFields.Items[i], clbFields.GetItemChecked(i));
                }
                return fields;
            }
            set
            {
                clbFields.Items.Clear();
                foreach (KeyValuePair<string, bool> entry in value)
                {
                    clbFields.Items.Add(entry.Key, entry.Value);
                }
            }
        }

        private static string CheckedFieldsPath
        {
            get { return Path.Combine(Data.DataPathProvider.Instance.GetDataPath(), CheckedFieldsFile); }
        }

        /// <summary>
        /// Ticks the fields saved last time (when a choice was saved).
        /// </summary>
        public void LoadCheckedFieldIndices()
        {
            if (!File.Exists(CheckedFieldsPath))
            {
                return;
            }
            List<int> indices = File.ReadAllText(CheckedFieldsPath).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToList();
            for (int i = 0; i < clbFields.Items.Count; i++)
            {
                clbFields.SetItemChecked(i, indices.Contains(i) || BlockedFieldIndices.Contains(i));
            }
        }

        public void SaveCheckedFieldIndices()
        {
            File.WriteAllText(CheckedFieldsPath, string.Join(",", clbFields.CheckedIndices.Cast<int>()));
        }

        private void clbFields_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            if (BlockedFieldIndices.Contains(e.Index))
            {
                e.NewValue = CheckState.Checked;
            }
        }
    }
}
