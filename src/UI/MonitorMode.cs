namespace MobileMonitor.UI
{
	/// <summary>
	/// Application mode enumerations
	/// </summary>
	public enum MonitorMode
	{
		/// <summary>
		/// The two modes the live view can be in.
		/// </summary>
		Preview,
    Monitor,
  }
}
