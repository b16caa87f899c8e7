using System.IO;
using System.Text;
using System.Windows.Forms;

namespace Halos
{
    public partial class HalosContext
    {
        /// <summary>
        /// The pharmacopoeia whose method the antibiotic potency test follows (USP chapter 81).
        /// </summary>
        public string Pharma
        {
            get { return "USP-81"; }
        }

        /// <summary>
        /// Stores the report template shipped beside the program (file fileName) as the
        /// configuration value of that name, unless the configuration already holds one.
        /// </summary>
        public void LoadReportTemplateIntoDatabase(string fileName)
        {
            if (!string.IsNullOrEmpty(Configuration.GetValue(fileName)))
            {
                return;
            }
            Configuration.SetValue(fileName, File.ReadAllText(Path.Combine(Application.StartupPath, fileName), Encoding.UTF8));
        }
    }
}
