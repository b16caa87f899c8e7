/*
 * Loads a recipe-set file and fills one Recipe per child of the root named recipe in any letter
 * case, in file order. The recipes are returned unsaved, though filling may already insert result
 * groups. The file is read as UTF-8 text and parsed with XmlResolver set to null, so no external
 * resources are fetched.
 */
using Halos;
using Halos.Data;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;

namespace Halos.Data
{
    internal class RecipeImport
    {
        public static List<Recipe> getRecipe(string path, HalosContext context)
        {
            List<Recipe> recipes = new List<Recipe>();

            XmlDocument xdoc = new XmlDocument();
            xdoc.XmlResolver = null;
            StringReader sr = new StringReader(File.ReadAllText(path, Encoding.UTF8));
            xdoc.Load(sr);

            // The root element is taken directly, whatever declaration, comment or doctype precedes it.
            XmlNode node = xdoc.DocumentElement;

            foreach (XmlNode subnode in node.ChildNodes)
            {
                // Whitespace, comments and other elements under the root are skipped.
                if (subnode.Name.ToUpperInvariant() == "RECIPE")
                {
                    using (RecipeFiller_string_XMLNode filler = new RecipeFiller_string_XMLNode())
                    {
                        filler.Context = context;
                        recipes.Add(filler.fillRecipe(subnode));
                    }
                }
            }

            return recipes;
        }
    }
}
