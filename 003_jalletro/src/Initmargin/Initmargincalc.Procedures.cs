/*
 * Supplies the initial margin statement and its client lists by calling one stored procedure per
 * method through the session argument. Each argument goes to the parameter of the same name. The
 * client-list and confirmation methods return a detached copy of the first result table.
 * Initialmargin returns the whole DataSet, so its caller reads every table the procedure produces.
 * None of the methods reads output parameters or keeps state in the class, so they can run in any
 * order once the session is ready.
 */
using System;
using System.Data;
using Ldcommon;

namespace Initmargin
{
    /// <summary>
    /// The initial margin statement jobs DAL runs that no file holds a body for: each hands its
    /// values to the database procedure of its own name through the session
    /// (ldclasslibrary.Ld_Procedure) and gives back what the procedure answers.
    /// </summary>
    public partial class Initmargincalc
    {

        /// <summary>The clients of the initial margin statement in the code and name ranges, by the filters given.</summary>
        public DataTable getClientlisttable(int tnAngleselection, int tnDatasessionid, string tcDbfalias, string tcOrdercriteria, string tcFostring,
            string tcProgramcode, ldclasslibrary loLdcommon, string tcStartclientcode, string tcEndclientcode, string tcStartclientname,
            string tcEndclientname, string tcClientfilter)
        {
            // The code and name ranges, the order criteria and tcClientfilter all pass through
            // unchanged. Any bound left empty is sent empty, and only table 0 of the answer is
            // kept.
            DataSet loResult = loLdcommon.Ld_Procedure("getClientlisttable", new string[0], "tnAngleselection", tnAngleselection, "tnDatasessionid", tnDatasessionid,
                "tcDbfalias", tcDbfalias, "tcOrdercriteria", tcOrdercriteria, "tcFostring", tcFostring, "tcProgramcode", tcProgramcode,
                "tcStartclientcode", tcStartclientcode, "tcEndclientcode", tcEndclientcode, "tcStartclientname", tcStartclientname,
                "tcEndclientname", tcEndclientname, "tcClientfilter", tcClientfilter);
            return loResult.Tables[0].Copy();
        }

        /// <summary>The clients whose initial margin statement goes out digitally on the transaction date.</summary>
        public DataTable Initmargindigclientfilter(int tnAngleselection, int tnDatasessionid, string tcDbfalias, string tcOrdercriteria,
            string tcFosettlementfilter, string tcProgramcode, ldclasslibrary loLdcommon, string tcStartclientcode, string tcEndclientcode,
            string tcStartclientname, string tcEndclientname, string tcClientfilter, string tcReportlocation, DateTime tdTransactiondate)
        {
            // Adds the report location and the transaction date, the date going in as a DateTime
            // rather than as text.
            DataSet loResult = loLdcommon.Ld_Procedure("Initmargindigclientfilter", new string[0], "tnAngleselection", tnAngleselection,
                "tnDatasessionid", tnDatasessionid, "tcDbfalias", tcDbfalias, "tcOrdercriteria", tcOrdercriteria, "tcFosettlementfilter", tcFosettlementfilter,
                "tcProgramcode", tcProgramcode, "tcStartclientcode", tcStartclientcode, "tcEndclientcode", tcEndclientcode, "tcStartclientname", tcStartclientname,
                "tcEndclientname", tcEndclientname, "tcClientfilter", tcClientfilter, "tcReportlocation", tcReportlocation, "tdTransactiondate", tdTransactiondate);
            return loResult.Tables[0].Copy();
        }

