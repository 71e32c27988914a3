// Stand-in for DevExpress.XtraScheduler: a plain list of appointments and an edit controller.
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraScheduler
{
    public class Appointment
    {
        public object Id { get; set; }
        public string Subject { get; set; } = "";
        public string Description { get; set; } = "";
        public DateTime Start { get; set; }
        public DateTime End { get; set; }
        internal void CopyFrom(Appointment a) { Subject = a.Subject; Description = a.Description; Start = a.Start; End = a.End; }
        internal bool SameAs(Appointment a) { return Subject == a.Subject && Description == a.Description && Start == a.Start && End == a.End; }
    }

    public class AppointmentCollection : ItemCollectionBase<Appointment> { }

    // Shows its Appointments as rows (start, end, subject) ordered by start.
    public class SchedulerControl : Control
    {
        /// <summary>
        /// Appointments appear as a flat list view sorted by start, not in the day, week or month
        /// calendar views of DevExpress's scheduler.
        /// </summary>
        ListView view = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true, HideSelection = false };
        public SchedulerControl()
        {
            view.Columns.Add("开始", 130);
            view.Columns.Add("结束", 130);
            view.Columns.Add("主题", 300);
            view.DoubleClick += (s, e) => OnDoubleClick(e);
            Controls.Add(view);
            Appointments.Changed += RefreshData;
        }
        public AppointmentCollection Appointments { get; } = new AppointmentCollection();
        public AppointmentCollection SelectedAppointments
        {
            get
            {
                AppointmentCollection list = new AppointmentCollection();
                foreach (ListViewItem i in view.SelectedItems) list.Add((Appointment)i.Tag);
                return list;
            }
        }
        public void RefreshData()
        {
            view.BeginUpdate();
            view.Items.Clear();
            Appointment[] list = new Appointment[Appointments.Count];
            Appointments.CopyTo(list, 0);
            Array.Sort(list, (a, b) => a.Start.CompareTo(b.Start));
            foreach (Appointment a in list)
                view.Items.Add(new ListViewItem(new[] { a.Start.ToString("g"), a.End.ToString("g"), a.Subject }) { Tag = a });
            view.EndUpdate();
        }
    }
}

namespace DevExpress.XtraScheduler.UI
{
    // Edits a copy of the appointment; ApplyChanges writes it back.
    public class AppointmentFormController
    {
        public AppointmentFormController(SchedulerControl control, Appointment apt)
        {
            Control = control;
            SourceAppointment = apt;
            EditedAppointmentCopy = new Appointment();
            EditedAppointmentCopy.CopyFrom(apt);
        }
        public SchedulerControl Control { get; private set; }
        public Appointment SourceAppointment { get; private set; }
        public Appointment EditedAppointmentCopy { get; private set; }
        /// <summary>
        /// Only subject, description, start and end are compared; DevExpress's controller also
        /// tracks fields such as location, label and status.
        /// </summary>
        public virtual bool IsAppointmentChanged() { return !EditedAppointmentCopy.SameAs(SourceAppointment); }
        protected virtual void ApplyCustomFieldsValues() { }
        public virtual void ApplyChanges()
        {
            SourceAppointment.CopyFrom(EditedAppointmentCopy);
            ApplyCustomFieldsValues();
            if (Control != null) Control.RefreshData();
        }
    }
}
