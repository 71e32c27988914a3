/*
 * Scheduler appointment form controller whose change check is the base check, and whose
 * custom-field step applies nothing.
 */
namespace BraraTia.zkCRM.Office
{
	using DevExpress.XtraScheduler;
	using DevExpress.XtraScheduler.UI;

	using BraraTia.Utils;

	public class MyAppointmentFormController : AppointmentFormController
	{
		public MyAppointmentFormController(SchedulerControl control, Appointment apt)
			:base(control, apt)
		{}

		public override bool IsAppointmentChanged()
		{
			if (base.IsAppointmentChanged())
				return true;

			return false;
		}

		protected override void ApplyCustomFieldsValues() 
		{
		}
	}
}
