/*
 * Reads and writes reference records kept per firm in a year-specific FIRM table, and supplies the
 * lookup lists a reference screen draws on: states, occupations, address proofs, UBO codes,
 * countries and a row of default values. The constructor stores the user object, initialises the
 * shared Ldcommon.ldclasslibrary helper through DBConnection and obtains an Enterprise Library
 * Database from DBHelper. GetReferenceMaster and SetReferenceMaster run their commands through
 * that Database. The lookup methods run plain SQL through the shared helper, copy its
 * gcErrormessage and throw when ErrorHelper reports an error. Initconnection is called only in the
 * constructor, while every lookup passes the same helper to DBConnection.Kill in its finally
 * block.
 */
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;
using System;
using System.Data;
using System.Data.Common;
using System.Linq;

namespace DAL
{
    /// <summary>
    /// Creates Dmt Reference Data
    /// </summary>
    public class dalReferenceMaster
    {
        #region dalReferenceMaster

        /// <summary>
        /// Object Instance for Type Database
        /// </summary>
        private Database db;
        /// <summary>
        /// Error text copied from the shared helper by GetOccupation, GetAddProof, GetDesignation,
        /// GetUBOMaster and GetCountryMaster. Each of those calls overwrites it, and it is read
        /// only to decide whether to throw.
        /// </summary>
        private string gcErrormessage;
        /// <summary>
        /// Shared helper that every lookup method uses to turn a SQL string into a DataTable. It is
        /// created and initialised once per instance, then handed to DBConnection.Kill at the end
        /// of each lookup call.
        /// </summary>
        Ldcommon.ldclasslibrary clsdmtcommon = null;
        /// <summary>
        /// Builds both data paths from one user object: the shared helper connection used by the
        /// lookups, and the Database used by GetReferenceMaster and SetReferenceMaster.
        /// </summary>
        public dalReferenceMaster(Model.modUser vCurrUserObj)
        {
            // Assigned first because the Database lookup at the end of the constructor reads the
            // CurrUserObj property, not the parameter.
            CurrUserObj = vCurrUserObj;
            clsdmtcommon = new Ldcommon.ldclasslibrary();
            // The only Initconnection call in this class; none of the lookup methods repeats it.
            DBConnection.Initconnection(vCurrUserObj, clsdmtcommon, "");

            db = DBHelper.GetDatabase(CurrUserObj);
        }
        /// <summary>
        /// Common Model  
        /// </summary>
        private Model.modUser CurrUserObj { get; set; }

        #endregion
        #region GetReferenceMaster

