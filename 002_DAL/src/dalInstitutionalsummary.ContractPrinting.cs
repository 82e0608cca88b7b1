/*
 * Runs one of three stored procedures that build contract-printing data for an exchange, book
 * type, settlement and trade date, limited by client and scrip code ranges. The choice depends on
 * tnNewFormat first and then on the option name. Firm number and financial year come from shared
 * oldclasslibrary values, and the database comes from DBHelper for the current user object. The
 * outcome is returned as a status string instead of being thrown.
 */
using Microsoft.Practices.EnterpriseLibrary.Data;
using System;
using Model;
using System.Data;
using System.Data.Common;
using Ldcommon;

namespace DAL
{
    public partial class dalInstitutionalsummary
    {
        /// <summary>
        /// Returns "SUCCESS" when the chosen procedure runs without an exception, otherwise "Error"
        /// followed by the exception message. Null code arguments make PadRight or ToUpperInvariant
        /// throw inside the try, so they also come back as an error string.
        /// </summary>
        public string Executecontractprinting(string tcExchcode,string tcBooktypecode,int tnSettlement ,DateTime tdTrandate,int tnOnlyclient ,string tcStartClientcode ,string tcEndClientcode ,int tnOnlyScrip ,string tcStartScrip ,string tcEndScrip ,int tninstitutionmarker,int tnNewFormat,int tnUseStrikeprice,double  tnStrikeprice,string  tcOptiontype,string tcOptionname)
        {
            string res = null;
            // oDatabase is a class member rather than a local, so this call replaces the instance
            // that other methods of the partial class use.
            oDatabase = DBHelper.GetDatabase(CurrUserObj);
            DbCommand oCommand = null;

            try
            {
                // A value of exactly 1 selects the new-format procedure whatever the option name
                // is, and tcOptionname is then never read.
                if (tnNewFormat.Equals(1))
                {
                    oCommand = oDatabase.GetStoredProcCommand("PRC_POWERREPORTCONTRACTPRINTING");                    
                    oDatabase.AddInParameter(oCommand, "pcfirmnumber", DbType.String, oldclasslibrary.gcFirmnumber);
                    oDatabase.AddInParameter(oCommand, "pcfinyr", DbType.String, oldclasslibrary.gcFinancialyear);
                    // PadRight pads to a fixed width (4 for exchange, 2 for book type, 10 for
                    // client and scrip codes) but does not truncate, so "NSE" becomes "NSE " and a
                    // longer value is sent unchanged.
                    oDatabase.AddInParameter(oCommand, "pcExch", DbType.String, tcExchcode.PadRight(4, ' '));
                    oDatabase.AddInParameter(oCommand, "pcBooktype", DbType.String, tcBooktypecode.PadRight(2, ' '));
                    oDatabase.AddInParameter(oCommand, "pnsett", DbType.Int32, tnSettlement);
                    // Formatting to "dd/MMM/yyyy" and parsing back drops the time of day, so a
                    // 14:30 value becomes midnight of the same day. Both steps use the current
                    // culture, which keeps the month abbreviation parseable.
                    oDatabase.AddInParameter(oCommand, "pddate", DbType.Date, Convert.ToDateTime(tdTrandate.ToString("dd/MMM/yyyy")));
                    oDatabase.AddInParameter(oCommand, "pconlyclient", DbType.Int16, tnOnlyclient);
                    oDatabase.AddInParameter(oCommand, "pcstartcode", DbType.String, tcStartClientcode.PadRight(10, ' '));
                    oDatabase.AddInParameter(oCommand, "pcendcode", DbType.String, tcEndClientcode.PadRight(10, ' '));

                    oDatabase.AddInParameter(oCommand, "pconlyscrip", DbType.Int16, tnOnlyScrip);
                    oDatabase.AddInParameter(oCommand, "pcstartscrip", DbType.String, tcStartScrip.PadRight(10, ' '));
                    oDatabase.AddInParameter(oCommand, "pcendscrip", DbType.String, tcEndScrip.PadRight(10, ' '));

                    oDatabase.AddInParameter(oCommand, "pnusestrikeprice", DbType.Int32, tnUseStrikeprice);
                    oDatabase.AddInParameter(oCommand, "pnstrikeprice", DbType.Double, tnStrikeprice);
                    // A null or empty option type is sent as an empty string. A whitespace-only
                    // value passes through unchanged here, unlike the third branch.
                    oDatabase.AddInParameter(oCommand, "pcoptiontype", DbType.String, string.IsNullOrEmpty(tcOptiontype) ? string.Empty : tcOptiontype);

                    oDatabase.AddInParameter(oCommand, "pnclimarker", DbType.Int32, tninstitutionmarker);                    

                } else if (tcOptionname.ToUpperInvariant().Equals("XXX"))
                  {
                    // Reached only when tnNewFormat is not 1 and the option name equals "XXX"
                    // after upper-casing, so "xxx" also matches. This procedure receives no strike
                    // price or option type parameters.
                    oCommand = oDatabase.GetStoredProcCommand("PRC_CONTRACTPRINTING");
                    oDatabase.AddInParameter(oCommand, "pcfirmnumber", DbType.String, oldclasslibrary.gcFirmnumber);
                    oDatabase.AddInParameter(oCommand, "pcfinyr", DbType.String, oldclasslibrary.gcFinancialyear);
                    oDatabase.AddInParameter(oCommand, "pcExch", DbType.String, tcExchcode.PadRight(4, ' '));
                    oDatabase.AddInParameter(oCommand, "pcBooktype", DbType.String, tcBooktypecode.PadRight(2, ' '));
                    oDatabase.AddInParameter(oCommand, "pnsett", DbType.Int32, tnSettlement);
                    oDatabase.AddInParameter(oCommand, "pddate", DbType.Date, Convert.ToDateTime(tdTrandate.ToString("dd/MMM/yyyy")));
                    oDatabase.AddInParameter(oCommand, "pconlyclient", DbType.Int16, tnOnlyclient);
                    oDatabase.AddInParameter(oCommand, "pcstartcode", DbType.String, tcStartClientcode.PadRight(10, ' '));
                    oDatabase.AddInParameter(oCommand, "pcendcode", DbType.String, tcEndClientcode.PadRight(10, ' '));

                    oDatabase.AddInParameter(oCommand, "pconlyscrip", DbType.Int16, tnOnlyScrip);
                    oDatabase.AddInParameter(oCommand, "pcstartscrip", DbType.String, tcStartScrip.PadRight(10, ' '));
                    oDatabase.AddInParameter(oCommand, "pcendscrip", DbType.String, tcEndScrip.PadRight(10, ' '));

                    oDatabase.AddInParameter(oCommand, "pnclimarker", DbType.Int32, tninstitutionmarker);

                }
                else
                  {
                    // Used for every other option name. It takes the same strike price and option
                    // type parameters as the new-format procedure.
                    oCommand = oDatabase.GetStoredProcCommand("PRC_GETCUSIPCONECTRACTPRINT");                   
                    oDatabase.AddInParameter(oCommand, "pcfirmnumber", DbType.String, oldclasslibrary.gcFirmnumber);
                    oDatabase.AddInParameter(oCommand, "pcfinyr", DbType.String, oldclasslibrary.gcFinancialyear);
                    oDatabase.AddInParameter(oCommand, "pcExch", DbType.String, tcExchcode.PadRight(4, ' '));
                    oDatabase.AddInParameter(oCommand, "pcBooktype", DbType.String, tcBooktypecode.PadRight(2, ' '));
                    oDatabase.AddInParameter(oCommand, "pnsett", DbType.Int32, tnSettlement);
                    oDatabase.AddInParameter(oCommand, "pddate", DbType.Date, Convert.ToDateTime(tdTrandate.ToString("dd/MMM/yyyy")));
               
                    oDatabase.AddInParameter(oCommand, "pconlyclient", DbType.Int16, tnOnlyclient);
                    oDatabase.AddInParameter(oCommand, "pcstartcode", DbType.String, tcStartClientcode.PadRight(10, ' '));
                    oDatabase.AddInParameter(oCommand, "pcendcode", DbType.String, tcEndClientcode.PadRight(10, ' '));

                    oDatabase.AddInParameter(oCommand, "pconlyscrip", DbType.Int16, tnOnlyScrip);
                    oDatabase.AddInParameter(oCommand, "pcstartscrip", DbType.String, tcStartScrip.PadRight(10, ' '));
                    oDatabase.AddInParameter(oCommand, "pcendscrip", DbType.String, tcEndScrip.PadRight(10, ' '));

                    oDatabase.AddInParameter(oCommand, "pnusestrikeprice", DbType.Int32, tnUseStrikeprice);
                    oDatabase.AddInParameter(oCommand, "pnstrikeprice", DbType.Double, tnStrikeprice);
                    // IsNullOrWhiteSpace also turns a whitespace-only option type into an empty
                    // string.
                    oDatabase.AddInParameter(oCommand, "pcoptiontype", DbType.String, string.IsNullOrWhiteSpace(tcOptiontype) ? string.Empty : tcOptiontype);

                    oDatabase.AddInParameter(oCommand, "pnclimarker", DbType.Int32, tninstitutionmarker);

                }

                // Success depends only on the call completing without an exception. The
                // affected-row count in retVal has no effect on res.
                int retVal = oDatabase.ExecuteNonQuery(oCommand);

                res = "SUCCESS";
            }
            catch (Exception ex)
            {
                // No separator is inserted, so a message "timeout" yields "Errortimeout". Callers
                // can tell failures apart from success by the "Error" prefix.
                res = "Error" + ex.Message;
            }
            finally
            {
                // oCommand is still null when the failure happens before a command exists, for
                // example when tcOptionname is null.
                if (oCommand != null)
                {
                    oCommand.Dispose();
                }
            }
            return res;
        }
    }
}
