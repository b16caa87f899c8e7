/*
 * Turns one recipe XML element into a Recipe and stores recipes in the settings storage.
 * fillRecipe reads the top-level values and resolves the result group through ImportResultGroup,
 * which finds or inserts a row in the results storage as a side effect. It then hands each
 * settings section to a static Fill helper keyed by child element names. saveRecipe writes the
 * recipe unless an undiscarded recipe already has its name; in that case it either returns or asks
 * for a new name. The dialog's nameChanged event then re-enters saveRecipe through f_nameChanged,
 * using the recipe and Context fields that saveRecipe stored.
 */
using Halos.Data;
using HalosProcessTools.HalosMap;
using System;
using System.Data;
using System.Windows.Forms;
using System.Xml;

namespace Halos.Data
{
    /// <summary>
    /// This class handle all recipes passed as parameter and load them to the storage.
    /// </summary>
    internal class RecipeFiller_string_XMLNode : RecipeFiller<XmlNode>
    {
        /// <summary>
        /// Set by saveRecipe and read by f_nameChanged, so the rename handler only works after a
        /// saveRecipe call.
        /// </summary>
        private Recipe recipe;
        /// <summary>
        /// Settings storage taken from the context in saveRecipe; fillRecipe does not use it.
        /// </summary>
        private IStorage storage;
        private HalosContext context;

        /// <summary>
        /// Must be set before fillRecipe, because ImportResultGroup reads ResultsStorage and UserID
        /// from it; saveRecipe replaces it.
        /// </summary>
        public HalosContext Context
        {
            get { return context; }
            set { context = value; }
        }

        /// <summary>
        /// Method to create a result group.
        /// </summary>
        /// <param name="resultgroupName">Result group name</param>
        /// <returns>The result group id.</returns>
        private long ImportResultGroup(string resultgroupName)
        {
            long idResultGroup = 0;
            // Names are matched after trimming, with single quotes doubled for the SQL literal, so
            // " Lab's " is searched as 'Lab''s'. Discarded groups are ignored, so a discarded
            // group with the same name gets a new row.
            DataTable resultGroupTable = Context.ResultsStorage.ReadTable("ResultsGroup",
                "Select * from ResultsGroup" +
                " WHERE Name = '" + resultgroupName.Trim().Replace("'", "''") + "'" +
                " and UTCDiscardedTime is null;"
            );
            if (resultGroupTable.Rows.Count > 0)
            {
                // With several undiscarded groups of that name, the first returned row wins.
                idResultGroup = long.Parse(resultGroupTable.Rows[0]["Id"].ToString());
            }
            else
            {
                long userID;
                try
                {
                    // A failing UserID lookup records the creator as 0 instead of aborting the
                    // import.
                    userID = Context.UserID;
                }
                catch
                {
                    userID = 0;
                }
               
                // Inserted trimmed, matching the trimmed name that both lookups compare.
                string Name = resultgroupName.Trim();
                string Text = string.Empty;
                // Local and UTC creation times are stored as sortable text in the form yyyy-MM-dd
                // HH:mm:ss.
                string CreatedTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                string UTCCreatedTime = DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss");

                //update database
                string[] columns1 = { "Name", "Text", "CreatedTime", "UTCCreatedTime", "CreatedBy" };
                // Values go in as SQL literal text: strings quoted with doubled inner quotes, the
                // user id as a bare number.
                string[] values1 = {"'" + Name.Replace("'", "''") + "'",
                                    "'" + Text.Replace("'", "''") + "'",
                                    "'" + CreatedTime + "'",
                                    "'" + UTCCreatedTime + "'",
                                    userID.ToString()};
                Context.ResultsStorage.InsertInto("ResultsGroup", columns1, values1);

                // The inserted Id is recovered by repeating the name query, so this lookup must
                // find the row just inserted; the first match is taken.
                resultGroupTable = Context.ResultsStorage.ReadTable("ResultsGroup",
                "Select * from ResultsGroup" +
                " WHERE Name = '" + resultgroupName.Trim().Replace("'", "''") + "'" +
                " and UTCDiscardedTime is null;");

                idResultGroup = long.Parse(resultGroupTable.Rows[0]["Id"].ToString());
            }
            return idResultGroup;
        }

