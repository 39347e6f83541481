using System;
using System.Linq;
using System.IO;
using System.Data;
using Excel;

namespace VdcModuleFived
{
    public static class ImportHandlerExcelSixD
    {
        public static FiveDViewModel ViewModel
        {
            get
            {
                var MyFiveDViewModels = VdcCommon.VdcProject.Instance.Store.Where(x => x is FiveDViewModel);
                if (MyFiveDViewModels.Count() > 0)
                {
                    return MyFiveDViewModels.First() as FiveDViewModel;
                }
                else
                    return null;
            }
        }

        public static void ImportDataFromExcel(string filename)
        {
            IExcelDataReader excelReader;
            using (var stream = File.OpenRead(filename))
            {
                excelReader = ExcelReaderFactory.CreateOpenXmlReader(stream);
                excelReader.IsFirstRowAsColumnNames = true;
                DataSet result = excelReader.AsDataSet();

                // Updates are batched between BeginUpdate and EndUpdate so listeners react once,
                // after all rows are written or the import fails.
                ViewModel.BeginUpdate();
                try
                {
                    //Give the current loaded rows, the empty value.
                    ClearCurrentCustomCostsRows();
                    //Create or update your ExcelMapColumns with the file specified by the user.
                    string[] ExcelColumnsMap = { "Unique ID", "ID", "Name", "CustomCostA", "CustomCostB", "CustomCostC", "CustomCostD", "CustomCostE" };
                    ClearAndAddCostFields(result, ExcelColumnsMap);
                    #region Update Excel Values
                    AddCustomCostRows(result, ExcelColumnsMap);
                    #endregion
                }
                finally
                {
                    ViewModel.EndUpdate();
                }
                excelReader.Close();
            }
        }

        /// <summary>
        /// Every task's five custom costs are zeroed first, so a task that is missing from the
        /// sheet ends with zeros rather than keeping old values.
        /// </summary>
        private static void ClearCurrentCustomCostsRows()
        {
            //Loop all loaded tasks
            foreach (ScheduleDataSet.TaskRow r in ViewModel.Schedule.Task.Rows)
            {
                r.CustomCostA = 0;
                r.CustomCostB = 0;
                r.CustomCostC = 0;
                r.CustomCostD = 0;
                r.CustomCostE = 0;
            }
        }

        private static void ClearAndAddCostFields(System.Data.DataSet result, string[] ExcelColumnsMap)
        {
            //resets the cost fields
            var costFields = ViewModel.Schedule.CostFields;
            costFields.Clear();
            ViewModel.Schedule.EnsureHaveCostColumn();

            if (result.Tables.Count == 0)
                return;

            //loop starts at 3 because we wanna avoid unique id, id and name
            for (int i = 3; i < result.Tables[0].Columns.Count && i < 8; i++)
            {
                // The sheet's header becomes the display name, and ExcelColumnsMap gives the task
                // column that stores the value.
                costFields.AddCostFieldsRow(result.Tables[0].Columns[i].ColumnName, ExcelColumnsMap[i]);
            }
        }

        private static void AddCustomCostRows(System.Data.DataSet result, string[] ExcelColumnsMap)
        {
            if (result.Tables.Count == 0)
                return;

            //Loop all tasks, so we can either add a value in the row or the col. so the cost is not table dependent, its tasks dependent.
            foreach (System.Data.DataRow r in result.Tables[0].Rows)
            {
                ScheduleDataSet.TaskRow t = null;
                // A task is matched by Unique ID first and by Name only when no ID match is found.
                // Rows matching neither are skipped.
                if (!r.IsNull("Unique ID"))
                    t = GetExistingTask(long.Parse(r["Unique ID"].ToString()));
                if (t == null)
                    t = GetExistingTask(r["Name"].ToString());

                for (int i = 3; i < result.Tables[0].Columns.Count && i < 8; i++)
                {
                    // An empty cell leaves the task's value at the zero set earlier.
                    if (!r.IsNull(i) && t != null)
                        t[ExcelColumnsMap[i]] = r[i];
                }
            }
        }

        /// <summary>
        /// Returns the first task with this Id, or null when none matches.
        /// </summary>
        static ScheduleDataSet.TaskRow GetExistingTask(long taskid)
        {
            foreach (ScheduleDataSet.TaskRow t in ViewModel.Schedule.Task.Rows)
            {
                if (t.Id == taskid)
                    return t;
            }
            return null;
        }

        /// <summary>
        /// Returns the first task with this exact name. When names are duplicated, only the first
        /// receives the values.
        /// </summary>
        static ScheduleDataSet.TaskRow GetExistingTask(string taskName)
        {
            foreach (ScheduleDataSet.TaskRow t in ViewModel.Schedule.Task.Rows)
            {
                if (t.Name == taskName)
                    return t;
            }
            return null;
        }
    }
}
