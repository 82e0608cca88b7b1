/*
 * Saves and reads pre-printed cheque layout settings in a per-firm table whose name is "C" plus
 * the user's firm number plus "FIRMDEFAULTS". SaveChequeSetup turns each layout's fields into rows
 * numbered by position and repeats them for every branch, or, outside the global case, for every
 * bank and branch pair. It inserts all rows with one array-bound Oracle command on a connection
 * that DBConnection opens and closes. getChequeSetup reads one bank and branch back through the
 * Enterprise Library Database built in the constructor. Both methods log through
 * dalLDClassLibrary.OptionHistory first.
 */
using Ldcommon;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;
using Oracle.ManagedDataAccess.Client;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;

namespace DAL
{
    public class DALPrePrintChequeSetup
    {
        /// <summary>
        /// Used only by getChequeSetup; SaveChequeSetup uses the connection held in
        /// objldclasslibrary instead.
        /// </summary>
        private Database _objDB;
        private string lcFirmNo;
        private ldclasslibrary objldclasslibrary = null;
        /// <summary>
        /// Shared by calls to getChequeSetup, which resets it at entry and disposes it in its
        /// finally block.
        /// </summary>
        DbCommand cmdStep = null;
        private Model.modUser currUser = null;
        /// <summary>
        /// Both data paths need the user: DBHelper picks the Database from it, and the queries read
        /// its FirmNumber.
        /// </summary>
        public DALPrePrintChequeSetup(modUser currUser)
        {
            objldclasslibrary = new ldclasslibrary();
            this.currUser = currUser;
            _objDB = DBHelper.GetDatabase(this.currUser);
        }

