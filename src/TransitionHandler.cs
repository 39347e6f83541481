/*
 * Keeps a schedule view model and its dataset, and offers two lookups. One picks, for each
 * explorable group, the task whose timeline starts earliest. The other finds a project-store
 * explorable by name. The Transition values are what task rows store in TransitionEnum.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VdcCommon;
using System.Windows.Forms;
using ProgressInfo;

namespace VdcModuleFived
{
    public class TransitionHandler : IDisposable
    {
        public enum Transition
        {
            AddHighlight = 28,
            Add = 20,
            Remove = 13,
            Temporary = 4,
            Repair = 29,
            RemoveTemporary = 17,
            None = 0,
            ReDesigned = 93,
            // Tasks that are not applicable or only sum up others leave their group visible
            // before, during and after them.
            Summary = 21,
            NA = 85,
        }


        private FiveDViewModel FiveDViewModel { get; set; }
        private int ListenToExplorableChanges { get; set; }
        ScheduleDataSet scheduleDataSet;



        public TransitionHandler( FiveDViewModel fiveDViewModel)
        {
            scheduleDataSet = fiveDViewModel.Schedule;
            FiveDViewModel = fiveDViewModel;
            ListenToExplorableChanges = 0;
        }


        /// <summary>
        /// The entry is replaced only when rr starts strictly before every timeline row of the
        /// stored task. For example, if the stored rows start on days 5 and 10, rr on day 7 keeps
        /// the stored task and rr on day 3 replaces it. A stored task with no timeline rows is
        /// always replaced, and nothing changes when the stored task is rr's own task.
        /// </summary>
        static private void AddGroupIfEarliest(
            ref Dictionary<IVdcExplorable, ScheduleDataSet.TaskRow> initStateBuilder,
            ScheduleDataSet.ActivityTimelineRow rr,
            ScheduleDataSet.TaskRow task, IVdcExplorable Explorable)
        {
            // the InitStateBuilder stores for each Explorable the row with the earliest timeline entry

            if (!initStateBuilder.ContainsKey(Explorable))
            {
                initStateBuilder[Explorable] = task;
            }
            else if (initStateBuilder[Explorable] != rr.TaskRow)
            {
                foreach (var time in initStateBuilder[Explorable].GetActivityTimelineRows())
                {
                    // Keeps the stored task unless rr starts before every one of its timeline
                    // rows.
                    if (rr.StartDate >= time.StartDate)
                    {
                        return;
                    }
                }
                initStateBuilder[Explorable] = task;
            }

        }


        /// <summary>
        /// Returns the first explorable in the project store whose Name equals groupName, compared
        /// with case-sensitive string equality, or null when none matches.
        /// </summary>
        IVdcExplorable GetGroup(string groupName)
        {
            var allexplorables = from g in VdcProject.Instance.Store
                                 where g is IVdcExplorable && (g as IVdcExplorable).Name == groupName
                                 select g;
            if (allexplorables.Count() > 0)
            {
                return allexplorables.First() as IVdcExplorable;
            }

            return null;
        }





        public void Dispose()
        {
        }
    }



}
