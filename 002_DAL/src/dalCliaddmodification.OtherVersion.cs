/*
 * Reads client address rows with their modification log, lists states with pincode counts, and
 * sends an edited client address to a stored procedure. The constructor stores the user and opens
 * the Database from it, and later methods read FirmNumber or FinancialYear from that user. Each
 * method builds one command and disposes it in a finally block. GetClientAddress and
 * GetAddressDetails write an option-history entry through dalLDClassLibrary. The read methods let
 * exceptions reach the caller, while the save method turns any failure into its returned text.
 */
using System;
using System.Data;
using System.Linq;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;
using System.Data.Common;

namespace DAL
{
    public class dalCliaddmodification
    {
        /// <summary>
        /// Database looked up for the current user in the constructor; every command in this class
        /// is created and executed through it.
        /// </summary>
        Database _objDb;
        string strConnection;
        modUser _CurrUserObj = null;
        /// <summary>
        /// Created in the constructor; GetClientAddress declares a local with the same name, which
        /// hides this field inside that method.
        /// </summary>
        Ldcommon.ldclasslibrary objldcommonlib = null;

        public dalCliaddmodification(modUser vCurrUserObj)
        {
            objldcommonlib=new Ldcommon.ldclasslibrary();
            // The user is stored before DBHelper.GetDatabase runs because the database is looked
            // up from CurrUserObj; in the reverse order the lookup would receive null.
            CurrUserObj = vCurrUserObj;
            _objDb = DBHelper.GetDatabase(CurrUserObj);
        }

        private modUser CurrUserObj
        {
            get { return _CurrUserObj; }
            set { _CurrUserObj = value; }
        }

