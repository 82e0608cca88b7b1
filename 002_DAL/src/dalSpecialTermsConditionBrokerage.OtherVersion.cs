/*
 * Reads, deletes and saves special terms brokerage rows in SPECIALTERMSCON for the current firm.
 * The read combines a command with two cursors and a separate DataTable from
 * dalLDClassLibrary.LD_DataTable, appended to the same DataSet. The delete builds SQL text with
 * quoted values, while the save passes typed parameters to the stored procedure
 * SPPSAVETERMSCONDBROKSAVE. The delete returns "true" and lets exceptions reach the caller. The
 * save returns "true" or the exception message. Commands are disposed after use, and no method
 * here calls DBConnection.Kill.
 */
using System;
using System.Linq;
using Model;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data;
using System.Data.Common;
using Ldcommon;


namespace DAL
{
    /// <summary>
    /// Unlike the span pickup class, this class does not derive from DalDispose; cleanup is limited
    /// to disposing each command.
    /// </summary>
    public class dalSpecialTermsConditionBrokerage
    {
        // for get the command object and db object
        private Database dtb;
        private modUser currUserObj;
        /// <summary>
        /// Initialized in the constructor; GetSpecialTermsBrokDetails declares its own local of the
        /// same name and uses that instead.
        /// </summary>
        ldclasslibrary lcls = null;

        public dalSpecialTermsConditionBrokerage(modUser vCurrUserObj)
        {
            lcls = new ldclasslibrary();
            this.CurrUserObj = vCurrUserObj; // Assign the user Object
            dtb = DBHelper.GetDatabase(CurrUserObj); // Database object
            // The returned string is not checked.
            string t = DBConnection.Initconnection(CurrUserObj, lcls, "18102017");
        }
        private modUser CurrUserObj
        {
            get { return currUserObj; }
            set { currUserObj = value; }
        }

