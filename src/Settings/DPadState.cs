namespace MobileMonitor.Settings
{
	/// <summary>
	/// Different DPad types, used in the button mapping dialogues
	/// </summary>
	public enum DPadState
	{
		/// <summary>
		/// Sets what the directional pad controls.
		/// </summary>
		DigitalPtz,
    Ptz,
    Zoom
	}
}
