/*
 * Stores and reads pre-printed bill layout settings in PREPRINTEDBILLSETUP for the current user's
 * firm. Both save methods flatten setup objects into an ordered list of strings and repeat that
 * list for each branch (global) or for each exchange and branch pair. They then split every value
 * into an integer or a text entry and run one array-bound UPDATE over the gcConn of the
 * ldclasslibrary prepared in the constructor, killing that connection afterwards. getBillSetup
 * logs the view and selects one exchange and branch's rows through the Enterprise Library
 * Database.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.Data.Common;
using Oracle.ManagedDataAccess.Client;
using Ldcommon;


namespace DAL
{
    /// <summary>
    /// Derives from DalDispose; each instance is bound to the modUser given to its constructor,
    /// whose FirmNumber is written into every statement text.
    /// </summary>
    public class dalPrePrintedBillSetup : DalDispose
    {

        /// <summary>
        /// Resolved in the constructor from the user's context; only getBillSetup queries through
        /// it.
        /// </summary>
        Database appDatabase;
        /// <summary>
        /// Holds getBillSetup's SELECT text and is rebuilt from scratch on each call.
        /// </summary>
        String lstrSql;
        /// <summary>
        /// Source of gcConn for both save methods; Initconnection prepares it and DBConnection.Kill
        /// receives it after each save.
        /// </summary>
        private ldclasslibrary LdClassLibrary = null;
        /// <summary>
        /// The command of the latest getBillSetup call, reset at its start and disposed in its
        /// finally block.
        /// </summary>
        private DbCommand tran = null;
        private Model.modUser objModUser = null;
        /// <summary>
        /// Constructor. Creates the database context of the current user.
        /// </summary>
        /// <param name="currUser">Context of the current user</param>
        public dalPrePrintedBillSetup(Model.modUser currUser)
        {
            // A Database object is created in the constructor with the value of the current user databse context.
            LdClassLibrary = new Ldcommon.ldclasslibrary();
            // Kept for the firm number and for the dalLDClassLibrary instances created in the save
            // and read methods.
            objModUser = currUser;
            appDatabase = DBHelper.GetDatabase(objModUser);
            // Prepares LdClassLibrary for this user; both save methods later call CreateCommand on
            // its gcConn, so they rely on this step.
            string tcResult = DBConnection.Initconnection(currUser, LdClassLibrary, "");

        }

        /// <summary>
        /// Method to save PrePrintedBillSetup
        /// </summary>
        /// <param name="lst">List of Model.PrePrintedBillSetupSC</param>
        /// <returns>Save status</returns>
        public string SaveBillSetup(List<Model.PrePrintedBillSetupSC> lst, List<Model.PrePrintedBillSetupSC> lstExch, List<Model.PrePrintedBillSetupSC> lstBranch, bool isGlobalSetting)
        {
            // The command comes from LdClassLibrary's connection, not from appDatabase.
            OracleCommand Ocm = LdClassLibrary.gcConn.CreateCommand();

            List<string> lstScript = new List<string>();
            List<int> lstRow = new List<int>();

            // These five lists become the bind arrays; each loop pass below appends one entry to
            // every list, keeping index k aligned across all five.
            List<string> lstExchangeCode = new List<string>();
            List<string> lstBranchCode = new List<string>();
            List<int> lstCol = new List<int>();
            List<int> lstValue = new List<int>();
            List<string> cValue = new List<string>();
            try
            {


                // Exchange code, branch code and text value are fixed-width Char, and column index
                // and numeric value are Int32; each parameter receives one of the parallel lists
                // as its array value.
                OracleParameter pinView = new OracleParameter("cExchangeCode", OracleDbType.Char, 10);
                OracleParameter pinView1 = new OracleParameter("cBranchCode", OracleDbType.Char, 10);
                OracleParameter pinView2 = new OracleParameter("nCol", OracleDbType.Int32, 10);
                OracleParameter pinView3 = new OracleParameter("nvalue", OracleDbType.Int32, 10);
                OracleParameter pinView4 = new OracleParameter("cValue", OracleDbType.Char, 10);




                string sql = string.Empty;

                // The UPDATE names the PREPRINTEDBILLSETUP columns and restricts them to an
                // exchange code, a branch code and the current firm; the firm number is
                // concatenated into the text, while the other places are ? markers.
                sql = " UPDATE PREPRINTEDBILLSETUP ";
                sql = sql + " SET NLENGTHOFCONTRACT=?,NCOLOFTHEBILLDT=?,NCOLOFTHECREDITCOL=?,NCOLOFTHECREDITQTY=?,NCOLOFTHECREDITRATE=? ";
                sql = sql + " ,NLENOFTHESCRIP=?,NCOLPOSOFSCRIP=?,NCOLOFMULTIPLIER=?,NCOLOFTHEOPTTYPE=?,NCOLOFTHESTRIKEPRICE=?,NCOLOFTHEEXPIRYDT=? ";
                sql = sql + " ,NCOLOFTHEDEBITAMT=?,NCOLOFDEBITQTY=?,NCOLOFDEBITRATE=?,NCOLOFBEGINCREDIT=?,NCOLOFBEGINDEBIT=? ";
                sql = sql + " ,NHOWMANYTIMESREPEATED=?, ";
                sql = sql + " NTOPLINESTOBELEFT=?,NPOSOFTHEBILLNUMBER=?,NPOSOFTHEBILLDATE=?,NCOLOFTHEBILLNUMBER=?,NCOLOFTHEBILLDATE=? ";
                sql = sql + " ,NPAGEBREAKATLINENUMBER=?,NLINESLEFTAFTERBILLHEADER=?,CLINESBETNUMBERDATE=? ";
                sql = sql + " ,NCOLNOOFMESSBEGINAT=?,NCOLNOOFADDRESSBEGINAT=?,CCHARSTRINGTOBEUSED=?,CREFNAMETOBEPRINTED=?,CSCRIPWISETOTTOAPPEAR=? ";
                sql = sql + " ,CPRINTEXCHTOPBILLNUMBER=?,CAPPENDSYMBOLTOEXCHNTCODE=?,CPRINTCOMPANYNAMETOPBILL=?,CPRINTVBDETAILSINBILL=? ";
                sql = sql + " ,CCONSENTBILLNOTPRINTED=?,NLINESTOBELEFTCONSENTNOTE=?,CPRINTPAYINOUTDATEONBILL=?,CTXTPRINTDTINFULLBILL=? ";
                sql = sql + " ,NCOLOFMARKETRATE=?,CPRINTCONSENTNOTEHORIZONTAL=?,NSPECIFYCOLNOCLIENTCODE=?,NSPECIFYCOLNODATEONCONSENT=? ";
                sql = sql + " WHERE CEXCHCODE=?  ";
                sql = sql + " AND CBRANCHCODE=? ";
                sql = sql + " AND CFIRMNUMBER= " + objModUser.FirmNumber + " ";



                int i = 0;

                // lst1 is not cleared between items of lst, so each item appends its 41 entries
                // after the previous one's: one item yields indexes 0–40, two items 0–81.
                List<string> lst1 = new List<string>();

                foreach (Model.PrePrintedBillSetupSC obj in lst)
                {
                    i = 0;
                    // The index of each Add is what goes into lstCol. nLengthOfContract is 0 and
                    // nspecifycolnodateonconsent is 40, so inserting or moving a line changes
                    // every later index.
                    lst1.Add(obj.nLengthOfContract.ToString());
                    lst1.Add(obj.nColoftheBillDt.ToString());
                    lst1.Add(obj.nColoftheCreditCol.ToString());
                    lst1.Add(obj.nColoftheCreditQty.ToString());
                    lst1.Add(obj.nColoftheCreditRate.ToString());

                    lst1.Add(obj.nLenoftheScrip.ToString());
                    lst1.Add(obj.nColPosofScrip.ToString());
                    lst1.Add(obj.nColofMultiplier.ToString());
                    lst1.Add(obj.nColoftheOptType.ToString());
                    lst1.Add(obj.nColoftheStrikePrice.ToString());
                    lst1.Add(obj.nColoftheExpiryDt.ToString());

                    lst1.Add(obj.nColoftheDebitAmt.ToString());
                    lst1.Add(obj.nColOfDebitQty.ToString());
                    lst1.Add(obj.nColOfDebitRate.ToString());
                    lst1.Add(obj.nColOfBeginCredit.ToString());
                    lst1.Add(obj.nColOfBeginDebit.ToString());

                    lst1.Add(obj.nhowmanytimesrepeated.ToString());

                    lst1.Add(obj.ntoplinestobeleft.ToString());
                    lst1.Add(obj.nposofthebillnumber.ToString());
                    lst1.Add(obj.nposofthebilldate.ToString());
                    lst1.Add(obj.ncolofthebillnumber.ToString());
                    lst1.Add(obj.ncolofthebilldate.ToString());
                    lst1.Add(obj.npagebreakatlinenumber.ToString());
                    lst1.Add(obj.nlinesleftafterbillheader.ToString());
                    // String properties are added as they are, so a null property becomes a null
                    // entry in lst1.
                    lst1.Add(obj.clinesbetnumberdate);
                    lst1.Add(obj.ncolnoofmessbeginat.ToString());

                    lst1.Add(obj.ncolnoofaddressbeginat.ToString());
                    lst1.Add(obj.ccharstringtobeused);
                    lst1.Add(obj.crefnametobeprinted);
                    lst1.Add(obj.cscripwisetottoappear);

                    lst1.Add(obj.cprintexchtopbillnumber);
                    lst1.Add(obj.cprintcompanynametopbill);
                    lst1.Add(obj.cprintvbdetailsinbill);

                    lst1.Add(obj.cconsentbillnotprinted);
                    lst1.Add(obj.nlinestobeleftconsentnote.ToString());
                    lst1.Add(obj.cprintpayinoutdateonbill);
                    lst1.Add(obj.ctxtprintdtinfullbill);

                    lst1.Add(obj.ncolofmarketrate.ToString());
                    lst1.Add(obj.cprintconsentnotehorizontal);
                    lst1.Add(obj.nspecifycolnoclientcode.ToString());
                    lst1.Add(obj.nspecifycolnodateonconsent.ToString());
                }

                // Global setting: one entry per lst1 index for each branch, every one with an
                // empty exchange code, and lstExch is not read. One item and four branches give 4
                // × 41 = 164 entries.
                if (isGlobalSetting)
                {
                    foreach (Model.PrePrintedBillSetupSC objbranch in lstBranch)
                    { 
                    i = 0;
                    while (i < lst1.Count())
                    {
                        lstExchangeCode.Add("");
                        lstBranchCode.Add(objbranch.BRANCHCODE);
                        lstCol.Add(i);

                        // This path has no blank check. isNumeric rejects null and whitespace-only
                        // text, so such values go to cValue unchanged with lstValue 0.
                        if (isNumeric(lst1[i], System.Globalization.NumberStyles.Integer))
                        {
                            // A digit string beyond the Int32 range passes isNumeric but makes
                            // Convert.ToInt32 throw OverflowException, which ends the save in the
                            // catch block before the command runs.
                            lstValue.Add(Convert.ToInt32(lst1[i]));
                            cValue.Add("");
                        }
                        else
                        {
                            lstValue.Add(0);
                            cValue.Add(lst1[i]);

                        }
                        i++;
                    }

                    }
                }
                else
                {
                    // Per-exchange setting: every exchange is crossed with every branch. Two
                    // exchanges, three branches and one item give 2 × 3 × 41 = 246 entries, and an
                    // empty lstExch or lstBranch gives none.
                    foreach (Model.PrePrintedBillSetupSC objExch in lstExch)
                    {
                        foreach (Model.PrePrintedBillSetupSC objbranch in lstBranch)
                        {
                            i = 0;
                            while (i < lst1.Count())
                            {
                                lstExchangeCode.Add(objExch.CExchangeCode);
                                lstBranchCode.Add(objbranch.BRANCHCODE);
                                lstCol.Add(i);
                                // Blank values become 0 and an empty string before isNumeric is
                                // consulted. Numeric text goes to lstValue and other text to
                                // cValue, and the unused side gets 0 or an empty string so the
                                // lists stay aligned.
                                if (string.IsNullOrWhiteSpace(lst1[i]))
                                {
                                    lstValue.Add(0);
                                    cValue.Add("");
                                }
                                else if (isNumeric(lst1[i], System.Globalization.NumberStyles.Integer))
                                {
                                    lstValue.Add(Convert.ToInt32(lst1[i]));
                                    cValue.Add("");
                                }
                                else
                                {
                                    lstValue.Add(0);
                                    cValue.Add(lst1[i]);

                                }
                                i++;
                            }
                        }


                    }
                }


                Ocm.CommandText = sql;
                Ocm.CommandType = System.Data.CommandType.Text;
                Ocm.BindByName = true;
                // One execution per array entry; lstBranchCode's length equals that of the other
                // four lists.
                Ocm.ArrayBindCount = Convert.ToInt32(lstBranchCode.Count);
                pinView.Value = lstExchangeCode.ToArray();
                pinView1.Value = lstBranchCode.ToArray();
                pinView2.Value = lstCol.ToArray();
                pinView3.Value = lstValue.ToArray();
                pinView4.Value = cValue.ToArray();

                Ocm.Parameters.Clear();
                Ocm.Parameters.Add(pinView);
                Ocm.Parameters.Add(pinView1);
                OracleParameter param = Ocm.Parameters.Add(pinView2);
                OracleParameter param1 = Ocm.Parameters.Add(pinView3);
                OracleParameter param2 = Ocm.Parameters.Add(pinView4);

                // affectedRows is kept in a local only; the returned text does not depend on it.
                int affectedRows = Ocm.ExecuteNonQuery();




            }

            catch (Exception ex)
            {
                string tcError = string.Empty;
                // Exceptions that ErrorHelper recognises are rethrown, carrying its message
                // in place of the original. Other exceptions are rethrown as they are.
                if (ErrorHelper.HasError(ex.Message, out tcError))
                    throw new Exception(tcError);
                throw;

                
            }
            finally
            {
                // Kill receives LdClassLibrary, whose gcConn created Ocm, after success or failure
                // alike.
                DBConnection.Kill(LdClassLibrary);
            }

            // Returned only when ExecuteNonQuery did not throw.
            return "Save Successfully";


        }

        /// <summary>
        /// Method to save PrePrintedBillSetupCash for Cash Journal
        /// </summary>
        /// <param name="lst">Model.PrePrintedBillSetupCashSC</param>
        /// <returns>Save status</returns>
        public string SaveBillSetupCash(List<Model.PrePrintedBillSetupCashSC> lst, List<Model.PrePrintedBillSetupCashSC> lstExch, List<Model.PrePrintedBillSetupCashSC> lstBranch, bool isGlobalSetting)
        {
            // Like SaveBillSetup, the command is created on LdClassLibrary's connection.
            OracleCommand Ocm = LdClassLibrary.gcConn.CreateCommand();

            List<string> lstScript = new List<string>();
            List<int> lstRow = new List<int>();

            List<string> lstExchangeCode = new List<string>();
            List<string> lstBranchCode = new List<string>();
            List<int> lstCol = new List<int>();
            List<int> lstValue = new List<int>();
            List<string> cValue = new List<string>();
            try
            {


                OracleParameter pinView = new OracleParameter("cExchangeCode", OracleDbType.Char, 10);
                OracleParameter pinView1 = new OracleParameter("cBranchCode", OracleDbType.Char, 10);
                OracleParameter pinView2 = new OracleParameter("nCol", OracleDbType.Int32, 10);
                OracleParameter pinView3 = new OracleParameter("nvalue", OracleDbType.Int32, 10);
                OracleParameter pinView4 = new OracleParameter("cValue", OracleDbType.Char, 10);

                dalLDClassLibrary objLDal = new dalLDClassLibrary(objModUser);

                // The history entry is recorded before the UPDATE text is built; if OptionHistory
                // throws, nothing is executed and the error passes through the catch below.
                objLDal.OptionHistory("cashjournal", "tworkbill", 733, "", "", "", 0, true, 1);
                string sql = string.Empty;

                // The UPDATE text is identical to SaveBillSetup's, column list and WHERE clause
                // included.
                sql = " UPDATE PREPRINTEDBILLSETUP ";
                sql = sql + " SET NLENGTHOFCONTRACT=?,NCOLOFTHEBILLDT=?,NCOLOFTHECREDITCOL=?,NCOLOFTHECREDITQTY=?,NCOLOFTHECREDITRATE=? ";
                sql = sql + " ,NLENOFTHESCRIP=?,NCOLPOSOFSCRIP=?,NCOLOFMULTIPLIER=?,NCOLOFTHEOPTTYPE=?,NCOLOFTHESTRIKEPRICE=?,NCOLOFTHEEXPIRYDT=? ";
                sql = sql + " ,NCOLOFTHEDEBITAMT=?,NCOLOFDEBITQTY=?,NCOLOFDEBITRATE=?,NCOLOFBEGINCREDIT=?,NCOLOFBEGINDEBIT=? ";
                sql = sql + " ,NHOWMANYTIMESREPEATED=?, ";
                sql = sql + " NTOPLINESTOBELEFT=?,NPOSOFTHEBILLNUMBER=?,NPOSOFTHEBILLDATE=?,NCOLOFTHEBILLNUMBER=?,NCOLOFTHEBILLDATE=? ";
                sql = sql + " ,NPAGEBREAKATLINENUMBER=?,NLINESLEFTAFTERBILLHEADER=?,CLINESBETNUMBERDATE=? ";
                sql = sql + " ,NCOLNOOFMESSBEGINAT=?,NCOLNOOFADDRESSBEGINAT=?,CCHARSTRINGTOBEUSED=?,CREFNAMETOBEPRINTED=?,CSCRIPWISETOTTOAPPEAR=? ";
                sql = sql + " ,CPRINTEXCHTOPBILLNUMBER=?,CAPPENDSYMBOLTOEXCHNTCODE=?,CPRINTCOMPANYNAMETOPBILL=?,CPRINTVBDETAILSINBILL=? ";
                sql = sql + " ,CCONSENTBILLNOTPRINTED=?,NLINESTOBELEFTCONSENTNOTE=?,CPRINTPAYINOUTDATEONBILL=?,CTXTPRINTDTINFULLBILL=? ";
                sql = sql + " ,NCOLOFMARKETRATE=?,CPRINTCONSENTNOTEHORIZONTAL=?,NSPECIFYCOLNOCLIENTCODE=?,NSPECIFYCOLNODATEONCONSENT=? ";
                sql = sql + " WHERE CEXCHCODE=?  ";
                sql = sql + " AND CBRANCHCODE=? ";
                sql = sql + " AND CFIRMNUMBER= " + objModUser.FirmNumber + " ";



                int i = 0;

                // Each PrePrintedBillSetupCashSC adds 57 entries, nLenghtoftheBill at index 0
                // through cPrintCompGeneratedStationerySign at 56, and the list is not cleared
                // between items.
                List<string> lst1 = new List<string>();

                foreach (Model.PrePrintedBillSetupCashSC obj in lst)
                {
                    i = 0;
                    lst1.Add(obj.nLenghtoftheBill.ToString());
                    lst1.Add(obj.nPosofCrAmtCol.ToString());
                    lst1.Add(obj.nPosofCrQtyCol.ToString());
                    lst1.Add(obj.nPosofCrRateCol.ToString());
                    lst1.Add(obj.nPosofCrDateCol.ToString());

                    lst1.Add(obj.nPosofCrMktRateCol.ToString());
                    lst1.Add(obj.nPosofCrBrokRateCol.ToString());
                    lst1.Add(obj.nColof1stPos.ToString());
                    lst1.Add(obj.nColof2ndPos.ToString());
                    lst1.Add(obj.nColof3rdPos.ToString());

                    lst1.Add(obj.nColof4thPos.ToString());
                    lst1.Add(obj.nColof5thPos.ToString());
                    lst1.Add(obj.nColOf6thPos.ToString());
                    lst1.Add(obj.nLengthofScrip.ToString());
                    lst1.Add(obj.nColPosofScrip.ToString());

                    lst1.Add(obj.nPosofDrAmtCol.ToString());
                    lst1.Add(obj.nPosofDrQtyCol.ToString());
                    lst1.Add(obj.nPosofDrRateCol.ToString());
                    lst1.Add(obj.nPosofDrDateCol.ToString());
                    lst1.Add(obj.nPosofDrMktRateCol.ToString());

                    lst1.Add(obj.nPosofDrBrokRateCol.ToString());
                    lst1.Add(obj.nColof1stPosDr.ToString());
                    lst1.Add(obj.nColof2ndPosDr.ToString());
                    lst1.Add(obj.nColof3rdPosDr.ToString());
                    lst1.Add(obj.nColof4thPosDr.ToString());

                    lst1.Add(obj.nColof5thPosDr.ToString());
                    lst1.Add(obj.nColof6thPosDr.ToString());
                    lst1.Add(obj.nColofBeginatCredit.ToString());
                    lst1.Add(obj.nColofBeginatDebit.ToString());

                    lst1.Add(obj.nHowManyTimestobeRepeated.ToString());

                    lst1.Add(obj.nTopHowManyLinestobeLeft.ToString());
                    lst1.Add(obj.nPosoftheBillNumber.ToString());
                    lst1.Add(obj.nPosoftheBillDate.ToString());
                    lst1.Add(obj.nPosoftheStartDate.ToString());
                    lst1.Add(obj.nPosoftheEndDate.ToString());

                    lst1.Add(obj.nColoftheBillNumber.ToString());
                    lst1.Add(obj.nColoftheBillDate.ToString());
                    lst1.Add(obj.nColoftheStartDate.ToString());
                    lst1.Add(obj.nColoftheEndDate.ToString());
                    lst1.Add(obj.nPageBreakatLineNumber.ToString());

                    lst1.Add(obj.nLinestobeLeftafterBillHeader.ToString());
                    lst1.Add(obj.nLinesbetweenNumberDate.ToString());
                    lst1.Add(obj.nColNoofMesserstoBeginAt.ToString());
                    lst1.Add(obj.nColNoofAddresstoBeginAt.ToString());

                    lst1.Add(obj.cCharacterStringsUsed);
                    lst1.Add(obj.cReferenceNametoPrinted);
                    lst1.Add(obj.cScripwiseTotalstoAppear);
                    lst1.Add(obj.cPrintExchonTopBillNumber);
                    lst1.Add(obj.cPrintCompanyNameTopofBill);

                    lst1.Add(obj.cPrintVBDetails);

                    lst1.Add(obj.cConsentBillNotetoPrinted);
                    lst1.Add(obj.nLinestobeLeftforConsentNote.ToString());
                    lst1.Add(obj.cPrintPayinPayoutDateonBill);
                    lst1.Add(obj.cPrintDateinFullinBill);

                    lst1.Add(obj.cPrintFullTotalsinConsolidatedBill);
                    lst1.Add(obj.cPrintContractNoinsteadBillNumber);
                    lst1.Add(obj.cPrintCompGeneratedStationerySign);

                }
                // Expansion is the same as in SaveBillSetup. With one item and two branches, the
                // global path produces 2 × 57 = 114 entries, each with an empty exchange code.
                if (isGlobalSetting)
                {
                    foreach (Model.PrePrintedBillSetupCashSC objbranch in lstBranch)
                    {
                        i = 0;
                        while (i < lst1.Count())
                        {
                            lstExchangeCode.Add("");
                            lstBranchCode.Add(objbranch.BRANCHCODE);
                            lstCol.Add(i);

                            // Without a blank check, null or whitespace-only values fail isNumeric
                            // and are stored as text with a numeric value of 0.
                            if (isNumeric(lst1[i], System.Globalization.NumberStyles.Integer))
                            {
                                lstValue.Add(Convert.ToInt32(lst1[i]));
                                cValue.Add("");
                            }
                            else
                            {
                                lstValue.Add(0);
                                cValue.Add(lst1[i]);

                            }
                            i++;
                        }

                    }
                }
                else
                {
                    foreach (Model.PrePrintedBillSetupCashSC objExch in lstExch)
                    {
                        foreach (Model.PrePrintedBillSetupCashSC objbranch in lstBranch)
                        {
                            i = 0;
                            while (i < lst1.Count())
                            {
                                lstExchangeCode.Add(objExch.CExchangeCode);
                                lstBranchCode.Add(objbranch.BRANCHCODE);
                                lstCol.Add(i);
                                // Blank values are mapped to 0 and an empty string before
                                // isNumeric is consulted.
                                if (string.IsNullOrWhiteSpace(lst1[i]))
                                {
                                    lstValue.Add(0);
                                    cValue.Add("");
                                }
                                else if (isNumeric(lst1[i], System.Globalization.NumberStyles.Integer))
                                {
                                    lstValue.Add(Convert.ToInt32(lst1[i]));
                                    cValue.Add("");
                                }
                                else
                                {
                                    lstValue.Add(0);
                                    cValue.Add(lst1[i]);

                                }
                                i++;
                            }
                        }


                    }
                }





                Ocm.CommandText = sql;
                Ocm.CommandType = System.Data.CommandType.Text;
                Ocm.BindByName = true;
                // Every list has one entry per loop pass, so lstBranchCode's count is the shared
                // array length.
                Ocm.ArrayBindCount = Convert.ToInt32(lstBranchCode.Count);
                pinView.Value = lstExchangeCode.ToArray();
                pinView1.Value = lstBranchCode.ToArray();
                pinView2.Value = lstCol.ToArray();
                pinView3.Value = lstValue.ToArray();
                pinView4.Value = cValue.ToArray();

                Ocm.Parameters.Clear();
                OracleParameter param = Ocm.Parameters.Add(pinView);
                Ocm.Parameters.Add(pinView1);
                OracleParameter param1 = Ocm.Parameters.Add(pinView2);
                OracleParameter param2 = Ocm.Parameters.Add(pinView3);
                OracleParameter param3 = Ocm.Parameters.Add(pinView4);

                int affectedRows = Ocm.ExecuteNonQuery();




            }
            catch (Exception ex)
            {
                string tcError = string.Empty;
                // As in SaveBillSetup, an exception that ErrorHelper does not recognise is
                // rethrown as it is.
                if (ErrorHelper.HasError(ex.Message, out tcError))
                    throw new Exception(tcError);
                throw;

              
            }
            finally
            {
                // Kill runs with LdClassLibrary after success or failure.
                DBConnection.Kill(LdClassLibrary);
            }

            // Returned only when ExecuteNonQuery completed.
            return "Save Successfully";

        }

        /// <summary>
        /// Method to check whether the its Numeric value or not
        /// </summary>
        /// <param name="val">String</param>
        /// <param name="NumberStyle">System.Globalization.NumberStyle</param>
        /// <returns>isNumeric - True/False</returns>
        public bool isNumeric(string val, System.Globalization.NumberStyles NumberStyle)
        {
            // Double.TryParse under the current culture decides, and the parsed value is
            // discarded. With NumberStyles.Integer, " 42 " and "-7" pass, while "4.5", "1,000", ""
            // and null do not.
            Double result;
            return Double.TryParse(val, NumberStyle,
                System.Globalization.CultureInfo.CurrentCulture, out result);
        }

        /// <summary>
        /// Logs the view through OptionHistory, then returns the PREPRINTEDBILLSETUP rows of the
        /// current firm for one exchange and branch code.
        /// </summary>
        public DataTable getBillSetup(string tcExchCode, string tcBranchCode)
        {
            // Resetting the field ensures the finally block disposes only a command created by
            // this call.
            tran = null;
            DataSet dsTrade = new DataSet();
            try
            {
                dalLDClassLibrary objLDal = new dalLDClassLibrary(objModUser);

                // The exchange and branch codes are logged wrapped in single quotes and joined by
                // a comma, before the empty-code substitution below.
                objLDal.OptionHistory("cashjournal", "'" + tcExchCode + "','" + tcBranchCode + "'", 733, "", "", "", 0, true, 1);


                // An empty exchange code is replaced by ten spaces, and that value is what gets
                // bound as cExchCode.
                if (tcExchCode == "")
                {
                    tcExchCode = "".PadRight(10);
                }

                lstrSql = string.Empty;
                lstrSql = "SELECT * ";
                lstrSql = lstrSql + " FROM PREPRINTEDBILLSETUP ";
                // The firm number is concatenated into the text, while the exchange and branch
                // codes are bound as fixed-length strings and compared with no TRIM.
                lstrSql = lstrSql + " WHERE CFIRMNUMBER= " + objModUser.FirmNumber + "";
                lstrSql = lstrSql + " AND CEXCHCODE = :cExchCode";
                lstrSql = lstrSql + " AND CBRANCHCODE = :cBranchCode";

                tran = appDatabase.GetSqlStringCommand(lstrSql);
                appDatabase.AddInParameter(tran, "cExchCode", DbType.StringFixedLength, tcExchCode);
                appDatabase.AddInParameter(tran, "cBranchCode", DbType.StringFixedLength, tcBranchCode);
                // The query runs through appDatabase rather than LdClassLibrary's gcConn.
                dsTrade = appDatabase.ExecuteDataSet(tran);


            }

            catch (Exception ex)
            {
                // Only errors that ErrorHelper recognises are rethrown; the finally block disposes
                // tran in every case.
                string tcError = string.Empty;
                if (ErrorHelper.HasError(ex.Message, out tcError))
                    throw new Exception(tcError);

               
            }
            finally
            {
                if (tran != null)
                    tran.Dispose();
            }
            // The caller receives the first table of the DataSet filled above.
            return dsTrade.Tables[0];
        }
    }
}
