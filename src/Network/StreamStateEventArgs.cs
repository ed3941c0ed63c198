using System;

namespace MobileMonitor.Network {
	/// <summary>Class for arguments of the video stream state change event.</summary>
	class StreamStateEventArgs : EventArgs {
		/// <summary>Current state of the video stream as value of StreamState enumeration.</summary>
		public StreamState State {
			get;
			private set;
		}

		/// <summary>Creats new event arguments object.</summary>
		/// <param name="state">Current state of the video stream as value of StreamState enumeration.</param>
		public StreamStateEventArgs(StreamState state) {
			// The state is set only here, so one instance describes one state change.
			State = state;
		}
	}
}
