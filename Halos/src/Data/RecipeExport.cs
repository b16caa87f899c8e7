/*
 * Writes the recipes listed in a DataTable to one UTF-8 XML file. createXML walks the rows, and
 * for each one getXMLRecipeText reads the recipe, its result group and seven settings tables by
 * the row's Id and renders them as a recipe element under a recipeSet root. The whole text is
 * written in one call only after every recipe is built. The element names and nesting are the ones
 * RecipeFiller_string_XMLNode selects on import, so renaming one side breaks the other. storage
 * supplies the Recipes and settings tables and resultsStorage the result group; both storages and
 * the path must be set, through a constructor or the properties, before createXML.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Security;
using System.Text;

namespace Halos.Data
{
    /// <summary>
    /// Builds the recipe-set XML by string concatenation; text values other than the recipe name, comment and result group
    /// are written without escaping, so such a value containing '&lt;' or '&amp;' yields a file that will not load back.
    /// </summary>
    internal class RecipeExport
    {
        /// <summary>
        /// Each row must carry an Id column typed Int32, since Field&lt;int&gt; does not convert a
        /// stored Int64; other columns are ignored.
        /// </summary>
        public DataTable recipes2Export { get; set; }
        /// <summary>
        /// Target file path; createXML(string) overwrites it, so the last path given is reused by
        /// later parameterless calls.
        /// </summary>
        public string path2XML { get; set; }
        /// <summary>
        /// Source of the Recipes table and the seven settings tables read for each recipe.
        /// </summary>
        public IStorage storage { get; set; }
        /// <summary>
        /// Source of the ResultsGroup table, used only to turn a recipe's ResultGroup id into its
        /// name.
        /// </summary>
        public IStorage resultsStorage { get; set; }

        /// <summary>
        /// Leaves every property null; they must be assigned before createXML, whose asserts check
        /// the path and storage.
        /// </summary>
        public RecipeExport() { }

        /// <summary>
        /// The path stays null here, so this form must be followed by createXML(string).
        /// </summary>
        public RecipeExport(DataTable recipes2Export, IStorage storage, IStorage results)
        {
            this.recipes2Export = recipes2Export;
            this.storage = storage;
            resultsStorage = results;
        }

        public RecipeExport(DataTable recipes2Export, IStorage storage, IStorage results, string path2XML)
        {
            this.recipes2Export = recipes2Export;
            this.path2XML = path2XML;
            this.storage = storage;
            resultsStorage = results;
        }
        /// <summary>
        /// This function create a xml file  with the recipe the user choose.
        /// </summary>
        /// <param name="path2XML">path where the xml file is going to be created.</param>

        public void createXML(string path2XML)
        {
            // Stored before delegating so the parameterless overload and later calls see the same
            // path.
            this.path2XML = path2XML;
            createXML();
        }

        public void createXML()
        {
            // Preconditions are a non-blank path and a settings storage; Trace.Assert reports a
            // failed check without throwing.
            Trace.Assert(path2XML != null);
            Trace.Assert(storage != null);
            Trace.Assert(path2XML.Trim().Length > 0);
            // Every recipe element is placed under a single recipeSet root, each followed by CRLF.
            StringBuilder sb = new StringBuilder("<?xml version=\"1.0\" encoding=\"UTF-8\"?>\r\n<recipeSet>\r\n");
            foreach (DataRow recipeEntry in recipes2Export.Rows)
            {
                // An Id with no matching recipe makes getXMLRecipeText return null, which Append
                // adds as nothing, so that recipe leaves just an empty line; any exception from it
                // stops the export before anything is written.
                sb.Append(getXMLRecipeText(recipeEntry.Field<int>("Id")));
                sb.Append("\r\n");
            }
            sb.Append("</recipeSet>");
            // A bare file name has no directory part, so there is no directory to create.
            if (!string.IsNullOrEmpty(Path.GetDirectoryName(path2XML)) && !Directory.Exists(Path.GetDirectoryName(path2XML)))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(path2XML));
            }
            // Written only after all recipes are built, so a failure while building leaves no
            // file; an existing file is replaced, and Encoding.UTF8 adds a byte order mark ahead
            // of the declaration.
            File.WriteAllText(path2XML, sb.ToString(), Encoding.UTF8);
        }
        /// <summary>
        /// This method get the recipe with all its halos 
        /// </summary>
        /// <param name="Id"> Id of the recipe that you need to convert in a xml</param>
        /// <returns>return all the recipe with all its halos</returns>
        public string getXMLRecipeText(int Id)
        {
            // Builds one recipe element from seven storage reads; the element and child names here
            // must match what RecipeFiller_string_XMLNode selects on import.
            StringBuilder sb = new StringBuilder("<recipe>\r\n"); ;
            Trace.Assert(storage != null);
            // Id is an int, so only digits reach the SQL text.
            DataTable recipeEntry = storage.ReadTable("Recipes", "SELECT * FROM Recipes WHERE Id=" + Id + ";");
            // Reads Rows[0] of the recipe, so the row count is checked first and an unknown Id
            // returns null.
            if (recipeEntry.Rows.Count != 1)
            {
                return null;
            }
            // The stored ResultGroup is converted through its string form; a DBNull becomes an
            // empty string and int.Parse throws, which ends the export of this recipe and of the
            // whole set.
            DataTable resultGroupQuery = resultsStorage.ReadTable("ResultGroup", "Select * from ResultsGroup" +
                                                                                " Where Id = " + int.Parse(recipeEntry.Rows[0]["ResultGroup"].ToString()));
            // Each settings table is filtered by the recipe Id; only the first returned row of
            // each is exported below.
            DataTable candidateContoursSettings = storage.ReadTable("CandidateContoursSettings",
                "SELECT * FROM CandidateContoursSettings where Recipe = " + Id + ";");
            DataTable captureSettings = storage.ReadTable("CaptureSettings",
                "SELECT * FROM CaptureSettings where Recipe = " + Id + ";");
            DataTable centerCandidatesSettings = storage.ReadTable("CenterCandidatesSettings",
                "SELECT * FROM CenterCandidatesSettings where Recipe = " + Id + ";");
            DataTable hougTransformSettings = storage.ReadTable("HougTransformSettings",
                "SELECT * FROM HougTransformSettings where Recipe = " + Id + ";");
            DataTable interpolatedContourSetings = storage.ReadTable("InterpolatedContourSettings",
                "SELECT * FROM InterpolatedContoursSettings where Recipe = " + Id + ";");
            DataTable segmentationSettings = storage.ReadTable("SegmentationSettings",
                "SELECT * FROM SegmentationSettings where Recipe = " + Id + ";");
            DataTable validContourSettings = storage.ReadTable("ValidContoursSettings",
                "SELECT * FROM ValidContoursSettings where Recipe = " + Id + ";");
            // Stays "default" when the group query returns no row, because the
            // IndexOutOfRangeException from Rows[0] is swallowed.
            string resultGroupName = "default";
            try
            {
                resultGroupName = resultGroupQuery.Rows[0]["Name"].ToString();
            }
            catch
            {

            }
            
            if (recipeEntry.Rows.Count != 1)
            {
                return null;
            }
            // RecipeFiller_string_XMLNode does not read guid or the recipe child of the settings
            // sections, so these values are written but not restored on import.
            sb.Append("<guid>" + recipeEntry.Rows[0].Field<string>("GUID") + "</guid>\r\n");
            sb.Append("<name>" + SecurityElement.Escape(recipeEntry.Rows[0].Field<string>("Name")) + "</name>\r\n");
            sb.Append("<workflow>" + recipeEntry.Rows[0].Field<long>("Workflow") + "</workflow>\r\n");
            sb.Append("<comment>" + SecurityElement.Escape(recipeEntry.Rows[0].Field<string>("Comment")) + "</comment>\r\n");
            // A bool appends as True or False, which bool.Parse in the importer accepts; there a
            // missing or unparsable value becomes true.
            sb.Append("<auto_inc>" + recipeEntry.Rows[0].Field<bool>("AutoInc") + "</auto_inc>\r\n");
            string colors = string.Empty;
            colors = recipeEntry.Rows[0].Field<string>("DrawingColors");

            try
            {
                // DrawingColors holds up to six values separated by '#', with empty pieces
                // dropped. For "#1#2#3#4#5#6" the split gives six entries written in order below.
                // For "#1#2" the first two elements are written, colorSplitted[2] throws, and the
                // swallowed exception leaves the other four out. A null column writes none. The
                // importer keeps its default for any color element that is absent.
                string[] colorSplitted = colors.Split(new string[] {"#"}, StringSplitOptions.RemoveEmptyEntries);

                sb.Append("<color_for_automatic_halo>" + colorSplitted[0] + "</color_for_automatic_halo>\r\n");
                sb.Append("<color_for_manual_halo>" + colorSplitted[1] + "</color_for_manual_halo>\r\n");
                sb.Append("<color_for_halo_number>" + colorSplitted[2] + "</color_for_halo_number>\r\n");
                sb.Append("<color_for_image_diameter>" + colorSplitted[3] + "</color_for_image_diameter>\r\n");
                sb.Append("<color_for_plate_diameter>" + colorSplitted[4] + "</color_for_plate_diameter>\r\n");
                sb.Append("<color_for_expected_center_area>" + colorSplitted[5] + "</color_for_expected_center_area>\r\n");
            }
            catch
            {


            }

            

            // Rows[0] is read without a count check, so a recipe missing a row in any settings
            // table throws and the file is not written.
            sb.Append("<candidate_contour_settings>").Append("\r\n");
            sb.Append("    <recipe>").Append(candidateContoursSettings.Rows[0].Field<long>("Recipe")).Append("</recipe>").Append("\r\n");
            // Doubles are formatted with the current culture, the same culture double.Parse uses
            // when the importer reads them.
            sb.Append("    <tangen_tol>").Append(candidateContoursSettings.Rows[0].Field<double>("TangentTol")).Append("</tangen_tol>").Append("\r\n");
            sb.Append("</candidate_contour_settings>").Append("\r\n");

            sb.Append("<capture_settings>").Append("\r\n");
            sb.Append("    <recipe>").Append(captureSettings.Rows[0].Field<long>("Recipe")).Append("</recipe>").Append("\r\n");
            sb.Append("    <image_diameter>").Append(captureSettings.Rows[0].Field<double>("ImageDiameter")).Append("</image_diameter>").Append("\r\n");
            sb.Append("    <plate_diameter>").Append(captureSettings.Rows[0].Field<double>("PlateDiameter")).Append("</plate_diameter>").Append("\r\n");
            sb.Append("    <plate_offset_x>").Append(captureSettings.Rows[0].Field<double>("PlateOffsetX")).Append("</plate_offset_x>").Append("\r\n");
            sb.Append("    <plate_offset_y>").Append(captureSettings.Rows[0].Field<double>("PlateOffsetY")).Append("</plate_offset_y>").Append("\r\n");
            sb.Append("    <pxl_scaled_size>").Append(captureSettings.Rows[0].Field<double>("PxlScaledSize")).Append("</pxl_scaled_size>").Append("\r\n");
            sb.Append("    <smoothing>").Append(captureSettings.Rows[0].Field<long>("Smoothing")).Append("</smoothing>").Append("\r\n");
            sb.Append("    <lighting_mode>").Append(captureSettings.Rows[0].Field<long>("LightingMode")).Append("</lighting_mode>").Append("\r\n");
            sb.Append("    <autoexposure>").Append(captureSettings.Rows[0].Field<bool>("AutoExposure")).Append("</autoexposure>").Append("\r\n");
            sb.Append("    <exposure_value>").Append(captureSettings.Rows[0].Field<double>("ExposureValue")).Append("</exposure_value>").Append("\r\n");
            sb.Append("</capture_settings>").Append("\r\n");

            sb.Append("<center_candidate_settings>").Append("\r\n");
            sb.Append("    <recipe>").Append(centerCandidatesSettings.Rows[0].Field<long>("Recipe")).Append("</recipe>").Append("\r\n");
            sb.Append("    <layout_diameter>").Append(centerCandidatesSettings.Rows[0].Field<double>("LayoutDiameter")).Append("</layout_diameter>").Append("\r\n");
            sb.Append("    <max_peak_ratio>").Append(centerCandidatesSettings.Rows[0].Field<double>("MaxPeakRatio")).Append("</max_peak_ratio>").Append("\r\n");
            sb.Append("    <min_peak_distance>").Append(centerCandidatesSettings.Rows[0].Field<double>("MinPeakDistance")).Append("</min_peak_distance>").Append("\r\n");
            sb.Append("    <layout_tolerance>").Append(centerCandidatesSettings.Rows[0].Field<double>("LayoutTolerance")).Append("</layout_tolerance>").Append("\r\n");
            sb.Append("</center_candidate_settings>\r\n");

            sb.Append("<houg_transform_settings>").Append("\r\n");
            sb.Append("    <recipe>").Append(hougTransformSettings.Rows[0].Field<long>("Recipe")).Append("</recipe>").Append("\r\n");
            sb.Append("    <oversize>").Append(hougTransformSettings.Rows[0].Field<double>("Oversize")).Append("</oversize>").Append("\r\n");
            sb.Append("    <tangent_base>").Append(hougTransformSettings.Rows[0].Field<double>("TangentBase")).Append("</tangent_base>").Append("\r\n");
            sb.Append("</houg_transform_settings>\r\n");

            sb.Append("<interpolated_contour_settings>").Append("\r\n");
            sb.Append("    <recipe>").Append(interpolatedContourSetings.Rows[0].Field<long>("Recipe")).Append("</recipe>").Append("\r\n");
            sb.Append("    <max_interpolated>").Append(interpolatedContourSetings.Rows[0].Field<double>("MaxInterpolated")).Append("</max_interpolated>").Append("\r\n");
            sb.Append("    <roudness>").Append(interpolatedContourSetings.Rows[0].Field<double>("Roudness")).Append("</roudness>").Append("\r\n");
            sb.Append("</interpolated_contour_settings>\r\n");

            sb.Append("<segmentation_settings>").Append("\r\n");
            sb.Append("    <recipe>").Append(segmentationSettings.Rows[0].Field<long>("Recipe")).Append("</recipe>").Append("\r\n");
            sb.Append("    <filter_string>").Append(segmentationSettings.Rows[0].Field<string>("FilterString").ToString()).Append("</filter_string>").Append("\r\n");
            sb.Append("    <threshold>").Append(segmentationSettings.Rows[0].Field<double>("Threshold")).Append("</threshold>").Append("\r\n");
            sb.Append("    <threshold_range>").Append(segmentationSettings.Rows[0].Field<double>("ThresholdRange")).Append("</threshold_range>").Append("\r\n");
            // ContourMode is stored as a number; the importer casts it back to HalosContourMode.
            sb.Append("    <contour_mode>").Append(segmentationSettings.Rows[0].Field<long>("ContourMode")).Append("</contour_mode>").Append("\r\n");
            sb.Append("</segmentation_settings>\r\n");

            sb.Append("<valid_contours_settings>").Append("\r\n");
            sb.Append("    <recipe>").Append(validContourSettings.Rows[0].Field<long>("Recipe")).Append("</recipe>").Append("\r\n");
            sb.Append("    <first_halo_orientation>").Append(validContourSettings.Rows[0].Field<double>("FirstHaloOrientation")).Append("</first_halo_orientation>").Append("\r\n");
            sb.Append("    <halos_count>").Append(validContourSettings.Rows[0].Field<long>("HalosCount")).Append("</halos_count>").Append("\r\n");
            sb.Append("    <max_halo_diam>").Append(validContourSettings.Rows[0].Field<double>("MaxHaloDiam")).Append("</max_halo_diam>").Append("\r\n");
            sb.Append("    <min_halo_diam>").Append(validContourSettings.Rows[0].Field<double>("MinHaloDiam")).Append("</min_halo_diam>").Append("\r\n");
            sb.Append("</valid_contours_settings>\r\n");
            // The importer trims again and looks the group up by this name, creating it if no
            // undiscarded group has it.
            sb.Append("<result_group>" + SecurityElement.Escape(resultGroupName.Trim()) + "</result_group>\r\n");
            sb.Append("</recipe>");
            return sb.ToString();
        }
    }
}