        /// <summary>
        /// Gets Reference Master
        /// </summary>
        /// <param name="vRecordnumber"></param>
        /// <returns></returns>
        public DataSet GetReferenceMaster(int? vRecordnumber, bool AllRecords, out int Count)
        {
            // Both query paths select the same column list, plus a computed Recordnumber and a
            // tin_valid flag. Rows must have type_code REFERENCE, a firm_number equal to the
            // user's, and a CCODE that is not null; NVL turns a null into '*', which the <> filter
            // excludes along with a stored '*'. Nothing is caught here, so any exception reaches
            // the caller after the finally block disposes the command.
            DataSet ds = new DataSet();
            DbCommand vDbCommand = null;
            string vQuery = string.Empty;
            // Count is an out parameter and must be definitely assigned before the method can
            // return, so it is set ahead of the try block.
            Count = 0;
            try
            {

                // When AllRecords is true, the query is not wrapped and has no row limit.
                // Otherwise the query is wrapped so that a row cap or a Recordnumber filter can
                // apply to the already ordered result.
                if (AllRecords)
                {
                    // generate_unique_id is a database function called with the row's financial
                    // year and the literal 'FTP'. Its result is aliased Recordnumber, the column
                    // the single-record path filters on.
                    vQuery = "SELECT generate_unique_id(cfinancialyear, 'FTP','') Recordnumber ";
                    vQuery += ",cfinancialyear ";
                    vQuery += ",ccode ";
                    vQuery += ",cname ";
                    vQuery += ",caddress1 ";
                    vQuery += ",caddress2 ";
                    vQuery += ",caddress3 ";
                    vQuery += ",ccity ";
                    vQuery += ",npincode ";
                    vQuery += ",cstate ";
                    vQuery += ",ccountry ";
                    vQuery += ",cmaritialstatus ";
                    vQuery += ",cnationality ";
                    vQuery += ",cresidentialstatus ";
                    vQuery += ",cnameaspan ";
                    vQuery += ",cpanno ";
                    vQuery += ",cuniqueid ";
                    vQuery += ",cdirectorid ";
                    vQuery += ",cgender ";
                    vQuery += ",cdesignation ";
                    vQuery += ",cemailid ";
                    vQuery += ",ctelephone1 ";
                    vQuery += ",ctelephone2 ";
                    vQuery += ",cuserid ";
                    vQuery += ",cservicetax ";
                    vQuery += ",coccupationcode ";
                    vQuery += ",cagecriteria ";
                    vQuery += ",cmainaddproofid ";
                    vQuery += ",cotheroccupation ";
                    vQuery += ",cotherkycdocument ";
                    vQuery += ", cUBOCode  ";
                    vQuery += ", cFatherName  ";
                    vQuery += ", dDateofBirth  ";
                    vQuery += ", cCountryOfBirth  ";
                    vQuery += ", cTaxPayIdNumber  ";
                    vQuery += ", cAddressType  ";
                    vQuery += ", cCountryOfTax  ";
                    vQuery += ", cPlaceofissue  ";
                    vQuery += ", ddtofissue  ";
                    vQuery += ", cKycDocuments  ";
                    vQuery += ", cIDType  ";
                    vQuery += ", cIDNumber  ";
                    vQuery += ", cTaxResi1  ";
                    vQuery += ", cTaxPayID1  ";
                    vQuery += ", cTaxPayReason1  ";
                    vQuery += ", cTaxPayRemark1  ";
                    vQuery += ", cTaxResi2  ";
                    vQuery += ", cTaxPayID2  ";
                    vQuery += ", cTaxPayReason2  ";
                    vQuery += ", cTaxPayRemark2  ";
                    vQuery += ", cTaxResi3  ";
                    vQuery += ", cTaxPayID3  ";
                    vQuery += ", cTaxPayReason3  ";
                    vQuery += ", cTaxPayRemark3  ";
                    vQuery += ", cTaxResi4  ";
                    vQuery += ", cTaxPayID4  ";
                    vQuery += ", cTaxPayReason4  ";
                    vQuery += ", cTaxPayRemark4  ";
                    vQuery += ", cTaxResi5  ";
                    vQuery += ", cTaxPayID5  ";
                    vQuery += ", cTaxPayReason5  ";
                    vQuery += ", cTaxPayRemark5  ";
                    vQuery += ", CPERADDRESS1 ";
                    vQuery += ", CPERADDRESS2 ";
                    vQuery += ", CPERADDRESS3 ";
                    vQuery += ", CPERCITY     ";
                    vQuery += ", NPERPINCODE  ";
                    vQuery += ", CPERCOUNTRY  ";
                    vQuery += ", CPERSTATE    ";
                    vQuery += ", cCityOfBirth  ";
                    vQuery += ", CFATCAPLACEOFBIRTH  ";
                    vQuery += ", COTHERKYCDOCUMENT  ";
                    vQuery += ", CFATHERSPOUSEFLAG  ";
                    vQuery += ", CFATHERSPOUSEPREFIX  ";
                    vQuery += ", nUBOpercentage  ";
                    vQuery += ", cDirector  ";
                    vQuery += ", cAuthorizesign  ";
                    vQuery += ", cPrefix  ";
                    vQuery += ", cCitizenship  ";
                    vQuery += ", cIsUBO  ";
                    vQuery += ",CUNIENROLID  ";
                    vQuery += ",crelid  ";
                    vQuery += ",CREFERENCEID  ";
                    vQuery += ",cdispcode  ";
                    vQuery += ",cstdisdcode  ";
                    // tin_valid is 'X' when cpanno is exactly 'X'. Otherwise it is an empty string
                    // only when ctaxpayid1 through ctaxpayid5 and ctaxresi1 are all non-null and
                    // differ from '1', because NVL maps a null to '1' and then fails the != test.
                    // For example, five filled tax ids with ctaxresi1 filled give ''; leaving
                    // ctaxpayid3 null gives 'X'.
                    vQuery += ", (case when cpanno='X' then 'X'  ";
                    vQuery += "when NVL(ctaxpayid1, '1') != '1' and NVL(ctaxpayid2, '1') != '1' and NVL(ctaxpayid3, '1') != '1' and NVL(ctaxpayid4, '1') != '1' and NVL(ctaxpayid5, '1') != '1' and NVL(ctaxresi1, '1') != '1' then '' else 'X' end) tin_valid ";
                    // The table name is FIRM followed by the first four characters of
                    // FinancialYear. A FinancialYear shorter than four characters therefore makes
                    // Substring throw ArgumentOutOfRangeException before any SQL runs. FirmNumber
                    // is concatenated directly into the SQL text, and rows come back ordered by
                    // DATEOFENTRY.
                    vQuery += "FROM FIRM" + CurrUserObj.FinancialYear.Substring(0, 4) + " WHERE NVL(CCODE,'*') <> '*' and type_code = 'REFERENCE' and firm_number = " + CurrUserObj.FirmNumber + " order by DATEOFENTRY";
                    // DBHelper.QueryCreator receives the full query and a separate firm_number
                    // condition, and its return value replaces vQuery. Whatever it changes is
                    // decided inside DBHelper.
                    string[] vQueryParams = new string[2] {
                    vQuery,
                    "firm_number = " + CurrUserObj.FirmNumber
                };
                    vQuery = DBHelper.QueryCreator(vQueryParams);


                }
                else
                {
                    // The inner select is wrapped in SELECT * FROM ( ... ). In Oracle, ROWNUM at
                    // the same level as ORDER BY is assigned before sorting, and a column alias
                    // such as Recordnumber cannot be used in its own level's WHERE clause. Both
                    // outer filters below therefore need this wrapper.
                    vQuery = "SELECT * FROM ( ";
                    vQuery = vQuery + "SELECT generate_unique_id(cfinancialyear, 'FTP','') Recordnumber ";
                    vQuery += ",cfinancialyear ";
                    vQuery += ",ccode ";
                    vQuery += ",cname ";
                    vQuery += ",caddress1 ";
                    vQuery += ",caddress2 ";
                    vQuery += ",caddress3 ";
                    vQuery += ",ccity ";
                    vQuery += ",npincode ";
                    vQuery += ",cstate ";
                    vQuery += ",ccountry ";
                    vQuery += ",cmaritialstatus ";
                    vQuery += ",cnationality ";
                    vQuery += ",cresidentialstatus ";
                    vQuery += ",cnameaspan ";
                    vQuery += ",cpanno ";
                    vQuery += ",cuniqueid ";
                    vQuery += ",cdirectorid ";
                    vQuery += ",cgender ";
                    vQuery += ",cdesignation ";
                    vQuery += ",cemailid ";
                    vQuery += ",ctelephone1 ";
                    vQuery += ",ctelephone2 ";
                    vQuery += ",cuserid ";
                    vQuery += ",cservicetax ";
                    vQuery += ",coccupationcode ";
                    vQuery += ",cagecriteria ";
                    vQuery += ",cmainaddproofid ";
                    vQuery += ",cotheroccupation ";
                    vQuery += ",cotherkycdocument ";
                    vQuery += ", cUBOCode  ";
                    vQuery += ", cFatherName  ";
                    vQuery += ", dDateofBirth  ";
                    vQuery += ", cCountryOfBirth  ";
                    vQuery += ", cTaxPayIdNumber  ";
                    vQuery += ", cAddressType  ";
                    vQuery += ", cCountryOfTax  ";
                    vQuery += ", cPlaceofissue  ";
                    vQuery += ", ddtofissue  ";
                    vQuery += ", cKycDocuments  ";
                    vQuery += ", cIDType  ";
                    vQuery += ", cIDNumber  ";
                    vQuery += ", cTaxResi1  ";
                    vQuery += ", cTaxPayID1  ";
                    vQuery += ", cTaxPayReason1  ";
                    vQuery += ", cTaxPayRemark1  ";
                    vQuery += ", cTaxResi2  ";
                    vQuery += ", cTaxPayID2  ";
                    vQuery += ", cTaxPayReason2  ";
                    vQuery += ", cTaxPayRemark2  ";
                    vQuery += ", cTaxResi3  ";
                    vQuery += ", cTaxPayID3  ";
                    vQuery += ", cTaxPayReason3  ";
                    vQuery += ", cTaxPayRemark3  ";
                    vQuery += ", cTaxResi4  ";
                    vQuery += ", cTaxPayID4  ";
                    vQuery += ", cTaxPayReason4  ";
                    vQuery += ", cTaxPayRemark4  ";
                    vQuery += ", cTaxResi5  ";
                    vQuery += ", cTaxPayID5  ";
                    vQuery += ", cTaxPayReason5  ";
                    vQuery += ", cTaxPayRemark5  ";
                    vQuery += ", CPERADDRESS1 ";
                    vQuery += ", CPERADDRESS2 ";
                    vQuery += ", CPERADDRESS3 ";
                    vQuery += ", CPERCITY     ";
                    vQuery += ", NPERPINCODE  ";
                    vQuery += ", CPERCOUNTRY  ";
                    vQuery += ", CPERSTATE    ";
                    vQuery += ", cCityOfBirth  ";
                    vQuery += ", CFATCAPLACEOFBIRTH  ";
                    vQuery += ", COTHERKYCDOCUMENT  ";
                    vQuery += ", CFATHERSPOUSEFLAG  ";
                    vQuery += ", CFATHERSPOUSEPREFIX  ";
                    vQuery += ", nUBOpercentage  ";
                    vQuery += ", cDirector  ";
                    vQuery += ", cAuthorizesign  ";
                    vQuery += ", cPrefix  ";
                    vQuery += ", cCitizenship  ";
                    vQuery += ", cIsUBO  ";
                    vQuery += ",CUNIENROLID  ";
                    vQuery += ",crelid  ";
                    vQuery += ",CREFERENCEID  ";
                    vQuery += ",cdispcode  ";
                    vQuery += ",cstdisdcode  ";
                    vQuery += ", (case when cpanno='X' then 'X'  ";
                    vQuery += "when NVL(ctaxpayid1, '1') != '1' and NVL(ctaxpayid2, '1') != '1' and NVL(ctaxpayid3, '1') != '1' and NVL(ctaxpayid4, '1') != '1' and NVL(ctaxpayid5, '1') != '1' and NVL(ctaxresi1, '1') != '1' then '' else 'X' end) tin_valid ";
                    // The inner filters match the AllRecords path exactly; only the wrapping and
                    // the outer conditions differ.
                    vQuery += "FROM FIRM" + CurrUserObj.FinancialYear.Substring(0, 4) + " WHERE NVL(CCODE,'*') <> '*' and type_code= 'REFERENCE'  and firm_number = " + CurrUserObj.FirmNumber;
                    // ORDER BY stays inside the parentheses so the outer ROWNUM cap keeps the
                    // earliest rows by DATEOFENTRY.
                    vQuery += " order by DATEOFENTRY";
                    // With no record number, the list path is taken. With one, only rows whose
                    // Recordnumber equals it are returned, and QueryCreator is not called.
                    if (!vRecordnumber.HasValue)
                    {
                        // Closes the subquery and opens the outer WHERE with the firm number
                        // condition, so the row cap can follow as an AND.
                        vQuery += String.Format(") where firm_number = {0} ", CurrUserObj.FirmNumber);
                        // This branch runs only when AllRecords is false, so every list request
                        // that reaches it gets the 500-row cap. For example, 800 matching rows
                        // yield the first 500 by DATEOFENTRY.
                        if (!AllRecords)
                        {
                            vQuery += " and rownum <= 500";
                        }

                        // Same QueryCreator step as the AllRecords path, applied to the wrapped
                        // text, including the row cap.
                        string[] vQueryParams = new string[2] {
                    vQuery,
                    "firm_number = " + CurrUserObj.FirmNumber
                };
                        vQuery = DBHelper.QueryCreator(vQueryParams);
                    }
                    else
                    {
                        // 1>0 is always true; it only gives the following AND a WHERE clause to
                        // attach to. The number is formatted into a quoted literal, so a record
                        // number of 42 produces Recordnumber = '42' and the comparison is made
                        // against text.
                        vQuery += ") where 1>0 ";
                        vQuery += String.Format(" and Recordnumber = '{0}'", vRecordnumber);
                    }

                }
                // The finished text runs as a plain SQL command, not as a stored procedure.
                vDbCommand = db.GetSqlStringCommand(vQuery);
                // Two cursor parameters, p_Resource and p_RecordSet, are attached through DBHelper
                // before execution.
                DBHelper.AddCursor(ref vDbCommand, "p_Resource");
                DBHelper.AddCursor(ref vDbCommand, "p_RecordSet");
                string vHistory_Source = "ld_comm.selectmst.dbselect(fill_firm)";
                short vHistory_Errmode = 1650;
                // OptionHistory is called before the query executes, so the entry is made even
                // when ExecuteDataSet then fails.
                new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory("GENERAL", vHistory_Source, vHistory_Errmode, "", "", "", 0, true);

                // Replaces the empty DataSet created at the top with the tables returned by the
                // command.
                ds = db.ExecuteDataSet(vDbCommand);
            }
            finally
            {
                // Runs on success and on exception alike. The null check covers failures before
                // the command exists, such as the Substring exception.
                if (vDbCommand != null) vDbCommand.Dispose();
            }

            // Only reached when execution succeeded, since this method has no catch.
            return ds;
        }


