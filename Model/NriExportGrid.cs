using System;

namespace Model
{
    /// <summary>NriExportGrid: the values the BLL sets and reads on it.</summary>
    public class NriExportGrid
    {
        public DateTime DTRANSACTIONDATE { get; set; }
    }
}
