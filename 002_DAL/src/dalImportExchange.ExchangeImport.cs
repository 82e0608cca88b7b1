/*
 * Imports an exchange file into Oracle. It uploads the file, plus an optional PS04 file, from the
 * local download path to the file server. It then runs one stored procedure inside a transaction
 * on the shared m_DALInitconnection. The procedure is chosen from OptionName, Operation,
 * GroupCode, ExchCode, Segment and a few flags, and the same inputs decide which parameters are
 * bound and in what order. One group of procedures returns output values and a ref cursor, read
 * through a data adapter, and may name an output file that is then downloaded. The others run as a
 * plain non-query. The result is always a string: "Import completed", an "OutputParam=..." line,
 * or the message of whatever exception stopped the import.
 */
using System;
using System.Data;
using Oracle.ManagedDataAccess.Client;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace DAL
{
    public partial class dalImportExchange : DalDispose
    {
        /// <summary>
        /// Import exchange using the stored procedure
        /// </summary>
        public string ImportExchange(string ExchCode, string Operation, string GroupName, string GroupCode, int Vallan, string Segment, string FileName, string Directorypath, string OptionName, int FoBgFile, string lcmainfilename, out DataTable loResponse, DateTime? tranDate = null, string membercode = null, string WapOperation = null, int NAPPROVEDSCRIPS = 0, int tnAddtoHavala = 0, int tnAddtoMarket = 0, string lcPs04ImportFile = "", string lcPs04MainFilename = "", int tnASBA = 0)
        {
            // These placeholders are replaced with real output parameters only on the cursor path
            // below. loProcMessage becomes the ref cursor whose name is taken from lcCurmsg.
            OracleParameter loReturnTextParam = new OracleParameter();
            OracleParameter loReturnValueParam = new OracleParameter();
            OracleParameter loReturnMsgParam = new OracleParameter();
            OracleParameter loProcMessage = new OracleParameter();
            
            string lcReturnTextValue = string.Empty;
            int lnReturnValue = 0;
            string lcReturnMsgValue = string.Empty;
            string status = string.Empty;
            // Stays empty when no branch below matches, and that empty name becomes the
            // CommandText. The catch also logs it, so a failure during the uploads logs an empty
            // procedure name.
            string lcprocname = string.Empty;
            // Names the ref cursor output parameter. Every cursor path sets it before binding:
            // p_import_message, p_import_cm_message, p_cheque_message or p_ps04_message.
            string lcCurmsg = string.Empty;
            // Assigned before the try, so the out table is non-null on every path, including
            // failures; it stays empty unless the cursor path fills it.
            loResponse = new DataTable();
            OracleTransaction objTran = null;
            try
            {
                // The file is read from getDownloadPath() joined to FileName by plain
                // concatenation. The outcome is read back from gcErrormessage and turned into an
                // exception, so the catch logs it and returns its text. This happens before the
                // transaction starts, so objTran is still null then.
                ftpservertransfer.WebRequestput.Serverfileupload("", bllBase.getDownloadPath() + FileName, FileName, m_DALInitconnection);
                lcErrormessage = m_DALInitconnection.gcErrormessage;
                if (ErrorHelper.HasError(lcErrormessage))
                {
                    throw new Exception(lcErrormessage);
                }

                // A null, empty or whitespace-only PS04 name skips the second upload entirely.
                if (!string.IsNullOrWhiteSpace(lcPs04ImportFile))
                {
                    ftpservertransfer.WebRequestput.Serverfileupload(
                        "",
                        bllBase.getDownloadPath() + lcPs04ImportFile,
                        lcPs04ImportFile,
                        m_DALInitconnection);

                    lcErrormessage = m_DALInitconnection.gcErrormessage;
                    if (ErrorHelper.HasError(lcErrormessage))
                        throw new Exception(lcErrormessage);
                }

                // BeginTransaction needs gcConn to be open already; nothing in this method opens
                // it.
                objTran = m_DALInitconnection.gcConn.BeginTransaction();
                OracleCommand objCommand = m_DALInitconnection.gcConn.CreateCommand();

                // Branches are tested in order and the first match wins. Operation and GroupCode
                // are compared uppercased, so "nse_future" matches too. A null Operation or
                // GroupCode throws on ToUpper, and the catch turns that into the returned message.
                if (OptionName == "BG_FO")
                {
                    lcCurmsg = "p_import_message";
                    // NAPPROVEDSCRIPS == 1 lands here whatever Operation is, and the NSE group
                    // test comes before tnASBA. For example, GroupCode "nse" with tnASBA 1 still
                    // picks Proc_Import_Nse_Cash_Fo.
                    if (Operation.ToUpper().Equals("NSE_FUTURE") || NAPPROVEDSCRIPS == 1)
                    {
                        if (GroupCode.ToUpper().Equals("NSE"))
                            lcprocname = "Proc_Import_Nse_Cash_Fo";
                        else if (tnASBA == 1)
                        {
                            lcprocname = "Proc_Import_Exchng_BG_FO_ASBA";
                        }
                        else
                            lcprocname = "Proc_Import_Exchng_BG_FO";
                    }
                    else if (Operation.ToUpper().Equals("R-NSE_FUTURE") && (WapOperation ?? "").ToUpper().Equals("SEBI"))
                        lcprocname = "Proc_Import_Exchng_BG_FO_DUMMY";
                    else if (GroupCode.ToUpper().Equals("NSE") && Operation.ToUpper().Equals("R-NSE_FUTURE"))
                        lcprocname = "Proc_Import_Nse_Cash_Fo_r";
                    else if (Operation.ToUpper().Equals("BSE_FUTURE"))
                    {
                        lcprocname = "Proc_Import_Exchng_BG_FO_F";
                    }
                    else if (Operation.ToUpper().Equals("MCX_FUTURE"))
                    {
                        lcprocname = "Proc_Import_Exchng_BG_FO_M";
                    }
                    else if (Operation.ToUpper().Equals("BSE_CASH"))
                    {
                        lcprocname = "Proc_Import_Exchng_BG_FO_BC";
                    }
                    else if (Operation.ToUpper().Equals("SEBI") || Operation.ToUpper().Equals("R-MCX_FUTURE"))
                    {
                        lcprocname = "Proc_Import_Exchng_BG_FO_SEBI";
                    }
                    else if (!GroupCode.ToUpper().Equals("NSE") && Operation.ToUpper().Equals("R-NSE_FUTURE"))
                    {
                        lcprocname = "Proc_Import_Exchng_BG_FO_R";
                    }
                    else if (Operation.ToUpper().Equals("NSE_FUTURE") && !GroupCode.ToUpper().Equals("NSE") && FoBgFile == 1)
                    {
                        lcCurmsg = "p_import_message";
                        lcprocname = "Proc_Import_BG_NSE_FO";
                    }
                    else if (Operation.ToUpper().Equals("NSE_FUTURE") && (GroupCode.ToUpper().Equals("DALVEZO BROKING LIMITED") || GroupCode.ToUpper().Equals("DALVEZO CLEARING LTD") || GroupCode.ToUpper().Equals("DALVEZO BROKING") || GroupCode.ToUpper().Equals("DALVEZO COMMO") || GroupCode.ToUpper().Equals("DALVEZO ALTERNATE INVESTMENT LIMITE") || GroupCode.ToUpper().Equals("DALVEZO NBFC C CORP") || GroupCode.ToUpper().Equals("DALVEZO DRAREDEX") || GroupCode.ToUpper().Equals("OLD DALVEZO BROKING") || GroupCode.ToUpper() == "DALVEZO"))
                    {
                        lcCurmsg = "p_import_message";
                        lcprocname = "Proc_Import_BG_NSE_FO";
                    }
                    else if (Operation.ToUpper().Equals("NSE_FUTURE") && (GroupCode.ToUpper().Equals("TORRELIA") || GroupCode.ToUpper().Equals("TORRELIA BROKING") || GroupCode.ToUpper().Equals("TALROTRO")))
                    {
                        lcCurmsg = "p_import_message";
                        lcprocname = "Proc_Import_Exchng_BG_FO";
                    }
                }
                else if (OptionName == "BG_FO_CM")
                {
                    lcprocname = "Proc_Import_Exchng_BG_FO_CM";
                }
                else if (OptionName == "FDBG_FO")
                {
                    // Every FDBG_FO procedure takes the cursor path below. With NAPPROVEDSCRIPS ==
                    // 1 the BG_FO procedure is reused, so it also receives the two PS04 parameters
                    // added after the cursor.
                    lcCurmsg = "p_import_message";

                    if (NAPPROVEDSCRIPS == 1)
                        lcprocname = "Proc_Import_Exchng_BG_FO";
                    else if (Operation.ToUpper() == "R-NSE_FUTURE" && GroupCode.ToUpper() != "NSE")
                        lcprocname = "Proc_Import_Exchng_FBG_FO_C";
                    else if (Operation.ToUpper() == "R-NSE_FUTURE" && GroupCode.ToUpper() == "NSE")
                        lcprocname = "PROC_IMPORT_EXCHNG_FBG_FO_CUST";
                    else if (Operation.ToUpper() == "BSE_CASH" && GroupCode.ToUpper() == "NSE")
                        lcprocname = "Proc_Import_Exchng_FBG_FO_BC";
                    else if (Operation.ToUpper() == "NSE_FUTURE" && GroupCode.ToUpper() != "NSE")
                        lcprocname = "Proc_Import_Exchng_FBG_FO_N";
                    else if ((Operation.ToUpper() == "NSE_FUTURE" || Operation.ToUpper() == "NSE_CASH") && GroupCode.ToUpper() == "NSE")
                        lcprocname = "PROC_IMPORT_EXCHNG_FBG_FO_CUST";
                    else if (Operation.ToUpper() == "SEBI" && GroupCode.ToUpper() == "NSE")
                        lcprocname = "Proc_Import_Exchng_FBG_FO_S";
                    else if (Operation.ToUpper() == "MCX_FUTURE" && GroupCode.ToUpper() == "NSE")
                        lcprocname = "Proc_Import_Exchng_FBG_FO_MC";
                    else if (Operation.ToUpper() == "SEBI_1")
                        lcprocname = "Proc_Import_Exchng_FBG_FO_M";
                }
                else if (OptionName == "FDBG_FO_CM")
                {
                    // Exchange-specific operations are tested before the group tests. GroupCode
                    // "NSE" with NSE_FUTURE matches the NC branch first; any other group code with
                    // NSE_FUTURE falls through to the N branch.
                    lcCurmsg = "p_import_cm_message";
                    if (NAPPROVEDSCRIPS == 1)
                    {
                        lcprocname = "Proc_Import_Exchng_FBG_FO_CM";
                    }
                    else if (Operation.ToUpper().Equals("MCX_FUTURE"))
                    {
                        lcprocname = "Proc_Import_Exchng_FBG_CM_M";
                    }
                    else if (Operation.ToUpper().Equals("NCDEX_FUTURE"))
                    {
                        lcprocname = "Proc_Import_Exchng_FBG_CM_X";
                    }
                    else if (Operation.ToUpper().Equals("MCX_OPTION"))
                    {
                        lcprocname = "Proc_Import_Exchng_FBG_CM_D";
                    }
                    else if (Operation.ToUpper().Equals("SEBI"))
                    {
                        lcprocname = "Proc_Import_Exchng_FBG_CM_S";
                    }
                    else if (GroupCode.ToUpper().Equals("NSE") && (Operation.ToUpper().Equals("NSE_CASH") || Operation.ToUpper().Equals("NSE_FUTURE") || Operation.ToUpper().Equals("SEBI_1")))
                    {
                        lcprocname = "Proc_Import_Exchng_FBG_CM_NC";
                    }
                    else if (Operation.ToUpper().Equals("R-NSE_FUTURE") && GroupCode.ToUpper().Equals("NSE"))
                    {
                        lcprocname = "Proc_Import_Exchng_FBG_CM_RC";
                    }
                    else if (Operation.ToUpper().Equals("R-NSE_FUTURE"))
                    {
                        lcprocname = "Proc_Import_Exchng_FBG_CM_R";
                    }
                    else if (Operation.ToUpper().Equals("NSE_FUTURE"))
                    {
                        lcprocname = "Proc_Import_Exchng_FBG_CM_N";
                    }
                    else if (GroupCode.ToUpper().Equals("NSE") && (Operation.ToUpper().Equals("NSE_DEBT") || Operation.ToUpper().Equals("BSE_CASH")))
                    {
                        lcprocname = "Proc_Import_Exchng_FBG_CM_BC";
                    }
                }
                else if (OptionName == "CHEQUE")
                {
                    // In this block Segment, Operation and ExchCode are compared case-sensitively,
                    // while GroupCode is still uppercased. Segment "DPAT" selects the margin call
                    // procedure whatever the exchange.
                    if (Segment.Equals("DPAT"))
                    {
                        lcprocname = "PROC_IMPORT_MARGINCALL";
                    }
                    else
                    {
                        if (Operation.Equals("BSE_CASH") && GroupCode.ToUpper().Equals("NSE"))
                            lcprocname = "Proc_Import_Bse_Cash_Fo";
                        else if ((ExchCode.Equals("NSE") && Segment.Equals("FO")) || (ExchCode.Equals("NSEFO") && Segment.Equals("FO")))
                        {
                            lcprocname = "Proc_Import_NSE_Cash_FO";
                        }
                        else if (ExchCode.Equals("BSE") && GroupCode.ToUpper().Equals("NSE"))
                        {
                            lcprocname = "Proc_Import_BSE_FO";
                        }
                        else if (ExchCode.Equals("NSECD") && GroupCode.ToUpper().Equals("NSE"))
                        {
                            lcprocname = "Proc_Import_Nse_Cd";
                        }
                        else if (ExchCode.Equals("NSEFO") && GroupCode.ToUpper().Equals("NSE"))
                        {
                            lcprocname = "Proc_Import_Nse_Cd";
                        }
                        else if (ExchCode.Equals("NSECURR") && GroupCode.ToUpper().Equals("NSE"))
                        {
                            lcprocname = "Proc_Import_Nse_Cd";
                        }
                        else if (ExchCode.Equals("NSEIRD") && GroupCode.ToUpper().Equals("NSE"))
                        {
                            lcprocname = "Proc_Import_Nse_Cd";
                        }
                        else
                        {
                            // Any other exchange and segment pair throws after the transaction has
                            // begun. The exception text becomes the method's return value.
                            throw new Exception("Invlid Excchnage/Segment Pair in Import ");
                        }
                    }
                }
                else if (OptionName == "CHEQUE_NEG")
                {
                    lcprocname = "Proc_Import_Cheque_Neg";
                }
                else if (OptionName == "EXPORT_BOURSE")
                {
                    // Only MCX_FUTURE is tested, case-insensitively; every other Operation,
                    // including a null-safe mismatch, uses the custodial procedure.
                    if (Operation.ToUpper().Equals("MCX_FUTURE"))
                        lcprocname = "PROC_IMPORT_BOURSE_DP";
                    else
                        lcprocname = "PROC_IMPORT_BOURSE_CUSTODIAL";
                }
                // OracleCommand binds parameters by position unless BindByName is set, and it is
                // not set here. The order of the Parameters.Add calls below must therefore match
                // each procedure's signature.
                objCommand.CommandText = lcprocname;
                objCommand.CommandType = CommandType.StoredProcedure;
                objCommand.Transaction = objTran;
                // Six inputs only. FinancialYear is cut to its first four characters, which throws
                // if it is shorter. tranDate.Value throws when tranDate is null. The "/" in the
                // format is the current culture's date separator.
                if (OptionName == "BG_FO_CM")
                {
                    objCommand.Parameters.Add(new OracleParameter("p_firm_number", OracleDbType.Char)).Value = CurrUserObj.FirmNumber;
                    objCommand.Parameters.Add(new OracleParameter("p_financial_year", OracleDbType.Char)).Value = CurrUserObj.FinancialYear.Substring(0, 4);
                    objCommand.Parameters.Add(new OracleParameter("p_tran_date", OracleDbType.Char)).Value = tranDate.Value.ToString("dd/MM/yyyy");
                    objCommand.Parameters.Add(new OracleParameter("p_filename", OracleDbType.Char)).Value = FileName;
                    // Bound with the default input direction and the literal text p_proc_message
                    // as its value.
                    objCommand.Parameters.Add(new OracleParameter("o_proc_message", OracleDbType.Char)).Value = "p_proc_message";
                    objCommand.Parameters.Add(new OracleParameter("p_directorypath", OracleDbType.Char)).Value = Directorypath;
                }
                else
                {
                    bllBase.WriteLog("Params passed ", ExchCode + "," + GroupCode + "," + Vallan.ToString(), "ImportExchange");
                    objCommand.Parameters.Add(new OracleParameter("p_firm_number", OracleDbType.Char)).Value = CurrUserObj.FirmNumber;
                    // Unlike BG_FO_CM above, the full FinancialYear string is sent here.
                    objCommand.Parameters.Add(new OracleParameter("p_financial_year", OracleDbType.Char)).Value = CurrUserObj.FinancialYear;
                    // The two ASBA-related BG_FO cases use the parameter name p_exchange_code;
                    // every other procedure gets p_exch_code in the same position.
                    if (OptionName == "BG_FO" && ((lcprocname == "Proc_Import_Exchng_BG_FO" && NAPPROVEDSCRIPS == 1 && !GroupCode.ToUpper().Equals("NSE")) || lcprocname == "Proc_Import_Exchng_BG_FO_ASBA"))
                        objCommand.Parameters.Add(new OracleParameter("p_exchange_code", OracleDbType.Char)).Value = ExchCode;
                    else
                        objCommand.Parameters.Add(new OracleParameter("p_exch_code", OracleDbType.Char)).Value = ExchCode;
                    // Proc_Import_Nse_Cash_Fo is excluded by name, so only the SEBI procedure
                    // receives p_operation here.
                    if (OptionName == "BG_FO" && lcprocname != "Proc_Import_Nse_Cash_Fo" && (Operation.ToUpper().Equals("SEBI") || Operation.ToUpper().Equals("R-MCX_FUTURE")))
                    {
                        objCommand.Parameters.Add(new OracleParameter("p_operation", OracleDbType.Char)).Value = Operation;
                    }
                    if (OptionName == "EXPORT_BOURSE")
                    {
                        objCommand.Parameters.Add(new OracleParameter("p_operation", OracleDbType.Char)).Value = Operation;
                    }
                    // CHEQUE, FDBG_FO_CM and FDBG_FO procedures take no group name, so
                    // p_group_code moves up one position for them.
                    if (OptionName != "CHEQUE" && OptionName != "FDBG_FO_CM" && OptionName != "FDBG_FO")
                    {
                        objCommand.Parameters.Add(new OracleParameter("p_group_name", OracleDbType.Char)).Value = GroupName;
                    }
                    objCommand.Parameters.Add(new OracleParameter("p_group_code", OracleDbType.Char)).Value = GroupCode;
                    // Vallan is an int but is bound as an Oracle double.
                    objCommand.Parameters.Add(new OracleParameter("p_vallan", OracleDbType.Double)).Value = Vallan;
                    // These four options require tranDate; a null value throws here and ends in
                    // the catch.
                    if (OptionName == "CHEQUE" || OptionName == "FDBG_FO_CM" || OptionName == "CHEQUE_NEG" || OptionName == "FDBG_FO")
                    {
                        objCommand.Parameters.Add(new OracleParameter("p_tran_date", OracleDbType.Char)).Value = tranDate.Value.ToString("dd/MM/yyyy");
                    }
                    objCommand.Parameters.Add(new OracleParameter("p_filename", OracleDbType.Char)).Value = FileName;
                    if (OptionName == "FDBG_FO_CM" || OptionName == "BG_FO" || OptionName == "CHEQUE" || OptionName == "FDBG_FO")
                    {
                        // lcmainfilename is sent as the balance file name for these four options.
                        objCommand.Parameters.Add(new OracleParameter("p_balance_dmatpoa_file", OracleDbType.Char)).Value = lcmainfilename;
                    }
                    objCommand.Parameters.Add(new OracleParameter("p_directorypath", OracleDbType.Char)).Value = Directorypath;

                    // For these three options p_napprovedscrips always carries NAPPROVEDSCRIPS.
                    // Both branches of the condition add it with the same type and value.
                    if (OptionName == "FDBG_FO_CM" || OptionName == "FDBG_FO" || OptionName == "BG_FO")
                    {
                        if (OptionName == "BG_FO" && (
                            (!GroupCode.ToUpper().Equals("NSE") && Operation.ToUpper().Equals("R-NSE_FUTURE"))
                            || (Operation.ToUpper().Equals("NSE_FUTURE") && !GroupCode.ToUpper().Equals("NSE") && FoBgFile == 1)
                            || (Operation.ToUpper().Equals("NSE_FUTURE") && (GroupCode.ToUpper().Equals("DALVEZO BROKING LIMITED") || GroupCode.ToUpper().Equals("DALVEZO CLEARING LTD") || GroupCode.ToUpper().Equals("DALVEZO BROKING") || GroupCode.ToUpper().Equals("DALVEZO COMMO") || GroupCode.ToUpper().Equals("DALVEZO ALTERNATE INVESTMENT LIMITE") || GroupCode.ToUpper().Equals("DALVEZO NBFC C CORP") || GroupCode.ToUpper().Equals("DALVEZO DRAREDEX") || GroupCode.ToUpper().Equals("OLD DALVEZO BROKING") || GroupCode.ToUpper() == "DALVEZO"))
                            || (Operation.ToUpper().Equals("NSE_FUTURE") && (GroupCode.ToUpper().Equals("TORRELIA") || GroupCode.ToUpper().Equals("TORRELIA BROKING") || GroupCode.ToUpper().Equals("TALROTRO")))
                            ))
                        {
                            objCommand.Parameters.Add(new OracleParameter("p_napprovedscrips", OracleDbType.Int16)).Value = NAPPROVEDSCRIPS;
                        }
                        else
                        {
                            objCommand.Parameters.Add(new OracleParameter("p_napprovedscrips", OracleDbType.Int16)).Value = NAPPROVEDSCRIPS;
                        }
                    }

                    // The p_dpoption slot holds membercode as text for EXPORT_BOURSE and a fixed 0
                    // as Int16 for CHEQUE_NEG.
                    if (OptionName == "EXPORT_BOURSE")
                    {
                        objCommand.Parameters.Add(new OracleParameter("p_dpoption", OracleDbType.Char)).Value = membercode;
                    }
                    else if (OptionName == "CHEQUE_NEG")
                    {
                        objCommand.Parameters.Add(new OracleParameter("p_dpoption", OracleDbType.Int16)).Value = 0;
                    }
                }

                // This decides between the cursor path and the non-query path. BG_FO procedures
                // missing from this list, such as the DUMMY and R variants, run as non-query. So
                // do BG_FO_CM, CHEQUE_NEG and EXPORT_BOURSE.
                if ((OptionName == "BG_FO" && (lcprocname == "Proc_Import_Exchng_BG_FO" || lcprocname == "Proc_Import_Exchng_BG_FO_ASBA" || lcprocname == "Proc_Import_Nse_Cash_Fo" || lcprocname == "Proc_Import_Exchng_BG_FO_SEBI" || lcprocname == "Proc_Import_Nse_Cash_Fo_r" || lcprocname == "Proc_Import_Exchng_BG_FO_BC" || lcprocname == "Proc_Import_Exchng_BG_FO_M" || lcprocname == "Proc_Import_Exchng_BG_FO_F" || lcprocname == "Proc_Import_BG_NSE_FO"))
                    || OptionName == "FDBG_FO_CM" || OptionName == "FDBG_FO" || OptionName == "CHEQUE")
                {
                    // These six BG_FO procedures are the same six checked again for the PS04
                    // parameters below. Their tail order is tnAddtoHavala, tnAddtoMarket,
                    // OutputParam, o_number_of_rows, p_ps04_file, p_ps04_mainfile, MessageParam,
                    // then the cursor.
                    if (OptionName == "BG_FO" && (lcprocname == "Proc_Import_Nse_Cash_Fo" || lcprocname == "Proc_Import_Exchng_BG_FO_SEBI" || lcprocname == "Proc_Import_Nse_Cash_Fo_r" || lcprocname == "Proc_Import_Exchng_BG_FO_BC" || lcprocname == "Proc_Import_Exchng_BG_FO_M" || lcprocname == "Proc_Import_Exchng_BG_FO_F"))
                    {
                        bllBase.FileWrite(
                            "Params pass to new procedure ",
                            "tnAddtoHavala=" + tnAddtoHavala.ToString() +
                            "," + tnAddtoMarket.ToString());

                        objCommand.Parameters.Add(new OracleParameter("tnAddtoHavala", OracleDbType.Int32)).Value = tnAddtoHavala;
                        objCommand.Parameters.Add(new OracleParameter("tnAddtoMarket", OracleDbType.Int32)).Value = tnAddtoMarket;
                    }
                    // OutputParam returns a file name. When it is non-blank, that file is
                    // downloaded from the server after the commit.
                    loReturnTextParam = new OracleParameter("OutputParam", OracleDbType.Char, 2000);
                    loReturnTextParam.Direction = ParameterDirection.Output;
                    objCommand.Parameters.Add(loReturnTextParam);

                    loReturnValueParam = new OracleParameter("o_number_of_rows", OracleDbType.Int32, 2000);
                    loReturnValueParam.Direction = ParameterDirection.Output;
                    objCommand.Parameters.Add(loReturnValueParam);

                    if (OptionName == "BG_FO" && (lcprocname == "Proc_Import_Nse_Cash_Fo" || lcprocname == "Proc_Import_Exchng_BG_FO_SEBI" || lcprocname == "Proc_Import_Nse_Cash_Fo_r" || lcprocname == "Proc_Import_Exchng_BG_FO_BC" || lcprocname == "Proc_Import_Exchng_BG_FO_M" || lcprocname == "Proc_Import_Exchng_BG_FO_F"))
                    {
                        // For these procedures the cursor is renamed to p_ps04_message, replacing
                        // the p_import_message set earlier.
                        lcCurmsg = "p_ps04_message";
                        objCommand.Parameters.Add(new OracleParameter("p_ps04_file", OracleDbType.Char)).Value = lcPs04ImportFile;
                        objCommand.Parameters.Add(new OracleParameter("p_ps04_mainfile", OracleDbType.Char)).Value = lcPs04MainFilename;
                    }
                    // CHEQUE sets no cursor name during selection, so it gets one here.
                    if (OptionName == "CHEQUE")
                        lcCurmsg = "p_cheque_message";

                    loReturnMsgParam = new OracleParameter("MessageParam", OracleDbType.Char, 2000);
                    loReturnMsgParam.Direction = ParameterDirection.Output;
                    objCommand.Parameters.Add(loReturnMsgParam);

                    // The name always comes from lcCurmsg, and a data adapter Fill turns this
                    // cursor into the first result table.
                    loProcMessage = new OracleParameter(lcCurmsg, OracleDbType.RefCursor);
                    loProcMessage.Direction = ParameterDirection.Output;
                    objCommand.Parameters.Add(loProcMessage);

                    // This is tested on the procedure name alone, so it covers BG_FO and FDBG_FO
                    // with NAPPROVEDSCRIPS 1. Here the PS04 values go after the cursor, not before
                    // MessageParam. Null or whitespace names are sent as empty strings.
                    if (lcprocname == "Proc_Import_Exchng_BG_FO")
                    {
                        if (string.IsNullOrWhiteSpace(lcPs04ImportFile))
                            lcPs04ImportFile = "";

                        if (string.IsNullOrWhiteSpace(lcPs04MainFilename))
                            lcPs04MainFilename = "";

                        objCommand.Parameters.Add(new OracleParameter("p_ps04_importfile", OracleDbType.Char)).Value = lcPs04ImportFile;

                        objCommand.Parameters.Add(new OracleParameter("p_ps04_main_filename", OracleDbType.Char)).Value = lcPs04MainFilename;
                    }

                    OracleDataAdapter oadapter = new OracleDataAdapter(objCommand);

                    DataSet ldsret = new DataSet();
                    bllBase.FileWrite("ImportExchange", "Before Execute");
                    // Fill runs the procedure and loads the ref cursor into ldsret. Because the
                    // connection is already open, Fill leaves it open.
                    int rows = oadapter.Fill(ldsret);

                    // The commit happens before the outputs are read and before any download, so a
                    // later download failure cannot undo the imported data.
                    objTran.Commit();
                    objTran = null;
                    bllBase.FileWrite("ImportExchange", "After Execute");
                    // Without a returned table, loResponse keeps the empty table created at the
                    // start.
                    if (ldsret != null && ldsret.Tables.Count > 0 && ldsret.Tables[0] != null)
                        loResponse = ldsret.Tables[0];

                    // Trim removes padding from the fixed-width Char outputs before they are used
                    // as file names.
                    lcReturnTextValue = Convert.ToString(loReturnTextParam.Value).Trim();
                    // A non-numeric row count leaves lnReturnValue at 0, because TryParse sets it
                    // to 0 on failure.
                    bool isNumerical = int.TryParse(Convert.ToString(loReturnValueParam.Value), out lnReturnValue);
                    lcReturnMsgValue = Convert.ToString(loReturnMsgParam.Value).Trim();
                    bllBase.FileWrite("ImportExchange", "lcReturnTextValue : " + lcReturnTextValue + "," + lcReturnMsgValue + "," + lnReturnValue);

                    if (!string.IsNullOrWhiteSpace(lcReturnTextValue))
                    {
                        // The file named by OutputParam is fetched into the local download path
                        // under the same name, and the status is again read from gcErrormessage.
                        ftpservertransfer.WebRequestput.Serverfiledownload("", lcReturnTextValue, "", bllBase.getDownloadPath() + lcReturnTextValue, m_DALInitconnection);
                        lcErrormessage = m_DALInitconnection.gcErrormessage;
                        bllBase.FileWrite("ImportExchange", "Download status :" + lcErrormessage);
                        // The text file name is kept only when the download status begins with
                        // "EX"; the MessageParam file is then fetched as well. Any other status,
                        // including an empty one, blanks lcReturnTextValue, so the caller sees no
                        // file name.
                        if (!string.IsNullOrWhiteSpace(lcErrormessage) && lcErrormessage.Substring(0, 2) == "EX")
                        {
                            ftpservertransfer.WebRequestput.Serverfiledownload("", lcReturnMsgValue, "", bllBase.getDownloadPath() + lcReturnMsgValue, m_DALInitconnection);
                            lcErrormessage = m_DALInitconnection.gcErrormessage;
                            bllBase.FileWrite("ImportExchange", "lcReturnMsgValue download status :" + lcErrormessage);
                            if (ErrorHelper.HasError(lcErrormessage))
                                throw new Exception(lcErrormessage);
                        }
                        else
                            lcReturnTextValue = "";
                    }

                    bllBase.FileWrite(
                              "ImportExchange",
                              "OutputParam=" + lcReturnTextValue + "," + lnReturnValue + "," + lcReturnMsgValue + "," + DateTime.Now.ToString());

                    // For example, a blank text value, 12 rows and message "ok" return
                    // "OutputParam=,12,ok". Callers split this on the commas, so a comma inside a
                    // value would shift the fields.
                    return "OutputParam=" + lcReturnTextValue + "," + lnReturnValue + "," + lcReturnMsgValue;
                }

                // The non-query path returns the same fixed status text whatever number of rows
                // the procedure reports.
                int retvalue = objCommand.ExecuteNonQuery();
                objTran.Commit();
                status = "Import completed";
                return status;
            }
            catch (Exception ex)
            {
                // tranDate is logged with its default formatting, and it logs as empty when null.
                bllBase.FileWrite(
                    "ImportExchange Error",
                    lcprocname + "," + ExchCode + "," + Operation + "," + GroupCode + "," + Vallan + "," +
                    tranDate + "," + FileName + "," + ex.Message + "," + ex.StackTrace);

                // objTran is null when an upload failed, so rollback is attempted only once a
                // transaction exists. It is also cleared after the commit, so a failure in the
                // output download attempts no rollback here.
                if (objTran != null)
                    objTran.Rollback();
                // Every exception from the try ends up here, so the caller receives the error as
                // the returned string rather than as a thrown exception.
                status = ex.Message;
            }
            finally
            {
                // The connection is killed on every path, including after a successful return, so
                // m_DALInitconnection cannot be reused after this call.
                DBConnection.Kill(m_DALInitconnection);
            }

            return status;
        }
    }
}
