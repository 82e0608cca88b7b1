/*
 * Reads pledge instruction rows from an XML file and, inside one Oracle transaction on the shared
 * connection held by the ldclasslibrary object, copies each instruction/asset pair with its latest
 * market price into a pledge price staging table. For pledge instructions it then refreshes stale
 * prices in that table. When the status is also PLED07, it writes the XML's own market values onto
 * matching broker pledge rows. Every statement uses Oracle array binding, so one execution covers
 * all XML rows. Results and errors are reported through gcErrormessage, and each exit after the
 * first connection check closes the shared connection, so callers must reopen it before the next
 * call.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.IO;
using System.Reflection;
using Ldcommon;
using System.Text.RegularExpressions;
using Oracle.ManagedDataAccess.Client;
using Microsoft.VisualBasic;

namespace Intersettle
{
    public partial class HoldandIntersettle
    {
        /// <summary>
        /// Returns true only after a commit; on false, gcErrormessage holds the reason. A
        /// tnPledgeinstruction of 1 adds the price refresh and, with status PLED07, the broker row
        /// update; any other value runs only the staging insert. With the flag at 1, a null
        /// tcCurrentstatus throws at the Trim call and ends in the catch block.
        /// </summary>
        public bool Changeinprocessstatusadd(ldclasslibrary loLdcommon, string tcInstructionxmlfile, int tnPledgeinstruction, string tcCurrentstatus)
        {
            string lcInsertSql = string.Empty;
          
            DataTable loInstructionXml = new DataTable();
            OracleCommand loCmd = loLdcommon.gcConn.CreateCommand();
            OracleTransaction loInsertTrans = null;
            // The lists are parallel, so index i in each one comes from XML row i. The id lists
            // get every row, while the other seven are filled only in the PLED07 case, so they are
            // either empty or the same length as the id lists.
            List<Int64> loInstrid, loAssetid; List<String> loSsnref, loPledgee, loMsberef, loPledgeracctno, loStepincode; List<DateTime> loMarketvaluedate; List<double> loMarketingvalue;

            OracleParameter loSsnrefParam, loStepincodeParam, loAcctnoParam, loPledgeeParam, loMsbrefParam, loPledgeracctnoParam, loMkdateParam, loMkvalParam, loidParam;
            int lnResult;
            try
            {

                // The caller must already have opened the connection; this method never opens it.
                if (loLdcommon.gcConn.State != ConnectionState.Open)
                {
                    loLdcommon.gcErrormessage = "(Error -1) Database connection is down. Please check you connection string";
                    return false;

                }
                // A 32-bit process on a 64-bit OS is rejected before any database work.
                if (Environment.Is64BitOperatingSystem == true)
                {

                    if (Environment.Is64BitProcess == false)
                    {

                        loLdcommon.gcErrormessage = "(Error -205) 64 bit process is not configured for this application type internal error.contact Jalvanix";
                        if (loLdcommon.gcConn.State == ConnectionState.Open)
                        {
                            loLdcommon.gcConn.Close();
                        }

                        return false;


                    }
                }
                DataTable loResultTable = new DataTable();
                // Success is signalled by gcErrormessage starting with "OK"; any other text is
                // left in place as the error returned to the caller.
                loLdcommon.getsetupparameters(1, 1);

                if (loLdcommon.gcErrormessage.Substring(0, 2) != "OK")
                {
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }

                    return false;
                }
                if (File.Exists(tcInstructionxmlfile) == false)
                {
                    loLdcommon.gcErrormessage = "(Error -4665050) Pledgee instruction xml file not found please recheck.";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return false;
                }

                 // Columns are read by name below. A missing column, or a null instruction or
                 // asset id, throws and lands in the catch block before any transaction exists.
                 loResultTable.ReadXml(tcInstructionxmlfile);

                loInstrid = new List<Int64>(); loAssetid = new List<Int64>();
                loSsnref = new List<string>(); loPledgee = new List<string>(); loMsberef = new List<string>(); loPledgeracctno = new List<string>();
                loStepincode = new List<string>();
                loMarketvaluedate = new List<DateTime>(); loMarketingvalue = new List<double>();
                for (int i = 0; i <= loResultTable.Rows.Count - 1; i++)
                {

                    loInstrid.Add(Convert.ToInt64(loResultTable.Rows[i]["FK_INSTRUCTIONID"]));
                    loAssetid.Add(Convert.ToInt64(loResultTable.Rows[i]["FK_ASSETID"]));
                    
                    // These fields are captured only for the broker update at the end, which runs
                    // under the same two conditions.
                    if (tnPledgeinstruction == 1)
                    {
                        if (tcCurrentstatus.Trim() == "PLED07")
                        {
                            loSsnref.Add(Convert.ToString(loResultTable.Rows[i]["SSN_REF"]));
                            loPledgee.Add(Convert.ToString(loResultTable.Rows[i]["PLEDGEE"]));
                            loMsberef.Add(Convert.ToString(loResultTable.Rows[i]["MSB_REF"]));
                            loPledgeracctno.Add(Convert.ToString(loResultTable.Rows[i]["PLEDGER_ACCTNO"]));
                            loStepincode.Add(Convert.ToString(loResultTable.Rows[i]["ISSUECODE"]));
                            loMarketvaluedate.Add(Convert.ToDateTime(loResultTable.Rows[i]["MARKETVALUE_DATE"]));
                            loMarketingvalue.Add(Convert.ToDouble(loResultTable.Rows[i]["MARKETVALUE"]));
                        }
                    }
                   
                }

                // The transaction starts only after parsing succeeds, and the insert and both
                // merges commit or roll back together.
                loInsertTrans = loLdcommon.gcConn.BeginTransaction();
                loCmd.Transaction = loInsertTrans;

                // Both parameter objects are reused by the insert and the merge. Because
                // BindByName is set, their names must match the placeholders exactly.
                loidParam = new OracleParameter("par_Fk_Instructionid", OracleDbType.Int64);
                loAcctnoParam = new OracleParameter("par_Fk_ASSETID", OracleDbType.Int64);

                // Doubling single quotes keeps the status and firm number valid inside the SQL
                // string literals built below; a null status becomes an empty string here.
                string lcStatus = (tcCurrentstatus ?? string.Empty).Replace("'", "''");
                string lcFirmnumber = (Convert.ToString(loLdcommon.gcFirmnumber) ?? string.Empty).Replace("'", "''");

                // An XML file with no rows skips every statement and still commits and returns
                // true.
                if (loInstrid.Count() != 0)
                {
                    lcInsertSql = string.Empty;
                    if (tnPledgeinstruction == 1)
                    {

                        // Joins each staged pledge asset to its MKPRICEINFO row with the maximum
                        // MARKETVALUE_DATE, taking firm_id from the instruction.
                        lcInsertSql += @"INSERT INTO ALDERIA.TEMP_BROKER_PLEDGE_MSB_ASSET_MKPRICE (firm_id,FK_INSTRUCTIONID,FK_ASSETID,Marketvalue,Marketvalue_date,Ssn_ref,Issuecode,Beneficiary_id,Msb_ref,Pledger_acctno) SELECT distinct (SELECT fk_firmid FROM instruction WHERE pk_id=A.FK_INSTRUCTIONID),A.FK_INSTRUCTIONID,A.FK_ASSETID,B.Marketvalue,B.Marketvalue_date,A.Ssn_ref,A.Issuecode,A.Pledgee,A.Msb_ref,A.Pledger_acctno FROM ALDERIA.TEMP_BROKER_PLEDGE_MSB_ASSET A INNER JOIN MKPRICEINFO B ON A.FK_ASSETID=B.FK_ASSETID AND B.MARKETVALUE_DATE in (SELECT max(MARKETVALUE_DATE) FROM MKPRICEINFO WHERE FK_ASSETID=B.FK_ASSETID) WHERE A.FK_INSTRUCTIONID=:par_Fk_Instructionid AND A.FK_ASSETID=:par_Fk_ASSETID";
                        // Rows are copied only if the instruction has a step with the given status
                        // code and belongs to the current firm number.
                        lcInsertSql = lcInsertSql + @" AND exists (select 1 from INSTRUCTIONSTEP where FK_INSTRUCTIONID=:par_Fk_Instructionid AND STEPINCODE='" + lcStatus + "'";
                        lcInsertSql = lcInsertSql + @") AND exists (select 1 from instruction where pk_id=:par_Fk_Instructionid and fk_firmid='" + lcFirmnumber + "'";
                        lcInsertSql += @")";
                        // Skips pairs already present, so running the same file again adds no
                        // duplicate rows.
                        lcInsertSql += @" AND not exists (SELECT 1 FROM ALDERIA.TEMP_BROKER_PLEDGE_MSB_ASSET_MKPRICE D WHERE D.FK_INSTRUCTIONID=:par_Fk_Instructionid AND D.FK_ASSETID=:par_Fk_ASSETID)";
                    }
                    else
                    {
                        
                         // The same insert as the pledge branch, using a different alias in the
                         // duplicate check.
                         lcInsertSql += @"INSERT INTO ALDERIA.TEMP_BROKER_PLEDGE_MSB_ASSET_MKPRICE (firm_id,FK_INSTRUCTIONID,FK_ASSETID,Marketvalue,Marketvalue_date,Ssn_ref,Issuecode,Beneficiary_id,Msb_ref,Pledger_acctno) SELECT distinct (SELECT fk_firmid FROM instruction WHERE pk_id=A.FK_INSTRUCTIONID),A.FK_INSTRUCTIONID,A.FK_ASSETID,B.Marketvalue,B.Marketvalue_date,A.Ssn_ref,A.Issuecode,A.Pledgee,A.Msb_ref,A.Pledger_acctno FROM ALDERIA.TEMP_BROKER_PLEDGE_MSB_ASSET A INNER JOIN MKPRICEINFO B ON A.FK_ASSETID=B.FK_ASSETID AND B.MARKETVALUE_DATE in (SELECT max(MARKETVALUE_DATE) FROM MKPRICEINFO WHERE FK_ASSETID=B.FK_ASSETID) WHERE A.FK_INSTRUCTIONID=:par_Fk_Instructionid AND A.FK_ASSETID=:par_Fk_ASSETID";
                        lcInsertSql = lcInsertSql + @" AND exists (select 1 from INSTRUCTIONSTEP where FK_INSTRUCTIONID=:par_Fk_Instructionid AND STEPINCODE='" + lcStatus + "'";
                        lcInsertSql = lcInsertSql + @") AND exists (select 1 from instruction where pk_id=:par_Fk_Instructionid and fk_firmid='" + lcFirmnumber + "'";
                        lcInsertSql += @")";
                        lcInsertSql += @" AND not exists (SELECT 1 FROM ALDERIA.TEMP_BROKER_PLEDGE_MSB_ASSET_MKPRICE F WHERE F.FK_INSTRUCTIONID=:par_Fk_Instructionid AND F.FK_ASSETID=:par_Fk_ASSETID)";
                    }

                    loCmd.CommandText = lcInsertSql;
                    loCmd.CommandType = System.Data.CommandType.Text;
                    loCmd.BindByName = true;
                    // With ArrayBindCount N, Oracle runs the statement N times and pairs element i
                    // of each array. For example, ids [7,7] with assets [10,11] execute for (7,10)
                    // and (7,11); lnResult is the total rows affected.
                    loCmd.ArrayBindCount = Convert.ToInt32(Enumerable.Count(loInstrid));
                    loidParam.Value = loInstrid.ToArray();
                    loAcctnoParam.Value = loAssetid.ToArray();
                    // The command object is reused for every statement, so earlier parameters must
                    // be removed before rebinding.
                    loCmd.Parameters.Clear();
                    loCmd.Parameters.Add(loidParam);
                    loCmd.Parameters.Add(loAcctnoParam);

                    lnResult = loCmd.ExecuteNonQuery();

                    if (tnPledgeinstruction == 1)
                    {
                        //Update Marketprice if instruction is in the processing status of PLED07
                        lcInsertSql = string.Empty;


                        // For each pair, updates the staging row with the asset's latest
                        // MKPRICEINFO price. It has no insert branch, so pairs the insert above
                        // skipped because of the status or firm gates stay absent.
                        lcInsertSql += @" MERGE INTO ALDERIA.TEMP_BROKER_PLEDGE_MSB_ASSET_MKPRICE T USING (SELECT M.FK_ASSETID,M.MARKETVALUE,M.MARKETVALUE_DATE FROM MKPRICEINFO M WHERE M.FK_ASSETID=:par_Fk_ASSETID AND M.MARKETVALUE_DATE in (SELECT max(MARKETVALUE_DATE) FROM MKPRICEINFO WHERE FK_ASSETID=M.FK_ASSETID)) S ON (T.FK_INSTRUCTIONID=:par_Fk_Instructionid AND T.FK_ASSETID=S.FK_ASSETID) WHEN MATCHED THEN UPDATE SET T.Marketvalue=S.MARKETVALUE,T.Marketvalue_date=S.MARKETVALUE_DATE WHERE T.FK_ASSETID=:par_Fk_ASSETID";
                        lcInsertSql = lcInsertSql + @" AND exists (select 1 from INSTRUCTIONSTEP where FK_INSTRUCTIONID=:par_Fk_Instructionid AND STEPINCODE='" + lcStatus + "'";
                        lcInsertSql = lcInsertSql + @") AND exists (select 1 from instruction where pk_id=T.FK_INSTRUCTIONID and fk_firmid='" + lcFirmnumber + "'";
                        lcInsertSql += @")";
                        // Writes only when the stored date is null or differs from the latest one.
                        // If asset 10 is stored with an older date and a newer price exists, the
                        // row is updated; if the dates are equal, the row is left as it is.
                        lcInsertSql += @" AND (T.Marketvalue_date IS NULL OR T.Marketvalue_date<>S.MARKETVALUE_DATE)";

                        loCmd.CommandText = lcInsertSql;
                        loCmd.CommandType = System.Data.CommandType.Text;
                        loCmd.BindByName = true;
                        loCmd.ArrayBindCount = Convert.ToInt32(Enumerable.Count(loInstrid));
                        loidParam.Value = loInstrid.ToArray();
                        loAcctnoParam.Value = loAssetid.ToArray();
                        
                        loCmd.Parameters.Clear();
                        loCmd.Parameters.Add(loidParam);
                        loCmd.Parameters.Add(loAcctnoParam);

                        loCmd.ExecuteNonQuery();
                        

                    }
                }
                //Sending MKT info only for instruction in PLED07 Processing status
                loSsnrefParam = new OracleParameter("par_SSN_REF", OracleDbType.Char);
                loPledgeeParam = new OracleParameter("par_PLEDGEE", OracleDbType.Char);
                loMsbrefParam = new OracleParameter("par_MSB_REF", OracleDbType.Char);
                loPledgeracctnoParam = new OracleParameter("par_PLEDGER_ACCTNO", OracleDbType.Char);
                loStepincodeParam = new OracleParameter("par_STEPINCODE", OracleDbType.Char);
                loMkdateParam = new OracleParameter("par_MARKETVALUE_DATE", OracleDbType.Date);
                loMkvalParam = new OracleParameter("par_MARKETVALUE", OracleDbType.Double);

                // These are the same conditions that filled the per-row lists. The count test also
                // skips the statement when the XML had no rows.
                if (tnPledgeinstruction == 1)
                {
                    if (tcCurrentstatus.Trim() =="PLED07")
                    {
                        if (loSsnref.Count > 0)
                        {
                            // The one-row source from dual makes the ON clause test only the
                            // target against each bound row. There is no insert branch, so pledges
                            // with no matching broker row are ignored.
                            lcInsertSql = @" merge into ALDERIA.Broker_pledge_msb_asset T using ( select 1 from dual ) m";

                            lcInsertSql = lcInsertSql + " on (T.firm_id='" + lcFirmnumber + "'";
                            // T.ISSUECODE is compared with par_STEPINCODE, which carries the XML's
                            // ISSUECODE values.
                            lcInsertSql += @" and T.ssn_ref = :par_SSN_REF and T.pledgee = :par_PLEDGEE and T.msb_ref = :par_MSB_REF and T.pledger_acctno = :par_PLEDGER_ACCTNO and T.ISSUECODE = :par_STEPINCODE)";
                            lcInsertSql += @" when matched then update set ";
                            lcInsertSql += @" T.MARKETVALUE = :par_MARKETVALUE, ";
                            lcInsertSql += @" T.MARKETVALUE_DATE = :par_MARKETVALUE_DATE ";
                            // Only rows whose instruction belongs to the row's own firm are
                            // updated.
                            lcInsertSql += @" where exists (select 1 from instruction o where o.pk_id = T.fk_instructionid";
                            lcInsertSql += @" and o.fk_firmid = T.firm_id)";

                            loCmd.CommandType = System.Data.CommandType.Text;
                            loCmd.CommandText = lcInsertSql;
                            loCmd.BindByName = true;
                            // All seven arrays have this length, because they are filled together
                            // in the parsing loop.
                            loCmd.ArrayBindCount = Enumerable.Count(loSsnref);
                            loCmd.Parameters.Clear();

                            loPledgeeParam.Value = loPledgee.ToArray();
                            loMkdateParam.Value = loMarketvaluedate.ToArray();
                            loSsnrefParam.Value = loSsnref.ToArray();
                            loPledgeracctnoParam.Value = loPledgeracctno.ToArray();
                            loStepincodeParam.Value = loStepincode.ToArray();
                            loMsbrefParam.Value = loMsberef.ToArray();
                            loMkvalParam.Value = loMarketingvalue.ToArray();

                            // The order in which parameters are added does not matter, because
                            // binding is by name.
                            loCmd.Parameters.Add(loMkvalParam);
                            loCmd.Parameters.Add(loMkdateParam);
                            loCmd.Parameters.Add(loSsnrefParam);
                            loCmd.Parameters.Add(loPledgeeParam);
                            loCmd.Parameters.Add(loMsbrefParam);
                            loCmd.Parameters.Add(loPledgeracctnoParam);
                            loCmd.Parameters.Add(loStepincodeParam);

                            lnResult = loCmd.ExecuteNonQuery();

                        }
                    }
                }
                // The shared connection is closed after the commit, so a later call needs it
                // reopened.
                loInsertTrans.Commit();

                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }
                return true;

            }
            catch (Exception e)
            {
                // SSN_REF holds a number parsed from the stack trace for the error message. It
                // stays 0 when the trace has no "line" followed by a digit.
                int SSN_REF = 0;
                if (Regex.IsMatch(e.StackTrace, @"line\s\d"))
                {
                    if (Conversion.Val(Regex.Match(e.StackTrace, @"line\s\d").Index) > 0)
                    {
                       // Conversion.Val reads numeric characters from the start of the substring
                       // after the first "line" in the trace and stops at the first character that
                       // is not part of a number.
                       SSN_REF = Convert.ToInt32(Conversion.Val(e.StackTrace.Substring((e.StackTrace.IndexOf("line", 0) + 6))));
                    }
                }
                
                loLdcommon.gcErrormessage = "(-20000)  " + e.Message + Environment.NewLine + " Line " + MethodBase.GetCurrentMethod().Name + " " + SSN_REF + "";
                // A null transaction means the failure came before BeginTransaction. Connection
                // becomes null once a transaction is committed, so a failure after Commit skips
                // the rollback.
                if (loInsertTrans != null && loInsertTrans.Connection != null)
                {
                    loInsertTrans.Rollback();
                }
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }
                // Logs the most recent SQL text built, which is empty if the failure happened
                // before any statement was built.
                loLdcommon.WriteToErrorLog(MethodBase.GetCurrentMethod().Name, e.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, loLdcommon.gcUserid + loLdcommon.gcLoginipaddress, lcInsertSql);
                return false;
            }
        }
    }
}
