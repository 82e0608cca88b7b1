/*
 * Runs the stored procedure LD_Sp_PendingPOAToNBFC and turns each row of its first result table
 * into a Model.POAToNBFCSC for callers of this partial bllTransactionBook class. The caller's
 * ParamClass supplies the parameters, through PrepareParam, and the dbo object that both executes
 * the call and logs failures. Transaction, scrip and client columns are read on every row. The
 * hierarchy name and code columns are optional and fall back to defaults when the procedure does
 * not return them. Any error is logged and then rethrown, so a caller gets either the complete
 * list or an exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using System.Net.Mail;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using Microsoft.VisualBasic;
using System.DirectoryServices;
using System.Security.Principal;
using System.Security.AccessControl;
using System.Security.Cryptography;

namespace BLL
{
    public partial class bllTransactionBook :BllDisposable
    {
        /// <summary>
        /// Returns one entry per row the procedure yields, so an empty first table gives an empty
        /// list rather than null.
        /// </summary>
        public List<Model.POAToNBFCSC> GetPOAToNBFCSC(Model.ParamClass obj)
        {

            // objDT holds the first table and is also captured by the projection below, which
            // queries its column set for every row.
            System.Data.DataTable objDT = null;
            DataSet ds = new DataSet();

            try
            {
                // The same obj supplies both the parameter list, built by PrepareParam with false
                // as its second argument, and the dbo that runs the command.
                ds = obj.dbo.ExecuteDataSet("LD_Sp_PendingPOAToNBFC", CommandType.StoredProcedure, PrepareParam(obj, false));
                // Only the first result set is used, and any further tables are ignored. If the
                // procedure returns no table at all, this indexer throws, and the catch below logs
                // the error.
                objDT = ds.Tables[0];

                // ToList runs the whole projection here inside the try, so a bad conversion on any
                // row is caught and logged before anything is returned. Several fields share one
                // source column. NGIVQTY, NQUANTITYUNPLEDGE and NBALANCEQTY all start from
                // DPDPTRAN_NQTYTOBEPLEDGED, so a row with 100 there gives 100 in all three.
                // DDTOFTRAN and DEXDATE both come from DPDPTRAN_DDTOFTRAN. CSCRIPCODE and
                // CISINCODE both read DPDPTRAN_CISIN, through StringWithoutTrim and String
                // respectively. Optional columns are tested with Columns.Contains and become an
                // empty string when absent. The CROCODE, CZOCODE, CRONAME and CZONAME fields
                // become "NA" both when the column is absent and when bllBase.String returns null.
                return objDT.AsEnumerable().Select(r => new Model.POAToNBFCSC
                {

                    DDTOFTRAN = bllBase.DateTime(r["DPDPTRAN_DDTOFTRAN"])
                    ,
                    CSCRIPCODE = bllBase.StringWithoutTrim(r["DPDPTRAN_CISIN"], true)
                    ,
                    CSCRIPNAME = bllBase.String(r["CIS_CISINNAME"], true)
                    ,
                    CCLIENTCODE = bllBase.StringWithoutTrim(r["DPDPTRAN_CACCNO"], true)
                    ,
                    CCLIENTNAME = bllBase.String(r["CLIENT_CCLIENTNAME"], true)
                    ,
                    CTERMCODE = bllBase.StringWithoutTrim(r["CLIENT_CTERMID"], true)
                    ,
                    CFAMILY = bllBase.StringWithoutTrim(r["CLIENT_CFAMILY"], true)
                    ,
                    CSUBCODE = bllBase.StringWithoutTrim(r["CLIENT_CSUBCODE"], true)
                    ,
                    CBRANCHCODE = bllBase.StringWithoutTrim(r["CLIENT_CBRANCH"], true)
                    ,
                    CSUBFAMILY = bllBase.StringWithoutTrim(r["CLIENT_CSUBFAMILY"], true)
                    ,
                    CDEALERCODE = bllBase.StringWithoutTrim(r["CLIENT_CDEALERCODE"], true)
                    ,
                    CTEAMLEADER = bllBase.StringWithoutTrim(r["CLIENT_CTEAMLEADER"], true)
                    ,
                    CINTRODUCERCODE = bllBase.StringWithoutTrim(r["CLIENT_CINTRODUCERCODE"], true)
                    ,
                    CRELATIONSHIPCODE = bllBase.StringWithoutTrim(r["CLIENT_CRELATIONSHIPCODE"], true)
                    ,
                    CISINCODE = bllBase.String(r["DPDPTRAN_CISIN"], true)
                    ,
                    NGIVQTY = bllBase.Double(r["DPDPTRAN_NQTYTOBEPLEDGED"])
                    ,
                    CFROMDPCODE = bllBase.String(r["DPDPTRAN_CFROMDPCODE"], true)
                    ,
                    CFROMDPID = bllBase.String(r["DPDPTRAN_CFROMDPID"], true)
                    ,
                    CTODPID = bllBase.String(r["DPDPTRAN_CTODPID"], true)
                    ,
                    CTODPCODE = bllBase.String(r["DPDPTRAN_CTODPCODE"], true)
                    ,
                    NSERIAL = bllBase.Double(r["DPDPTRAN_NSERIAL"])
                    ,
                    DTRANSFERDATE = bllBase.DateTime(r["DPDPTRAN_DTRANDATE"])
                    ,
                    NQUANTITYUNPLEDGE = bllBase.Double(r["DPDPTRAN_NQTYTOBEPLEDGED"])
                    ,
                    NDOCKETNUMBER = bllBase.Double(r["DPDPTRAN_NINTDOCNO"])
                    ,
                    NBALANCEQTY = bllBase.Double(r["DPDPTRAN_NQTYTOBEPLEDGED"])
                    ,
                    CTRANSFERFLAG = bllBase.String(r["DPDPTRAN_CPOASTATUS"], true)
                    ,
                    DEXDATE = bllBase.DateTime(r["DPDPTRAN_DDTOFTRAN"])
                    ,
                    Cfamilyname = objDT.Columns.Contains("CFAMILYNAME") ?
                        bllBase.StringWithoutTrim(r["CFAMILYNAME"], true) : ""
                    ,
                    Csubfamilyname = objDT.Columns.Contains("CSUBFAMILYNAME") ?
                        bllBase.StringWithoutTrim(r["CSUBFAMILYNAME"], true) : ""
                    ,
                    Cdealername = objDT.Columns.Contains("CDEALERNAME") ?
                        bllBase.StringWithoutTrim(r["CDEALERNAME"], true) : ""
                    ,
                    Cteamleadername = objDT.Columns.Contains("CTEAMLEADERNAME") ?
                        bllBase.StringWithoutTrim(r["CTEAMLEADERNAME"], true) : ""
                    ,
                    Cintroducername = objDT.Columns.Contains("CINTRODUCERNAME") ?
                        bllBase.StringWithoutTrim(r["CINTRODUCERNAME"], true) : ""
                    ,
                    Crelationshipname = objDT.Columns.Contains("CRELATIONSHIPNAME") ?
                        bllBase.StringWithoutTrim(r["CRELATIONSHIPNAME"], true) : ""
                    ,
                    Cnationalheadcode = objDT.Columns.Contains("CNATIONALHEADCODE") ?
                        bllBase.StringWithoutTrim(r["CNATIONALHEADCODE"], true) : ""
                    ,
                    Cnationalheadname = objDT.Columns.Contains("CNATIONALHEADNAME") ?
                        bllBase.StringWithoutTrim(r["CNATIONALHEADNAME"], true) : ""
                    ,
                    Cregionalheadcode = objDT.Columns.Contains("CRegionalHeadCode") ?
                        bllBase.StringWithoutTrim(r["CRegionalHeadCode"], true) : ""
                    ,
                    Cregionalheadname = objDT.Columns.Contains("CRegionalHeadName") ?
                        bllBase.StringWithoutTrim(r["CRegionalHeadName"], true) : ""
                    ,
                    Cregionalmanagercode = objDT.Columns.Contains("CREGIONALMANAGERCODE") ?
                        bllBase.StringWithoutTrim(r["CREGIONALMANAGERCODE"], true) : ""
                    ,
                    Cregionalmanagername = objDT.Columns.Contains("CREGIONALMANAGERNAME") ?
                        bllBase.StringWithoutTrim(r["CREGIONALMANAGERNAME"], true) : ""
                    ,
                    Careamanagercode = objDT.Columns.Contains("CAREAMANAGERCODE") ?
                        bllBase.StringWithoutTrim(r["CAREAMANAGERCODE"], true) : ""
                    ,
                    Careamanagername = objDT.Columns.Contains("CAREAMANAGERNAME") ?
                        bllBase.StringWithoutTrim(r["CAREAMANAGERNAME"], true) : ""
                    ,
                    Cbranchmanagercode = objDT.Columns.Contains("CBRANCHMANAGERCODE") ?
                        bllBase.StringWithoutTrim(r["CBRANCHMANAGERCODE"], true) : ""
                    ,
                    Cbranchmanagername = objDT.Columns.Contains("CBRANCHMANAGERNAME") ?
                        bllBase.StringWithoutTrim(r["CBRANCHMANAGERNAME"], true) : ""
                    ,
                    Cclusterheadcode = objDT.Columns.Contains("CCLUSTERHEADCODE") ?
                        bllBase.StringWithoutTrim(r["CCLUSTERHEADCODE"], true) : ""
                    ,
                    Cclusterheadname = objDT.Columns.Contains("CCLUSTERHEADNAME") ?
                        bllBase.StringWithoutTrim(r["CCLUSTERHEADNAME"], true) : ""
                    ,
                    Cteammanagercode = objDT.Columns.Contains("CTEAMMANAGERCODE") ?
                        bllBase.StringWithoutTrim(r["CTEAMMANAGERCODE"], true) : ""
                    ,
                    Cteammanagername = objDT.Columns.Contains("CTEAMMANAGERNAME") ?
                        bllBase.StringWithoutTrim(r["CTEAMMANAGERNAME"], true) : ""
                    ,

                    CBRANCHNAME = objDT.Columns.Contains("CBRANCHNAME") ?
                        bllBase.StringWithoutTrim(r["CBRANCHNAME"], true) : ""
                    ,
                    CROCODE = objDT.Columns.Contains("CROCODE") ? (bllBase.String(r["CROCODE"], true) ?? "NA") : "NA"
                    ,
                    CZOCODE = objDT.Columns.Contains("CZOCODE") ? (bllBase.String(r["CZOCODE"], true) ?? "NA") : "NA"
                    ,
                    CRONAME = objDT.Columns.Contains("CRONAME") ? (bllBase.String(r["CRONAME"], true) ?? "NA") : "NA"
                    ,
                    CZONAME = objDT.Columns.Contains("CZONAME") ? (bllBase.String(r["CZONAME"], true) ?? "NA") : "NA"
                }

                ).ToList();

            }
            catch (Exception ex)
            {
                // The exception is recorded through the same dbo that ran the query before it
                // leaves this method.
                obj.dbo.DBErrorLog.Save(ex);
                // Rethrowing keeps the failure visible to the caller, so an error is never turned
                // into an empty result.
                throw ex;
            }
            finally
            {
                // This runs after ToList has already built the returned list. Clearing the local
                // reference therefore does not affect what the caller receives.
                objDT = null;
            }


        }
    }
}
