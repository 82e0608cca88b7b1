/*
 * Handles the short-code path for changing execution dates. Holds are selected with the code HLD,
 * and these overloads take no batch-range arguments. Each method writes an option-history entry
 * whose code and text depend on whether HLD was chosen. It then creates an
 * Intersettle.HoldandIntersettle and calls its hold or execution-date routine with the class's
 * loLdcommon object. Afterwards the shared gcErrormessage is checked and thrown when
 * ErrorHelper.HasError flags it.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Linq;
using System.Web;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;

namespace DAL
{
    public partial class dalChExecDate
    {
        private modUser currUserObj;
        /// <summary>
        /// Holds the result table of the last fetch; each fetch replaces it with a new table before
        /// calling the helper.
        /// </summary>
        DataTable dtTbl = null;

        /// <summary>
        /// Fetch overload without a batch range. HLD routes to ChangeInprocessstatus; any other
        /// code routes to Changeexecutiondate together with the exchange code and
        /// tnOnlybentoclient.
        /// </summary>
        public DataTable GetChangeExecdateDet(string tcDepository, string tcExchangecode, int tnEntireserialno, long tnStartserialno, long tnEndserialno, DateTime tdOldExecutiondate, int tnOnlybentoclient,  int tnPledgeinstruction)
        {
            // Passed as the first argument of both helper calls and never changed here, so it is
            // always 0.
            int llHoldandinter = 0;
            dtTbl = new DataTable();
            try
            {
                string logmsg;
                short px;
                if (tcExchangecode == "HLD")
                {
                    logmsg = "AldeRia" + "-" + "ChangeExecDate" + "-" + "HoldandInter/Execution Date change" + "-" + tdOldExecutiondate.ToString(LDFAautomation.modAppConstants.CsDateFormat);
                    px = 2896;
                    new dalLDClassLibrary(CurrUserObj).OptionHistory("AldeRia", logmsg, px, LDFAautomation.modAppConstants.Csfaerrorlog, "", "", 0, true);
                }
                else
                {
                    logmsg = "AldeRia" + "-" + "ChangeExecDate" + "-" + "Depo Exe date change" + "-" + tdOldExecutiondate.ToString(LDFAautomation.modAppConstants.CsDateFormat) + "-" + tcExchangecode;
                    px = 817;
                    new dalLDClassLibrary(CurrUserObj).OptionHistory("AldeRia", logmsg, px, LDFAautomation.modAppConstants.Csfaerrorlog, "", "", 0, true);
                }
                Intersettle.HoldandIntersettle hold = new Intersettle.HoldandIntersettle();
                if (tcExchangecode == "HLD")
                    

                    dtTbl = hold.ChangeInprocessstatus(llHoldandinter, tcDepository,  tnEntireserialno, tnStartserialno, tnEndserialno,
                     tdOldExecutiondate, loLdcommon, tnPledgeinstruction);

                else

                    dtTbl = hold.Changeexecutiondate(llHoldandinter, tcDepository, tcExchangecode,  tnEntireserialno, tnStartserialno, tnEndserialno,
                     tdOldExecutiondate, loLdcommon, tnOnlybentoclient, tnPledgeinstruction);

                // The error check comes first, so a flagged message wins even when rows were
                // returned.
                string lcErrorMessage = loLdcommon.gcErrormessage;
                if (ErrorHelper.HasError(lcErrorMessage))
                    throw new Exception(lcErrorMessage);
                // A null table is returned as is. An empty one raises a message prefixed LDERR}.
                if(dtTbl !=null)
                    if (dtTbl.Rows.Count <= 0)
                        throw new Exception("LDERR}" + "No Records Found!");
                return dtTbl;
            }
            finally
            {
            }
        }

        /// <summary>
        /// HLD saves the in-process status from the instruction XML; any other option type saves
        /// tdNewExecutiondate. The helper's flag is returned unless gcErrormessage reports an
        /// error.
        /// </summary>
        public bool SaveChangeExecDate(string tcInstructionxmlfile, DateTime tdNewExecutiondate, int tnPledgeinstruction, string tcOptionType)
        {
            bool llRetValue = false;
            try
            {
                string logmsg;
                short px;


                if (tcOptionType == "HLD")
                {
                    logmsg = "AldeRia" + "-" + "ChangeExecDate" + "-" +  "Change In-ProcessStatus"  ;
                    px = 2896;
                    new dalLDClassLibrary(CurrUserObj).OptionHistory("AldeRia", logmsg, px, LDFAautomation.modAppConstants.Csfaerrorlog, "", "", 0, true);
                }
                else
                {
                    logmsg = "AldeRia" + "-" + "ChangeExecDate" + "-" +  "Change ExecutionDate" + "-" + tdNewExecutiondate.ToString(LDFAautomation.modAppConstants.CsDateFormat) ;
                    px = 817;
                    new dalLDClassLibrary(CurrUserObj).OptionHistory("AldeRia", logmsg, px, LDFAautomation.modAppConstants.Csfaerrorlog, "", "", 0, true);
                }
                Intersettle.HoldandIntersettle hold = new Intersettle.HoldandIntersettle();
                if (tcOptionType == "HLD")
                    llRetValue = hold.Changeinprocessstatusadd( loLdcommon, tcInstructionxmlfile, tnPledgeinstruction);

                else
                    llRetValue = hold.Changeexecutionadd( loLdcommon, tcInstructionxmlfile, tdNewExecutiondate, tnPledgeinstruction);

                string lcErrorMessage = loLdcommon.gcErrormessage;
                if (ErrorHelper.HasError(lcErrorMessage))
                    throw new Exception(lcErrorMessage);
               
                return llRetValue;
            }
            finally
            {
            }
        }
    }
}
