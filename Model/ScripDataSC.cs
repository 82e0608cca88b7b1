/*
 * Holds nine public properties with no logic. tdValiduptodt and tdStartdt are non-nullable and
 * read DateTime.MinValue until set.
 */
using System;

namespace Model
{
    public class ScripDataSC
    {
        public string CSCRIPCODE { get; set; }
        public string CSCRIPNAME { get; set; }
        public double NSTARTRATIO { get; set; }
        public double NENDRATIO { get; set; }
        public string CISINCODE { get; set; }
        public string CALLOC { get; set; }
        public DateTime tdValiduptodt { get; set; }
        public string CREMARKS { get; set; }
        public DateTime tdStartdt { get; set; }
    }
}
