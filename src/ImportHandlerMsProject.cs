/*
 * Imports tasks from an MS Project XML file into the schedule of the first FiveDViewModel in the
 * project store. ImportDataFromMsProject loads the XML and wraps the work in the view model's
 * loading and loaded events. AddMsProjectNode then reads an optional VdcGroup extended attribute
 * and walks every task element, creating or updating a task row and its activity timeline row
 * keyed by the task UID. Parents come from outline numbers, which are resolved through a map of
 * the numbers already seen in file order.
 */
using System;
using VdcCommon;
using System.Collections.Generic;
using System.Xml;
using VdcObjects;
using System.Data;
using System.Linq;
using System.IO;
using System.Windows.Forms;

namespace VdcModuleFived
{
    public static class ImportHandlerMsProject
    {
        /// <summary>
        /// Scans the store on every access and returns the first FiveDViewModel, or null when there
        /// is none; every use below re-runs this query.
        /// </summary>
        public static FiveDViewModel ViewModel
        {
            get
            {
                var data = from vdcObject in VdcProject.Instance.Store where vdcObject is FiveDViewModel select vdcObject;
                if (data.Count() > 0)
                {
                    return data.First() as FiveDViewModel;
                }
                return null;
            }
        }

        public static void ImportDataFromMsProject(string filename)
        {
            // With no FiveDViewModel in the store this call throws before anything is loaded. The
            // finally below pairs the loaded event with this one even when the file fails to load
            // or parse.
            ViewModel.RaiseOnScheduleDataSetLoading();
            try
            {
                XmlDocument doc = new XmlDocument();
                // External resolution is off, so DTDs and external entities referenced by the file
                // are not fetched.
                doc.XmlResolver = null;
                doc.Load(filename);


                AddMsProjectNode(doc, filename);
            }
            finally
            {
                ViewModel.RaiseOnScheduleDataSetLoaded();
            }
        }
       
        /// <summary>
        /// Matches task names case-insensitively through ToLower and returns the first match, with
        /// its first timeline row through act; both are null when no name matches.
        /// </summary>
        private static ScheduleDataSet.TaskRow getExistingTaskRowWithName(ScheduleDataSet sDataset, string taskname, out ScheduleDataSet.ActivityTimelineRow act)
        {
            for (int i = 0; i < sDataset.Task.Rows.Count; i++)
            {
                ScheduleDataSet.TaskRow tRow = sDataset.Task[i];
                if (tRow.Name.ToLower() == taskname.ToLower())
                {
                    act = getExistingActivityTimelineRowWithID(sDataset, tRow.Id);
                    return tRow;
                }
            }
            act = null;
            return null;
        }

        /// <summary>
        /// Linear scan returning the first timeline row whose TaskId equals ID, or null.
        /// </summary>
        private static ScheduleDataSet.ActivityTimelineRow getExistingActivityTimelineRowWithID(ScheduleDataSet sDataset, long ID)
        {
            for (int i = 0; i < sDataset.ActivityTimeline.Rows.Count; i++)
            {
                ScheduleDataSet.ActivityTimelineRow actRow = sDataset.ActivityTimeline[i];
                if (actRow.TaskId == ID)
                {
                    return actRow;
                }
            }
            return null;
        }

        /// <summary>
        /// Linear scan of the view model's task rows by Id. It runs once per imported task, so the
        /// import does quadratic work on large schedules.
        /// </summary>
        private static ScheduleDataSet.TaskRow getExistingTask(long taskid)
        {
            foreach (ScheduleDataSet.TaskRow item in ViewModel.Schedule.Task.Rows)
            {
                if (item.Id == taskid) return item;
            }
            return null;
        }