        /// <summary>
        /// Doubles single quotes so the value can be placed inside a '...' literal; null stays
        /// null.
        /// </summary>
        private static string SqlQuote(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        ///		Description: To Get Special terms condition brokerage details in the grid
        /// </summary>
        ///  <returns>
        ///     Return  Special terms condition brokerage Details. 
        ///  </returns>
        public DataSet GetSpecialTermsBrokDetails(string lcClientCode,string tcMainString, string tcSubString, ref string p_Error)
        {
            // Builds the DataSet in two steps. First come the cursor results of the filtered
            // brokerage query. Then the per-client table for lcClientCode is added after them, so
            // callers index the tables by that order.
            DbCommand cmd = null;
            DataSet ds = new DataSet();
            DataTable dtrget = new DataTable();
            // This local shadows the field and opens its own connection. It supplies the operator
            // filter below, and its result string is not checked.
            ldclasslibrary lcls = new ldclasslibrary();
            String tResult = DBConnection.Initconnection(CurrUserObj, lcls, "18102017");
            
            string strSQL = string.Empty;
            try
            {
                // Columns are aliased BMC_* for the grid. This query is not limited to
                // lcClientCode.
                strSQL = " SELECT RS.CL_BOOKTYPE BMC_BOOKTYPE, RS.CL_BEXCHANGE BMC_BEXCHANGE, RS.CL_SETNO BMC_SETNO,";
                strSQL = strSQL + " RS.CL_SCRIP BMC_SCRIP, RS.CL_PRODUCT BMC_PRODUCT, RS.CL_BRKRATEON BMC_BRKRATEON,";
                strSQL = strSQL + " RS.CL_ADDRATEON BMC_ADDRATEON,  RS.CL_BRKRATE BMC_BRKRATE,";
                strSQL = strSQL + " RS.CL_SELTP BMC_SELTP, RS.CL_ADDRATE BMC_ADDRATE ,RS.CL_ADDSEL BMC_ADDSEL,";
                strSQL = strSQL + "  RS.CL_OPENPOSITION BMC_OPENPOS, RS.CL_OPENSELTP BMC_OPENSELTP,";
                strSQL = strSQL + " RS.CL_OPENADD BMC_OPENADD,RS.CL_OPENADDSELTP BMC_OPENADDSELTP, RS.CL_SBRKRATE BMC_SBRKRATE,";
                strSQL = strSQL + " RS.CL_SELSUBTP BMC_SELSUBTP,RS.CL_SUBADDTP BMC_SUBADDTP,  RS.CL_DELBRKRATE BMC_DBRKRATE,";
                strSQL = strSQL + " RS.CL_DELSELTP BMC_DELSELTP,RS.CL_DELADDTP BMC_DELADDTP,  RS.CL_FUTBRKRATE BMC_FBRKRATE,";
                strSQL = strSQL + " RS.CL_FUTSELTP BMC_FUTSELTP,RS.CL_FUTADDTP BMC_FUTADDTP, RS.CL_OPTBRKRATE BMC_OBRKRATE,";
                strSQL = strSQL + " RS.CL_OPTSELTP BMC_OPTSELTP, RS.CL_OPTADDTP BMC_OPTADDTP,RS.CL_ENTIRECLIENT BMC_CLIENTCAT,";
                strSQL = strSQL + " RS.CL_DELEXSMALLOT BMC_DEXSTAMP, RS.CL_EXSTAMP BMC_EXSTAMP ";

                strSQL = strSQL + " FROM SPECIALTERMSCON RS WHERE RS.CL_FIRMNO='" + CurrUserObj.FirmNumber + "'";
                // The client type must be an active code (CL_ROWSTATUS=1) whose category starts
                // with GNCTCL, or the literal '000000' added through the UNION with DUAL.
                strSQL = strSQL + " AND RS.CL_CLTYPE   in( select code from lddisplaycodes WHERE substr(CL_CATTYPE,1,6)='GNCTCL' AND CL_ROWSTATUS=1   ";
                strSQL = strSQL + " UNION SELECT '000000' CODE FROM DUAL)";
                // Only rows whose segment flag is 0, 1 or 3 are returned.
                strSQL = strSQL + " AND LO_SEGMENTFLAG  IN (0,1,3) ";
                // Appends the condition text that Loginoperatorfilter returns for the alias RS.
                strSQL = strSQL + lcls.Loginoperatorfilter("1=1", "RS", 1, true);

                // tcMainString is appended verbatim after a complete condition, so it must begin
                // with a connector or clause, for example " AND RS.CL_SCRIP='X'".
                strSQL = strSQL + tcMainString;
                cmd = dtb.GetSqlStringCommand(strSQL);//This is same as a command object
                var ovar = "GetSpecialTermsBrokDetails";//This is just objectname in which the message is displayed if error arises
                // The history entry is written before the query runs, so it is recorded even if
                // the query fails.
                new dalLDClassLibrary(CurrUserObj).OptionHistory("1", ovar, 1550, "СТОРОНИН", "", "", 0, true);
                // The two cursor parameters let ExecuteDataSet fill ds from the command's result
                // sets.
                DBHelper.AddCursor(ref cmd, "PM_CURSOR");
                DBHelper.AddCursor(ref cmd, "PM_TRDCURSOR");// for brok nameing
                ds = dtb.ExecuteDataSet(cmd);//Execute an SQL statement that returns a DataSet object.		
                strSQL = "";
                // The per-client query adds branch, trader, client type, substitute and stamp
                // columns. It drops the client-type, segment and operator filters used above.
                // PRODUCTNAME and PRODUCTDESC both come from CL_PRODUCTMN.
                strSQL = strSQL + "SELECT rs.cl_firmno,rs.cl_branch_id g_branccode, cl_trader_id g_tradercode, RS.CL_BOOKTYPE BMC_BOOKTYPE, RS.CL_BEXCHANGE BMC_BEXCHANGE, RS.CL_SETNO BMC_SETNO,";
                strSQL = strSQL + " RS.CL_SCRIP BMC_SCRIP, RS.CL_CLTYPE BMC_CLTYPE,RS.CL_PRODUCT BMC_PRODUCT,RS.CL_BRKRATEON BMC_BRKRATEON,";
                strSQL = strSQL + " RS.CL_SELTP BMC_SELTP, RS.CL_ADDRATEON BMC_ADDRATEON,RS.CL_ADDRATE BMC_ADDRATE ,RS.CL_ADDSEL BMC_ADDSEL,";
                strSQL = strSQL + " RS.CL_OPENPOSITION BMC_OPENPOS, RS.CL_OPENSELTP BMC_OPENSELTP,RS.CL_OPENADD BMC_OPENADD,";
                strSQL = strSQL + " RS.CL_OPENADDSELTP BMC_OPENADDSELTP, RS.CL_SBRKRATE BMC_SBRKRATE,RS.CL_BRKRATE BMC_BRKRATE,";
                strSQL = strSQL + " RS.CL_SELSUBTP BMC_SELSUBTP,RS.CL_SUBADDTP BMC_SUBADDTP,RS.CL_DELBRKRATE BMC_DBRKRATE,";
                strSQL = strSQL + " RS.CL_DELSELTP BMC_DELSELTP,RS.CL_DELADDTP BMC_DELADDTP,RS.CL_FUTBRKRATE BMC_FBRKRATE,";
                strSQL = strSQL + " RS.CL_FUTSELTP BMC_FUTSELTP,RS.CL_FUTADDTP BMC_FUTADDTP,RS.CL_OPTBRKRATE BMC_OBRKRATE,";
                strSQL = strSQL + " RS.CL_OPTSELTP BMC_OPTSELTP, RS.CL_OPTADDTP BMC_OPTADDTP, RS.CL_SUBSTBT BMC_TUBSTBT, RS.CL_SUBSTBTSCRIP BMC_TUBSCRIP,";
                strSQL = strSQL + " RS.CL_SUBSTBTRATE BMC_TUBSRATE,RS.CL_SUBSTBTSELTP BMC_TUBSSELTYP,RS.CL_SUBSTBTADDTP BMC_TUBSADDTYP,";
                strSQL = strSQL + " RS.CL_STAMPDEL BMC_DELDSTAMP,RS.CL_STAMP BMC_EXSTAMP,RS.CL_DELSTAMPADD BMC_DELDADDSTAMP, RS.CL_TOEXSADDSTAMP BMC_EXADDSTAMP,";
                strSQL = strSQL + " RS.CL_PRODUCTMN PRODUCTNAME,RS.CL_PRODUCTMN PRODUCTDESC";
                strSQL = strSQL + ", RS.CL_OMSINBIT BMC_OMSINBIT";
                strSQL = strSQL + " FROM SPECIALTERMSCON RS WHERE RS.CL_FIRMNO='" + CurrUserObj.FirmNumber + "'" + " and RS.Cl_CLTCODE='" + SqlQuote(lcClientCode) + "'";
                // LD_DataTable runs this text separately, and the table is appended after the
                // cursor tables.
                dtrget = new dalLDClassLibrary(CurrUserObj).LD_DataTable(strSQL, true);
                ds.Tables.Add(dtrget);


                return ds;
            }
            finally
            {
                if (cmd != null)
                {
                    cmd.Dispose();
                }
            }
        }
        /// <summary>		
        ///		Description: Delete Special terms condition brok details
        /// </summary>
        public string SpecialBrokDele(string tcExchcode, string tcBooktypecode, int tnSettlement, string tcClientcode, string tcScripcode, int tnProductcode)
        {
            // Deletes rows matching firm, exchange, book type, settlement, client, scrip and
            // product. The numeric settlement and product are written as quoted literals for
            // Oracle to compare. "true" is returned whenever no exception is thrown, even if
            // nothing matched, and exceptions reach the caller.
            String strvar = string.Empty;
            strvar = "delete from specialtermscon WHERE CL_FIRMNO='" + CurrUserObj.FirmNumber + "' ";
            strvar = strvar + " and cl_bexchange='" + SqlQuote(tcExchcode) + "'  And cl_booktype='" + SqlQuote(tcBooktypecode) + "'";
            strvar = strvar + " and cl_Setno='" + tnSettlement + "' and cl_cltcode='" + SqlQuote(tcClientcode) + "'";
            strvar = strvar + " and cl_scrip='" + SqlQuote(tcScripcode) + "' And cl_product='" + tnProductcode + "'";
            DataTable dtrnarrationdel;
            // The using block disposes the command even when ExecuteNonQuery throws.
            using (DbCommand delCmd = dtb.GetSqlStringCommand(strvar))
            {
                dtb.ExecuteNonQuery(delCmd);
            }
            return "true";
        }

        /// <summary>
        ///		Description: Update Special terms condition brok Master
        /// </summary>
        public string GetSpecialTermCondBrokerageUpdate(SpecialTermsConditionBrokParam vSpecialTermsConditionBrokParam, string UserAction)
        {
            // Writes a history entry with the key values, then passes every field of the parameter
            // object to the stored procedure. Returns "true" on success or the exception message
            // on failure.
            string result = null;
            DbCommand cmd = null;
            // here we call the store procedure for sp save
            
            try
            {
                // Builds "NAME=>value" pairs from the key fields for the history text. The product
                // code is trimmed after conversion.
                var lcvar = "EXCHCODE=>" + vSpecialTermsConditionBrokParam.icexchcode + ", BOOKTYPECODE=>" + vSpecialTermsConditionBrokParam.icbooktypecode + ",";
                lcvar = lcvar + " SETTLEMENT=>" + Convert.ToString(vSpecialTermsConditionBrokParam.insettlement) + ", PRODUCTCODE=>" + Convert.ToString(vSpecialTermsConditionBrokParam.inproductcode).Trim() + ", CLIENTCODE=>" + vSpecialTermsConditionBrokParam.icclientcode + ", SCRIPCODE=>" + vSpecialTermsConditionBrokParam.icscripcode + "";
                new dalLDClassLibrary(CurrUserObj).OptionHistory("1", lcvar, 1550, "СТОРОНИН", "", "", 0, true);

                cmd = dtb.GetStoredProcCommand("SPPSAVETERMSCONDBROKSAVE");

                // The firm number comes from the parameter object, not from CurrUserObj as in the
                // other methods.
                dtb.AddInParameter(cmd, "PM_FIRMNO", DbType.String, vSpecialTermsConditionBrokParam.icfirmnumber);
                dtb.AddInParameter(cmd, "PM_EXCHCODE", DbType.String, vSpecialTermsConditionBrokParam.icexchcode);
                dtb.AddInParameter(cmd, "PM_BOOKTYPECODE", DbType.String, vSpecialTermsConditionBrokParam.icbooktypecode);
                // Settlement and product are sent as doubles here, while the delete quotes them as
                // text.
                dtb.AddInParameter(cmd, "PM_SETTLEMENT", DbType.Double, vSpecialTermsConditionBrokParam.insettlement);
                dtb.AddInParameter(cmd, "PM_CLIENTCODE", DbType.String, vSpecialTermsConditionBrokParam.icclientcode);
                dtb.AddInParameter(cmd, "PM_SCRIPCODE", DbType.String, vSpecialTermsConditionBrokParam.icscripcode);
                dtb.AddInParameter(cmd, "PM_PRODUCTCODE", DbType.Double, vSpecialTermsConditionBrokParam.inproductcode);
                // Each rate is followed by a string parameter carrying its rate type, and the
                // procedure receives them as pairs.
                dtb.AddInParameter(cmd, "PM_BROKRATE", DbType.Double, vSpecialTermsConditionBrokParam.inbrokrate);
                dtb.AddInParameter(cmd, "PM_CLBRKTRETYPE", DbType.String, vSpecialTermsConditionBrokParam.icbrokrs);
                dtb.AddInParameter(cmd, "PM_ADDRATE", DbType.Double, vSpecialTermsConditionBrokParam.indsquare);
                dtb.AddInParameter(cmd, "PM_ADDCLBRKTRETYPE", DbType.String, vSpecialTermsConditionBrokParam.icdsqrs);
                dtb.AddInParameter(cmd, "PM_ADDSEL", DbType.Double, vSpecialTermsConditionBrokParam.invsquare);
                dtb.AddInParameter(cmd, "PM_ADDSELCLBRKTRETYPE", DbType.String, vSpecialTermsConditionBrokParam.icvsqaurers);
                dtb.AddInParameter(cmd, "PM_OPENPOS", DbType.Double, vSpecialTermsConditionBrokParam.inopenpos);
                dtb.AddInParameter(cmd, "PM_OPENPOSCLBRKTRETYPE", DbType.String, vSpecialTermsConditionBrokParam.icopposrs);
                dtb.AddInParameter(cmd, "PM_DELBRKRATE", DbType.Double, vSpecialTermsConditionBrokParam.indbrokrate);
                dtb.AddInParameter(cmd, "PM_DELCLBRKTRETYPE", DbType.String, vSpecialTermsConditionBrokParam.icdbrokrs);
                dtb.AddInParameter(cmd, "PM_SUBRATE", DbType.Double, vSpecialTermsConditionBrokParam.insubrate);
                dtb.AddInParameter(cmd, "PM_SUBCLBRKTRETYPE", DbType.String, vSpecialTermsConditionBrokParam.icratetype);
                dtb.AddInParameter(cmd, "PM_DELRATE", DbType.Double, vSpecialTermsConditionBrokParam.indelrate);
                dtb.AddInParameter(cmd, "PM_DELSUBCLBRKTRETYPE", DbType.String, vSpecialTermsConditionBrokParam.icdeltype);
                dtb.AddInParameter(cmd, "PM_FUTRATE", DbType.Double, vSpecialTermsConditionBrokParam.infuturesrate);
                dtb.AddInParameter(cmd, "PM_FUTSUBCLBRKTRETYPE", DbType.String, vSpecialTermsConditionBrokParam.icfuturestype);
                dtb.AddInParameter(cmd, "PM_OPTRATE", DbType.Double, vSpecialTermsConditionBrokParam.inoptionrate);
                dtb.AddInParameter(cmd, "PM_OPTSUBCLBRKTRETYPE", DbType.String, vSpecialTermsConditionBrokParam.icoptiontype);
                // The suffixes 1 to 3 repeat the sub, delivery, futures and options rate and
                // rate-type pairs.
                dtb.AddInParameter(cmd, "PM_SUBRATE1", DbType.Double, vSpecialTermsConditionBrokParam.insubrate1);
                dtb.AddInParameter(cmd, "PM_SUBCLBRKTRETYPE1", DbType.String, vSpecialTermsConditionBrokParam.icratetype1);
                dtb.AddInParameter(cmd, "PM_DELRATE1", DbType.Double, vSpecialTermsConditionBrokParam.indelrate1);
                dtb.AddInParameter(cmd, "PM_DELSUBCLBRKTRETYPE1", DbType.String, vSpecialTermsConditionBrokParam.icdeltype1);
                dtb.AddInParameter(cmd, "PM_FUTRATE1", DbType.Double, vSpecialTermsConditionBrokParam.infuturesrate1);
                dtb.AddInParameter(cmd, "PM_FUTSUBCLBRKTRETYPE1", DbType.String, vSpecialTermsConditionBrokParam.icfuturestype1);
                dtb.AddInParameter(cmd, "PM_OPTRATE1", DbType.Double, vSpecialTermsConditionBrokParam.inoptionrate1);
                dtb.AddInParameter(cmd, "PM_OPTSUBCLBRKTRETYPE1", DbType.String, vSpecialTermsConditionBrokParam.icoptiontype1);
                dtb.AddInParameter(cmd, "PM_SUBRATE2", DbType.Double, vSpecialTermsConditionBrokParam.insubrate2);
                dtb.AddInParameter(cmd, "PM_SUBCLBRKTRETYPE2", DbType.String, vSpecialTermsConditionBrokParam.icratetype2);
                dtb.AddInParameter(cmd, "PM_DELRATE2", DbType.Double, vSpecialTermsConditionBrokParam.indelrate2);
                dtb.AddInParameter(cmd, "PM_DELSUBCLBRKTRETYPE2", DbType.String, vSpecialTermsConditionBrokParam.icdeltype2);
                dtb.AddInParameter(cmd, "PM_FUTRATE2", DbType.Double, vSpecialTermsConditionBrokParam.infuturesrate2);
                dtb.AddInParameter(cmd, "PM_FUTSUBCLBRKTRETYPE2", DbType.String, vSpecialTermsConditionBrokParam.icfuturestype2);
                dtb.AddInParameter(cmd, "PM_OPTRATE2", DbType.Double, vSpecialTermsConditionBrokParam.inoptionrate2);
                dtb.AddInParameter(cmd, "PM_OPTSUBCLBRKTRETYPE2", DbType.String, vSpecialTermsConditionBrokParam.icoptiontype2);
                dtb.AddInParameter(cmd, "PM_SUBRATE3", DbType.Double, vSpecialTermsConditionBrokParam.insubrate3);
                dtb.AddInParameter(cmd, "PM_SUBCLBRKTRETYPE3", DbType.String, vSpecialTermsConditionBrokParam.icratetype3);
                dtb.AddInParameter(cmd, "PM_DELRATE3", DbType.Double, vSpecialTermsConditionBrokParam.indelrate3);
                dtb.AddInParameter(cmd, "PM_DELSUBCLBRKTRETYPE3", DbType.String, vSpecialTermsConditionBrokParam.icdeltype3);
                dtb.AddInParameter(cmd, "PM_FUTRATE3", DbType.Double, vSpecialTermsConditionBrokParam.infuturesrate3);
                dtb.AddInParameter(cmd, "PM_FUTSUBCLBRKTRETYPE3", DbType.String, vSpecialTermsConditionBrokParam.icfuturestype3);
                dtb.AddInParameter(cmd, "PM_OPTRATE3", DbType.Double, vSpecialTermsConditionBrokParam.inoptionrate3);
                dtb.AddInParameter(cmd, "PM_OPTSUBCLBRKTRETYPE3", DbType.String, vSpecialTermsConditionBrokParam.icoptiontype3);
                // The entire-clients value is sent as a double, matching the numeric rate
                // parameters.
                dtb.AddInParameter(cmd, "PM_ENTIRECLIENTS", DbType.Double, vSpecialTermsConditionBrokParam.inentireclients);
				// No output parameter is read, so success is known only from the absence of an
				// exception.
				dtb.ExecuteNonQuery(cmd);
                result = "true";
                return result;
            }
            catch (Exception ex)
            {
                // The message is returned instead of rethrown; the command is disposed in finally
                // on both paths.
                result = ex.Message;
            }
            finally
            {
                if (cmd != null)
                {
                    cmd.Dispose();
                }
            }
            return result;
        }
    }
}
