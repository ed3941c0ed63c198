/*
 * Models a tree of folders, each holding child folders plus lists of device names and sequence
 * ids, with a path built by walking up the parent chain.
 */
using System;
using System.Collections.Generic;

namespace MobileMonitor.Data
{
    public class Folder
    {
        public string Name { get; set; }
        public Folder Parent { get; set; }
        public List<Folder> Subfolders { get; private set; }
        public List<string> Devices { get; private set; }
        public List<Guid> Sequences { get; private set; }

        /// <summary>
        /// Only records the parent; it does not add itself to the parent's Subfolders.
        /// </summary>
        public Folder(string name, Folder parent)
        {
            this.Subfolders = new List<Folder>();
            this.Devices = new List<string>();
            this.Sequences = new List<Guid>();

            this.Parent = parent;
            this.Name = name;
        }

        public Folder(string name)
            : this(name, null)
        {
        }

        public string Path
        {
            get
            {
                // The root's own Name never appears, so a child "a" of the root gives "/a/" and
                // its child "b" gives "/a/b/".
                if( Parent == null ) return "/";
                return Parent.Path + Name + "/";
            }
        }

        /// <summary>
        /// Checks only direct children, with case-sensitive name equality.
        /// </summary>
        public bool ContainsFolder( string name )
        {
            foreach( Folder f in Subfolders )
            {
                if( f.Name == name ) return true;
            }
            return false;
        }
    }
}
