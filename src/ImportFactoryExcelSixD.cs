/*
 * Registers an MEF importer for .xlsx workbooks. AskCompatibility accepts a file only if it has a
 * sheet named FiveDConstants.ExcelSixDImportSheetName, and Import passes the file to
 * ImportHandlerExcelSixD, which writes the custom cost columns into the current schedule.
 */
using System;
using System.IO;
using System.Linq;
using System.Data;
using System.ComponentModel.Composition;
using VdcCommon;
using ProgressInfo;
using Excel;
using VdcObjects;

namespace VdcModuleFived
{
    [Export(typeof(IVdcImportFactory))]
    public class ImportFactoryExcelSixD : VdcImportBaseFactory
    {
        public ImportFactoryExcelSixD()
        {
            // Id and Description identify the importer, and xlsx is the only registered extension.
            Id = "ExcelSixD";
            Description = "6D Attributes Excel";
            Extensions.Add("xlsx");
        }

        public override IVdcImport CreateNewImport()
        {
            return new VdcImportMsProject();
        }

        public override IVdcImport Import(string Filename, string Parameters, IProgressCallback progress)
        {
            // The handler writes the workbook's values into the schedule, and this method then
            // returns null.
            ImportHandlerExcelSixD.ImportDataFromExcel(Filename);

            return null;
        }

        public override bool AskCompatibility(string Filename)
        {
            bool isCompatible = false;
            try
            {
                using (var stream = System.IO.File.OpenRead(Filename))
                {
                    IExcelDataReader excelReader;
                    // Reads the stream as an Office Open XML workbook with the first row as column
                    // names, the same way the handler reads it.
                    excelReader = ExcelReaderFactory.CreateOpenXmlReader(stream);
                    excelReader.IsFirstRowAsColumnNames = true;
                    DataSet result = excelReader.AsDataSet();
                    if (result.Tables.Contains(FiveDConstants.ExcelSixDImportSheetName))
                        isCompatible = true;

                    excelReader.Close();
                }
            }
            catch (Exception)
            {
                // Any failure to open or parse the file counts as incompatible.
                return false;
            }

            return isCompatible;
        }
    }
}