        /// <summary>The initial margin statement of the clients, with the values as the statement's parameters hold them.</summary>
        public DataSet Initialmargin(string tnAngleselection, string tcClientfilter, string tcScripfilter, string tcCashhavingfilter,
            string tcFohavingfilter, string tlGlobalos, string tcBackend, string tcCashTransactiontype, string tcFoTransactiontype,
            string tcCashsettlementfilter, string tcFosettlementfilter, string tcFoBillchargesfilter, ldclasslibrary loLdcommon, string tcNotionalfilter,
            string tcFodbillsettlementfilter, string tcFocbillsettlementfilter, string tcMainstring, string tcSubstring, string tnMarkethistory,
            string tdMarketdate, string tcProductfilter, ldclasslibrary loAldeRia, string tcStartclientname, string tcEndclientname, string tdTransactiondate,
            string tcExchangecode, string tcStartclientcode, string tcEndclientcode, string tnOnlyliquid, string tnOnlyApproved, string tdIlliquiddate,
            string tdPreviousdate, string tcGlobalclientfilter, string tlScreenOutput, string tnOnlyfostocks)
        {
            // Every filter, flag and date here is passed as a string. The caller therefore formats
            // numbers and dates itself before the call.
            DataSet loResult = loLdcommon.Ld_Procedure("Initialmargin", new string[0], "tnAngleselection", tnAngleselection, "tcClientfilter", tcClientfilter,
                "tcScripfilter", tcScripfilter, "tcCashhavingfilter", tcCashhavingfilter, "tcFohavingfilter", tcFohavingfilter, "tlGlobalos", tlGlobalos,
                "tcBackend", tcBackend, "tcCashTransactiontype", tcCashTransactiontype, "tcFoTransactiontype", tcFoTransactiontype,
                "tcCashsettlementfilter", tcCashsettlementfilter, "tcFosettlementfilter", tcFosettlementfilter, "tcFoBillchargesfilter", tcFoBillchargesfilter,
                "tcNotionalfilter", tcNotionalfilter, "tcFodbillsettlementfilter", tcFodbillsettlementfilter, "tcFocbillsettlementfilter", tcFocbillsettlementfilter,
                "tcMainstring", tcMainstring, "tcSubstring", tcSubstring, "tnMarkethistory", tnMarkethistory, "tdMarketdate", tdMarketdate,
                "tcProductfilter", tcProductfilter, "tcStartclientname", tcStartclientname, "tcEndclientname", tcEndclientname,
                "tdTransactiondate", tdTransactiondate, "tcExchangecode", tcExchangecode, "tcStartclientcode", tcStartclientcode, "tcEndclientcode", tcEndclientcode,
                "tnOnlyliquid", tnOnlyliquid, "tnOnlyApproved", tnOnlyApproved, "tdIlliquiddate", tdIlliquiddate, "tdPreviousdate", tdPreviousdate,
                "tcGlobalclientfilter", tcGlobalclientfilter, "tlScreenOutput", tlScreenOutput, "tnOnlyfostocks", tnOnlyfostocks);
            // Returned without copying, so the caller owns the DataSet with all its tables and
            // chooses which ones to read.
            return loResult;
        }

        /// <summary>The collateral confirmations of the clients in the code and name ranges, by status and exchange, between the dates.</summary>
        public DataTable CollateralConfirmation(int tnAngleselection, string tcClientfilter, ldclasslibrary loLdcommon, string tcStartclientname,
            string tcEndclientname, DateTime tdStartTransactiondate, DateTime tdEndTransactiondate, string tcStatus, string tcExchangecode,
            string tcStartclientcode, string tcEndclientcode)
        {
            // The two transaction dates go in as DateTime values, and the status and exchange code
            // as plain strings; table 0 is copied back.
            DataSet loResult = loLdcommon.Ld_Procedure("CollateralConfirmation", new string[0], "tnAngleselection", tnAngleselection,
                "tcClientfilter", tcClientfilter, "tcStartclientname", tcStartclientname, "tcEndclientname", tcEndclientname,
                "tdStartTransactiondate", tdStartTransactiondate, "tdEndTransactiondate", tdEndTransactiondate, "tcStatus", tcStatus,
                "tcExchangecode", tcExchangecode, "tcStartclientcode", tcStartclientcode, "tcEndclientcode", tcEndclientcode);
            return loResult.Tables[0].Copy();
        }
    }
}
