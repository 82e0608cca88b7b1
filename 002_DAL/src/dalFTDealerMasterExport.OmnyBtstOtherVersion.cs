/*
 * Exports dealer information and BTST or risk-limit position data through outside export
 * components, picking the component from the option string in the ClientDealerMappingParamSC
 * argument. Each method first writes an OptionHistory entry, then runs the chosen export on the
 * shared m_DALInitconnection. It then reads that connection's error message and throws if it
 * reports an error or if the table is empty. Both methods kill the connection in a finally block,
 * so it is released on success and on failure alike.
 */
using Ldcommon;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;

namespace DAL
{
    public partial class dalFTDealerMasterExport : DalDispose
    {
        #region <<Methods>>
        /// <summary>
        /// Returns the dealer table and passes the produced dealer file name back through
        /// cOutDealerFile, which both branches fill from their export call.
        /// </summary>
        public DataTable GetOmnyDealerinformation(ClientDealerMappingParamSC mMappingParamSC, out string cOutDealerFile)
        {
            DataTable dt = new DataTable();
            string cGrparty = string.Empty;
            string cParty = string.Empty;
            int nEvent = 0;
            try
            {
                // This is a substring match, so any option containing ELTALIO takes this branch.
                if (mMappingParamSC.COPTION.Contains("ELTALIO"))
                {
                    cGrparty = "CLIENT MAPPING_SC";
                    cParty = "COMMON";
                    nEvent = 1598;
                    new dalLDClassLibrary(m_CurrUserObj).OptionHistory(cGrparty, cParty, nEvent, "", "", "", 0, true, 1);

                    // Both branches build the same export class but call different methods with
                    // different argument sets; only the ELTALIO branch passes dealer-code ranges
                    // and the user's front code.
                    nowprideren.now_prideren_ctclexport objctclexport = new nowprideren.now_prideren_ctclexport();
                    // In this branch the ELTALIO flag passed here is always true.
                    dt = objctclexport.Dealerinfo(m_DALInitconnection, mMappingParamSC.CFILEPATH, mMappingParamSC.NENTIREDEALERCODE, mMappingParamSC.CFROMDEALERCODE, mMappingParamSC.CTODEALERCODE, mMappingParamSC.CVERSIONNUMBER, mMappingParamSC.COPTION.Contains("ELTALIO"), mMappingParamSC.NIGNOREFIRM, out cOutDealerFile, mMappingParamSC.tnUserDealerfrontcode);
                }
                else
                {
                    cGrparty = "CLIENT MAPPING_SC";
                    cParty = "TP";
                    nEvent = 2547;
                    new dalLDClassLibrary(m_CurrUserObj).OptionHistory(cGrparty, cParty, nEvent, "", "", "", 0, true, 1);

                    nowprideren.now_prideren_ctclexport objctclexport = new nowprideren.now_prideren_ctclexport();
                    // In this branch the ELTALIO flag passed here is always false.
                    dt = objctclexport.NowPriderendealerinfo(m_DALInitconnection, mMappingParamSC.CFILEPATH, mMappingParamSC.CVERSIONNUMBER, mMappingParamSC.NENTIREFIRM, mMappingParamSC.CFIRMFILTER, out cOutDealerFile, mMappingParamSC.COPTION.Contains("ELTALIO"), Convert.ToInt16(mMappingParamSC.tnIgnoreprovider));
                }
                // The export methods report failures through gcErrormessage on the connection
                // rather than by throwing, so this check must run after the call.
                string lcError = m_DALInitconnection.gcErrormessage;
                if (ErrorHelper.HasError(lcError))
                    throw new Exception(lcError);
                // An empty result counts as a failure, so callers never receive a table with zero
                // rows.
                if (dt.Rows.Count <= 0)
                    throw new Exception("No Data Found");
                return dt;
            }
            catch (Exception ex)
            {
                // Only the message text is carried into the new exception, so callers see the
                // original message but not its exception type.
                throw new Exception(ex.Message.ToString());
            }
            finally
            {
                // This runs after the return value is ready as well as after a throw, so the
                // connection is gone once the method ends either way.
                DBConnection.Kill(m_DALInitconnection);
            }
        }

