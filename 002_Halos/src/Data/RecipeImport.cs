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
        /// <summary>
        /// Fills one recipe per "recipe" child of the root element, matched case-insensitively;
        /// other children are ignored.
        /// </summary>
        public static List<Recipe> getRecipe(string path, HalosContext context)
        {
            List<Recipe> recipes = new List<Recipe>();

            XmlDocument xdoc = new XmlDocument();
            // No resolver, so external entities and DTDs referenced by the file are not fetched.
            xdoc.XmlResolver = null;
            StringReader sr = new StringReader(File.ReadAllText(path, Encoding.UTF8));
            xdoc.Load(sr);

            // Assumes the declaration is ChildNodes[0] and the root element is ChildNodes[1]; a
            // file without a declaration, or with a comment before the root, picks the wrong node.
            XmlNode node = xdoc.ChildNodes[1];

            foreach (XmlNode subnode in node.ChildNodes)
            {
                if (subnode.Name.ToUpper() == "RECIPE")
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