        /// <summary>
        /// Fill the recipe from XMLNode
        /// </summary>
        /// <param name="node"></param>
        /// <returns></returns>
        public Recipe fillRecipe(XmlNode node)
        {
            ///
            /// Filling the recipe properties
            ///
            Recipe recipe = new Recipe();
            // name, workflow, comment and result_group are required: SelectSingleNode yields null
            // for a missing element and reading InnerText then throws, as does a workflow that is
            // not a long.
            recipe.Name = node.SelectSingleNode("name").InnerText;
            recipe.WorkFlow = long.Parse(node.SelectSingleNode("workflow").InnerText);
            recipe.Comment = node.SelectSingleNode("comment").InnerText;

            // auto_inc is optional: a missing or unparsable value makes AutoInc true.
            try
            {
                recipe.AutoInc = bool.Parse(node.SelectSingleNode("auto_inc").InnerText);
            }
            catch
            {
                recipe.AutoInc = true;
            }

            // Runs a database lookup and possibly an insert in the results storage while the
            // recipe is only being filled, so importing a file creates missing result groups even
            // if the recipe is never saved.
            recipe.ResultGroup = ImportResultGroup(node.SelectSingleNode("result_group").InnerText);

            #region Filling Recipe Parameters
            // Every section element must exist and hold every child its helper reads; any missing
            // node or unparsable number throws out of fillRecipe.
            recipe.CandidateContoursSettings = FillCandidateContourSettings(node.SelectSingleNode("candidate_contour_settings"));
            recipe.CaptureSettings = FillCaptureSettings(node.SelectSingleNode("capture_settings"));
            recipe.CenterCandidatesSettings = FillCenterCandidatesSettings(node.SelectSingleNode("center_candidate_settings"));
            recipe.HougTransformSettings = FillHougTransformSettings(node.SelectSingleNode("houg_transform_settings"));
            recipe.InterpolatedContoursSettings = FillInterpolatedContoursSettings(node.SelectSingleNode("interpolated_contour_settings"));
            recipe.SegmentationSettings = FillSegmentationSettings(node.SelectSingleNode("segmentation_settings"));
            recipe.ValidContoursSettings = FillValidContoursSettings(node.SelectSingleNode("valid_contours_settings"));
            #endregion

            //Colors inport
            try
            {
                // Colors are optional; for a missing or non-integer element the property is
                // assigned its own current value, which keeps what new Recipe() gave it.
                recipe.ColorForAutomaticHalo = int.Parse(node.SelectSingleNode("color_for_automatic_halo").InnerText);
            }
            catch
            {
                recipe.ColorForAutomaticHalo = recipe.ColorForAutomaticHalo;
            }

            try
            {
                recipe.ColorForExpectedCenterArea = int.Parse(node.SelectSingleNode("color_for_expected_center_area").InnerText);
            }
            catch
            {
                // default value
                recipe.ColorForExpectedCenterArea = recipe.ColorForExpectedCenterArea;
            }

            try
            {
                recipe.ColorForHaloNumber = int.Parse(node.SelectSingleNode("color_for_halo_number").InnerText);
            }
            catch
            {
                recipe.ColorForHaloNumber = recipe.ColorForHaloNumber;
            }


            try
            {
                recipe.ColorForImageDiameter = int.Parse(node.SelectSingleNode("color_for_image_diameter").InnerText);
            }
            catch
            {
                recipe.ColorForImageDiameter = recipe.ColorForImageDiameter;
            }

            try
            {
                recipe.ColorForManualHalo = int.Parse(node.SelectSingleNode("color_for_manual_halo").InnerText);
            }
            catch
            {
                recipe.ColorForManualHalo = recipe.ColorForManualHalo;
            }

            try
            {
                recipe.ColorForPlateDiameter = int.Parse(node.SelectSingleNode("color_for_plate_diameter").InnerText);
            }
            catch
            {                
                recipe.ColorForPlateDiameter = recipe.ColorForPlateDiameter;
            }

           




            return recipe;
        }

