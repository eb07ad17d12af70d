using UnityEngine;


namespace SA.IOSNative.UserNotifications {
	/// <summary>
	/// Notification status.
	/// </summary>
	public enum  NotificationStatus
	{
		/// <summary>
		/// NotSupported is 0, so an unassigned status reads as NotSupported.
		/// </summary>
		NotSupported,
		Disabled,
		Enabled

	}
}
