/*
 * A named list of device keys with a display Interval that defaults to 10. Copy duplicates the key
 * list, so copies never share it.
 */
using System;
using System.Collections.Generic;

namespace MobileMonitor.Data
{
    public class Sequence
    {
        public string Name { get; set; }
        public int Interval { get; set; }
        public Guid Id { get; set; }
        public List<string> Devices { get; private set; }

        public Sequence()
        {
            Devices = new List<string>();
            Interval = 10;
            Name = string.Empty;
        }

        public Sequence Copy()
        {
            return new Sequence()
            {
                Name = this.Name,
                Interval = this.Interval,
                Id = this.Id,
                Devices = new List<string>(this.Devices)
            };
        }
    }
}
