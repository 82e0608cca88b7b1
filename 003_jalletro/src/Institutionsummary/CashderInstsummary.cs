/*
 * Runs the institutional summary and contract procedures through the session and returns what they
 * answer. Each public method passes its arguments to ldclasslibrary.Ld_Procedure under the
 * procedure name it stands for, as alternating parameter names and values. The cash and derivative
 * pairs share a private helper and differ only in the procedure name they hand it.
 * getInstsumfilter returns a copy of the first result table, the contract methods return the whole
 * result set, and the rate updates return only whether the session reports the procedure as done.
 */
using System;
using System.Data;
using Ldcommon;

namespace Institutionsummary
{
    /// <summary>
    /// The institutional summary jobs DAL runs: each hands its values to the database procedure of
    /// its own name through the session (ldclasslibrary.Ld_Procedure) and gives back what the
    /// procedure answers.
    /// </summary>
    public class CashderInstsummary
    {
        /// <summary>The clients, scrips or families (by tnAngleselection) of the institutional summary.</summary>
        public DataTable getInstsumfilter(ldclasslibrary loLdcommon, string tcExchgroupvallan, DateTime tdTransactiondate,
            int tnAngleselection, string tcFamily, int tnClearingmethod)
        {
            // The values after the empty string array go as name/value pairs, each name spelled
            // like its C# parameter. Tables[0] needs at least one result table. Copy makes a table
            // with the same columns and rows that belongs to no DataSet, so the caller can add it
            // to a set of its own.
            return loLdcommon.Ld_Procedure("getInstsumfilter", new string[0], "tcExchgroupvallan", tcExchgroupvallan,
                "tdTransactiondate", tdTransactiondate, "tnAngleselection", tnAngleselection, "tcFamily", tcFamily,
                "tnClearingmethod", tnClearingmethod).Tables[0].Copy();
        }

        /// <summary>Updates the institutional rates of the cash trades in the contract file; true when the procedure ran.</summary>
        public bool setInstrateupdate(ldclasslibrary loLdcommon, string tccontractfile, string tcClientcode, string tcScripcode,
            string tcBuysellindicator, string tcClearCashsettlementfilter, string tcCashsettlementfilter, bool tlTerminal,
            string tcStarttime, string tcEndtime, bool tlEltalioTerminal, int tnClearingmethod)
        {
            // Only the procedure name differs from setDerInstrateupdate; all eleven values pass to
            // Rateupdate unchanged and in the same order.
            return Rateupdate(loLdcommon, "setInstrateupdate", tccontractfile, tcClientcode, tcScripcode, tcBuysellindicator,
                tcClearCashsettlementfilter, tcCashsettlementfilter, tlTerminal, tcStarttime, tcEndtime, tlEltalioTerminal, tnClearingmethod);
        }

        /// <summary>Updates the institutional rates of the derivative trades in the contract file; true when the procedure ran.</summary>
        public bool setDerInstrateupdate(ldclasslibrary loLdcommon, string tccontractfile, string tcClientcode, string tcScripcode,
            string tcBuysellindicator, string tcClearCashsettlementfilter, string tcCashsettlementfilter, bool tlTerminal,
            string tcStarttime, string tcEndtime, bool tlEltalioTerminal, int tnClearingmethod)
        {
            // The same path as setInstrateupdate, run against the derivative procedure name.
            return Rateupdate(loLdcommon, "setDerInstrateupdate", tccontractfile, tcClientcode, tcScripcode, tcBuysellindicator,
                tcClearCashsettlementfilter, tcCashsettlementfilter, tlTerminal, tcStarttime, tcEndtime, tlEltalioTerminal, tnClearingmethod);
        }

