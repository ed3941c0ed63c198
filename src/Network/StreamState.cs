namespace MobileMonitor.Network
{
	/// <summary>
	/// Stream state enumerations
	/// </summary>
	public enum StreamState
	{
		/// <summary>
		/// The state of a video stream connection.
		/// </summary>
		Reading,
    Stopped,
    Disconnected,
	}
}