        /// <summary>
        /// Data loading is suspended and the view is unbound before rows change; both are restored
        /// after the loop, also when it fails, and then the row-changed handlers are called once.
        /// </summary>
        private static void AddMsProjectNode(XmlDocument doc, string filename)
        {
            ViewModel.Schedule.Task.BeginLoadData();
            ViewModel.UnbindFromSchedule();
            try
            {

                // The ms prefix must be bound to the project namespace for every XPath below,
                // because the file's elements live in that default namespace.
                XmlNamespaceManager nsmgr = new XmlNamespaceManager(doc.NameTable);
                nsmgr.AddNamespace("ms", "http://schemas.microsoft.com/project");

                XmlElement root = doc.DocumentElement;

                string projectTitle = Path.GetFileNameWithoutExtension(filename);
                XmlNode projectTitleNode = root.SelectSingleNode("ms:Subject", nsmgr);
                if (projectTitleNode != null)
                {
                    if (projectTitleNode.InnerText != null && projectTitleNode.InnerText != string.Empty)
                    {
                        projectTitle = projectTitleNode.InnerText;
                    }
                }
                // Stays empty unless an extended attribute is aliased VdcGroup; while it is empty,
                // groups are not imported even if the user agreed.
                string groupFieldID = "";

                var atNodes = root.SelectNodes("/ms:Project/ms:ExtendedAttributes/*", nsmgr);
                bool importGroup = false;
                foreach (XmlNode item in atNodes)
                {
                    var alias = item.SelectSingleNode("ms:Alias", nsmgr);
                    if (alias != null)
                    {
                        // Only the first attribute aliased VdcGroup, compared case-insensitively,
                        // is used, because both answers to the prompt leave the loop.
                        if (alias.InnerText.ToLower() == "vdcgroup")
                        {
                            // The matching attribute must have a FieldID child, otherwise this
                            // throws.
                            groupFieldID = item.SelectSingleNode("ms:FieldID", nsmgr).InnerText;

                            // The prompt blocks until answered; answering No keeps groupFieldID
                            // set but leaves importGroup false.
                            if (System.Windows.Forms.MessageBox.Show("VdcGroup has been specified in the MS Project file. Do you want to want to import the VdcGroup values? This will replace the values in your VDC Explorer project.", "Import group mappings", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Exclamation) == System.Windows.Forms.DialogResult.Yes)
                            {
                                importGroup = true;
                                break;
                            }
                            else
                            {                            
                                break;
                            }                        
                        }
                    }

                }

                XmlNodeList taskDataNodes = root.SelectNodes("/ms:Project/ms:Tasks/*", nsmgr);
                // Maps each outline number already imported to the UID of its task so that later
                // children can find their parent; parents must come before their children in the
                // file.
                Dictionary<string, long> levelMap = new Dictionary<string, long>();
// import MS project values
                foreach (var item in taskDataNodes)
                {
                    // Non-element children such as comments are skipped.
                    if (item is XmlElement)
                    {
                        XmlElement node = (XmlElement)item;

                        ScheduleDataSet.TaskRow newOrExistingTask = null;
                        ScheduleDataSet.ActivityTimelineRow act = null;

                        XmlNode outlineNumberNode = node.SelectSingleNode("ms:OutlineNumber", nsmgr);

                        if (outlineNumberNode != null)
                        {
                            // Tasks without an OutlineNumber, with outline number 0, or without a
                            // non-empty Name are skipped entirely and get no timeline row.
                            if (outlineNumberNode.InnerText != "0")
                            {
                                XmlNode nameNode = node.SelectSingleNode("ms:Name", nsmgr);

                                if (nameNode != null && nameNode.InnerText != "")
                                {
                                    // Every named task must have a numeric UID; if it is missing or
                                    // not a number, an exception ends the import part-way.
                                    long UID = long.Parse(node.SelectSingleNode("ms:UID", nsmgr).InnerText);
                                    // Tasks are matched to existing rows by UID, not by name, so a
                                    // renamed task in the file renames the existing row.
                                    ScheduleDataSet.TaskRow existingTask = getExistingTask(UID);

                                    if (existingTask == null)
                                    {
                                        newOrExistingTask = ViewModel.Schedule.Task.NewTaskRow();
                                        newOrExistingTask.Name = nameNode.InnerText;
                                        // Only new rows get the AddHighlight transition; existing
                                        // rows keep theirs.
                                        newOrExistingTask.TransitionEnum = TransitionHandler.Transition.AddHighlight;
                                    }
                                    else
                                    {
                                        newOrExistingTask = existingTask;
                                        newOrExistingTask.Name = nameNode.InnerText;
                                    }

                                    string outlineNumber = outlineNumberNode.InnerText;
                                    // The parent number is the outline number without its last
                                    // part: 1.2.3 splits into 1, 2 and 3, and the loop appends 1.
                                    // and then 2, giving 1.2. A top-level number such as 4 gives
                                    // an empty parent.
                                    string[] outlineParts = outlineNumber.Split('.');

                                    // find the parent by excluding last token after '.'
                                    // determined by Task.OutlineNumber
                                    string parentOutlineNumber = "";
                                    for (int j = 0; j < outlineParts.Length - 1; j++)
                                    {
                                        string sep = ".";
                                        if (j == outlineParts.Length - 2) sep = "";
                                        parentOutlineNumber += outlineParts[j] + sep;
                                    }

                                    // A task whose parent number was not seen before, which
                                    // includes every top-level task, becomes a root with ParentId
                                    // 0. Both branches set Id from the UID; only ParentId differs.
                                    if (outlineParts.Length >= 2 && levelMap.ContainsKey(parentOutlineNumber))
                                    {
                                        newOrExistingTask.Id = long.Parse(node.SelectSingleNode("ms:UID", nsmgr).InnerText);
                                        newOrExistingTask.ParentId = levelMap[parentOutlineNumber];
                                        // Add throws on a repeated outline number, which ends the
                                        // import part-way.
                                        levelMap.Add(outlineNumber, newOrExistingTask.Id);
                                    }
                                    else
                                    {
                                        newOrExistingTask.Id = long.Parse(node.SelectSingleNode("ms:UID", nsmgr).InnerText);
                                        newOrExistingTask.ParentId = 0;
                                        levelMap.Add(outlineNumber, newOrExistingTask.Id);
                                    }

                                    if (!String.IsNullOrEmpty(groupFieldID))
                                    {
                                        if (importGroup)
                                        {
                                            // When several ExtendedAttribute entries carry the
                                            // group FieldID, the last one's Value wins. Each entry
                                            // needs a FieldID child, and a matching entry also
                                            // needs a Value child.
                                            var extendedAtNodes = node.SelectNodes("ms:ExtendedAttribute", nsmgr);
                                            foreach (XmlNode extendedAtNode in extendedAtNodes)
                                            {

                                                var fieldIDNode = extendedAtNode.SelectSingleNode("ms:FieldID", nsmgr);

                                                if (fieldIDNode.InnerText == groupFieldID)  // it is "vdcgroup" which MUST match a FieldID
                                                {
                                                    newOrExistingTask.VmGroup = extendedAtNode.SelectSingleNode("ms:Value", nsmgr).InnerText;
                                                }

                                            }
                                        }
                                    }
                            
                                    XmlNode fixedCostNode = node.SelectSingleNode("ms:FixedCost", nsmgr);
                                    if (fixedCostNode != null)
                                    {
                                        // FixedCost is divided by 100, so 12500 becomes 125.0. Parsing
                                        // uses the invariant culture of the XML file.
                                        newOrExistingTask.Cost = double.Parse(fixedCostNode.InnerText, System.Globalization.CultureInfo.InvariantCulture)/100;
                                    }

                                    // Marks the row as coming from this import; the same text is
                                    // the factory Id.
                                    newOrExistingTask.Source = "5dMsProject";

                                    // New tasks are added before their timeline row, so the row's
                                    // TaskId refers to a task already in the table. Existing tasks
                                    // reuse the first timeline row with their Id.
                                    if (existingTask == null)
                                    {
                                        ViewModel.Schedule.Task.AddTaskRow(newOrExistingTask);
                                        act = ViewModel.Schedule.ActivityTimeline.NewActivityTimelineRow();
                                    }
                                    else
                                    {
                                        foreach (ScheduleDataSet.ActivityTimelineRow existingAct in ViewModel.Schedule.ActivityTimeline.Rows)
                                        {
                                            if (existingAct.TaskId == newOrExistingTask.Id)
                                            {
                                                act = existingAct;
                                                break;
                                            }
                                        }
                                    }
                                    // An existing task is expected to already have a timeline row;
                                    // otherwise act is still null here and this assignment throws.
                                    act.TaskId = newOrExistingTask.Id;
                                    act.TaskRow = newOrExistingTask;

                                    if (node.SelectSingleNode("ms:Start", nsmgr) != null)
                                    {
                                        // RoundtripKind keeps the kind written in the text: a
                                        // value without an offset or Z stays Unspecified and is
                                        // not converted to local time.
                                        act.StartDate = XmlConvert.ToDateTime(node.SelectSingleNode("ms:Start", nsmgr).InnerText, XmlDateTimeSerializationMode.RoundtripKind);
                                    }
                                    else
                                    {

                                        // A missing Start becomes the current local time at
                                        // import.
                                        act.StartDate = DateTime.Now;
                                    }

                                    if (node.SelectSingleNode("ms:Finish", nsmgr) != null)
                                    {
                                        act.EndDate = XmlConvert.ToDateTime(node.SelectSingleNode("ms:Finish", nsmgr).InnerText, XmlDateTimeSerializationMode.RoundtripKind);
                                    }
                                    else
                                    {
                                    
                                        // A missing Finish becomes one day after now, whatever
                                        // Start value was read above.
                                        act.EndDate = DateTime.Now.AddDays(1);
                                    }

                                
                                    // Existing timeline rows were edited in place and are already
                                    // in the table.
                                    if (existingTask == null)
                                    {
                                        ViewModel.Schedule.ActivityTimeline.AddActivityTimelineRow(act);
                                    }
                               
                                }
                            }
                        }
                    }
                }
                // Runs after all rows exist and still inside the try, so a failure here also
                // restores binding in the finally.
                ViewModel.Schedule.EnsureHaveCostColumn();
            }
            finally
            {
                // Rebinding happens before EndLoadData, the reverse of the setup order above.
                ViewModel.BindToSchedule();
                ViewModel.Schedule.Task.EndLoadData();
            }
            // The handlers are called directly with null sender and arguments, once for the whole
            // import, after binding and loading are restored; they do not run if the import threw.
            ViewModel.ActivityTimeline_ActivityTimelineRowChanged(null, null);
            ViewModel.Task_TaskRowChanged(null, null);         
        }

