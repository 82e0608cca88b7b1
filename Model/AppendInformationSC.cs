/*
 * Holds a firm's profile (codes, addresses, financial-year bounds, connection details, contacts
 * and logo) as settable properties that start as null, 0 or false.
 */
using System;

namespace Model
{
    /// <summary>AppendInformationSC: the values DAL and BLL set and read on it.</summary>
    public class AppendInformationSC
    {
        public string CFIRMCODE { get; set; }
        public string CFIRMNAME { get; set; }
        public string CUSERFIRMCODE { get; set; }
        public string CADDRESS1 { get; set; }
        public string CADDRESS2 { get; set; }
        public string CADDRESS3 { get; set; }
        public string CBACKUPREMINDER { get; set; }
        /// <summary>
        /// The financial-year bounds are strings, so comparing them gives text order, which matches
        /// date order only when the text is in a sortable format.
        /// </summary>
        public string CSTARTFY { get; set; }
        public string CENDFY { get; set; }
        public string CCONNECTION { get; set; }
        public string CDATASOURCENAME { get; set; }
        public string CDATASTORE { get; set; }
        public string CSHORTNAME { get; set; }
        public string CCORRADDRESS1 { get; set; }
        public string CCORRADDRESS2 { get; set; }
        public string CCORRADDRESS3 { get; set; }
        public int NCOMMODITY { get; set; }
        public string CEMAILID { get; set; }
        public string CFAXNUMBER { get; set; }
        public string CTELENUMBER { get; set; }
        public string CCOMPLIANCEOFFICER { get; set; }
        public string CCOMPLIANCEEMAILID { get; set; }
        public string CCOMPLIANCECONTACT { get; set; }
        public string CTECHTELNUMBER { get; set; }
        public string CTECHEMAILID { get; set; }
        public string CCUSTEMAILID { get; set; }
        public string CCUSTTELNUMBER { get; set; }
        public int NCLIENTLEVEL { get; set; }
        /// <summary>
        /// An array reference: the setter stores the array itself, so later changes to that array
        /// show through this property. Setting it does not change ISLOGOUPDATED, which is set on
        /// its own.
        /// </summary>
        public byte[] CCOMPANYLOGO { get; set; }
        public bool ISLOGOUPDATED { get; set; }
    }
}