        /// <summary>
        /// Returns either the firm's cliaddress rows or one client's address rows paired with
        /// modification-log rows. Count is set to 0 and not changed. Exceptions are not caught
        /// here.
        /// </summary>
        public DataSet GetClientAddress(int? vRecordnumber,Boolean AllRecords, string ccliencode,out int Count)
        {
            DataSet objDataSet = new DataSet();
            DbCommand objCommand = null;
            string strQuery = string.Empty;
            string strQueryPart = string.Empty;
            Ldcommon.ldclasslibrary objldcommonlib = new Ldcommon.ldclasslibrary();

            DBConnection.Initconnection(CurrUserObj, objldcommonlib,"");
            try
            {
              // An out parameter must be assigned before a normal return, so it is set first
              // inside the try.
              Count=0;
                if (AllRecords == true)
                {
                    strQuery = "SELECT icclicode,icfirmnumber,icaddressid,icfibsacct,ictermcode,icaddress1,icaddress2,icaddress3,iccountry,icstate,"; 
                    strQuery += "icity,inpincode,icstdno,ictel1,ictel2,ictel3,icfax,inmobile,inpager,inreferred,icccorraddress1,iccorraddress2,";
                    strQuery += "iccorraddress3,iccorrcountry,iccorrstate,iccorrcity,incorrpincode,inftpdir,icemail,icemailcc,icemailbc,lnsameasper,";
                    strQuery += "icCorreisd,icCorreTel1,icPerAddressproofcode,icPerAddressproofrefid,icPerAddproofdate,icCorrAddressproofcode,icCorrAddressproofrefid,";
                    strQuery += "icCorrAddproofdate,icUccServicerequired ";
                    // FirmNumber is placed directly in the SQL text, and the string returned by
                    // Loginoperatorfilter is appended right after it, with "And" and ICFIRMNUMBER
                    // passed as its arguments.
                    strQuery += "FROM cliaddress WHERE icfirmnumber = " + CurrUserObj.FirmNumber;
                    strQuery += objldcommonlib.Loginoperatorfilter("And", "ICFIRMNUMBER", 1, true);
                }
                else
                {
                    // QRY1 takes every cliaddress row with no firm condition, repeating icclicode
                    // as ICCODE. QRY2 takes this firm's cliadd_modification rows. The two are
                    // listed with a comma and no condition linking them, so the only row filter on
                    // the outer SELECT is the client-code condition added below.
                    strQuery = "SELECT QRY1.*,QRY2.* from ";
                    strQuery = strQuery + " (SELECT icclicode,icclicode ICCODE,icfirmnumber,icaddressid,icfibsacct,ictermcode,icaddress1,icaddress2,icaddress3,iccountry,icstate,";
                    strQuery = strQuery + "icity,inpincode,icstdno,ictel1,ictel2,ictel3,icfax,inmobile,inpager,inreferred,icccorraddress1,iccorraddress2,";
                    strQuery = strQuery + "iccorraddress3,iccorrcountry,iccorrstate,iccorrcity,incorrpincode,inftpdir,icemail,icemailcc,icemailbc,lnsameasper,";
                    strQuery = strQuery + "icCorreisd,icCorreTel1,icPerAddressproofcode,icPerAddressproofrefid,icPerAddproofdate,icCorrAddressproofcode,icCorrAddressproofrefid,";
                    strQuery = strQuery + "icCorrAddproofdate,";
                    // Fields are joined with '-', and nvl turns a null text field into one space
                    // and a null proof date into sysdate, so every field keeps its slot. For
                    // example, address1 'A', address2 null and address3 'C' give 'A- -C' inside
                    // ICA_RECORD.
                    strQuery = strQuery + "icclicode || '-' || icfirmnumber || '-' || icaddressid ||'-'|| nvl(ictermcode,chr(32)) || '-' ||nvl(icfibsacct,chr(32)) || '-' || nvl(icaddress1,chr(32)) || '-' || nvl(icaddress2,chr(32)) || '-' || nvl(icaddress3,chr(32)) || '-' ||";
                    strQuery = strQuery + "nvl(iccountry,chr(32)) || '-' || nvl(icstate,chr(32)) || '-' || nvl(icity,chr(32)) || '-' || nvl(inpincode,chr(32)) || '-' || nvl(icstdno,chr(32)) || '-' || nvl(ictel1,chr(32)) || '-' || nvl(ictel2,chr(32)) || '-' || nvl(ictel3,chr(32)) || '-' || nvl(icfax,chr(32)) || '-' || ";
                    strQuery = strQuery + " nvl(inmobile,chr(32))|| '-' ||nvl(inpager,chr(32)) || '-' || nvl(inreferred,chr(32)) || '-' || nvl(icccorraddress1,chr(32)) || '-' || nvl(iccorraddress2,chr(32)) || '-' || nvl(iccorraddress3,chr(32)) || '-' || nvl(iccorrcountry,chr(32)) || '-' || ";
                    strQuery = strQuery + "nvl(iccorrstate,chr(32)) || '-' || nvl(iccorrcity,chr(32)) || '-' || nvl(incorrpincode,chr(32)) || '-' || nvl(inftpdir,chr(32)) || '-' || nvl(icemail,chr(32)) || '-' || nvl(icemailcc,chr(32)) || '-'|| " ;
                    strQuery = strQuery + "nvl(icemailbc,chr(32)) || '-' || nvl(lnsameasper,chr(32)) || '-' ||nvl(icCorreisd,chr(32)) || '-' || nvl(icCorreTel1,chr(32)) || '-' || nvl(icPerAddressproofcode,chr(32)) || '-' || nvl(icPerAddressproofrefid,chr(32)) || '-' || nvl(icPerAddproofdate,sysdate) || '-' || nvl(icCorrAddressproofcode,chr(32)) || '-' || ";
                    strQuery = strQuery + "nvl(icCorrAddressproofrefid,chr(32)) || '-' || nvl(icCorrAddproofdate,sysdate) ";
                    strQuery = strQuery + "AS ICA_RECORD ";
                    strQuery = strQuery + "FROM cliaddress)QRY1 , ";
                    // DECODE maps U, D and A to Updated, Deleted and Added. Any other code yields
                    // null, which Oracle's || treats as empty, so LASTUPDATED then starts with
                    // '-'. For action U it starts 'Updated-U-'.
                    strQuery = strQuery + "(SELECT DECODE(icuseraction,'U','Updated','D','Deleted','A','Added') || '-'|| " ;
                    strQuery = strQuery + "icuseraction || '-' || ictime || ' ' || ictimeam || ' ' || ictimedesc || '-' || " ;
                    strQuery = strQuery + "iuser_name || '-' || idate) AS LASTUPDATED,";
                    // LOGIN_RECORD rebuilds the same client-firm-address key that opens
                    // ICA_RECORD; client C1, firm 2, address 3 gives 'C1-2-3'.
                    strQuery = strQuery + "icclicode || '-' || icfirmnumber || '-' || icaddressid AS LOGIN_RECORD ";
                    strQuery = strQuery + "FROM cliadd_modification WHERE icfirmnumber= " + CurrUserObj.FirmNumber + ")QRY2";

                    // Inside this else branch AllRecords is false, so the negated test is always
                    // true and the filter is always appended. icclicode resolves to QRY1, since
                    // QRY2 exposes only LASTUPDATED and LOGIN_RECORD. Quotes are doubled, so O'K
                    // becomes O''K. A null code becomes '', which Oracle treats as null, so no row
                    // matches.
                    if (!((AllRecords == true) && string.IsNullOrEmpty(ccliencode) == false))
                    {
                        strQuery = strQuery + " WHERE  icclicode='" + (ccliencode ?? string.Empty).Replace("'", "''") + "'";
                    }
                  }

                objCommand = _objDb.GetSqlStringCommand(strQuery);

                DBHelper.AddCursor(ref objCommand, "P_CURSOR1");
                DBHelper.AddCursor(ref objCommand, "P_CURSOR2");

                // The history entry uses action text "view" and is written before the query
                // executes, so it exists even when ExecuteDataSet then throws.
                string strUserActionMemo = "view";
                short vModuleId = 1381;
                dalLDClassLibrary objdalLdcommonlib = new dalLDClassLibrary(CurrUserObj);
                objdalLdcommonlib.OptionHistory("Client Address Modification", strUserActionMemo, vModuleId, string.Empty, "", "", 0,true);

                // Replaces the empty DataSet created at the top. On failure the exception reaches
                // the caller after the finally block disposes the command.
                objDataSet = _objDb.ExecuteDataSet(objCommand);
            }
            finally
            {
                if (objCommand != null)
                    objCommand.Dispose();
            }

            return objDataSet;
        }

