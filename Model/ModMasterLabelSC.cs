/*
 * Holds one label definition with int and DateTime range bounds as plain properties. Nothing
 * checks that a start is at or below its end.
 */
using System;

namespace Model
{
    public class ModMasterLabelSC
    {
        public int NMASTERCODE { get; set; }
        public int NLABELNUMBER { get; set; }
        public string COLDIDENTIFIER { get; set; }
        public string CLABELIDENTIFIER { get; set; }
        public string CDATATYPE { get; set; }
        public int NSTARTFROM { get; set; }
        public int NENDTO { get; set; }
        public DateTime DSTARTFROM { get; set; }
        public DateTime DENDFROM { get; set; }
    }
}