        public string SaveChequeSetup(List<Model.PrePrintChequeSetupSC> lst, List<Model.PrePrintChequeSetupSC> lstBank, List<Model.PrePrintChequeSetupSC> lstBranch, bool isGlobalSetting)
        {
            // Opens the connection held in objldclasslibrary.gcConn, so this call must come before
            // CreateCommand on the next line.
            string connResult = DBConnection.Initconnection(currUser, objldclasslibrary, "");
            OracleCommand cmd = objldclasslibrary.gcConn.CreateCommand();

            List<string> lstBankCode = new List<string>();
            List<string> lstBranchCode = new List<string>();
            List<string> lstMisFieldId = new List<string>();
            List<string> lstMisFieldValue = new List<string>();
            List<int> lstMisFieldSeq = new List<int>();
            List<int> lstMisFldMaxLength = new List<int>();
            List<string> lstMisFldMaxValue = new List<string>();

            try
            {

                // Names must match the bind variables in lcQry, because BindByName is set below;
                // each parameter gets an array value so one execution inserts many rows.
                OracleParameter FOR_BNKCD = new OracleParameter("FOR_BNKCD", OracleDbType.Char, 10);
                OracleParameter FOR_BRNCD = new OracleParameter("FOR_BRNCD", OracleDbType.Char, 10);
                OracleParameter FOR_MISFLDSEQ = new OracleParameter("FOR_MISFLDSEQ", OracleDbType.Int32, 10);
                OracleParameter FOR_MISFLDMAX = new OracleParameter("FOR_MISFLDMAX", OracleDbType.Int32, 10);
                OracleParameter FOR_MISFLDMAXVAL = new OracleParameter("FOR_MISFLDMAXVAL", OracleDbType.Char, 10);

                dalLDClassLibrary obj = new dalLDClassLibrary(currUser);
                obj.OptionHistory("USP_P_SAVECHQSTPSETUP", "FOR_BNKCD ||FOR_BRNCD ||FOR_MISFLDSEQ ||FOR_MISFLDMAX ||FOR_MISFLDMAXVAL ||", 2493, "RRR", "", "", 0, true);

                string lcQry = string.Empty;

                lcQry = "BEGIN ";
                // The INSERT has no column list, so the five bind values must follow the table's
                // column order: bank code, branch code, sequence, numeric value, text value.
                lcQry = lcQry + "INSERT INTO C" + currUser.FirmNumber + "FIRMDEFAULTS VALUES ( ";
                lcQry += " :FOR_BNKCD, ";
                lcQry += " :FOR_BRNCD, ";
                lcQry += " :FOR_MISFLDSEQ, ";
                lcQry += " :FOR_MISFLDMAX, ";
                lcQry += " :FOR_MISFLDMAXVAL ); ";
                lcQry += " END; ";


                int liVal = 0;
                List<string> lstVal = new List<string>();
                // Each item adds 31 values, and values from later items follow those from earlier
                // ones. A value's position in lstVal becomes its sequence number, so adding or
                // reordering a field here renumbers every later field.
                foreach (var item in lst)
                {
                    liVal = 0;

                    lstVal.Add(item.cLengthOfContract);
                    lstVal.Add(item.cLinesToBeLeft);
                    lstVal.Add(item.cClientName);
                    lstVal.Add(item.cClientCode);
                    lstVal.Add(item.cColOfDesc);
                    lstVal.Add(item.cColOfChequeNo);
                    lstVal.Add(item.cLinesBefChq);
                    lstVal.Add(item.cPartyName);
                    lstVal.Add(item.cChequeDate);
                    lstVal.Add(item.cLinesBefAmtInWrds);
                    lstVal.Add(item.cAmtInWrdCol);
                    lstVal.Add(item.cAmtInFigCol);
                    lstVal.Add(item.cLineBefSumm);
                    lstVal.Add(item.cChqCol);
                    lstVal.Add(item.cVouDateCol);
                    lstVal.Add(item.cCliCodeNameCol);
                    lstVal.Add(item.cSideWays);
                    lstVal.Add(item.cLineBetWrdLine);
                    lstVal.Add(item.cClientAddr);
                    lstVal.Add(item.cLineBetDatenAccName);
                    lstVal.Add(item.cBankAccCol);
                    lstVal.Add(item.cNotOverCol);
                    lstVal.Add(item.cBankNmBelowChqNm);
                    lstVal.Add(item.cDateNameDiffLine);
                    lstVal.Add(item.cSecondD);
                    lstVal.Add(item.cFirstM);
                    lstVal.Add(item.cSecondM);
                    lstVal.Add(item.cFirstY);
                    lstVal.Add(item.cSecondY);
                    lstVal.Add(item.cThirdY);
                    lstVal.Add(item.cFourthY);
                }

                // Global rows get a single-space bank code, so each branch gets one row per value.
                // Three branches and one item give 3 × 31 = 93 rows.
                if (isGlobalSetting)
                {
                    foreach (var itemBranch in lstBranch)
                    {
                        liVal = 0;
                        foreach (var val in lstVal)
                        {
                            lstBankCode.Add(" ");
                            lstBranchCode.Add(itemBranch.BRANCHCODE);
                            lstMisFieldSeq.Add(liVal);
                            // With NumberStyles.Integer, "12" goes in as length 12 with an empty
                            // text value, while "Y" or "12.5" goes in as length 0 with the raw
                            // text. A digit string beyond Int32 range passes the check but makes
                            // Convert.ToInt32 throw, which lands in the catch below.
                            if (isNumeric(lstVal[liVal], System.Globalization.NumberStyles.Integer))
                            {
                                lstMisFldMaxLength.Add(Convert.ToInt32(lstVal[liVal]));
                                lstMisFldMaxValue.Add("");
                            }
                            else
                            {
                                lstMisFldMaxLength.Add(0);
                                lstMisFldMaxValue.Add(lstVal[liVal]);
                            }
                            liVal = liVal + 1;

                        }
                    }
                }
                else
                {
                    // Rows repeat for every bank and branch pair. Two banks, three branches and
                    // one item give 2 × 3 × 31 = 186 rows.
                    foreach (var item in lstBank)
                    {
                        foreach (var itemBranch in lstBranch)
                        {
                            liVal = 0;
                            foreach (var val in lstVal)
                            {
                                lstBankCode.Add(item.cBankCode);
                                lstBranchCode.Add(itemBranch.BRANCHCODE);
                                lstMisFieldSeq.Add(liVal);
                                // Unlike the global path, blank or null values here become length
                                // 0 and an empty text value instead of going through the numeric
                                // test.
                                if (string.IsNullOrWhiteSpace(lstVal[liVal]))
                                {
                                    lstMisFldMaxLength.Add(0);
                                    lstMisFldMaxValue.Add("");
                                }
                                else
                                {
                                    if (isNumeric(lstVal[liVal], System.Globalization.NumberStyles.Integer))
                                    {
                                        lstMisFldMaxLength.Add(Convert.ToInt32(lstVal[liVal]));
                                        lstMisFldMaxValue.Add("");
                                    }
                                    else
                                    {
                                        lstMisFldMaxLength.Add(0);
                                        lstMisFldMaxValue.Add(lstVal[liVal]);
                                    }

                                }
                                liVal = liVal + 1;

                            }
                        }

                    }
                }

                cmd.CommandText = lcQry;
                cmd.CommandType = CommandType.Text;
                cmd.BindByName = true;
                // Oracle runs the PL/SQL block once per array element. All five arrays were filled
                // in step, one entry per row, so their lengths equal this count.
                cmd.ArrayBindCount = Convert.ToInt32(lstBankCode.Count);
                FOR_BNKCD.Value = lstBankCode.ToArray();
                FOR_BRNCD.Value = lstBranchCode.ToArray();
                FOR_MISFLDSEQ.Value = lstMisFieldSeq.ToArray();
                FOR_MISFLDMAX.Value = lstMisFldMaxLength.ToArray();
                FOR_MISFLDMAXVAL.Value = lstMisFldMaxValue.ToArray();
                // Clearing first keeps the command to exactly the five array parameters.
                cmd.Parameters.Clear();
                cmd.Parameters.Add(FOR_BNKCD);
                cmd.Parameters.Add(FOR_BRNCD);
                cmd.Parameters.Add(FOR_MISFLDSEQ);
                cmd.Parameters.Add(FOR_MISFLDMAX);
                cmd.Parameters.Add(FOR_MISFLDMAXVAL);
                int iRows = cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {

                string result;
                // The exception is rethrown with HasError's message only when HasError returns
                // true; otherwise it is dropped and the method still returns the success string.
                if (ErrorHelper.HasError(ex.Message, out result))
                    throw new Exception(result);
            }
            finally
            {

                // Runs on success and failure, so the connection opened by Initconnection is
                // released either way.
                DBConnection.Kill(objldclasslibrary);
            }
            return "Save Successfully";
        }
        /// <summary>
        /// Uses Double.TryParse with the current culture and the given style. With Integer, a
        /// leading sign and surrounding white space are allowed, but a decimal point is not.
        /// </summary>
        public bool isNumeric(string val, System.Globalization.NumberStyles NumberStyle)
        {
            Double result;
            return Double.TryParse(val, NumberStyle,
                System.Globalization.CultureInfo.CurrentCulture, out result);
        }



        public DataTable getChequeSetup(string tcBankCode, string tcBranchCode)
        {
            cmdStep = null;
            DataSet dsLoad = new DataSet();
            try
            {
                // An empty bank code becomes ten spaces, so the lookup targets the rows that
                // SaveChequeSetup's global path writes with a blank bank code, compared as
                // fixed-length text.
                if (tcBankCode == "")
                {
                    tcBankCode = " ".PadRight(10);
                }

                dalLDClassLibrary obj = new dalLDClassLibrary(currUser);
                obj.OptionHistory("USP_P_GETCHQSTPSETUP", "FOR_BNKCD: " + tcBankCode + " ||FOR_BRNCD:" + tcBranchCode + " ||", 2493, "RRR", "", "", 0, true);

                string lcQry = string.Empty;
                // Returns the field id, sequence and text value columns; callers match rows to
                // layout fields by SEQ, the position assigned when saving.
                lcQry = "SELECT MISFLDID,SEQ,MISFLDVAL from C" + currUser.FirmNumber + "FIRMDEFAULTS ";
                lcQry = lcQry + " where BANKCODE= :BANKCODE";
                lcQry = lcQry + "      and BRANCHCODE= :BRANCHCODE";

                cmdStep = _objDB.GetSqlStringCommand(lcQry);
                _objDB.AddInParameter(cmdStep, "BANKCODE", DbType.StringFixedLength, tcBankCode);
                _objDB.AddInParameter(cmdStep, "BRANCHCODE", DbType.StringFixedLength, tcBranchCode);
                dsLoad = _objDB.ExecuteDataSet(cmdStep);
            }
            catch (Exception ex)
            {

                string result;
                if (ErrorHelper.HasError(ex.Message, out result))
                    throw new Exception(result);
              
            }
            finally
            {
                if (cmdStep != null)
                    cmdStep.Dispose();
            }
            // Only the first table of the result set is returned, one row per saved field for that
            // bank and branch.
            return dsLoad.Tables[0];
        }
    }
}