        /// <summary>
        /// Any table the procedure returns is dropped here. The result comes from the session's
        /// status text alone, so it shows whether the call completed and nothing about how many
        /// rows were updated.
        /// </summary>
        private static bool Rateupdate(ldclasslibrary loLdcommon, string tcProcedure, string tccontractfile, string tcClientcode,
            string tcScripcode, string tcBuysellindicator, string tcClearCashsettlementfilter, string tcCashsettlementfilter,
            bool tlTerminal, string tcStarttime, string tcEndtime, bool tlEltalioTerminal, int tnClearingmethod)
        {
            // The two booleans tlTerminal and tlEltalioTerminal are passed as bool values and
            // tnClearingmethod as an int, so each keeps its own type in the argument list.
            loLdcommon.Ld_Procedure(tcProcedure, new string[0], "tccontractfile", tccontractfile, "tcClientcode", tcClientcode,
                "tcScripcode", tcScripcode, "tcBuysellindicator", tcBuysellindicator,
                "tcClearCashsettlementfilter", tcClearCashsettlementfilter, "tcCashsettlementfilter", tcCashsettlementfilter,
                "tlTerminal", tlTerminal, "tcStarttime", tcStarttime, "tcEndtime", tcEndtime, "tlEltalioTerminal", tlEltalioTerminal,
                "tnClearingmethod", tnClearingmethod);
            // True only when gcErrormessage equals ldclasslibrary.gcProcedureDone exactly. Any
            // other text gives false, and the caller can read that text from gcErrormessage. The
            // check must come straight after the call, because gcErrormessage is shared state on
            // the session.
            return loLdcommon.gcErrormessage == ldclasslibrary.gcProcedureDone;
        }
        /// <summary>The institutional contracts of the cash trades of the date.</summary>
        public DataSet cashinstcontract(ldclasslibrary loLdcommon, string tcClientfilter, DateTime tdTransactiondate, string tcScripfilter,
            string tcSaudatype, int tnTerminalbrkup, string tcStarttime, string tcEndtime, int tnEltalioTerminalbreakup,
            int tnOrignalMktaverage, string tcTerminalbreakup, int tnClearingmethod)
        {
            // Only the procedure name differs from Derinstcontract; the eleven filter and breakup
            // values pass through in the same order.
            return Contract(loLdcommon, "cashinstcontract", tcClientfilter, tdTransactiondate, tcScripfilter, tcSaudatype, tnTerminalbrkup,
                tcStarttime, tcEndtime, tnEltalioTerminalbreakup, tnOrignalMktaverage, tcTerminalbreakup, tnClearingmethod);
        }

        /// <summary>The institutional contracts of the derivative trades of the date.</summary>
        public DataSet Derinstcontract(ldclasslibrary loLdcommon, string tcClientfilter, DateTime tdTransactiondate, string tcScripfilter,
            string tcSaudatype, int tnTerminalbrkup, string tcStarttime, string tcEndtime, int tnEltalioTerminalbreakup,
            int tnOrignalMktaverage, string tcTerminalbreakup, int tnClearingmethod)
        {
            return Contract(loLdcommon, "Derinstcontract", tcClientfilter, tdTransactiondate, tcScripfilter, tcSaudatype, tnTerminalbrkup,
                tcStarttime, tcEndtime, tnEltalioTerminalbreakup, tnOrignalMktaverage, tcTerminalbreakup, tnClearingmethod);
        }

        /// <summary>
        /// Unlike getInstsumfilter, the result set is returned whole and not copied, so every table
        /// the procedure gives back reaches the caller.
        /// </summary>
        private static DataSet Contract(ldclasslibrary loLdcommon, string tcProcedure, string tcClientfilter, DateTime tdTransactiondate,
            string tcScripfilter, string tcSaudatype, int tnTerminalbrkup, string tcStarttime, string tcEndtime,
            int tnEltalioTerminalbreakup, int tnOrignalMktaverage, string tcTerminalbreakup, int tnClearingmethod)
        {
            return loLdcommon.Ld_Procedure(tcProcedure, new string[0], "tcClientfilter", tcClientfilter, "tdTransactiondate", tdTransactiondate,
                "tcScripfilter", tcScripfilter, "tcSaudatype", tcSaudatype, "tnTerminalbrkup", tnTerminalbrkup, "tcStarttime", tcStarttime,
                "tcEndtime", tcEndtime, "tnEltalioTerminalbreakup", tnEltalioTerminalbreakup, "tnOrignalMktaverage", tnOrignalMktaverage,
                "tcTerminalbreakup", tcTerminalbreakup, "tnClearingmethod", tnClearingmethod);
        }
    }
}
