/*
 * One row holding an exchange, firm, financial year and state together with an account code and
 * type, a row number, an option name and a user action.
 */
using System;

namespace Model
{
    /// <summary>modStateGstAcc: the values DAL and BLL set and read on it.</summary>
    public class modStateGstAcc
    {
        public string CCOMMODITYITEM { get; set; }
        public string CEXCHANGECODE { get; set; }
        public string cFirmnumber { get; set; }
        public int nFinancialyear { get; set; }
        public string cAccCode { get; set; }
        public string cState { get; set; }
        /// <summary>
        /// nAccType and cAccType are separate properties, so setting the int does not fill the
        /// string.
        /// </summary>
        public int nAccType { get; set; }
        public string cAccType { get; set; }
        public int NROWNUMBER { get; set; }
        public string tcOptionName { get; set; }
        public string cUserAction { get; set; }
    }
}