        #endregion
        #region GenerateRefState
        /// <summary>
        /// Fetch state master data.
        /// </summary>
        /// <returns></returns>
        public DataTable GenerateRefState()
        {
            DataTable dt = new DataTable();

            string vSql = string.Empty;
            string vError = string.Empty;

            try
            {

                // Reads state name, code columns and country code from SYSTEM4 in SERIALNO order.
                // The 1>0 predicate leaves room for further AND conditions.
                vSql = "select STATENAME, NPSDCODE, ADCODE, STDISDCODE, COUNTRYCODE from SYSTEM4 where 1>0";
                vSql += " order by SERIALNO";

                // Runs through the shared helper rather than the Database, so the constructor's
                // Initconnection is what this call relies on.
                dt = clsdmtcommon.Ld_Datatable(vSql);

                // The helper's error text is read right after the call. When ErrorHelper.HasError
                // treats it as an error, it is rethrown as an Exception carrying the same text.
                vError = clsdmtcommon.gcErrormessage;

                if (ErrorHelper.HasError(vError)) throw new Exception(vError);

                // Reached only after a successful read, because the throw above skips the
                // OptionHistory call on failure.
                string vHistory_Source = "Dmt.dbgenerate.refstate.FillGrid";
                short vHistory_Errmode = 1650;
                new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory("SYSTEM4", vHistory_Source, vHistory_Errmode, "", "", "", 0, true);
                return dt;

            }
            finally
            {
                // Kill receives the shared helper on every exit path, including the thrown error
                // and the normal return.
                DBConnection.Kill(clsdmtcommon);
            }
        }

