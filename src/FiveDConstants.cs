/*
 * Shared names: the Cost and Mass column names and the 6D attribute import sheet.
 */
namespace VdcModuleFived
{
    public static class FiveDConstants
    {
        public const string ColumnCost = "Cost";
        public const string ColumnMass = "Mass";
        public const string ExcelSixDImportSheetName = "6D Attributes";
    }
}
