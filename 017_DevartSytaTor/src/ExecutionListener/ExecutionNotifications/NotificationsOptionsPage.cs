/*
 * Options page that shows and edits four values of the ExecutionNotificationsOptions group: two
 * check boxes and two counts in seconds. LoadToControls opens the group for editing and copies its
 * values into the controls. ApplyChanges writes the controls back and finishes the edit with
 * commit; DiscardChanges finishes it without. Either of them has to follow a LoadToControls so
 * that optionGroup is set.
 */
using System;
using System.Windows.Forms;
using Devart.Shell;
using Devart.Shell.Controls;
using Devart.Windows.Forms.XtraEditors;
using DevExpress.XtraEditors;

namespace Devart.SytaTor.ExecutionListener.ExecutionNotifications
{
	/// <summary>
	/// The Notifications page: whether a run that lasted at least the minimum time shows a notification, for how long, and
	/// whether open transactions are reminded of; it edits the ExecutionNotificationsOptions group.
	/// </summary>
	internal class NotificationsOptionsPage : BaseOptionsControl
	{
		private readonly DCheckEdit chkEnableNotifications;
		private readonly SpinEdit udNotificationsMinTime;
		private readonly SpinEdit udNotificationsDuration;
		private readonly DCheckEdit chkEnableTransactionReminder;
		private IOptionGroup optionGroup;

		public NotificationsOptionsPage()
		{
			chkEnableNotifications = new DCheckEdit { Name = "chkEnableNotifications", Text = ExecutionWarningsSR.NotificationsEnable, Dock = DockStyle.Top };
			udNotificationsMinTime = new SpinEdit { Name = "udNotificationsMinTime", Dock = DockStyle.Top };
			// Upper limits are 3600 seconds for the minimum run time and 600 seconds for how long
			// the notification stays; no lower limit is set here.
			udNotificationsMinTime.Properties.MaxValue = 3600;
			udNotificationsDuration = new SpinEdit { Name = "udNotificationsDuration", Dock = DockStyle.Top };
			udNotificationsDuration.Properties.MaxValue = 600;
			chkEnableTransactionReminder = new DCheckEdit { Name = "chkEnableTransactionReminder", Text = ExecutionWarningsSR.NotificationsTransactionReminder, Dock = DockStyle.Top };
			// With DockStyle.Top the control added last sits topmost, so adding in reverse order
			// shows the enable box first, then the min time label and field, then the duration
			// label and field, and the reminder box last.
			Controls.Add(chkEnableTransactionReminder);
			Controls.Add(udNotificationsDuration);
			Controls.Add(new Label { Text = ExecutionWarningsSR.NotificationsDuration, Dock = DockStyle.Top });
			Controls.Add(udNotificationsMinTime);
			Controls.Add(new Label { Text = ExecutionWarningsSR.NotificationsMinTime, Dock = DockStyle.Top });
			Controls.Add(chkEnableNotifications);
		}

		public override string OptionGroupId
		{
			get { return "ExecutionNotificationsOptions"; }
		}

		public override bool CanResetPageDefaults
		{
			get { return true; }
		}

		public override void LoadToControls()
		{
			base.LoadToControls();
			// The group stays open for edit until ApplyChanges or DiscardChanges finishes it.
			optionGroup = ServiceManager.Options.StartEditGroup(OptionGroupId);
			UpdateFromGroup(optionGroup);
		}

		public override void UpdateFromGroup(IOptionGroup group)
		{
			// The casts need the group to hold boxed bool and int values under these keys; a value
			// of any other type throws InvalidCastException.
			chkEnableNotifications.Checked = (bool)group.GetValue("EnableNotifications");
			udNotificationsMinTime.Value = (int)group.GetValue("NotificationsMinTime");
			udNotificationsDuration.Value = (int)group.GetValue("NotificationsDuration");
			chkEnableTransactionReminder.Checked = (bool)group.GetValue("EnableTransactionReminder");
		}

		public override void ApplyChanges()
		{
			base.ApplyChanges();
			optionGroup.SetValue("EnableNotifications", chkEnableNotifications.Checked);
			// SpinEdit values are decimal. Convert.ToInt32 rounds to the nearest integer with
			// halves going to even, so 2.5 becomes 2 and 3.5 becomes 4.
			optionGroup.SetValue("NotificationsMinTime", Convert.ToInt32(udNotificationsMinTime.Value));
			optionGroup.SetValue("NotificationsDuration", Convert.ToInt32(udNotificationsDuration.Value));
			optionGroup.SetValue("EnableTransactionReminder", chkEnableTransactionReminder.Checked);
			ServiceManager.Options.FinishEditGroup(OptionGroupId, true);
		}

		public override void DiscardChanges()
		{
			base.DiscardChanges();
			ServiceManager.Options.FinishEditGroup(OptionGroupId, false);
		}

		public override void ResetPageToDefault(IOptionGroup group)
		{
			// The defaults are set on the group before the base call, so the base works with the
			// reset values.
			group.SetDefaults();
			base.ResetPageToDefault(group);
		}
	}
}