        #endregion
        #region SetReferenceMaster
        /// <summary>
        /// Executes DB Procedure for Reference Master Insert, Update or Delete Operation.
        /// </summary>
        /// <param name="vReferenceParam"></param>
        /// <returns></returns>
        public string SetReferenceMaster(getReferenceMaster vReferenceParam, string UserAction)
        {
            string vMessage = null;
            DbCommand vDbCommand = null;

            // The entry text names the CCODE and the action string. Because this call sits before
            // the try block, an exception from OptionHistory propagates to the caller instead of
            // becoming the returned message.
            string vHistory_Accesscode = "Reference Master- modifiying Ccode=" + vReferenceParam.CCODE + " as " + UserAction;
            short vHistory_Errmode = 1650;
            new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory("GENERAL", vHistory_Accesscode, vHistory_Errmode, "", "", "", 0, true);

            try
            {

                // Exact, case-sensitive comparison. Insert and update share prc_ref_ins_upd and
                // differ only in p_creccode. Any other action string, apart from Delete_Record,
                // builds no command.
                if (UserAction == "Insert_Record" || UserAction == "Update_Record")
                {

                    // Every parameter below is added by name, so each name must match the
                    // procedure's parameter names.
                    vDbCommand = db.GetStoredProcCommand("prc_ref_ins_upd");

                    db.AddInParameter(vDbCommand, "p_cfirmnumber", DbType.String, vReferenceParam.CFIRMNUMBER);
                    db.AddInParameter(vDbCommand, "p_cfinancialyear", DbType.String, vReferenceParam.CFINANCIALYEAR);

                    db.AddInParameter(vDbCommand, "p_creccode", DbType.String, UserAction.Substring(0, 1));
                    db.AddInParameter(vDbCommand, "p_ccode", DbType.String, vReferenceParam.CCODE);
                    db.AddInParameter(vDbCommand, "p_cname", DbType.String, vReferenceParam.CNAME);
                    db.AddInParameter(vDbCommand, "p_caddress1", DbType.String, vReferenceParam.CADDRESS1);
                    db.AddInParameter(vDbCommand, "p_caddress2", DbType.String, vReferenceParam.CADDRESS2);
                    db.AddInParameter(vDbCommand, "p_caddress3", DbType.String, vReferenceParam.CADDRESS3);
                    db.AddInParameter(vDbCommand, "p_ccity", DbType.String, vReferenceParam.CCITY);
                    // The fields in this first group, including this Double pincode, are passed
                    // exactly as held on vReferenceParam, with no substitution for blank values.
                    db.AddInParameter(vDbCommand, "p_npincode", DbType.Double, vReferenceParam.NPINCODE);
                    db.AddInParameter(vDbCommand, "p_ccountry", DbType.String, vReferenceParam.CCOUNTRY);
                    db.AddInParameter(vDbCommand, "p_cdesignation", DbType.String, vReferenceParam.CDESIGNATION);
                    db.AddInParameter(vDbCommand, "p_cemailid", DbType.String, vReferenceParam.CEMAILID);
                    db.AddInParameter(vDbCommand, "p_ctelephone1", DbType.String, vReferenceParam.CTELEPHONE1);
                    db.AddInParameter(vDbCommand, "p_ctelephone2", DbType.String, vReferenceParam.CTELEPHONE2);
                    db.AddInParameter(vDbCommand, "p_cpanno", DbType.String, vReferenceParam.CPANNO);
                    db.AddInParameter(vDbCommand, "p_cuniqueid", DbType.String, vReferenceParam.CUNIQUEID);
                    db.AddInParameter(vDbCommand, "p_cdirectorid", DbType.String, vReferenceParam.CDIRECTORID);
                    db.AddInParameter(vDbCommand, "p_cgender", DbType.String, vReferenceParam.CGENDER);
                    db.AddInParameter(vDbCommand, "p_cmaritialstatus", DbType.String, vReferenceParam.CMARITIALSTATUS);
                    db.AddInParameter(vDbCommand, "p_cnationality", DbType.String, vReferenceParam.CNATIONALITY);
                    db.AddInParameter(vDbCommand, "p_cothernationality", DbType.String, vReferenceParam.COTHERNATIONALITY);
                    db.AddInParameter(vDbCommand, "p_cresidentialstatus", DbType.String, vReferenceParam.CRESIDENTIALSTATUS);
                    db.AddInParameter(vDbCommand, "p_cnameaspertan", DbType.String, vReferenceParam.CNAMEASPERPAN);
                    db.AddInParameter(vDbCommand, "p_cstate", DbType.String, vReferenceParam.CSTATE);
                    db.AddInParameter(vDbCommand, "p_coccupationcode", DbType.String, vReferenceParam.COCCUPATIONCODE);
                    db.AddInParameter(vDbCommand, "p_cotheroccupation", DbType.String, vReferenceParam.COTHEROCCUPATION);
                    db.AddInParameter(vDbCommand, "p_cageproof", DbType.String, vReferenceParam.CAGEPROOF);
                    db.AddInParameter(vDbCommand, "p_cmainaddproofid", DbType.String, vReferenceParam.CMAINADDPROOFID);

                    // Standard String Values
                    db.AddInParameter(vDbCommand, "p_cUBOCode", DbType.String,
                        string.IsNullOrWhiteSpace(vReferenceParam.cUBOCode) ?
                            "NA" : vReferenceParam.cUBOCode);
                    // From here, most text fields that are null, empty or whitespace are sent as
                    // the string NA. For example, a cFatherName of a single space arrives at the
                    // procedure as NA.
                    db.AddInParameter(vDbCommand, "p_cFatherName", DbType.String,
                        string.IsNullOrWhiteSpace(vReferenceParam.cFatherName) ?
                            "NA" : vReferenceParam.cFatherName);
                    // Date values get no substitution and are passed unchanged.
                    db.AddInParameter(vDbCommand, "p_dDateofBirth", DbType.DateTime, vReferenceParam.dDateofBirth);
                    db.AddInParameter(vDbCommand, "p_cCountryOfBirth", DbType.String,
                        string.IsNullOrWhiteSpace(vReferenceParam.cCountryOfBirth) ?
                            "NA" : vReferenceParam.cCountryOfBirth);
                    db.AddInParameter(vDbCommand, "p_cTaxPayIdNumber", DbType.String,
                        string.IsNullOrWhiteSpace(vReferenceParam.cTaxPayIdNumber) ?
                            "NA" : vReferenceParam.cTaxPayIdNumber);
                    db.AddInParameter(vDbCommand, "p_cAddressType", DbType.String,
                        string.IsNullOrWhiteSpace(vReferenceParam.cAddressType) ?
                            "NA" : vReferenceParam.cAddressType);
                    db.AddInParameter(vDbCommand, "p_cCountryOfTax", DbType.String,
                        string.IsNullOrWhiteSpace(vReferenceParam.cCountryOfTax) ?
                            "NA" : vReferenceParam.cCountryOfTax);
                    db.AddInParameter(vDbCommand, "p_cPlaceofissue", DbType.String,
                        string.IsNullOrWhiteSpace(vReferenceParam.cPlaceofissue) ?
                            "NA" : vReferenceParam.cPlaceofissue);
                    // Like the birth date, the issue date is passed unchanged.
                    db.AddInParameter(vDbCommand, "p_ddtofissue", DbType.DateTime, vReferenceParam.ddtofissue);
                    db.AddInParameter(vDbCommand, "p_cKycDocuments", DbType.String,
                        string.IsNullOrWhiteSpace(vReferenceParam.cKycDocuments) ?
                            "NA" : vReferenceParam.cKycDocuments);
                    db.AddInParameter(vDbCommand, "p_cIDType", DbType.String,
                        string.IsNullOrWhiteSpace(vReferenceParam.cIDType) ?
                            "NA" : vReferenceParam.cIDType);
                    db.AddInParameter(vDbCommand, "p_cIDNumber", DbType.String,
                        string.IsNullOrWhiteSpace(vReferenceParam.cIDNumber) ?
                            "NA" : vReferenceParam.cIDNumber);
                    // The five tax residence groups (residence, id, reason, remark) follow the
                    // same NA rule one field at a time, so a partly filled group sends NA only for
                    // its blank members.
                    db.AddInParameter(vDbCommand, "p_cTaxResi1", DbType.String,
                        string.IsNullOrWhiteSpace(vReferenceParam.cTaxResi1) ?
                            "NA" : vReferenceParam.cTaxResi1);
                    db.AddInParameter(vDbCommand, "p_cTaxPayID1", DbType.String,
                        string.IsNullOrWhiteSpace(vReferenceParam.cTaxPayID1) ?
                            "NA" : vReferenceParam.cTaxPayID1);
                    db.AddInParameter(vDbCommand, "p_cTaxPayReason1", DbType.String,
                        string.IsNullOrWhiteSpace(vReferenceParam.cTaxPayReason1) ?
                            "NA" : vReferenceParam.cTaxPayReason1);
                    db.AddInParameter(vDbCommand, "p_cTaxPayRemark1", DbType.String,
                        string.IsNullOrWhiteSpace(vReferenceParam.cTaxPayRemark1) ?
                            "NA" : vReferenceParam.cTaxPayRemark1);
                    db.AddInParameter(vDbCommand, "p_cTaxResi2", DbType.String,
                        string.IsNullOrWhiteSpace(vReferenceParam.cTaxResi2) ?
                            "NA" : vReferenceParam.cTaxResi2);
                    db.AddInParameter(vDbCommand, "p_cTaxPayID2", DbType.String,
                        string.IsNullOrWhiteSpace(vReferenceParam.cTaxPayID2) ?
                            "NA" : vReferenceParam.cTaxPayID2);
                    db.AddInParameter(vDbCommand, "p_cTaxPayReason2", DbType.String,
                        string.IsNullOrWhiteSpace(vReferenceParam.cTaxPayReason2) ?
                            "NA" : vReferenceParam.cTaxPayReason2);
                    db.AddInParameter(vDbCommand, "p_cTaxPayRemark2", DbType.String,
                        string.IsNullOrWhiteSpace(vReferenceParam.cTaxPayRemark2) ?
                            "NA" : vReferenceParam.cTaxPayRemark2);
                    db.AddInParameter(vDbCommand, "p_cTaxResi3", DbType.String,
                        string.IsNullOrWhiteSpace(vReferenceParam.cTaxResi3) ?
                            "NA" : vReferenceParam.cTaxResi3);
                    db.AddInParameter(vDbCommand, "p_cTaxPayID3", DbType.String,
                        string.IsNullOrWhiteSpace(vReferenceParam.cTaxPayID3) ?
                            "NA" : vReferenceParam.cTaxPayID3);
                    db.AddInParameter(vDbCommand, "p_cTaxPayReason3", DbType.String,
                        string.IsNullOrWhiteSpace(vReferenceParam.cTaxPayReason3) ?
                            "NA" : vReferenceParam.cTaxPayReason3);
                    db.AddInParameter(vDbCommand, "p_cTaxPayRemark3", DbType.String,
                        string.IsNullOrWhiteSpace(vReferenceParam.cTaxPayRemark3) ?
                            "NA" : vReferenceParam.cTaxPayRemark3);
                    db.AddInParameter(vDbCommand, "p_cTaxResi4", DbType.String,
                        string.IsNullOrWhiteSpace(vReferenceParam.cTaxResi4) ?
                            "NA" : vReferenceParam.cTaxResi4);
                    db.AddInParameter(vDbCommand, "p_cTaxPayID4", DbType.String,
                        string.IsNullOrWhiteSpace(vReferenceParam.cTaxPayID4) ?
                            "NA" : vReferenceParam.cTaxPayID4);
                    db.AddInParameter(vDbCommand, "p_cTaxPayReason4", DbType.String,
                        string.IsNullOrWhiteSpace(vReferenceParam.cTaxPayReason4) ?
                            "NA" : vReferenceParam.cTaxPayReason4);
                    db.AddInParameter(vDbCommand, "p_cTaxPayRemark4", DbType.String,
                        string.IsNullOrWhiteSpace(vReferenceParam.cTaxPayRemark4) ?
                            "NA" : vReferenceParam.cTaxPayRemark4);
                    db.AddInParameter(vDbCommand, "p_cTaxResi5", DbType.String,
                        string.IsNullOrWhiteSpace(vReferenceParam.cTaxResi5) ?
                            "NA" : vReferenceParam.cTaxResi5);
                    db.AddInParameter(vDbCommand, "p_cTaxPayID5", DbType.String,
                        string.IsNullOrWhiteSpace(vReferenceParam.cTaxPayID5) ?
                            "NA" : vReferenceParam.cTaxPayID5);
                    db.AddInParameter(vDbCommand, "p_cTaxPayReason5", DbType.String,
                        string.IsNullOrWhiteSpace(vReferenceParam.cTaxPayReason5) ?
                            "NA" : vReferenceParam.cTaxPayReason5);
                    db.AddInParameter(vDbCommand, "p_cTaxPayRemark5", DbType.String,
                        string.IsNullOrWhiteSpace(vReferenceParam.cTaxPayRemark5) ?
                            "NA" : vReferenceParam.cTaxPayRemark5);

                    // Permanent address lines and city follow the same NA rule.
                    db.AddInParameter(vDbCommand, "p_cPerAddress1", DbType.String,
                        string.IsNullOrWhiteSpace(vReferenceParam.CPERADDRESS1) ?
                            "NA" : vReferenceParam.CPERADDRESS1);
                    db.AddInParameter(vDbCommand, "p_cPerAddress2", DbType.String,
                        string.IsNullOrWhiteSpace(vReferenceParam.CPERADDRESS2) ?
                            "NA" : vReferenceParam.CPERADDRESS2);
                    db.AddInParameter(vDbCommand, "p_cPerAddress3", DbType.String,
                        string.IsNullOrWhiteSpace(vReferenceParam.CPERADDRESS3) ?
                            "NA" : vReferenceParam.CPERADDRESS3);
                    db.AddInParameter(vDbCommand, "p_cPerCity", DbType.String,
                        string.IsNullOrWhiteSpace(vReferenceParam.CPERCITY) ?
                            "NA" : vReferenceParam.CPERCITY);
                    // Like NPINCODE, the permanent pincode is passed as a Double with no default.
                    db.AddInParameter(vDbCommand, "p_npPPincode", DbType.Double, vReferenceParam.NPERPINCODE);
                    db.AddInParameter(vDbCommand, "p_cPerCountry", DbType.String,
                        string.IsNullOrWhiteSpace(vReferenceParam.CPERCOUNTRY) ?
                            "NA" : vReferenceParam.CPERCOUNTRY);
                    db.AddInParameter(vDbCommand, "p_cPerState", DbType.String,
                        string.IsNullOrWhiteSpace(vReferenceParam.CPERSTATE) ?
                            "NA" : vReferenceParam.CPERSTATE);
                    db.AddInParameter(vDbCommand, "p_cCityOfBirth", DbType.String,
                        string.IsNullOrWhiteSpace(vReferenceParam.cCityOfBirth) ?
                            "NA" : vReferenceParam.cCityOfBirth);
                    db.AddInParameter(vDbCommand, "p_cFATCAPlaceOfBirth", DbType.String,
                        string.IsNullOrWhiteSpace(vReferenceParam.CFATCAPLACEOFBIRTH) ?
                            "NA" : vReferenceParam.CFATCAPLACEOFBIRTH);
                    db.AddInParameter(vDbCommand, "p_cOtherKYCDocument", DbType.String,
                        string.IsNullOrWhiteSpace(vReferenceParam.COTHERKYCDOCUMENT) ?
                            "NA" : vReferenceParam.COTHERKYCDOCUMENT);
                    // Blank becomes NA and exactly F becomes Father. Any other non-blank value,
                    // for example S or a lowercase f, becomes Spouse.
                    db.AddInParameter(vDbCommand, "p_cFatherSpouseFlag", DbType.String,
                        string.IsNullOrWhiteSpace(vReferenceParam.CFATHERSPOUSEFLAG) ?
                            "NA" : (
                                (vReferenceParam.CFATHERSPOUSEFLAG == "F") ?
                                "Father" :
                            /* else-part: */
                                "Spouse"
                            ));
                    db.AddInParameter(vDbCommand, "p_cFatherSpousePrefix", DbType.String,
                        string.IsNullOrWhiteSpace(vReferenceParam.CFATHERSPOUSEPREFIX) ?
                            "NA" : vReferenceParam.CFATHERSPOUSEPREFIX);

                    // The blank test is made on ToString. A nullable number with no value prints
                    // as an empty string and is replaced by 0.00, while any present number,
                    // including 0, is passed as it is.
                    db.AddInParameter(vDbCommand, "p_nUBOpercentage", DbType.Double,
                        string.IsNullOrWhiteSpace(vReferenceParam.nUBOpercentage.ToString()) ?
                            0.00 : vReferenceParam.nUBOpercentage);
                    // cDirector, cAuthorizesign and cIsUBO default to an empty string rather than
                    // NA.
                    db.AddInParameter(vDbCommand, "p_cDirector", DbType.String,
                        string.IsNullOrWhiteSpace(vReferenceParam.cDirector) ? "" : vReferenceParam.cDirector);
                    db.AddInParameter(vDbCommand, "p_cAuthorizesign", DbType.String,
                        string.IsNullOrWhiteSpace(vReferenceParam.cAuthorizesign) ? "" : vReferenceParam.cAuthorizesign);
                    db.AddInParameter(vDbCommand, "p_cPrefix", DbType.String,
                        string.IsNullOrWhiteSpace(vReferenceParam.cPrefix) ? "NA" : vReferenceParam.cPrefix);
                    db.AddInParameter(vDbCommand, "p_cCitizenship", DbType.String,
                        string.IsNullOrWhiteSpace(vReferenceParam.cCitizenship) ? "NA" : vReferenceParam.cCitizenship);
                    db.AddInParameter(vDbCommand, "p_cIsUBO", DbType.String,
                        string.IsNullOrWhiteSpace(vReferenceParam.cIsUBO) ? "" : vReferenceParam.cIsUBO);
                    db.AddInParameter(vDbCommand, "p_cuniEnrolID", DbType.String,
                        string.IsNullOrWhiteSpace(vReferenceParam.CUNIENROLID) ? "NA" : vReferenceParam.CUNIENROLID);
                    // crelid is passed with no default at all, unlike its neighbours.
                    db.AddInParameter(vDbCommand, "p_crelid", DbType.String, vReferenceParam.crelid);
                    db.AddInParameter(vDbCommand, "p_creferenceid", DbType.String,
                        string.IsNullOrWhiteSpace(vReferenceParam.CREFERENCEID) ? "NA" : vReferenceParam.CREFERENCEID);
                    db.AddInParameter(vDbCommand, "p_cstdisdcode", DbType.String,
                        string.IsNullOrWhiteSpace(vReferenceParam.CSTDISDCODE) ? "NA" : vReferenceParam.CSTDISDCODE);
                }
                else if (UserAction == "Delete_Record")
                {
                    // Delete uses prc_del_reference and sends only firm number, financial year and
                    // CCODE; all other fields on vReferenceParam are ignored.
                    vDbCommand = db.GetStoredProcCommand("prc_del_reference");
                    db.AddInParameter(vDbCommand, "p_cfirmnumber", DbType.String, vReferenceParam.CFIRMNUMBER);
                    db.AddInParameter(vDbCommand, "p_cfinancialyear", DbType.String, vReferenceParam.CFINANCIALYEAR);
                    db.AddInParameter(vDbCommand, "p_ccode", DbType.String, vReferenceParam.CCODE);
                }

                // The success message below is built whenever ExecuteNonQuery returns, whatever
                // row count it gives back. A delete that matches no row, for example, still
                // reports completion.
                int vVar = db.ExecuteNonQuery(vDbCommand);
                vMessage = "Reference Master `" + UserAction + "` Completed Successfully";
            }
            catch (Exception ex)
            {
                // Failures come back as the exception's message instead of being thrown, so
                // callers can only tell success from failure by the text. The success text always
                // contains Completed Successfully.
                vMessage = ex.Message;
            }
            finally
            {
                // The null check also covers an unrecognised action, for which no command was
                // created.
                if (vDbCommand != null) vDbCommand.Dispose();
            }

            // Null is never returned once the try block runs, because one of the two assignments
            // above always executes.
            return vMessage;
        }
        #endregion

