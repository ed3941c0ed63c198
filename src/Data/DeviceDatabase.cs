/*
 * Keeps the device and sequence library in memory, plus a folder tree rooted at Root. Folders hold
 * only device keys and sequence Guids, while the objects themselves live in the Devices and
 * Sequences dictionaries. Every method that reads or changes shared state takes the one syncRoot
 * lock. The add, find and update methods store or return copies, so callers never hold the stored
 * instances. Save and Load pass the whole structure through DeviceDatabaseXml.
 */
using System;
using System.Collections.Generic;
using System.Net;

namespace MobileMonitor.Data
{
    public class DeviceDatabase
    {
        public Folder Root { get; set; }
        /// <summary>
        /// Maps a key to the stored Device. Devices added through AddDevice are keyed by their
        /// generated Id.
        /// </summary>
        internal Dictionary<string, Device> Devices { get; set; }
        internal Dictionary<Guid, Sequence> Sequences { get; set; }

        /// <summary>
        /// One lock guards the dictionaries and the folder tree. C# lock is re-entrant for the same
        /// thread, so the recursion in DeleteFolder and the FindDevice and UpdateDevice calls made
        /// inside other locked methods do not deadlock.
        /// </summary>
        private readonly object syncRoot = new object();

        public DeviceDatabase()
        {
            Devices = new Dictionary<string, Device>();
            Sequences = new Dictionary<Guid, Sequence>();
            // Root has no parent. Because of that, DeleteFolder always returns false for it, and
            // EditFolder refuses to rename it.
            this.Root = new Folder(MobileMonitor.Properties.Resources.Root, null);            
        }

        /// <summary>
        /// Returns false when parent already has a subfolder with this name, so names stay unique
        /// among siblings. A null or empty argument throws instead.
        /// </summary>
        public bool AddFolder(string name, Folder parent)
        {
            if (string.IsNullOrEmpty(name) || parent == null)
            {
                throw new ArgumentException("name or parent is null or empty");
            }

            lock (syncRoot)
            {
                if (parent.ContainsFolder(name))
                {
                    return false;
                }
                parent.Subfolders.Add(new Folder(name, parent));
            }

            return true;
        }

