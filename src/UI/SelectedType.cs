namespace MobileMonitor.UI
{
    /// <summary>
    /// Application mode enumerations
    /// </summary>
    public enum SelectedType
    {
        /// <summary>
        /// The kind of tree node that is selected.
        /// </summary>
        Folder,
        Device,
        Sequence
    }
}