        /// <summary>
        /// Walks all task rows and adds a GroupMapping row from task name to VmGroup for each task
        /// that has a group and whose name has no mapping yet, so the first task with a repeated
        /// name wins.
        /// </summary>
        private static void GetMsProjectMappingsFromTasks()
        {

            using (var taskEnumerator = ViewModel.Schedule.Task.GetEnumerator())
            {
                while (taskEnumerator.MoveNext())
                {
                    var task = taskEnumerator.Current;
                    if (!String.IsNullOrEmpty(task.VmGroup))
                    {                        
                        if (ViewModel.Schedule.GroupMapping.Where(m => m.Name == task.Name).Count() == 0)
                        {
                            ViewModel.Schedule.GroupMapping.AddGroupMappingRow(task.Name, task.VmGroup);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sets VmGroup from the first GroupMapping row with the same name. Failing that, it uses
        /// an explorable object in the store whose Name equals the task name, which sets VmGroup to
        /// that same name; otherwise VmGroup is left unchanged. Both lookups compare names
        /// case-sensitively.
        /// </summary>
        private static void SetVmGroupWithGroupMapping(ref ScheduleDataSet.TaskRow task)
        {
            var taskName = task.Name;
            var groupMappings = ViewModel.Schedule.GroupMapping.Where(r => r.Name == taskName).Select(r => r.VmGroup);
            if (groupMappings.Count() > 0)
            {
                task.VmGroup = groupMappings.First();
            }
            else
            {
                var existingGroupNames = VdcProject.Instance.Store.Where(g => g is IVdcExplorable && (g as IVdcExplorable).Name == taskName).Select(g => (g as IVdcExplorable).Name);
                if (existingGroupNames.Count() > 0)
                {
                    task.VmGroup = existingGroupNames.First();
                }
            }
        }
    }


}
