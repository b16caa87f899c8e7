/*
 * Builds a two-column table of the cultures that have their own resource set in the application,
 * giving each culture's native name for display and its culture name as the key.
 */
using Halos.Properties;
using System.Data;
using System.Windows.Forms;

namespace Halos
{
   internal class LanguageList
   {
      public static DataTable getLanguages()
         {
            DataTable     languages = new DataTable("Language");

            languages.Columns.Add(new DataColumn("NativeName", typeof(string)));
            languages.Columns.Add(new DataColumn("Name", typeof(string)));

            System.Resources.ResourceManager    resourceManager = new System.Resources.ResourceManager(typeof(Resources));
            
            // Every culture known to the runtime is probed, and rows keep the order in which
            // GetCultures returns them.
            foreach (var culture in System.Globalization.CultureInfo.GetCultures(System.Globalization.CultureTypes.AllCultures))
               {
                  try
                     {
                        // With tryParents false, a culture is listed only if it has resources of
                        // its own, not when it would fall back to a parent or neutral set.
                        if (resourceManager.GetResourceSet(culture, true, false) != null)
                           {
                              DataRow   row = languages.NewRow();
                              
                              row.ItemArray = new string[] { culture.NativeName, culture.Name};
                              languages.Rows.Add(row);
                           }
                     }
                  catch (System.Globalization.CultureNotFoundException)
                     {
                        // The message is shown for each failing culture, and the loop goes on to
                        // the next one.
                        MessageBox.Show(Resources.ErrorRetrievingLanguages, Application.ProductName, MessageBoxButtons.OK);
                     }
               }

            return languages;
         }
   }
}
