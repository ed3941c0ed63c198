namespace MobileMonitor.Process
{
    /// <summary>
    /// Used only in vapix3 protocol device parameters!
    /// </summary>
    public enum PortDirection
    {
        /// <summary>
        /// Read from the Vapix3_IO_Direction parameter, whose values are Vapix3_IO_Input and
        /// Vapix3_IO_Output.
        /// </summary>
        Input,
        Output
    }
}