        /// <summary>
        /// Lists each state with the number of pincodes linked to it. The first SELECT uses
        /// Oracle's (+) outer join and keeps only rows whose PINCODE is null, so their count is 0.
        /// The second inner-joins and counts the matching pincodes. ORDER BY 3,2 applies to the
        /// whole UNION, sorting by count and then by state name. For example, a state with no
        /// pincode appears as (code, name, 0) and sorts before one with 5.
        /// </summary>
        public DataSet getstatelookup()
        {
            DataSet objDataSet = null;
            DbCommand objCommand = null;
            string strQuery = string.Empty;
            string strQueryPart = string.Empty;
            string strQueryPart3 = string.Empty;
            string strQueryPart4 = string.Empty;
            string strQueryPart5 = string.Empty;
            try
            {

                strQueryPart = "SELECT st.stcode,st.state,count(pi.PINCODE) countpin "; ;
                strQueryPart += "FROM states st ,pincode pi ";
                strQueryPart += "WHERE st.stcode = pi.stcode(+) ";
                strQueryPart += "AND  pi.PINCODE is null ";
                strQueryPart += "GROUP BY st.stcode,st.state ";
                strQueryPart += "UNION ";
                strQueryPart3 = "SELECT st.stcode,st.state,count(pi.PINCODE) countpin ";
                strQueryPart3 += "FROM states st ,pincode pi ";
                strQueryPart3 += "WHERE st.stcode = pi.stcode ";
                strQueryPart3 += "GROUP BY st.stcode,st.state ";
                strQueryPart3 += "ORDER BY 3,2 ";
                string[] StrQryarr = 
                { 
                    strQueryPart,
                    strQueryPart3,
                    strQueryPart4,
                    strQueryPart5
                };
                // DBHelper.QueryCreator receives the parts in this array order and returns the
                // text that is executed. Four cursor parameters are then added to the command.
                strQuery = DBHelper.QueryCreator(StrQryarr);

                objCommand = _objDb.GetSqlStringCommand(strQuery);
                DBHelper.AddCursor(ref objCommand, "P_CURSOR1");
                DBHelper.AddCursor(ref objCommand, "P_CURSOR2");
                DBHelper.AddCursor(ref objCommand, "P_CURSOR3");
                DBHelper.AddCursor(ref objCommand, "P_CURSOR4");

                objDataSet = _objDb.ExecuteDataSet(objCommand);
            }
            finally
            {
                if (objCommand != null)
                    objCommand.Dispose();
            }
            return objDataSet;

        }