        #region GetOccupation
        public DataTable GetOccupation()
        {
            DataTable _getOccupation = new DataTable();

            string vSql = string.Empty;

            try
            {
                // Lists occupation codes and descriptions from ld_occupationmast.
                vSql = "select COCCUPATIONCODE, COCCUPATIONDESC from ld_occupationmast";

                vSql += " where 1>0";

                // to_number sorts codes numerically, so 10 follows 9 rather than 1. A code that is
                // not numeric makes Oracle raise a conversion error instead.
                vSql += " order by to_number(COCCUPATIONCODE)";

                _getOccupation = clsdmtcommon.Ld_Datatable(vSql);

                gcErrormessage = clsdmtcommon.gcErrormessage;

                // Same error rule as GenerateRefState, except the text is kept in the
                // gcErrormessage field.
                if (ErrorHelper.HasError(gcErrormessage)) throw new Exception(gcErrormessage);

                return _getOccupation;
            }
            finally
            {
                // As in every lookup, the shared helper goes to Kill whether the read succeeded or
                // threw.
                DBConnection.Kill(clsdmtcommon);
            }
        }
        #endregion

        #region GetAddProof
        public DataTable GetAddProof()
        {
            DataTable _dt_proof = new DataTable();
            string vSql = string.Empty;
            try
            {
                // Address proof ids and descriptions from ld_addproof.
                vSql = "SELECT CPROOF_ID,CPROOF_DESC FROM ld_addproof";

                vSql += " WHERE 1>0";

                // Sorted by description text, not by id, so the order follows the alphabet of the
                // labels.
                vSql += " ORDER BY CPROOF_DESC";

                _dt_proof = clsdmtcommon.Ld_Datatable(vSql);

                gcErrormessage = clsdmtcommon.gcErrormessage;

                // An error reported by the helper is turned into an exception before the table is
                // returned.
                if (ErrorHelper.HasError(gcErrormessage)) throw new Exception(gcErrormessage);

                return _dt_proof;
            }

            finally
            {
                // Kill runs on both the return and the throw paths.
                DBConnection.Kill(clsdmtcommon);
            }
        }
        #endregion

