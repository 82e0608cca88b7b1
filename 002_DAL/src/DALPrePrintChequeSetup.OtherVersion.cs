/*
 * Stores and reads pre-printed cheque layout settings in an Oracle database. SaveChequeSetup
 * flattens each setup row's layout fields into one ordered list of strings. It copies that list
 * for every branch (global mode) or for every bank and branch pair, splits each value into a
 * numeric column number or a text print name, and inserts all rows with one array-bound command.
 * getChequeSetup reads one bank and branch layout through the Enterprise Library database chosen
 * in the constructor.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using Model;
using Ldcommon;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Oracle.ManagedDataAccess.Client;

namespace DAL
{
    public class DALPrePrintChequeSetup:DalDispose
    {
        /// <summary>
        /// Database resolved for the current user; only getChequeSetup queries through it.
        /// </summary>
        Database db;
        string strSQL;
        Ldcommon.ldclasslibrary cls = null;
        /// <summary>
        /// Shared command field, reset at the start of each getChequeSetup call and disposed in its
        /// finally block.
        /// </summary>
        System.Data.Common.DbCommand cmdSql = null;
        Model.modUser user = null;
        public DALPrePrintChequeSetup(Model.modUser currUser)
        {
            cls = new ldclasslibrary();
            user = currUser;
            db = DBHelper.GetDatabase(user);
        }

        #region "PrePrint Cheque"

        /// <summary>
        /// Returns "YES" whenever no exception escapes the method. If ErrorHelper.HasError returns
        /// false for a caught exception, nothing is rethrown and "YES" is still returned.
        /// </summary>
        public string SaveChequeSetup(List<Model.PrePrintChequeSetupSC> lst, List<Model.PrePrintChequeSetupSC> lstBank, List<Model.PrePrintChequeSetupSC> lstBranch, bool isGlobalSetting)
        {
            // Fills cls.gcConn, which the command below is created from; DBConnection.Kill(cls) in
            // finally releases it.
            string Porvider = DBConnection.Initconnection(user, this.cls, "");
            OracleCommand SQLCmd = cls.gcConn.CreateCommand();

            // These parallel lists hold one entry per inserted row and must stay the same length,
            // because ArrayBindCount is taken from c_expblock.Count.
            List<String> c_expblock = new List<String>();
            List<int> y = new List<int>();
            List<String> c_valblock = new List<string>();
            List<String> branchCode = new List<string>();
            List<int> yySrNo = new List<int>();
            List<int> yyColNo = new List<int>();
            List<String> cPrintName = new List<string>();

            try
            {
                // BindByName is set later, so each OraParam name must match a placeholder in the
                // VALUES clause below.
                OracleParameter cAccDescName = new OracleParameter(OraParam.cAccDescName, OracleDbType.Char, 10);
                OracleParameter m_branchcode = new OracleParameter(OraParam.BranchCode, OracleDbType.Char, 10);
                OracleParameter m_yySrNo = new OracleParameter(OraParam.m_yySrNo, OracleDbType.Int32, 10);
                OracleParameter m_yyColNo = new OracleParameter(OraParam.m_yyColNo, OracleDbType.Int32, 10);
                OracleParameter cPrintName1 = new OracleParameter(OraParam.cPrintName, OracleDbType.Char, 10);
                OracleParameter m_firmNumber = new OracleParameter("m_firmNumber", OracleDbType.Char);

                dalLDClassLibrary dalCls = new dalLDClassLibrary(user);
                dalCls.OptionHistory("OTHER", "HOLDING", 2493, "", "", "", 0, true, 1);

                String strSQL = string.Empty;
                strSQL = OraQuery.strPrePrintChequeInst;
                strSQL = strSQL + "VALUES (:m_firmNumber, :cAccDescName,:m_branchcode,:m_yyColNo,:m_yySrNo,:cPrintName) ";
                // The OraQuery pieces are appended to one statement text, and the whole command
                // runs once for each array element.
                strSQL += OraQuery.strPrePrint;
                strSQL += OraQuery.statgloabl;
                strSQL += OraQuery.strPrePrintChequeUpdate;
                strSQL += OraQuery.strPrePrintUpdate;
                strSQL += OraQuery.strPrePrintAttributeUpdate;
                strSQL += OraQuery.strPrePrintAttributeUpdate2;
                strSQL += OraQuery.strPrePrintChequeUpdate2;

                Int32 i = 0;
                List<String> c_ciblock = new List<string>();

                // Each row adds 31 values in a fixed order, and a value's position becomes its
                // yySrNo. With two rows, the second row's first value gets position 31.
                foreach (Model.PrePrintChequeSetupSC row in lst)
                {
                    i = 0;
                    c_ciblock.Add(row.cLengthOfContract);
                    c_ciblock.Add(row.cLinesToBeLeft);
                    c_ciblock.Add(row.cClientName);
                    c_ciblock.Add(row.cClientCode);
                    c_ciblock.Add(row.cColOfDesc);
                    c_ciblock.Add(row.cColOfChequeNo);
                    c_ciblock.Add(row.cLinesBefChq);
                    c_ciblock.Add(row.cPartyName);
                    c_ciblock.Add(row.cChequeDate);
                    c_ciblock.Add(row.cLinesBefAmtInWrds);
                    c_ciblock.Add(row.cAmtInWrdCol);
                    c_ciblock.Add(row.cAmtInFigCol);
                    c_ciblock.Add(row.cLineBefSumm);
                    c_ciblock.Add(row.cChqCol);
                    c_ciblock.Add(row.cVouDateCol);
                    c_ciblock.Add(row.cCliCodeNameCol);
                    c_ciblock.Add(row.cSideWays);
                    c_ciblock.Add(row.cLineBetWrdLine);
                    c_ciblock.Add(row.cClientAddr);
                    c_ciblock.Add(row.cLineBetDatenAccName);
                    c_ciblock.Add(row.cBankAccCol);
                    c_ciblock.Add(row.cNotOverCol);
                    c_ciblock.Add(row.cBankNmBelowChqNm);
                    c_ciblock.Add(row.cDateNameDiffLine);
                    c_ciblock.Add(row.cSecondD);
                    c_ciblock.Add(row.cFirstM);
                    c_ciblock.Add(row.cSecondM);
                    c_ciblock.Add(row.cFirstY);
                    c_ciblock.Add(row.cSecondY);
                    c_ciblock.Add(row.cThirdY);
                    c_ciblock.Add(row.cFourthY);
                }

                // In global mode the bank column is always "0", and every branch gets the full
                // value list.
                if (isGlobalSetting)
                {
                    foreach (Model.PrePrintChequeSetupSC row in lstBranch)
                    {
                        i = 0;
                        while (i < c_ciblock.Count)
                        {
                            c_expblock.Add("0");
                            branchCode.Add(row.BRANCHCODE);
                            yySrNo.Add(i);
                            // Example: "12" gives column 12 with an empty print name, and "Y"
                            // gives column 0 with print name "Y". An empty string fails the parse,
                            // so it is stored as column 0 with itself as the print name.
                            if (isNumeric(c_ciblock[i], System.Globalization.NumberStyles.Integer) == true)
                            {
                                // The parse only accepts integer-styled text, but a value past the
                                // Int32 range still throws here and lands in the catch block.
                                yyColNo.Add(Convert.ToInt32(c_ciblock[i]));
                                cPrintName.Add(""); i = i + 1;
                            }
                            else
                            {
                                yyColNo.Add(0);
                                cPrintName.Add(c_ciblock[i]); i = i + 1;
                            }
                        }

                    }
                }
                else
                {
                    // Produces banks × branches × values rows. For example, 2 banks, 3 branches
                    // and 31 values give 186 rows, each tagged with its bank code.
                    foreach (Model.PrePrintChequeSetupSC row in lstBank)
                    {
                        foreach (Model.PrePrintChequeSetupSC bran in lstBranch)
                        {
                            i = 0;
                            while (i < c_ciblock.Count)
                            {
                                c_expblock.Add(row.cBankCode);
                                branchCode.Add(bran.BRANCHCODE);
                                yySrNo.Add(i);
                                // Blank or whitespace-only values are stored as column 0 with an
                                // empty print name before any parsing.
                                if (string.IsNullOrWhiteSpace(c_ciblock[i]))
                                {
                                    yyColNo.Add(0);
                                    cPrintName.Add(""); i = i + 1;
                                    continue;
                                }
                                if (isNumeric(c_ciblock[i], System.Globalization.NumberStyles.Integer) == true)
                                {
                                    yyColNo.Add(Convert.ToInt32(c_ciblock[i]));
                                    cPrintName.Add(""); i = i + 1;
                                }
                                else
                                {
                                    yyColNo.Add(0);
                                    cPrintName.Add(c_ciblock[i]); i = i + 1;
                                }
                            }

                        }
                    }
                }

                // Array binding needs one value per row for every parameter, so the firm number is
                // repeated once for each row.
                string[] firmNumbers = new string[c_expblock.Count];
                for (int f = 0; f < firmNumbers.Length; f++)
                    firmNumbers[f] = Convert.ToString(user.FirmNumber);

                SQLCmd.CommandText = strSQL;
                SQLCmd.CommandType = CommandType.Text;
                SQLCmd.BindByName = true;
                SQLCmd.ArrayBindCount = Convert.ToInt32(c_expblock.Count);
                cAccDescName.Value = c_expblock.ToArray();
                m_branchcode.Value = branchCode.ToArray();
                m_yySrNo.Value = yySrNo.ToArray();
                m_yyColNo.Value = yyColNo.ToArray();
                cPrintName1.Value = cPrintName.ToArray();
                m_firmNumber.Value = firmNumbers;
                // Clearing first ensures only these six array parameters are bound to the command.
                SQLCmd.Parameters.Clear();
                SQLCmd.Parameters.Add(cAccDescName);
                SQLCmd.Parameters.Add(m_branchcode);
                SQLCmd.Parameters.Add(m_yySrNo);
                SQLCmd.Parameters.Add(m_yyColNo);
                SQLCmd.Parameters.Add(cPrintName1);
                SQLCmd.Parameters.Add(m_firmNumber);
                Int32 yyCont = SQLCmd.ExecuteNonQuery();

            }
            catch (Exception ex)
            {
                string errMsg = string.Empty;
                if (ErrorHelper.HasError(ex.Message, out errMsg))
                    throw new Exception(errMsg);
            }

            finally
            {
                DBConnection.Kill(cls);
            }

            return "YES";


        }

        /// <summary>
        /// Parses with the current culture and discards the parsed number; only success or failure
        /// is used.
        /// </summary>
        public bool isNumeric(string val, System.Globalization.NumberStyles NumberStyle)
        {
            Double result;
            return Double.TryParse(val, NumberStyle,
                System.Globalization.CultureInfo.CurrentCulture, out result);
        }


        #endregion

        #region "BankMaster Grid Fill"

        /// <summary>
        /// Returns the first table of the result set for the user's firm, the given bank and
        /// branch, with rows whose status is DELETED excluded.
        /// </summary>
        public DataTable getChequeSetup(string tcBankCode, string tcBranchCode)
        {
            cmdSql = null;
            DataSet dsTmp = new DataSet();
            try
            {
                // An empty bank code becomes "0" padded to 10 characters, the padded form of the
                // "0" bank value that SaveChequeSetup writes for global settings.
                if (tcBankCode == "")
                    tcBankCode = "0".PadRight(10);

                // This local helper shadows the class field of the same name, and it is used only
                // for the history entry.
                dalLDClassLibrary cls = new dalLDClassLibrary(user);
                cls.OptionHistory("OTHER", "Bankcode- " + tcBankCode + " BranchCode - " + tcBranchCode + " ", 2493, "", "", "", 0, true, 1);
                string strSQL = string.Empty;
                strSQL = OraQuery.strPreChequeSetup;
                strSQL += OraQuery.strStatAndJoin;
                // The segment filter is bound to the user's firm number, so each firm sees only
                // its own setups.
                strSQL += " AND SEGMENTCODE  = :SEGMENTCODE ";
                strSQL += " AND BANKCODE     = :BANKCODE ";
                strSQL += " AND BRANCHCODE   = :BRANCHCODE ";
                strSQL += " AND STATUS        NOT IN ('DELETED') ";
                cmdSql = db.GetSqlStringCommand(strSQL);
                db.AddInParameter(cmdSql, "SEGMENTCODE", DbType.AnsiStringFixedLength, user.FirmNumber);
                db.AddInParameter(cmdSql, "BANKCODE", DbType.AnsiStringFixedLength, tcBankCode);
                db.AddInParameter(cmdSql, "BRANCHCODE", DbType.AnsiStringFixedLength, tcBranchCode);

                dsTmp = db.ExecuteDataSet(cmdSql);
            }
            catch (Exception ex)
            {
                String errMsg = String.Empty;
                if (ErrorHelper.HasError(ex.Message, out errMsg))
                    throw new Exception(errMsg);
            }
            finally
            {
                // The command is disposed in finally, whether the query succeeded or failed.
                if (cmdSql != null)
                    cmdSql.Dispose();
            }

            return dsTmp.Tables[0];
        }
        #endregion

    }
}
