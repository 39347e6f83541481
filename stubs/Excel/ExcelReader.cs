// Stand-in for the old `Excel` reader API (ExcelReaderFactory, IExcelDataReader with
// IsFirstRowAsColumnNames and AsDataSet) that the 6D importers call. It hands the reading on to
// ExcelDataReader 3.6.0 and builds the DataSet from its reader: one table per sheet, named after
// the sheet.
using System;
using System.Data;
using System.IO;

namespace Excel
{
    /// <summary>
    /// The library's IExcelDataReader also extends IDataReader for reading row by row; this one
    /// offers only the header switch, AsDataSet and Close.
    /// </summary>
    public interface IExcelDataReader
    {
        bool IsFirstRowAsColumnNames { get; set; }

        DataSet AsDataSet();

        void Close();
    }

    public static class ExcelReaderFactory
    {
        /// <summary>
        /// Only the Open XML (.xlsx) reader exists here; the library's factory also has
        /// CreateBinaryReader for .xls files.
        /// </summary>
        public static IExcelDataReader CreateOpenXmlReader(Stream fileStream)
        {
            return new OpenXmlReader(global::ExcelDataReader.ExcelReaderFactory.CreateOpenXmlReader(fileStream));
        }
    }

    internal class OpenXmlReader : IExcelDataReader
    {
        private readonly global::ExcelDataReader.IExcelDataReader _reader;

        public OpenXmlReader(global::ExcelDataReader.IExcelDataReader reader)
        {
            _reader = reader;
        }

        public bool IsFirstRowAsColumnNames { get; set; }

        public DataSet AsDataSet()
        {
            var result = new DataSet();
            do
            {
                var table = new DataTable(_reader.Name);
                bool first = true;
                while (_reader.Read())
                {
                    while (table.Columns.Count < _reader.FieldCount)
                        table.Columns.Add("Column" + table.Columns.Count, typeof(object));
                    if (first && IsFirstRowAsColumnNames)
                    {
                        for (int i = 0; i < _reader.FieldCount; i++)
                        {
                            var name = Convert.ToString(_reader.GetValue(i));
                            if (name != "" && !table.Columns.Contains(name))
                                table.Columns[i].ColumnName = name;
                        }
                    }
                    else
                    {
                        var values = new object[_reader.FieldCount];
                        for (int i = 0; i < values.Length; i++)
                            values[i] = _reader.GetValue(i) ?? DBNull.Value;
                        table.Rows.Add(values);
                    }
                    first = false;
                }
                result.Tables.Add(table);
            } while (_reader.NextResult());
            return result;
        }

        public void Close()
        {
            _reader.Close();
        }
    }
}