        /// <summary>
        /// Returns the main position table; loBTSTDtls is filled through the out argument of
        /// whichever export branch runs.
        /// </summary>
        public DataTable getBTSTDetails(ClientDealerMappingParamSC mMappingParamSC, out DataTable loBTSTDtls)
        {
            DataTable dt = new DataTable();
            // Both export objects are created up front so the finally block can dispose them, even
            // though only one is used in a given call.
            Prisavex.Dravano objAsian = new Prisavex.Dravano();
            nowprideren.now_prideren_ctclexport objPrideren = new nowprideren.now_prideren_ctclexport();
            try
            {
                // This entry is logged for every run; the Prideren options log a second entry as
                // well.
                new dalLDClassLibrary(m_CurrUserObj).OptionHistory("DP POSITION", "GENERATE", 1408, "ASIAN", mMappingParamSC.cExchange, "", 0, true, 1);
                // These are exact matches, unlike the ELTALIO check; any other option goes to the
                // Asian export.
                if (mMappingParamSC.COPTION == "PRIDEREN_NRML" || mMappingParamSC.COPTION == "PRIDEREN_BTST")
                {
                    new dalLDClassLibrary(m_CurrUserObj).OptionHistory("DP POSITION", "PRIDEREN", 2730, "COMMON", "", "", 0, true, 1);
                    // The start date, formatted as yyyyMMdd, is appended directly after the
                    // closing quote of the literal, and the resulting text goes to
                    // NowomneRisklimit as its calendar query.
                    string lccalender = string.Concat("SELECT LASTSR_NO FROM $ldmaster where cgrparty = 'RISKLIMIT' and cparty='CALENDERINFO_PRIDEREN'", mMappingParamSC.DSTARTDATE.ToString("yyyyMMdd"), "");
                    // The BTST flag is true only for PRIDEREN_BTST, and PRIDEREN_NRML passes false.
                    dt = objPrideren.NowomneRisklimit(mMappingParamSC.CFILEPATH, lccalender, m_DALInitconnection, mMappingParamSC.NPRODUCTENABLE, mMappingParamSC.NBROKERID, mMappingParamSC.NBRANCHID, mMappingParamSC.NDECIMALPREF, mMappingParamSC.DSTARTDATE, mMappingParamSC.DENDDATE, mMappingParamSC.CVERSIONNUMBER, "", true, mMappingParamSC.tnIgnoreprovider, mMappingParamSC.NUSERDEFINED8, mMappingParamSC.COPTION == "PRIDEREN_BTST", out loBTSTDtls, mMappingParamSC.tnUnrecoamountinadhoc, mMappingParamSC.tnIgnorezeroTransaction, mMappingParamSC.tnCashcomcombined, mMappingParamSC.tnOnlyActiveclients);
                }
                else
                    dt = objAsian.Asianbtstposition(mMappingParamSC.tnAngleSelection, mMappingParamSC.CSTARTDEALERCODE, mMappingParamSC.tcCashsettlementfilter, mMappingParamSC.tnTplus1Basis, mMappingParamSC.tnClearingHoliday, mMappingParamSC.tnIgnoreTodayBuy, m_DALInitconnection, bllBase.getDownloadPath(), out loBTSTDtls, mMappingParamSC.tcExportDataFor);

                // As in the dealer export, errors come back on the connection's message field and
                // are turned into exceptions here.
                string lcError = m_DALInitconnection.gcErrormessage;
                if (ErrorHelper.HasError(lcError))
                    throw new Exception(lcError);
                if (dt.Rows.Count <= 0)
                    throw new Exception("No Data Found");

                return dt;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message.ToString());
            }
            finally
            {
                DBConnection.Kill(m_DALInitconnection);
                // Both objects are disposed and cleared after the connection is killed, whichever
                // branch ran.
                objAsian.Dispose();
                objAsian = null;
                objPrideren.Dispose();
                objPrideren = null;
            }
        }
        #endregion <<Methods>>
    }
}