        public bool DeleteFolder(Folder theFolder)
        {
            if(theFolder == null)
            {
                throw new ArgumentException("theFolder is null");
            }

            lock (syncRoot)
            {
                // Goes ahead only if the folder is still linked under its parent. For Root, Parent
                // is null, so the method returns false.
                if (theFolder.Parent != null && theFolder.Parent.ContainsFolder(theFolder.Name))
                {
                    // Indexes [0] in a while loop instead of using foreach. Each successful
                    // recursive call removes that child from this Subfolders list, and removing
                    // during foreach would throw.
                    while (theFolder.Subfolders.Count > 0)
                    {
                        DeleteFolder(theFolder.Subfolders[0]);
                    }
                    // Each device key in the folder is dropped from the library and from every
                    // sequence's key list. Sequences in other folders therefore lose the device
                    // too.
                    foreach (string key in theFolder.Devices)
                    {
                        Devices.Remove(key);
                        // A sequence holds no camera that is gone from the library.
                        foreach (Sequence aSequence in Sequences.Values) aSequence.Devices.RemoveAll(device => device == key);
                    }
                    foreach (Guid id in theFolder.Sequences)
                    {
                        Sequences.Remove(id);
                    }
                    theFolder.Parent.Subfolders.Remove(theFolder);
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Fails in three cases: when destination lies below theFolder, which would create a cycle;
        /// when a sibling there already has the same name; or when destination is theFolder itself.
        /// Moving a folder into its current parent also returns false, because the name check finds
        /// the folder itself there.
        /// </summary>
        public bool MoveFolder(Folder theFolder, Folder destination)
        {
            if(theFolder == null || destination == null)
            {
                throw new ArgumentException("theFolder or destination is null");
            }

            lock(syncRoot)
            {
                if (IsDestinationSubFolder(theFolder, destination))
                {
                    return false;
                }

                if (destination.ContainsFolder(theFolder.Name))
                {
                    return false;
                }

                if (!theFolder.Equals(destination))
                {
                    // The folder is removed from its old parent before Parent is reassigned. After
                    // the reassignment, the old parent would no longer be reachable.
                    theFolder.Parent.Subfolders.Remove(theFolder);
                    destination.Subfolders.Add(theFolder);
                    theFolder.Parent = destination;
                    return true;
                }
                return false;
            }
        }

        public bool EditFolder(Folder theFolder, string newName)
        {
            if(theFolder == null || string.IsNullOrEmpty(newName))
            {
                throw new ArgumentException("theFolder or newName is null or empty");
            }

            lock(syncRoot)
            {
                // Renaming to the current name counts as success and skips every other check, even
                // for Root.
                if (theFolder.Name == newName)
                {
                    return true;
                }

                if (theFolder == this.Root)
                {
                    return false;
                }

                if (theFolder.Parent.ContainsFolder(newName))
                {
                    return false;
                }

                theFolder.Name = newName;
                return true;
            }
        }

        /// <summary>
        /// Returns a copy, so changes to the result reach the library only through UpdateDevice.
        /// Returns null for an unknown key.
        /// </summary>
        public Device FindDevice(string key)
        {
            if (string.IsNullOrEmpty(key))
            {
                throw new ArgumentException("serialNumber is null or empty");
            }

            lock (syncRoot)
            {
                if (Devices.ContainsKey(key))
                {
                    return Devices[key].Copy();
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Replaces an existing entry only; a device whose DatabaseId is not yet stored is silently
        /// ignored. The stored value is a copy, and Copy carries UserName and Password with it.
        /// </summary>
        public void UpdateDevice(Device theDevice)
        {
            if(theDevice == null)
            {
                throw new ArgumentException("theDevice is null");
            }
            
            lock(syncRoot)
            {
                if (Devices.ContainsKey(theDevice.DatabaseId))
                {
                    Devices[theDevice.DatabaseId] = theDevice.Copy();
                }
            }
        }

        public bool AddDevice(Device theDevice, Folder theFolder)
        {
            if (theDevice == null || theFolder == null)
            {
                throw new ArgumentException("theDevice or theFolder is null");
            }
            
            lock (syncRoot)
            {
                // Overwrites the caller's Id with a new Guid before the checks. The caller's
                // object keeps this key even when the method returns false.
                theDevice.Id = Guid.NewGuid().ToString();
                if (Devices.ContainsKey(theDevice.DatabaseId) || theFolder.Devices.Contains(theDevice.DatabaseId))
                {
                    return false;
                }

                Devices.Add(theDevice.DatabaseId, theDevice.Copy());
                theFolder.Devices.Add(theDevice.DatabaseId);
                return true;
            }
        }

        public bool RemoveDevice(Device theDevice, Folder theFolder)
        {
            return RemoveDevice(theDevice.DatabaseId, theFolder);
        }

        /// <summary>
        /// The device must be both in the library and in theFolder. It is then removed from the
        /// folder, from the library and from every sequence.
        /// </summary>
        public bool RemoveDevice(string id, Folder theFolder)
        {
            if(theFolder == null || string.IsNullOrEmpty(id))
            {
                throw new ArgumentException("theFolder or id is null or empty");
            }

            lock (syncRoot)
            {
                if (Devices.ContainsKey(id) && theFolder.Devices.Contains(id))
                {
                    theFolder.Devices.Remove(id);
                    Devices.Remove(id);
                    // A sequence holds no camera that is gone from the library.
                    foreach (Sequence aSequence in Sequences.Values) aSequence.Devices.RemoveAll(device => device == id);
                    return true;
                }
                return false;
            }
        }

        public bool MoveDevice(Device theDevice, Folder from, Folder to)
        {
            return MoveDevice(theDevice.DatabaseId, from, to);
        }

        /// <summary>
        /// Moves only the key between folders; the library entry stays as it is. The device must be
        /// in the library and listed in from.
        /// </summary>
        public bool MoveDevice(string id, Folder from, Folder to)
        {
            if (string.IsNullOrEmpty(id) || from == null || to == null)
            {
                throw new ArgumentException("id, from or to is null or empty");
            }
            
            lock (syncRoot)
            {
                if (Devices.ContainsKey(id) && from.Devices.Contains(id))
                {
                    from.Devices.Remove(id);
                    to.Devices.Add(id);
                    return true;
                }
                return false;
            }
        }
              

        /// <summary>
        /// Falls back to the application-wide user name and password whenever the device has no
        /// complete pair, or when the key is unknown.
        /// </summary>
        public NetworkCredential GetAnyCredentials(string key)
        {
            var credentials = GetDeviceCredentials(key);
            if (credentials == null)
            {                
                credentials = new NetworkCredential(ServiceMgr.Instance.ApplicationSettings.UserName, ServiceMgr.Instance.ApplicationSettings.Password);
            }
            return credentials;
        }

        public NetworkCredential GetDeviceCredentials(string key)
        {
            if (string.IsNullOrEmpty(key))
            {
                throw new ArgumentException("serialNumber is null or empty");
            }

            lock(syncRoot)
            {
                var device = FindDevice(key);
                // Both parts are required. For example, UserName "admin" with an empty Password
                // yields null here, and GetAnyCredentials then uses the application settings.
                if (device == null || string.IsNullOrEmpty(device.UserName) || string.IsNullOrEmpty(device.Password))
                {
                    return null;
                }
                else
                {
                    return new NetworkCredential(device.UserName, device.Password);
                }
            }
        }

        public void ClearDeviceCredentials(string key)
        {
            if (string.IsNullOrEmpty(key))
            {
                throw new ArgumentException("serialNumber is null or empty");
            }

            // FindDevice, the change and UpdateDevice all run inside one lock, so no other writer
            // can slip in between the read and the write-back. An unknown key does nothing.
            lock (syncRoot)
            {
                var device = FindDevice(key);
                if (device != null)
                {
                    device.UserName = null;
                    device.Password = null;
                    this.UpdateDevice(device);
                }
            }
        }

        public void SetDeviceCredentials(string key, string userName, string password)
        {
            if (string.IsNullOrEmpty(key) || string.IsNullOrEmpty(userName) || string.IsNullOrEmpty(password))
            {
                throw new ArgumentException("serialNumber, userName or password is null or empty");
            }

            lock (syncRoot)
            {
                var device = FindDevice(key);
                if (device != null)
                {
                    device.UserName = userName;
                    device.Password = password;
                    this.UpdateDevice(device);
                }
            }
        }

        /// <summary>
        /// Gives the caller's sequence a new Guid, stores a copy and lists the Guid in folder.
        /// </summary>
        public void AddSequence(Sequence sequence, Folder folder)
        {
            if(sequence == null || folder == null)
            {
                throw new ArgumentException("sequence or folder is null");
            }

            lock(syncRoot)
            {
                sequence.Id = Guid.NewGuid();
                Sequences.Add(sequence.Id, sequence.Copy());
                folder.Sequences.Add(sequence.Id);
            }
        }

        public Sequence FindSequence(Guid id)
        {
            if(id == Guid.Empty)
            {
                throw new ArgumentException("id is empty");
            }

            lock(syncRoot)
            {
                if(Sequences.ContainsKey(id))
                {
                    return Sequences[id].Copy();
                }
                return null;
            }
        }

        public bool RemoveSequence(Sequence sequence, Folder folder)
        {
            if(sequence == null || folder == null)
            {
                throw new ArgumentException("sequence is empty or folder is null");
            }

            return RemoveSequence(sequence.Id, folder);
        }

        /// <summary>
        /// Removes the sequence only when folder lists it, and in that case deletes it from the
        /// library as well.
        /// </summary>
        public bool RemoveSequence(Guid id, Folder folder)
        {
            if(id == Guid.Empty || folder == null)
            {
                throw new ArgumentException("id is empty or folder is null");
            }

            lock(syncRoot)
            {
                if(folder.Sequences.Contains(id))
                {
                    folder.Sequences.Remove(id);
                    Sequences.Remove(id);
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Returns false for an empty or unknown Id. Otherwise it replaces the stored sequence with
        /// a copy.
        /// </summary>
        public bool UpdateSequence(Sequence sequence)
        {
            if(sequence == null)
            {
                throw new ArgumentException("sequence is null");
            }

            lock(syncRoot)
            {
                if(sequence.Id != Guid.Empty && Sequences.ContainsKey(sequence.Id))
                {
                    Sequences[sequence.Id] = sequence.Copy();
                    return true;
                }
                return false;
            }
        }

        public bool MoveSequence(Sequence sequence, Folder from, Folder to)
        {
            return MoveSequence(sequence.Id, from, to);
        }

        public bool MoveSequence(Guid id, Folder from, Folder to)
        {
            if(id == Guid.Empty || from == null || to == null)
            {
                throw new ArgumentException("id, from or to is null or empty");
            }

            lock(syncRoot)
            {
                if(Sequences.ContainsKey(id) && from.Sequences.Contains(id))
                {
                    from.Sequences.Remove(id);
                    to.Sequences.Add(id);
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// The conversion runs under the lock so the tree cannot change part-way through.
        /// DeviceDatabaseXml.Save swallows the I/O errors it catches, so a failed write is silent.
        /// </summary>
        public void Save()
        {
            lock (syncRoot)
            {
                XmlConverter.ToDeviceDatabaseXml(this).Save();
            }
        }

        /// <summary>
        /// When no database file exists, returns an empty database that holds only Root.
        /// </summary>
        public static DeviceDatabase Load()
        {
            DeviceDatabaseXml deviceDatabaseXml = DeviceDatabaseXml.Load();
            if (deviceDatabaseXml == null)
            {
                return new DeviceDatabase();
            }
            else
            {
                return XmlConverter.ToDeviceDatabase(deviceDatabaseXml);
            }
        }

        /// <summary>
        /// Depth-first search that is true when destination is anywhere below theFolder. For
        /// theFolder itself it is false. Example: with A containing B and B containing C, searching
        /// from A for C finds C under B.
        /// </summary>
        private bool IsDestinationSubFolder(Folder theFolder, Folder destination)
        {
            if(theFolder.Subfolders.Contains(destination))
            {
                return true;
            }

            foreach (var subfolder in theFolder.Subfolders)
            {
                if (IsDestinationSubFolder(subfolder, destination))
                {
                    return true;
                }
            }

            return false;
        }
    }    
}
