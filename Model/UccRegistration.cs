/*
 * Holds one registration row and its outcome, from ClientCode to ErrorDescription, as settable
 * properties with no logic.
 */
using System;

namespace Model
{
    /// <summary>UccRegistration: the values the BLL sets and reads on it.</summary>
    public class UccRegistration
    {
        public string ClientCode { get; set; }
        public string ClientName { get; set; }
        public string Exchcode { get; set; }
        /// <summary>
        /// This is non-nullable, so an unset value reads as DateTime.MinValue rather than null.
        /// </summary>
        public DateTime Openingdate { get; set; }
        public string Branchcode { get; set; }
        public string Firmnumber { get; set; }
        public string Exchoperation { get; set; }
        public string TerminalID { get; set; }
        public string RowState { get; set; }
        public string UccClientcategory { get; set; }
        public string Status { get; set; }
        public string ErrorDescription { get; set; }
    }
}