        /// <summary>
        /// Fill candidate contour settings
        /// </summary>
        /// <param name="node"></param>
        /// <returns></returns>
        static private CandidateContoursSettings FillCandidateContourSettings(XmlNode node)
        {
            // Only tangen_tol is read; the section's recipe child is ignored.
            return new CandidateContoursSettings()
            {
                TangentTol = double.Parse(node.SelectSingleNode("tangen_tol").InnerText)
            };
        }

        /// <summary>
        /// Fill capture settings
        /// </summary>
        /// <param name="node"></param>
        /// <returns></returns>
        static private CaptureSettings FillCaptureSettings(XmlNode node)
        {
            // Numbers parse with the current culture; smoothing and lighting_mode must be
            // integers, and autoexposure must be True or False in any letter case.
            return new CaptureSettings()
            {
                ImageDiameter = double.Parse(node.SelectSingleNode("image_diameter").InnerText),
                PlateDiameter = double.Parse(node.SelectSingleNode("plate_diameter").InnerText),
                PlateOffsetX = double.Parse(node.SelectSingleNode("plate_offset_x").InnerText),
                PlateOffsetY = double.Parse(node.SelectSingleNode("plate_offset_y").InnerText),
                PxlScaledSize = double.Parse(node.SelectSingleNode("pxl_scaled_size").InnerText),
                Smoothing = Int64.Parse(node.SelectSingleNode("smoothing").InnerText),
                LightingMode = Int64.Parse(node.SelectSingleNode("lighting_mode").InnerText),
                AutoExposure = bool.Parse(node.SelectSingleNode("autoexposure").InnerText),
                ExposureValue = double.Parse(node.SelectSingleNode("exposure_value").InnerText)
            };
        }

        /// <summary>
        /// Fill center candidates settings
        /// </summary>
        /// <param name="node"></param>
        /// <returns></returns>
        static private CenterCandidatesSettings FillCenterCandidatesSettings(XmlNode node)
        {
            return new CenterCandidatesSettings()
            {
                LayoutDiameter = double.Parse(node.SelectSingleNode("layout_diameter").InnerText),
                MaxPeakRatio = double.Parse(node.SelectSingleNode("max_peak_ratio").InnerText),
                MinPeakDistance = double.Parse(node.SelectSingleNode("min_peak_distance").InnerText),
                LayoutTolerance = double.Parse(node.SelectSingleNode("layout_tolerance").InnerText)
            };
        }

        /// <summary>
        /// Fill houg transform settings
        /// </summary>
        /// <param name="node"></param>
        /// <returns></returns>
        static private HougTransformSettings FillHougTransformSettings(XmlNode node)
        {
            return new HougTransformSettings()
            {
                Oversize = double.Parse(node.SelectSingleNode("oversize").InnerText),
                TangentBase = double.Parse(node.SelectSingleNode("tangent_base").InnerText)
            };
        }

        /// <summary>
        /// Fill interpolated contours settings
        /// </summary>
        /// <param name="node"></param>
        /// <returns></returns>
        static private InterpolatedContoursSettings FillInterpolatedContoursSettings(XmlNode node)
        {
            return new InterpolatedContoursSettings()
            {
                MaxInterpolated = double.Parse(node.SelectSingleNode("max_interpolated").InnerText),
                Roudness = double.Parse(node.SelectSingleNode("roudness").InnerText)
            };
        }

