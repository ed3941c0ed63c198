/*
 * Wraps a library entry (a folder, a device or a sequence) with a tag saying which of the three it
 * is, so list code can branch on SelectedType instead of testing the runtime type of Contents.
 */
using MobileMonitor.Data;

namespace MobileMonitor.UI
{
    public class Item
    {
        public object Contents { get; private set; }
        public SelectedType SelectedType { get; private set; }

        public Item(Folder folder)
        {
            Contents = folder;
            SelectedType = SelectedType.Folder;
        }

        public Item(Device device)
        {
            Contents = device;
            SelectedType = SelectedType.Device;
        }

        public Item(Sequence sequence)
        {
            Contents = sequence;
            SelectedType = SelectedType.Sequence;
        }

        /// <summary>
        /// Builds a new Item around the same Contents object, choosing the constructor from
        /// SelectedType; the contents themselves are not copied.
        /// </summary>
        public Item Clone()
        {
            switch (SelectedType)
            {
                case SelectedType.Folder:
                    return new Item(Contents as Folder);
                case SelectedType.Device:
                    return new Item(Contents as Device);
                case SelectedType.Sequence:
                    return new Item(Contents as Sequence);
            }
            return null;
        }
    }
}