        #region GetDesignation
        /// <summary>
        /// Fetch list of Designation
        /// </summary>
        /// <returns></returns>
        public DataTable GetDesignation()
        {
            DataTable dt = new DataTable();
            string vSql = string.Empty;
            try
            {

                // Every value in this row is a literal, and ld_temp5 only decides whether the row
                // exists. If no ld_temp5 row has pcode ln.income, the result has all these columns
                // but no rows.
                vSql = "SELECT 38 CCODE, 'PERSON PRONE' CNAME, '' CADDRESS1, '' CADDRESS2, '' CADDRESS3, ";
                vSql += "'' CCITY, 0 NPINCODE, '' CCOUNTRY, 'DESIGNATION' CDESIGNATION,'' CEMAILID, ";
                vSql += "'' CTELEPHONE1, '' CTELEPHONE2, '' CPANNO, '' CUNIQUEID, '' CDIRECTORID, ";
                vSql += "'' CGENDER, '' CMARITIALSTATUS, '' CNATIONALITY, '' COTHERNATIONALITY, '' CRESIDENTIALSTATUS, ";
                // 0300003 is a numeric literal, so the leading zero is not kept and
                // COCCUPATIONCODE comes back as a number.
                vSql += "'' CNAMEASPERPAN, '' CSTATE, 0300003 COCCUPATIONCODE, '' COTHEROCCUPATION, 'P' CAGEPROOF, ";
                // SYSDATE fills dDateofBirth, and ddtofissue on the next line, with the database
                // server's current date and time at query time.
                vSql += "'00' CMAINADDPROOFID, '' COTHERKYCDOCUMENT, 'Exists' CUBOCode, '' cFatherName, SYSDATE dDateofBirth, '' cCountryOfBirth, ";
                vSql += "'' cTaxPayIdNumber, '' cAddressType, '' cCountryOfTax, '' cPlaceofissue, sysdate ddtofissue, ";
                vSql += "'' cKycDocuments, '' cIDType, '' cIDNumber, '' cTaxResi1, '' cTaxPayID1, '' cTaxPayReason1, ";
                vSql += "'' cTaxPayRemark1, '' cTaxResi2, '' cTaxPayID2, '' cTaxPayReason2, '' cTaxPayRemark2, ";
                vSql += "'' cTaxResi3, '' cTaxPayID3, '' cTaxPayReason3, '' cTaxPayRemark3, '' cTaxResi4, ";
                vSql += "'' cTaxPayID4, '' cTaxPayReason4, '' cTaxPayRemark4, '' cTaxResi5, '' cTaxPayID5, ";
                vSql += "'' cTaxPayReason5, '' cTaxPayRemark5, '' CPERADDRESS1, '' CPERADDRESS2, '' CPERADDRESS3, 'Null' CPERCITY, ";
                vSql += "0 NPERPINCODE, '' CPERCOUNTRY, '' CPERSTATE, '' cCityOfBirth, '' CFATCAPLACEOFBIRTH, ";
                vSql += "'' CFATHERSPOUSEFLAG, '' CFATHERSPOUSEPREFIX, 0 nUBOpercentage, '' cDirector, ";
                vSql += "'' cAuthorizesign, '' cPrefix, '' cCitizenship, 'F' cIsUBO, 2147483647 CUNIENROLID, '0' crelid, '' CREFERENCEID ,'' as RECORDNUMBER, '' as CFIRMNUMBER, ''as CFINANCIALYEAR,'' ccityofbirth ";
                // ROWNUM = 1 keeps at most one row even when several ld_temp5 rows match.
                vSql += "FROM ld_temp5 WHERE pcode = 'ln.income' AND ROWNUM = 1";

                dt = clsdmtcommon.Ld_Datatable(vSql);

                gcErrormessage = clsdmtcommon.gcErrormessage;

                // A helper error is rethrown, so an empty table returned from here means no
                // matching ld_temp5 row rather than a failure the helper reported.
                if (ErrorHelper.HasError(gcErrormessage)) throw new Exception(gcErrormessage);

                return dt;
            }

            finally
            {
                // Kill receives the shared helper on every exit path here as well.
                DBConnection.Kill(clsdmtcommon);
            }
        }

