/*
 * A book type code and settlement number, plus a set of lc strings named by exchange and suffix,
 * each set on its own.
 */
using System;

namespace Model
{
    /// <summary>modSelectioncmmon: the values DAL and BLL set and read on it.</summary>
    public class modSelectioncmmon
    {
        public string tcBooktypecode { get; set; }
        /// <summary>
        /// tnVallan is an int and reads 0 when unset.
        /// </summary>
        public int tnVallan { get; set; }
        public string lcFileMCX { get; set; }
        public string lcFileNCDX { get; set; }
        /// <summary>
        /// The lcNSEResponse and lcNSEPermitted strings come in suffix variants. Each variant is a
        /// distinct property, so filling one suffix leaves the others null.
        /// </summary>
        public string lcNSEResponse { get; set; }
        public string lcNSEResponseC { get; set; }
        public string lcNSEResponseF { get; set; }
        public string lcNSEResponseS { get; set; }
        public string lcNSEResponseX { get; set; }
        public string lcNSEPermittedC { get; set; }
        public string lcNSEPermittedF { get; set; }
        public string lcNSEPermittedS { get; set; }
        public string lcNSEPermittedX { get; set; }
        public string lcNSEResponseO { get; set; }
        public string lcNSEPermittedO { get; set; }
        public string lcBSEResponse { get; set; }
        public string lcBSEPermitted { get; set; }
        public string lcBSENonPermitted { get; set; }
    }
}
