/*
 * Serialized form of Sequence. Its Interval defaults to 30, not Sequence's 10, and that default
 * stays whenever a file has no Interval element.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace MobileMonitor.Data
{
    [XmlRoot("Sequence")]
    public class SequenceXml
    {
        [XmlElement("Name")]
        public string Name { get; set; }

        [XmlElement("Interval")]
        public int Interval { get; set; }

        [XmlElement("Id")]
        public Guid Id { get; set; }

        [XmlElement("Devices")]
        public List<string> Devices { get; set; }

        public SequenceXml()
        {
            Interval = 30;
            Devices = new List<string>();
        }
    }
}