        /// <summary>
        /// Logs the action and client code, then calls the stored procedure only when UserAction
        /// equals "Update" (exact, case-sensitive). It returns "Save Successfull" once
        /// ExecuteNonQuery returns. If any step in the try throws, including the history write, it
        /// returns the exception message instead, so callers must check the text. The row count is
        /// not checked.
        /// </summary>
        public string GetAddressDetails(CliAddModificationParam vAddressParam, string UserAction)
        { 
            string strRetMsg = null;
            DbCommand objCommand = null;
            try
            {
                string StrLogRecord = string.Empty;
                // For action Update and client C1 the history text is
                // "OPERATION=Update,CLIENTCODE=C1".
                StrLogRecord = "OPERATION=" + UserAction +",CLIENTCODE="+ vAddressParam.icowncode;

                string StrFuncName = "Client Address Details";
                Int32 StrModuleID = 1381;
                dalLDClassLibrary objdalLdcommonlib = new dalLDClassLibrary(CurrUserObj);
                objdalLdcommonlib.OptionHistory(StrFuncName, StrLogRecord, StrModuleID, string.Empty, "", "", 0,true);
                if (UserAction == "Update")
                {
                    // Round-tripping through dd-MMM-yyyy drops the time, so a value carrying 15:30
                    // comes back at midnight of the same day. The text is produced and parsed
                    // as en-GB, so the current culture's month names do not affect it.
                    DateTime dtperproofdate=DateTime.ParseExact(vAddressParam.icPerAddproofdate.ToString("dd-MMM-yyyy",new System.Globalization.CultureInfo("en-gb")),"dd-MMM-yyyy",new System.Globalization.CultureInfo("en-gb"));
                    DateTime dtCorrproofdate=DateTime.ParseExact(vAddressParam.icCorrAddproofdate.ToString("dd-MMM-yyyy",new System.Globalization.CultureInfo("en-gb")),"dd-MMM-yyyy",new System.Globalization.CultureInfo("en-gb"));
                objCommand = _objDb.GetStoredProcCommand("CHETNA.UPD_PRO_CLIENT_ADDRESSNEW_MOD");

                _objDb.AddInParameter(objCommand,"ICFIRMNUMBER", DbType.String,vAddressParam.icfirmnumber);
                // Only the first four characters of FinancialYear are sent; "1234-5678" gives
                // "1234". A shorter or null value throws, and the catch returns that message.
                _objDb.AddInParameter(objCommand,"VICFINYEAR", DbType.String,CurrUserObj.FinancialYear.Substring(0,4));
                _objDb.AddInParameter(objCommand,"ICFIBSACCT",DbType.String,vAddressParam.icfibsacct);
                _objDb.AddInParameter(objCommand,"V_ICUSERACTION", DbType.String, vAddressParam.icuseraction);
                _objDb.AddInParameter(objCommand,"ICOWNCODE",DbType.String,vAddressParam.icowncode);
                _objDb.AddInParameter(objCommand,"V_ICTERMCODE",DbType.String,vAddressParam.ictermcode);
                _objDb.AddInParameter(objCommand,"ICADDRESS1",DbType.String,vAddressParam.icaddress1);
                _objDb.AddInParameter(objCommand,"ICADDRESS2",DbType.String,vAddressParam.icaddress2);
                _objDb.AddInParameter(objCommand,"ICADDRESS3",DbType.String,vAddressParam.icaddress3);
                _objDb.AddInParameter(objCommand,"ICCOUNTRY", DbType.String,vAddressParam.iccountry);
                _objDb.AddInParameter(objCommand, "ICSTATE", DbType.String, vAddressParam.icstate);
                _objDb.AddInParameter(objCommand,"ICCITY", DbType.String,vAddressParam.icity);
                _objDb.AddInParameter(objCommand, "INPINCODE", DbType.Int32, vAddressParam.inpincode);
                _objDb.AddInParameter(objCommand, "ICSTDNO", DbType.String, vAddressParam.icstdno);
                _objDb.AddInParameter(objCommand, "ICTEL1", DbType.String, vAddressParam.ictel1);
                _objDb.AddInParameter(objCommand, "ICTEL2", DbType.String, vAddressParam.ictel2);
                _objDb.AddInParameter(objCommand, "ICTEL3", DbType.String, vAddressParam.ictel3);
                _objDb.AddInParameter(objCommand, "ICFAX", DbType.String, vAddressParam.icfax);
                _objDb.AddInParameter(objCommand,"INMOBILE",DbType.String,vAddressParam.inmobile);
                _objDb.AddInParameter(objCommand, "INPAGER", DbType.String, vAddressParam.ipager);
                _objDb.AddInParameter(objCommand, "INREFERRED", DbType.String, vAddressParam.inreferred);
                _objDb.AddInParameter(objCommand, "ICCORRADDRESS1", DbType.String, vAddressParam.icccorraddress1);
                _objDb.AddInParameter(objCommand,"ICCORRADDRESS2",DbType.String,vAddressParam.iccorraddress2);
                _objDb.AddInParameter(objCommand, "ICCORRADDRESS3", DbType.String, vAddressParam.iccorraddress3);
                _objDb.AddInParameter(objCommand,"ICCORRCOUNTRY",DbType.String,vAddressParam.iccorrcountry);
                _objDb.AddInParameter(objCommand,"ICCORRSTATE",DbType.String,vAddressParam.iccorrstate);
                _objDb.AddInParameter(objCommand,"ICCORRCITY",DbType.String,vAddressParam.iccorrcity);
                _objDb.AddInParameter(objCommand,"INCORRPINCODE",DbType.Int32,vAddressParam.incorrpincode);
                _objDb.AddInParameter(objCommand,"INFTPDIR",DbType.String,vAddressParam.inftpdir);
                _objDb.AddInParameter(objCommand,"ICEMAIL",DbType.String,vAddressParam.icemail);
                _objDb.AddInParameter(objCommand,"ICEMAILCC",DbType.String,vAddressParam.icemailcc);
                _objDb.AddInParameter(objCommand,"ICEMAILBC",DbType.String,vAddressParam.icemailbc);
                _objDb.AddInParameter(objCommand,"LNSAMEASPER",DbType.String,vAddressParam.lnsameasper);
                _objDb.AddInParameter(objCommand,"ICCORREISD",DbType.String,vAddressParam.icCorreisd);
                _objDb.AddInParameter(objCommand,"ICCORRETEL1",DbType.String,vAddressParam.icCorreTel1);
                _objDb.AddInParameter(objCommand, "ICPERADDRESSPROOFCODE", DbType.String, vAddressParam.icPerAddressproofcode);
                _objDb.AddInParameter(objCommand, "ICPERADDRESSPROOFREFID", DbType.String, vAddressParam.icPerAddressproofrefid);
                // The time-stripped dates built above are passed as DbType.Date instead of the raw
                // values from vAddressParam.
                _objDb.AddInParameter(objCommand, "ICPERADDPROOFDATE", DbType.Date, dtperproofdate);
                _objDb.AddInParameter(objCommand, "ICCORRADDRESSPROOFCODE", DbType.String, vAddressParam.icCorrAddressproofcode);
                _objDb.AddInParameter(objCommand, "ICCORRADDRESSPROOFREFID", DbType.String, vAddressParam.icCorrAddressproofrefid);
                _objDb.AddInParameter(objCommand, "ICCORRADDPROOFDATE", DbType.Date, dtCorrproofdate);
                _objDb.AddInParameter(objCommand, "ICUCCSERVICEREQUIRED", DbType.String, vAddressParam.icUccServicerequired);
                }
                int result = _objDb.ExecuteNonQuery(objCommand);
                strRetMsg = "Save Successfull";
            }
            catch (Exception ex)
            {
                // Every exception type ends here. Only Message is kept, so the stack trace and any
                // inner exception are lost.
                strRetMsg = ex.Message;
            }
            finally
            {
                if (objCommand != null)
                  objCommand.Dispose();
            }
            return strRetMsg;
        }
    }
}
