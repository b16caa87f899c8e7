using Halos.Pharmacopoeia;
using System;
using System.Data;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;

namespace Halos.Data
{
    /// <summary>
    /// Writter class for pharmacopea
    /// </summary>
    public class PharmacopeaWritter_SQLite : PharmacopeaWritter
    {
        /// <summary>
        /// Saves a whole assay: header, standards with their plate assignments and excluded
        /// diameters, per-standard results, the fitted line, then unknowns with their plates,
        /// exclusions and potencies. Returns true only if every step ran without throwing; rows
        /// written before a failure stay written.
        /// </summary>
        public override bool Write(global::Halos.Pharmacopoeia.Pharmacopoeia test, IStorage storage)
        {
            bool returnValue = false;
            try
            {
                //Compact format
                byte[] graph = new byte[0];
                try
                {
                    // The results graphic is stored as PNG bytes; if it is missing or cannot be
                    // encoded, an empty array is stored instead and the assay is still saved.
                    MemoryStream stream = new MemoryStream();
                    test.GraphicsResults.Save(stream, ImageFormat.Png);
                    graph = new byte[stream.Length];
                    // Save leaves the stream at its end, so it is rewound before the bytes are
                    // read back.
                    stream.Position = 0;
                    stream.Read(graph, 0, Convert.ToInt32(stream.Length));
                    stream.Dispose();
                }
                catch
                {
                    graph = new byte[0];
                }
                // Write Table with test general information 
                long id_raiz = -1;
                // Querying Id = long.MinValue is meant to return no rows; only the column layout
                // is kept, giving a row with the table's schema to fill in.
                DataTable emptyTable = storage.ReadTable("TestLayout", "SELECT * FROM APT_TestLayout Where Id=" + long.MinValue + ";").Clone();
                DataRow dr = emptyTable.NewRow();
                dr["Name"] = test.Definition.TestName;
                dr["Comment_01"] = test.Definition.Comment_01;            // comentario 1
                dr["Comment_02"] = test.Definition.Comment_02;            // comentario 2
                dr["Comment_03"] = test.Definition.Comment_03;            // comentario 3
                dr["NRepetitions"] = test.Definition.Repetitions;          // número de repeticiones experimentales
                dr["NUnknown"] = test.Definition.NUnknown;              // número de muestras cuantitativas
                dr["RefPosition"] = ((int)test.Definition.RefPosition);     // posición en la placa de la primera muestra de referencia
                // The timestamp is written as text in local time, in a sortable year-first form.
                dr["TimeStamp"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");     // momento en el que se ha realizado el ensayo completo
                dr["UserName"] = test.Definition.UserName;            // usuario que ha archivado el ensayo actual
                dr["Pharma"] = test.Definition.Pharma;              // Farmacopea que ha regido el ensayo
                dr["GraphicsResults"] = graph;
                // The new header id links every standard, fitting-line and unknown row written
                // after it.
                long id_test = storage.CreateRow("APT_TestLayout", dr);
                emptyTable.Dispose();
                //STANDARDS
                //Writting standards and their plates
                //Standards Set
                DataTable dt = storage.ReadTable("StandardSet", "SELECT * FROM APT_StandardSet Where Id=" + long.MinValue + ";").Clone();
                DataTable PlateAssignations = storage.ReadTable("StandardAssignation", "SELECT * FROM APT_StandardAssignation Where Id=" + long.MinValue + ";").Clone();
                // One StandardSet row and one StandardResults row are written per sample; plate
                // assignments are only written for samples that are not references.
                for (int k = 0; k < test.Definition.Samples.Count; k++)
                {
                    dr = dt.NewRow();
                    dr["TestLayoutId"] = id_test;                                   // clave relacion con cabecera del ensayo
                    dr["StandardId"] = test.Definition.Samples[k].Id;                // Identificador de la clase de actividad)
                    dr["IsReference"] = test.Definition.Samples[k].IsReference;      // 0 -> muestra de referencia, 1->muestra cuantitativa
                    // columna de resultados numericos -> pantalla datos analizados
                    dr["Concentration"] = test.Definition.Samples[k].Concentration;
                    id_raiz = storage.CreateRow("APT_StandardSet", dr);
                    //Assigning their plates (Process results)
                    if (!test.Definition.Samples[k].IsReference)
                    {
                        // Repetition numbers are stored 1-based, so the first plate is repetition
                        // 1.
                        for (int repetitions = 0; repetitions < test.Definition.Samples[k].Plates.Count(); repetitions++)
                        {
                            DataRow newRow = PlateAssignations.NewRow();
                            newRow["StandardSetId"] = id_raiz;
                            newRow["Repetition"] = repetitions+1;
                            newRow["ProcessResults"] = test.Definition.Samples[k].Plates[repetitions].Id;
                            long idPlate = storage.CreateRow("APT_StandardAssignation", newRow);
                            foreach (var invalid in test.Definition.Samples[k].Plates[repetitions].InvalidDiameters)
                            {
                                // Each excluded diameter becomes its own row, keyed to the plate
                                // assignment just created.
                                DataRow invalidRow = storage.ReadTable("APT_StandardsInvalidations", "SELECT * FROM APT_StandardsInvalidations Where Id=" + long.MinValue + ";").Clone().NewRow();
                                invalidRow["StandardAssignationId"] = idPlate;
                                invalidRow["DiameterPosition"] = invalid;
                                storage.CreateRow("APT_StandardsInvalidations", invalidRow);
                            }

                        }
                    }
                    // dt is disposed inside the loop, yet its NewRow is still called on later
                    // passes; disposing a DataTable does not clear its schema, so the rows still
                    // come out usable.
                    dt.Dispose();
                    // APT_StandardResults
                    DataTable standardResults = storage.ReadTable("StandardResults", "SELECT * FROM APT_StandardResults Where Id=" + long.MinValue + ";").Clone();
                    dr = standardResults.NewRow();
                    dr["standardSetId"] = id_raiz;                              // clave relacion con colección de parámetros del lote actual
                    dr["Mean"] = test.Definition.Samples[k].Mean;               // Media aritmética diámetros * 100.0 
                    dr["SD"] = test.Definition.Samples[k].Sd;                // Desviación estándar diámetros * 100.0 
                    dr["PercentRSD"] = test.Definition.Samples[k].PercentRSD;          // Porcentaje SD / Media aritmética diámetros * 100.0 -> 100.0
                    dr["Mean_Sample"] = test.Definition.Samples[k].Mean_sample;            // Media aritmética áreas * 100.0 
                    dr["SD_Sample"] = test.Definition.Samples[k].Sd_sample;             // Desviación estándar áreas * 100.0 
                    dr["PercentRSD_Sample"] = test.Definition.Samples[k].PercentRSD_sample;       // Porcentaje SD/ Media aritmética áreas * 100.0 -> 100.0
                    // Corrected mean = sample mean − (sample diameter mean − correction point).
                    // Example: Mean_sample 3.0, Mean 2.5, CorrectionPoint 2.0 gives 3.0 − 0.5 =
                    // 2.5.
                    dr["Corrected_Mean"] =
                        test.Definition.Samples[k].Mean_sample - (test.Definition.Samples[k].Mean - test.CorrectionPoint);  // Media ajustada para la ecuación de calibración empleada -> 100.0
                    storage.CreateRow("APT_StandardResults", dr);
                    standardResults.Dispose();
                }
                dt.Dispose();
                //FITTING LINE
                emptyTable = storage.ReadTable("FittingLine", "SELECT * FROM APT_FittingLine Where Id=" + long.MinValue + ";").Clone();
                dr = emptyTable.NewRow();
                dr["TestLayoutId"] = id_test;					                // clave relacion con cabecera del ensayo
                dr["Beta0"] = test.Beta[0];						                // Constante Ecuación de Calibración Log-area por Log-dosis -> parámetros del ajuste
                dr["Beta1"] = test.Beta[1];						                // Pendiente Ecuación Calibración Log-area por Log-dosis -> parámetros del ajuste
                dr["CorrelationCoefficient"] = test.Correlation;				// Coeficiente de Determinación Ecuación Calibración Log-área por Log-dosis -> parámetros del ajuste
                dr["CorrectionPoint"] = test.CorrectionPoint;  // Punto de corrección logarítmico de la Ecuación Calibración Log-área por Log-dosis -> parámetros del ajuste
                storage.CreateRow("APT_FittingLine", dr);
                dr = null;

                //UNKNOWNS
                //Writting Unknown and their plates
                for (int k = 0; k < test.Definition.Unknown.Count; k++)
                {
                    emptyTable.Dispose();
                    emptyTable = storage.ReadTable("UnknownSet", "SELECT * FROM APT_UnknownSet Where Id=" + long.MinValue + ";").Clone();
                    dr = emptyTable.NewRow();
                    dr["testLayoutId"] = id_test;           // clave relacion con cabecera del ensayo
                    dr["Name"] = test.Definition.Unknown[k].Id;	// Identificador de la clase de actividad
                    dr["testLayoutId"] = id_test;           // clave relacion con cabecera del ensayo
                    long id_unk = storage.CreateRow("APT_UnknownSet", dr);
                    //Assigning plates
                    DataTable NBunkPlates = storage.ReadTable("unknownAssignation", "SELECT * FROM APT_UnknownAssignation Where Id=" + long.MinValue + ";").Clone();
                    // Plates are looked up by repetition index up to Definition.Repetitions, so
                    // every unknown needs at least that many plates or the indexing throws and the
                    // whole save returns false.
                    for (int repetition = 0; repetition < test.Definition.Repetitions; repetition++)
                    {
                        DataRow newRow = NBunkPlates.NewRow();
                        newRow["UnknownId"] = id_unk;
                        newRow["ProcessResults"] = test.Definition.Unknown[k].Plates[repetition].Id;
                        newRow["Repetition"] =repetition + 1;
                        long idPlate = storage.CreateRow("APT_UnknownAssignation", newRow);
                        newRow = null;
                        foreach (var invalid in test.Definition.Unknown[k].Plates[repetition].InvalidDiameters)
                        {
                            DataRow invalidRow = storage.ReadTable("APT_UnknownsInvalidations", "SELECT * FROM APT_UnknownsInvalidations Where Id=" + long.MinValue + ";").Clone().NewRow();
                            invalidRow["UnknownAssignationId"] = idPlate;
                            invalidRow["DiameterPosition"] = invalid;
                            storage.CreateRow("APT_UnknownsInvalidations", invalidRow);
                            invalidRow = null;
                        }
                    }
                    emptyTable.Dispose();
                    // APT_UnknownResults
                    dt = storage.ReadTable("UnknownResults", "SELECT * FROM APT_UnknownResults Where Id=" + long.MinValue + ";").Clone();
                    dr = dt.NewRow();
                    dr["UnknownSetId"] = id_unk;                             // clave relacion con colección de parámetros del lote actual
                    dr["Mean"] = test.Definition.Unknown[k].Mean;               // Media aritmética diámetros * 100.0 
                    dr["SD"] = test.Definition.Unknown[k].Sd;                // Desviación estándar diámetros * 100.0 
                    dr["PercentRSD"] = test.Definition.Unknown[k].PercentRSD;          // Porcentaje SD / Media aritmética diámetros * 100.0 -> 100.0
                    dr["Mean_Sample"] = test.Definition.Unknown[k].Mean_sample;            // Media aritmética áreas * 100.0 
                    dr["SD_Sample"] = test.Definition.Unknown[k].Sd_sample;             // Desviación estándar áreas * 100.0 
                    dr["PercentRSD_Sample"] = test.Definition.Unknown[k].PercentRSD_sample;       // Porcentaje SD/ Media aritmética áreas * 100.0 -> 100.0
                    // Same correction as for the standards, applied to the unknown's means.
                    double Corrected_Mean = test.Definition.Unknown[k].Mean_sample - (test.Definition.Unknown[k].Mean - test.CorrectionPoint);  // Media ajustada para la ecuación de calibración empleada -> 100.0
                    dr["Corrected_Mean"] = Corrected_Mean;
                    // The fitted line is inverted to get the log dose. Example: Corrected_Mean
                    // 2.5, Beta0 1.0, Beta1 0.5 gives (2.5 − 1.0) / 0.5 = 3.0. A zero slope gives
                    // infinity or NaN rather than an exception.
                    double LNUnknown = (Corrected_Mean - test.Beta[0]) / test.Beta[1];							    // LNU = (LNArea - CLA, Corrected_Mean - _Beta[0]) / _Beta[1]
                    dr["LNU"] = LNUnknown;          // Logaritmo del Potencial (estimado) muestra cuantitativa -> cálculo de potencias relativas
                    // Back from natural log to concentration: e^3.0 ≈ 20.09.
                    double CUnknown = Math.Pow(Math.E, LNUnknown);
                    dr["CU"] = CUnknown;            // Potencial (estimado) en unidades de concentración (unidades de Actividad) muestra cuantitativa -> parrafo final pantalla datos analizados
                    // Percent of the reference concentration. Example: CU 20.09 with
                    // RefConcentration 20 gives about 100.4.
                    dr["EqPotency"] = (100.0 * CUnknown / test.Definition.RefConcentration);		// Potencial desconocida relativa a referencia (% / 100) muestra cuantitativa -> parrafo final pantalla datos analizados

                    storage.CreateRow("APT_UnknownResults", dr);
                    dt.Dispose();
                }
                PlateAssignations.Dispose();
                PlateAssignations = null;

                emptyTable.Dispose();
                returnValue = true;
            }
            catch
            {
                returnValue = false;
            }


            return returnValue;
        }
    }
}
