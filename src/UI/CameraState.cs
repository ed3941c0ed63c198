namespace MobileMonitor.UI
{
	/// <summary>
	/// Different camera states for the CameraView object.
	/// </summary>
	public enum CameraState
	{
		/// <summary>
		/// The playback state shown for a camera view.
		/// </summary>
		Playing,
    Stopped,
    Disconnected,
	}
}