        #endregion

        #region GetUBOMaster
        /// <summary>
        /// Fetch UBO Master
        /// </summary>
        /// <returns></returns>
        public DataTable GetUBOMaster()
        {
            DataTable dt = new DataTable();

            string vSql = string.Empty;

            try
            {

                // Each row carries the constant ISLIST value 'L' next to the code and
                // NPERCENTDOWN. Ordering by UPPER(CUBOCODE) ignores letter case, so abc sorts
                // before ABD.
                vSql = "SELECT CUBOCODE, NPERCENTDOWN, 'L' ISLIST FROM LD_UBOMASTERN WHERE 1>0 order by UPPER(CUBOCODE)";

                dt = clsdmtcommon.Ld_Datatable(vSql);

                gcErrormessage = clsdmtcommon.gcErrormessage;

                // Same helper error check as the other lookups.
                if (ErrorHelper.HasError(gcErrormessage)) throw new Exception(gcErrormessage);

                return dt;
            }

            finally
            {
                // Kill runs after the return value has been computed, and also on the throw.
                DBConnection.Kill(clsdmtcommon);
            }
        }


        #endregion

        #region GetCountryMaster
        /// <summary>
        /// Fetch Country Master Data
        /// </summary>
        /// <returns></returns>
        public DataTable GetCountryMaster()
        {
            DataTable dt = new DataTable();

            string vSql = string.Empty;

            try
            {


                // Country codes with their CNATIONALITY text, ordered by code.
                vSql = "SELECT CCOUNTRYCODE,CNATIONALITY FROM LD_COUNTRYMAST WHERE 1>0 ";

                vSql += "order by CCOUNTRYCODE";

                dt = clsdmtcommon.Ld_Datatable(vSql);

                gcErrormessage = clsdmtcommon.gcErrormessage;

                // Same helper error check as the other lookups.
                if (ErrorHelper.HasError(gcErrormessage)) throw new Exception(gcErrormessage);

                return dt;
            }

            finally
            {
                // Kill runs here on both exit paths too, as in every lookup.
                DBConnection.Kill(clsdmtcommon);
            }
        }

        #endregion
    }
}