        /// <summary>
        /// Fill segmentation settings
        /// </summary>
        /// <param name="node"></param>
        /// <returns></returns>
        static private SegmentationSettings FillSegmentationSettings(XmlNode node)
        {
            return new SegmentationSettings()
            {
                FilterString = node.SelectSingleNode("filter_string").InnerText,
                Threshold = double.Parse(node.SelectSingleNode("threshold").InnerText),
                ThresholdRange = double.Parse(node.SelectSingleNode("threshold_range").InnerText),
                ContourMode = (HalosContourMode)Int64.Parse(node.SelectSingleNode("contour_mode").InnerText)
            };
        }

        /// <summary>
        /// Fill valid contours settings
        /// </summary>
        /// <param name="node"></param>
        /// <returns></returns>
        static private ValidContoursSettings FillValidContoursSettings(XmlNode node)
        {
            return new ValidContoursSettings()
            {
                FirstHaloOrientation = double.Parse(node.SelectSingleNode("first_halo_orientation").InnerText),
                HalosCount = long.Parse(node.SelectSingleNode("halos_count").InnerText),
                MaxHaloDiam = double.Parse(node.SelectSingleNode("max_halo_diam").InnerText),
                MinHaloDiam = double.Parse(node.SelectSingleNode("min_halo_diam").InnerText)
            };
        }

        public void f_nameChanged(object sender, EventArgs e)
        {
            // The sender is expected to be the ChangeRecipeName dialog; an empty new name leaves
            // the recipe unsaved.
            if (((ChangeRecipeName)sender).newRecipeName != string.Empty)
            {
                recipe.Name = ((ChangeRecipeName)sender).newRecipeName;
                // Re-enters saveRecipe with skipRepeated false, so a new name that is also taken
                // shows the message and another rename dialog.
                saveRecipe(recipe, Context);
            }
        }

        /// <summary>
        /// skipRepeated makes a duplicate name return silently; overwriteProtectedRecipe is only
        /// passed on to the writer.
        /// </summary>
        public void saveRecipe(Recipe recipe, HalosContext context, bool skipRepeated, bool overwriteProtectedRecipe)
        {
            this.recipe = recipe;
            Context = context;

            storage = context.SettingsStorage;
            string value = string.Empty;
            // Null names are looked up as empty and single quotes are doubled for the SQL literal;
            // discarded recipes do not count as duplicates.
            string commandString = "Select name from Recipes where name='" + (recipe.Name ?? string.Empty).Replace("'", "''") + "' and UTCDiscardedTime is null;";

            value = storage.ReadString(commandString);
            // Any non-empty result is treated as an existing recipe with this name.
            if (value != string.Empty)
            {
                if (skipRepeated == true)
                    return;

                MessageBox.Show(string.Format(global::Halos.Properties.Resources.RecipeNameAlreadyExists, recipe.Name),
                global::Halos.Properties.Resources.RecipeImport);

                ChangeRecipeName f = new ChangeRecipeName();
                f.StartPosition = FormStartPosition.CenterParent;
                f.currentRecipeName = recipe.Name;
                f.nameChanged += new EventHandler(f_nameChanged);
                // ShowDialog blocks until the dialog closes; a nameChanged raised meanwhile saves
                // through f_nameChanged, so this call itself never writes after the prompt.
                f.ShowDialog();
                f.Dispose();

                return;
            }
            else
            {
                RecipeWriter_SQLite writer = new RecipeWriter_SQLite();
                try
                {
                    // A failing CurrentUser lookup records the creator as 0.
                    recipe.CreatedBy = context.CurrentUser.Id;
                }
                catch
                {
                    recipe.CreatedBy = 0;
                }
                writer.WriteRecipeToStorage(recipe, storage, overwriteProtectedRecipe);
            }
        }

        public void saveRecipe(Recipe recipe, HalosContext context)
        {
            // Defaults both flags to false, so a duplicate name prompts the user instead of being
            // skipped.
            saveRecipe(recipe, context, false, false);
        }
    }

}
