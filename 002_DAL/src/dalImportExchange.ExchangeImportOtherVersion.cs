/*
 * Runs one stored procedure per import request and reports the outcome as a string. The chosen
 * option name picks a branch, and the operation, group code, exchange, segment and the FoBgFile
 * flag within it pick the procedure. Two parameter sets follow. The client-upload option gets its
 * own set, and every other option gets a common core plus extra parameters chosen by option. The
 * command runs with ExecuteNonQuery, and "Success" or the exception message is returned; failures
 * are never rethrown. The database handle is stored on the instance field lDatabase, so each call
 * replaces it before use.
 */
using Microsoft.Practices.EnterpriseLibrary.Data;
using System;
using System.Data;
using System.Data.Common;
using System.ServiceModel;
using AldeRia;

namespace DAL
{
   public partial class dalImportExchange
    {
        /// <summary>
        /// Returns "Success" when the procedure runs without error, otherwise the exception's
        /// message, so callers must compare the result text. tranDate must have a value for client
        /// upload, LTCM details, wrapper and obligation, because those paths read tranDate.Value. A
        /// null there throws InvalidOperationException, which the catch turns into the returned
        /// message. membercode is only sent for the terminal option, and WapOperation is only read
        /// in the first limit test.
        /// </summary>
        public string ImportExchange(string ExchCode, string Operation, string GroupName, string GroupCode, int Vallan, string Segment, string FileName, string Directorypath, string OptionName,int FoBgFile,string lcmainfilename,DateTime? tranDate = null,string membercode = null,string WapOperation=null)
        {
            //variable intialization
            string returnvalue = string.Empty;
            string mcdate = string.Empty;
            // Fetched for the current user on every call and kept on the shared field that all
            // later lines use.
            lDatabase = DBHelper.GetDatabase(CurrUserObj);
            // Starts as null so the finally block can tell whether a command was ever created
            // before disposing it.
            DbCommand DetailCmd = null;
            try
            {
                // OptionName is matched with ordinal ==, so it must match the constant's case
                // exactly. Operation and GroupCode are upper-cased first, so a null in either one
                // throws NullReferenceException, which reaches the catch. Within this branch the
                // first matching test wins, and if none matches, DetailCmd stays null.
                if ((OptionName == CommonBase.IMPORTLIMIT))
                {
                    // This test comes before every other limit branch, so an INSERT with
                    // WapOperation UPDATEINSERT goes to this procedure whatever the GroupCode.
                    // A null WapOperation does not match UPDATEINSERT and falls through to the
                    // later branches.
                    if (Operation.ToUpper().Equals(CommonBase.INSERT) && WapOperation != null && WapOperation.ToUpper().Equals(CommonBase.UPDATEINSERT))
                    {
                        DetailCmd = lDatabase.GetStoredProcCommand("[PKG_IMPORTLTCM.SP_IMPORT_LITMIIMPORT]");
                    }
                    else if (Operation.ToUpper().Equals(CommonBase.Delete))
                    {
                        DetailCmd = lDatabase.GetStoredProcCommand("[PKG_IMPORTLTCM.SP_IMPORT_LITMIIMPORTDELETE]");
                    }
                    else if (Operation.ToUpper().Equals(CommonBase.DeleteByFilename))
                    {
                        DetailCmd = lDatabase.GetStoredProcCommand("[PKG_IMPORTLTCM.SP_IMPORT_LITMIIMPORTDELETEBYFILENAME]");
                    }
                    else if (Operation.ToUpper().Equals(CommonBase.ShowData))
                    {
                        DetailCmd = lDatabase.GetStoredProcCommand("[PKG_IMPORTLTCM.SP_IMPORT_LITMIIMPORTSELECT]");
                    }
                    else if (Operation.ToUpper().Equals(CommonBase.UpdateData))
                    {
                        DetailCmd = lDatabase.GetStoredProcCommand("[PKG_IMPORTLTCM.SP_IMPORT_LITMIIMPORTUPDATE]");
                    }
                    else if (Operation.ToUpper().Equals(CommonBase.INSERTAPPEND))
                    {
                        DetailCmd = lDatabase.GetStoredProcCommand("[PKG_IMPORTLTCM.SP_IMPORT_LITMIIMPISRTAPPEND]");
                    }
                    else if (Operation.ToUpper().Equals(CommonBase.UPDATEINSERT) || Operation.ToUpper().Equals("CLEARANCELIMIT"))
                    {
                        // UPDATEINSERT and CLEARANCELIMIT are the only limit operations that also
                        // get the OPERATION parameter added further down.
                        DetailCmd = lDatabase.GetStoredProcCommand("");
                    }
                    else if (GroupCode.ToUpper().Equals(CommonBase.IMPORTLOBDETAILS) && (Operation.ToUpper().Equals(CommonBase.INSERT) || Operation.ToUpper().Equals(CommonBase.UPDATE) || Operation.ToUpper().Equals(CommonBase.UPDATEAPPEND) || Operation.ToUpper().Equals(CommonBase.UPDATEDETAILS)))
                    {
                        DetailCmd = lDatabase.GetStoredProcCommand("[PKG_IMPORTLTCM.SP_IMPORT_UCCDETAILSUPDATE]");
                    }
                    else if (Operation.ToUpper().Equals(CommonBase.INSERT) && !GroupCode.ToUpper().Equals(CommonBase.IMPORTLOBDETAILS))
                    {
                        DetailCmd = lDatabase.GetStoredProcCommand("[PKG_IMPORTLTCM.SP_IMPORT_LITM_MASTER_REF_INSERT]");
                    }
                    else if (Operation.ToUpper().Equals(CommonBase.UPDATE) && FoBgFile == 1 && !GroupCode.ToUpper().Equals(CommonBase.IMPORTLOBDETAILS))
                    {
                        DetailCmd = lDatabase.GetStoredProcCommand("[PKG_IMPORTLTCM.SP_IMPORT_fOBgUPDATE]");
                    }
                    else if (Operation.ToUpper().Equals(CommonBase.UPDATE) && (GroupCode.ToUpper().Equals("LITMIN") || GroupCode.ToUpper().Equals("LITMLT") || GroupCode.ToUpper().Equals("LITMOA") || GroupCode.ToUpper().Equals("LITMMA") || GroupCode.ToUpper().Equals("LITMMKTDEPO") || GroupCode.ToUpper().Equals("LITMMKTMFIN") || GroupCode.ToUpper().Equals("LITMMKTMAST") || GroupCode.ToUpper().Equals("LITMMKTFIN")))
                    {
                        DetailCmd = lDatabase.GetStoredProcCommand("[PKG_IMPORTLTCM.SP_IMPORT_fOBgUPDATE]");
                    }
                    else if (((Operation.ToUpper().Equals(CommonBase.UPDATE))) && (GroupCode.ToUpper().Equals("LITMMSTRR") || GroupCode.ToUpper().Equals("LITMDDE")))
                    {
                        DetailCmd = lDatabase.GetStoredProcCommand("[PKG_IMPORTLTCM.SP_IMPORT_LITM_MASTER_REF_UPDATE]");
                    }
                }
                else if (OptionName == CommonBase.IMPORTCLIENTUPLOAD)
                {
                    // This option takes the separate parameter set built in the first branch
                    // below.
                    DetailCmd = lDatabase.GetStoredProcCommand("");
                }
                else if ((OptionName == CommonBase.IMPORTOBLIGATION))
                {
                    // Insert and update are split by whether GroupCode is the LOB details code.
                    // INSERTAPPEND and UPDATEAPPEND are accepted only with that code, so
                    // INSERTAPPEND on any other group code matches no branch.
                    if (Operation.ToUpper() == CommonBase.INSERT && GroupCode.ToUpper() != CommonBase.IMPORTLOBDETAILS)
                        DetailCmd = lDatabase.GetStoredProcCommand("[PKG_IMPORTLTCM.SP_IMPORT_OBLIINS]");
                    else if (((Operation.ToUpper() == CommonBase.INSERT) || (Operation.ToUpper() == CommonBase.INSERTAPPEND)) && GroupCode.ToUpper() == CommonBase.IMPORTLOBDETAILS)
                        DetailCmd = lDatabase.GetStoredProcCommand("[PKG_IMPORTLTCM.SP_IMPORT_OBLIDETAILSINS]");
                    else if (Operation.ToUpper() == CommonBase.UPDATE && GroupCode.ToUpper() != CommonBase.IMPORTLOBDETAILS)
                        DetailCmd = lDatabase.GetStoredProcCommand("[PKG_IMPORTLTCM.SP_IMPORT_OBLIUPD]");
                    else if (((Operation.ToUpper() == CommonBase.UPDATE) || (Operation.ToUpper() == CommonBase.UPDATEAPPEND)) && GroupCode.ToUpper() == CommonBase.IMPORTLOBDETAILS)
                        DetailCmd = lDatabase.GetStoredProcCommand("");
                    else if (Operation.ToUpper() == CommonBase.UPDATEINSERT && GroupCode.ToUpper() == CommonBase.IMPORTLOBDETAILS)
                        DetailCmd = lDatabase.GetStoredProcCommand("");
                    else if (Operation.ToUpper() == CommonBase.ShowData && GroupCode.ToUpper() == CommonBase.IMPORTLOBDETAILS)
                        DetailCmd = lDatabase.GetStoredProcCommand("");
                }
                else if (OptionName == CommonBase.IMPORTLTCMDETAILS)
                {
                    // Order decides ties. ShowData, DeleteByFilename, UpdateData and UPDATEINSERT
                    // are taken whatever the group code. A LOB details UPDATE is caught by the
                    // group-code test before the plain UPDATE test.
                    if (Operation.ToUpper().Equals(CommonBase.ShowData))
                    {
                        DetailCmd = lDatabase.GetStoredProcCommand("");
                    }
                    else if (Operation.ToUpper().Equals(CommonBase.DeleteByFilename))
                    {
                        DetailCmd = lDatabase.GetStoredProcCommand("");
                    }
                    else if (Operation.ToUpper().Equals(CommonBase.UpdateData))
                    {
                        DetailCmd = lDatabase.GetStoredProcCommand("");
                    }
                    else if (Operation.ToUpper().Equals(CommonBase.UPDATEINSERT))
                    {
                        DetailCmd = lDatabase.GetStoredProcCommand("");
                    }
                    else if (GroupCode.ToUpper().Equals(CommonBase.IMPORTLOBDETAILS) && (Operation.ToUpper().Equals(CommonBase.UPDATEAPPEND) || Operation.ToUpper().Equals(CommonBase.UPDATE) || Operation.ToUpper().Equals(CommonBase.UPDATEDETAILS)))
                    {
                        DetailCmd = lDatabase.GetStoredProcCommand("");
                    }
                    else if (Operation.ToUpper().Equals(CommonBase.INSERT))
                    {
                        DetailCmd = lDatabase.GetStoredProcCommand("");
                    }
                    else if (Operation.ToUpper().Equals(CommonBase.UPDATE))
                    {
                        DetailCmd = lDatabase.GetStoredProcCommand("");
                    }
                    else if (GroupCode.ToUpper().Equals(CommonBase.IMPORTLOBDETAILS) && (Operation.ToUpper().Equals(CommonBase.INSERTDETAILS) || Operation.ToUpper().Equals(CommonBase.INSERTAPPEND)))
                    {
                        DetailCmd = lDatabase.GetStoredProcCommand("");
                    }
                }
                else if (OptionName == CommonBase.IMPORTEXPOSURE)
                {
                    // These comparisons use Equals without ToUpper, so Operation, ExchCode and
                    // Segment must match the constants' case. Tests run in order, so ICEX with the
                    // NOM segment is taken by its segment branch before any group-code test. A
                    // combination matching nothing throws, and the catch returns that message.
                    if (Operation.Equals(CommonBase.INSERTAPPEND) && GroupCode.ToUpper().Equals(CommonBase.IMPORTLOBDETAILS))
                        DetailCmd = lDatabase.GetStoredProcCommand("[PKG_IMPORTLTCM.SP_IMPORT_EXPLOBINSERTAPPEND]");
                    else if (ExchCode.Equals(CommonBase.NCDEX) && Segment.Equals(CommonBase.NOM))
                        DetailCmd = lDatabase.GetStoredProcCommand("[PKG_IMPORTLTCM.SP_IMPORT_NCDEXIMPORT]");
                    else if (ExchCode.Equals(CommonBase.ICEX) && Segment.Equals(CommonBase.NOM))
                        DetailCmd = lDatabase.GetStoredProcCommand("[PKG_IMPORTLTCM.SP_IMPORT_ICEXIMPORT]");
                    else if (ExchCode.Equals(CommonBase.MCX) && GroupCode.ToUpper().Equals(CommonBase.IMPORTLOBDETAILS))
                        DetailCmd = lDatabase.GetStoredProcCommand("[PKG_IMPORTLTCM.SP_IMPORT_MCXEXPOSURE]");
                    else if (ExchCode.Equals(CommonBase.CDSL) && GroupCode.ToUpper().Equals(CommonBase.IMPORTLOBDETAILS))
                        DetailCmd = lDatabase.GetStoredProcCommand("[PKG_IMPORTLTCM.SP_IMPORT_CDSLSLUMPEXPOSURE]");
                    else if (ExchCode.Equals(CommonBase.ICEX) && GroupCode.ToUpper().Equals(CommonBase.IMPORTLOBDETAILS))
                        DetailCmd = lDatabase.GetStoredProcCommand("[PKG_IMPORTLTCM.SP_IMPORT_NSDLSLUMPEXPOSURE]");
                    else if (ExchCode.Equals(CommonBase.NSDL) && GroupCode.ToUpper().Equals(CommonBase.IMPORTLOBDETAILS))
                        DetailCmd = lDatabase.GetStoredProcCommand("[PKG_IMPORTLTCM.SP_IMPORT_NSDLSLUMPEXPOSURE]");
                    else if (ExchCode.Equals(CommonBase.DEPOSITORY) && GroupCode.ToUpper().Equals(CommonBase.IMPORTLOBDETAILS))
                        DetailCmd = lDatabase.GetStoredProcCommand("");
                    else
                        throw new Exception("Pending for the Development");
                }
                else if (OptionName == CommonBase.IMPORTWRAPPER)
                {
                    DetailCmd = lDatabase.GetStoredProcCommand("");
                }
                else if (OptionName == CommonBase.IMPORTTERMINAL)
                {
                    // ShowData selects the listing procedure; every other operation, including an
                    // unrecognised one, goes to the detail insert.
                    if (Operation.ToUpper().Equals(CommonBase.ShowData))
                    {
                        DetailCmd = lDatabase.GetStoredProcCommand("[PKG_IMPORTLTCM.SP_IMPORT_TERMINALSELECT]");
                    }
                    else
                    {
                        DetailCmd = lDatabase.GetStoredProcCommand("[PKG_IMPORTLTCM.SP_IMPORT_TERMINALDETAILINS]");
                    }
                }
                // Client upload sends the financial year under FINANCIALYEAR rather than YEAR and
                // sends no exchange code. It also fixes the terminal id to "ADMIN".
                if (OptionName == CommonBase.IMPORTCLIENTUPLOAD)
                {
                    lDatabase.AddInParameter(DetailCmd, StoreProcedureKeyColumn.FIRMID, DbType.String, CurrUserObj.FirmNumber);                        
                    // Only the first four characters are sent. A FinancialYear shorter than four
                    // characters makes Substring throw ArgumentOutOfRangeException, which the
                    // catch returns as the message.
                    lDatabase.AddInParameter(DetailCmd, StoreProcedureKeyColumn.FINANCIALYEAR, DbType.String, CurrUserObj.FinancialYear.Substring(0,4));                          
                    lDatabase.AddInParameter(DetailCmd, StoreProcedureKeyColumn.CLIENT_UPLOAD_DATE, DbType.String, tranDate.Value.ToString("yyyy-MM-dd"));
                    lDatabase.AddInParameter(DetailCmd, StoreProcedureKeyColumn.FILENAME, DbType.String, FileName);
                    lDatabase.AddInParameter(DetailCmd, StoreProcedureKeyColumn.TERMINALID, DbType.String, "ADMIN");
                    lDatabase.AddInParameter(DetailCmd, StoreProcedureKeyColumn.FILEPATH, DbType.String, Directorypath);
                }
                else
                {
                    lDatabase.AddInParameter(DetailCmd, StoreProcedureKeyColumn.FIRMID, DbType.String, CurrUserObj.FirmNumber);
                    // Exposure imports receive the full FinancialYear string, and every other
                    // option receives its first four characters.
                    lDatabase.AddInParameter(DetailCmd, StoreProcedureKeyColumn.YEAR, DbType.String, (OptionName == CommonBase.IMPORTEXPOSURE ? CurrUserObj.FinancialYear : CurrUserObj.FinancialYear.Substring(0,4)));
                    lDatabase.AddInParameter(DetailCmd, StoreProcedureKeyColumn.EXCHCODE, DbType.String, ExchCode);

                    // Pairs with the limit branch that handles UPDATEINSERT or CLEARANCELIMIT; no
                    // other limit operation sends OPERATION.
                    if ((OptionName == CommonBase.IMPORTLIMIT && (Operation.ToUpper().Equals(CommonBase.UPDATEINSERT) || Operation.ToUpper().Equals("CLEARANCELIMIT"))))
                    {
                        lDatabase.AddInParameter(DetailCmd, StoreProcedureKeyColumn.OPERATION, DbType.String, Operation);
                    }

                    if (OptionName == CommonBase.IMPORTTERMINAL)
                    {
                        lDatabase.AddInParameter(DetailCmd, StoreProcedureKeyColumn.OPERATION, DbType.String, Operation);
                    }

                    // GROUPNAME is left out for exposure, LTCM details and obligation, and sent
                    // for limit, wrapper and terminal.
                    if (OptionName != CommonBase.IMPORTEXPOSURE && OptionName != CommonBase.IMPORTLTCMDETAILS && OptionName != CommonBase.IMPORTOBLIGATION)
                    {
                        lDatabase.AddInParameter(DetailCmd, StoreProcedureKeyColumn.GROUPNAME, DbType.String, GroupName);
                    }

                    lDatabase.AddInParameter(DetailCmd, StoreProcedureKeyColumn.GROUPCODE, DbType.String, GroupCode);
                    // The integer Vallan is declared as Double for the procedure, so for example 5
                    // is sent as 5.0.
                    lDatabase.AddInParameter(DetailCmd, StoreProcedureKeyColumn.VALUE1, DbType.Double, Vallan);

                    // These three options need tranDate, formatted as year-month-day digits, for
                    // example 2 for the month becomes "02".
                    if (OptionName == CommonBase.IMPORTLTCMDETAILS || OptionName == CommonBase.IMPORTWRAPPER || OptionName == CommonBase.IMPORTOBLIGATION)
                    {
                        lDatabase.AddInParameter(DetailCmd, StoreProcedureKeyColumn.CLIENT_UPLOAD_DATE, DbType.String, tranDate.Value.ToString("yyyy-MM-dd"));
                    }                        
                    lDatabase.AddInParameter(DetailCmd, StoreProcedureKeyColumn.FILENAME, DbType.String, FileName);

                    // lcmainfilename travels as the PORTFOLIO parameter, and only for these four
                    // options.
                    if ((OptionName == CommonBase.IMPORTLTCMDETAILS || OptionName == CommonBase.IMPORTLIMIT || OptionName == CommonBase.IMPORTEXPOSURE || OptionName == CommonBase.IMPORTOBLIGATION))
                    {
                        lDatabase.AddInParameter(DetailCmd, StoreProcedureKeyColumn.PORTFOLIO, DbType.String, lcmainfilename);
                    }

                    lDatabase.AddInParameter(DetailCmd, StoreProcedureKeyColumn.FILEPATH, DbType.String, Directorypath);

                    if (OptionName == CommonBase.IMPORTTERMINAL)
                    {
                        // membercode defaults to null when the caller omits it.
                        lDatabase.AddInParameter(DetailCmd, StoreProcedureKeyColumn.MEMBERID, DbType.String, membercode);
                    }

                    // This repeats the exchange and segment test of the ICEX exposure branch, so
                    // only that procedure receives UCCLOADED = 0. Wrapper imports instead receive
                    // WRAPPERCLOAD = 0.
                    if (OptionName == CommonBase.IMPORTEXPOSURE && ExchCode.Equals(CommonBase.ICEX) && Segment.Equals(CommonBase.NOM))
                        lDatabase.AddInParameter(DetailCmd, StoreProcedureKeyColumn.UCCLOADED, DbType.Int16, 0);                            
                    else if (OptionName == CommonBase.IMPORTWRAPPER)
                        lDatabase.AddInParameter(DetailCmd, StoreProcedureKeyColumn.WRAPPERCLOAD, DbType.Int16, 0);
                }

                // The affected-row count is not checked, so "Success" means only that execution
                // raised no exception.
                int i = lDatabase.ExecuteNonQuery(DetailCmd);
                returnvalue =  "Success";
                return returnvalue;
            }
            catch (Exception ex)
            {
                // Every failure becomes a return value here, including selection, parameter and
                // database errors, and the exception is not rethrown.
                returnvalue = ex.Message;
            }
            finally
            {
                // Runs after both the successful return and the catch, so the command is released
                // on every path that created it.
                if (DetailCmd != null)
                    DetailCmd.Dispose();
            }
            // Reached only after an exception, and it returns the message stored in the catch.
            return returnvalue;
        }
    }
}
