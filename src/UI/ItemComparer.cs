namespace MobileMonitor.UI
{
    using System.Collections.Generic;

    using MobileMonitor.Data;

    /// <summary>
    /// Item comparison.
    /// </summary>
    public class ItemComparer : IComparer<Item>
    {
        /// <summary>
        /// The current sorting parameter.
        /// </summary>
        private SortParameter myCurrentParameter;

        /// <summary>
        /// True if the sorting is currently ascending.
        /// </summary>
        private bool myIsAscending;

        /// <summary>
        /// Initializes a new instance of the ItemComparer class.
        /// </summary>
        public ItemComparer()
        {
            // myIsAscending starts false, so sorting is descending until the parameter is set.
            // Setting Name first then flips it to ascending.
            myCurrentParameter = SortParameter.Name;
        }

        /// <summary>
        /// Gets or sets the current sort parameter.
        /// </summary>
        public SortParameter CurrentSortParameter
        {
            get
            {
                return myCurrentParameter;
            }

            set
            {
                // Choosing a new parameter starts ascending. Choosing the current one again
                // reverses the direction, as with clicking a column header twice.
                if (value != myCurrentParameter)
                {
                    myCurrentParameter = value;
                    myIsAscending = true;
                }
                else
                {
                    myIsAscending = !myIsAscending;
                }
            }
        }

        /// <summary>
        /// Determines if item compares >, <, or = to another item.
        /// </summary>
        /// <param name="x">An item to compare.</param>
        /// <param name="y">An item to compare.</param>
        /// <returns>Integer representing the relative value of item x to item y (-1, 0, 1).</returns>
        public int Compare(Item x, Item y)
        {
            int result;

            // Items of different kinds are never compared by their contents, only by kind.
            if (x.SelectedType == y.SelectedType)
            {
                switch (x.SelectedType)
                {
                    case SelectedType.Folder:
                        result = CompareFolders(x.Contents as Folder, y.Contents as Folder);
                        break;
                    case SelectedType.Sequence:
                        result = CompareSequences(x.Contents as Sequence, y.Contents as Sequence);
                        break;
                    case SelectedType.Device:
                        result = CompareDevices(x.Contents as Device, y.Contents as Device);
                        break;
                    default:
                        // Items of any other kind, when both are of that same kind, compare as
                        // equal.
                        result = 0;
                        break;
                }
            }
            else
            {
                result = CompareTypes(x.SelectedType, y.SelectedType);
            }

            // The negation also reverses the grouping by kind, so folders come last when the sort
            // is descending.
            return myIsAscending ? result : -result;
        }

        /// <summary>
        /// Determines if folder1 and folder2 compares >, <, or = to each other.
        /// </summary>
        /// <param name="x">Either folder to compare.</param>
        /// <param name="y">Either folder to compare.</param>
        /// <returns>Integer representing the relative value of folder1 and folder2 (-1, 0, 1).</returns>
        private static int CompareFolders(Folder x, Folder y)
        {
            // The as casts in Compare yield null when Contents is not the expected type. That case
            // ends up here and throws.
            if (x == null)
            {
                throw new System.ArgumentNullException("x");
            }

            if (y == null)
            {
                throw new System.ArgumentNullException("y");
            }

            return x.Name.CompareTo(y.Name);
        }

        /// <summary>
        /// Determines if sequence1 and sequence2 compares >, <, or = to each other.
        /// </summary>
        /// <param name="x">Either sequence to compare.</param>
        /// <param name="y">Either sequence to compare.</param>
        /// <returns>Integer representing the relative value of sequence1 and sequence2 (-1, 0, 1).</returns>
        private static int CompareSequences(Sequence x, Sequence y)
        {
            if (x == null)
            {
                throw new System.ArgumentNullException("x");
            }

            if (y == null)
            {
                throw new System.ArgumentNullException("y");
            }

            return x.Name.CompareTo(y.Name);
        }

        /// <summary>
        /// Determines if device1 and device2 compares >, <, or = to each other, based on the current sorting parameter.
        /// </summary>
        /// <param name="x">Either device to compare.</param>
        /// <param name="y">Either device to compare.</param>
        /// <returns>Integer representing the relative value of device1 and device2 (-1, 0, 1).</returns>
        private int CompareDevices(Device x, Device y)
        {
            if (x == null)
            {
                throw new System.ArgumentNullException("x");
            }

            if (y == null)
            {
                throw new System.ArgumentNullException("y");
            }

            int result;

            // Any failure while comparing devices is treated as equal, including a missing field
            // or an address with fewer than four dot-separated parts.
            try
            {
                switch (myCurrentParameter)
                {
                    case SortParameter.IPAddress:
                        string[] addressSegments1 = x.Address.Split('.');
                        string[] addressSegments2 = y.Address.Split('.');

                        for (int i = 0; i < 4; i++)
                        {
                            addressSegments1[i] = addressSegments1[i].PadLeft(3, '0');
                            addressSegments2[i] = addressSegments2[i].PadLeft(3, '0');
                        }

                        string address1 = string.Join(string.Empty, addressSegments1);
                        string address2 = string.Join(string.Empty, addressSegments2);

                        result = address1.CompareTo(address2);
                        break;
                    case SortParameter.SerialNumber:
                        result = x.SerialNumber.CompareTo(y.SerialNumber);
                        break;
                    case SortParameter.Status:
                        result = x.DeviceStatus.CompareTo(y.DeviceStatus);
                        break;
                    case SortParameter.LocalName:
                    // Local name is also the fallback for any other parameter, including Name.
                    default:
                        result = x.LocalName.CompareTo(y.LocalName);
                        break;
                }
            }
            catch (System.Exception)
            {
                result = 0;
            }

            return result;
        }

        /// <summary>
        /// Determines if selectedType1 and selectedType2 compares >, <, or = to each other.
        /// </summary>
        /// <param name="x">Either selectedType to compare.</param>
        /// <param name="y">Either selectedType to compare.</param>
        /// <returns>Integer representing the relative value of selectedType1 and selectedType2 (-1, 0, 1).</returns>
        private static int CompareTypes(SelectedType x, SelectedType y)
        {
            if (x == y)
            {
                // This method is meant only for items of different kinds. Compare calls it only in
                // that case.
                throw new System.ArgumentException("x and y cannot be of same the type");
            }

            // The order of kinds is Folder first, then Sequence, then everything else.
            if (x == SelectedType.Folder)
            {
                return -1;
            }
            else if (y == SelectedType.Folder)
            {
                return 1;
            }
            else if (x == SelectedType.Sequence)
            {
                return -1;
            }

            return 1;
        }
    }
}
