/*
 * Keeps the selected times of several FiveDControl views in step. Each control added to
 * FiveDControls has its view model's OnSelectedTimeChanged hooked, and removing the control
 * unhooks it. When one view's time changes, the mode decides the result: either every other
 * control's timeline marker is cleared, or the new time is pushed into each control whose time
 * differs. Both constructors call Init, so the list and its handlers exist before any control is
 * added.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using VdcCommon;

namespace VdcModuleFived
{
    public class FiveDSynchronizer :Component
    {
        public enum SelectedTimeSyncronizationModeEnum
        {
            EmptyOtherTimelineMarkers,
            SetOtherToSame
        }

        public ObservableBindingList<FiveDControl> FiveDControls;

        /// <summary>
        /// By default a time change clears the markers on the other views rather than copying the
        /// time.
        /// </summary>
        public SelectedTimeSyncronizationModeEnum SelectedTimeSyncronizationMode = SelectedTimeSyncronizationModeEnum.EmptyOtherTimelineMarkers;

        private System.ComponentModel.IContainer components;

        public FiveDSynchronizer()
        {
            InitializeComponent();
            Init();
        }

        public FiveDSynchronizer(System.ComponentModel.IContainer container)
        {
            container.Add(this);
            InitializeComponent();
            Init();
        }

        private void Init()
        {
            FiveDControls = new ObservableBindingList<FiveDControl>();
            FiveDControls.ListChanged += new ListChangedEventHandler(FiveDControls_ListChanged);
            FiveDControls.OnRemovingItem += new ObservableBindingList<FiveDControl>.RemoveItemEventHandler(FiveDControls_OnRemovingItem);
        }

        /// <summary>
        /// Only ItemAdded subscribes; e.NewIndex is the position of the item just inserted, and
        /// other change types such as Reset hook nothing.
        /// </summary>
        private void FiveDControls_ListChanged(object sender, System.ComponentModel.ListChangedEventArgs e)
        {
            switch (e.ListChangedType)
            {
                case ListChangedType.ItemAdded:
                    FiveDControls[e.NewIndex].ViewModel.OnSelectedTimeChanged += ViewModel_OnSelectedTimeChanged;
                    break;
            }
        }
        /// <summary>
        /// Unsubscribing here means a removed control's later time changes no longer drive the
        /// controls still in the list.
        /// </summary>
        private void FiveDControls_OnRemovingItem(object sender, ObservableBindingList<FiveDControl>.RemoveItemEventArgs<FiveDControl> e)
        {
            e.RemovedItem.ViewModel.OnSelectedTimeChanged -= ViewModel_OnSelectedTimeChanged;
        }

        private void ViewModel_OnSelectedTimeChanged(object sender, FiveDViewModel.ObjectChangedEventArgs<DateTime> e)
        {
            switch (SelectedTimeSyncronizationMode)
            {
                case SelectedTimeSyncronizationModeEnum.EmptyOtherTimelineMarkers:
                    // Compares each view model reference with the sender, so only the control that
                    // raised the change keeps its marker.
                    foreach (FiveDControl fiveDControl in FiveDControls.Where(c => (object)c.ViewModel != sender))
                    {
                        fiveDControl.ClearTimelineMarker();
                    }
                    break;
                case SelectedTimeSyncronizationModeEnum.SetOtherToSame:
                    // For example, if A moves to 5 March while B and C show 1 March, B and C are
                    // set to 5 March and A is skipped because it already matches. If that setter
                    // raises OnSelectedTimeChanged again, the inner check skips any control that a
                    // nested call has already updated, and the recursion ends once all the times
                    // match.
                    foreach (FiveDControl fiveDControl in FiveDControls.Where(c => c.ViewModel.SelectedTime != e.NewValue))
                    {
                        if (fiveDControl.ViewModel.SelectedTime != e.NewValue)
                        {
                          fiveDControl.ViewModel.SelectedTime = e.NewValue;
                        }
                    }
                    break;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }

    }
}
