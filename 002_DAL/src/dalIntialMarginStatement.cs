/*
 * Produces initial margin data through the Initmargin calculation object: a client list, a .dat
 * file of filtered clients, and the full initial margin DataSet. The constructor sets up the
 * shared mobjldcommanclass connection. Each method passes that object to the calculation and then
 * reads its gcErrormessage to detect failure. The list and statement methods first record an
 * option-history entry under program id 859. Every method runs DBConnection.Kill on the shared
 * object in its finally block. Caught exceptions are rethrown as new Exceptions that carry only
 * the message text.
 */
using Ldcommon;
using Microsoft.Win32;
using Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.IO;

namespace DAL
{
    public class dalIntialMarginStatement
    {

        #region "Global Variables"

        /// <summary>
        /// Holds the error text read from the library after the latest calculation call.
        /// </summary>
        String mErrormsg;
        /// <summary>
        /// Library instance created once per object and passed to every calculation call; its
        /// gcErrormessage is where failures show up.
        /// </summary>
        ldclasslibrary mobjldcommanclass = null;
        Model.modUser mCurrentUserObj = null;
        /// <summary>
        /// History text built by Initialmargin, including the client filter used.
        /// </summary>
        string mcLoggedHistory = string.Empty;
        #endregion


        #region " Constructor "

        public dalIntialMarginStatement(Model.modUser currUser)
        {
            mobjldcommanclass = new ldclasslibrary();

            mCurrentUserObj = currUser;

            string connstr = DBConnection.Initconnection(currUser, mobjldcommanclass);
        }
        #endregion
        /// <summary>
        /// Records an option-history entry, then returns the client list that the initial margin
        /// calculation builds from the order criteria, settlement string, client code and name
        /// ranges, and client filter.
        /// </summary>
        public DataTable InitialMarginClientlist(Int32 tnAngleselection,
                                                  string tcOrdercriteria, string tcFostring,
                                                  string tcStartclientcode, string tcEndclientcode,
                                                  string tcStartclientname, string tcEndclientname,
                                                  string tcClientfilter)
        {
            try
            {

                string loglThis = "InitialMarginStatement";
                short cPrgmIdn = 859;

                dalLDClassLibrary objldclass = new dalLDClassLibrary(mCurrentUserObj);
                // The history row is written before the list is fetched, so it is recorded even if
                // the fetch fails.
                objldclass.OptionHistory("INSERT", loglThis, cPrgmIdn, "Loaded Client List", "", "", 0);

                DataTable ldtbl = new DataTable();

                Ldcommon.ldclasslibrary objalderia = new Ldcommon.ldclasslibrary();

                Initmargin.Initmargincalc objinitmar = new Initmargin.Initmargincalc();

                // The list is requested with the fixed type "IMRG", a zero second argument and an
                // empty string in the third slot.
                ldtbl = objinitmar.getClientlisttable(tnAngleselection, 0, "", tcOrdercriteria, tcFostring, "IMRG", mobjldcommanclass, tcStartclientcode, tcEndclientcode, tcStartclientname, tcEndclientname, tcClientfilter);




                mErrormsg = mobjldcommanclass.gcErrormessage;
                if (ErrorHelper.HasError(mErrormsg))
                {
                    throw new Exception(mErrormsg);
                }


                return ldtbl;


            }
            catch (Exception ex)
            {

                throw new Exception(ex.Message);
            }
            finally
            {

                DBConnection.Kill(mobjldcommanclass);

            }

        }

        /// <summary>
        /// Writes the filtered client table to a .dat file and returns that file's full path. The
        /// file name depends on DigitalFileName, ReportLocation and the user's firm number.
        /// </summary>
        public string GetMarginStatDatFiles(Model.InitialMarginParam tcInitialMarginParam, string ReportLocation, DateTime trasdt, string DigitalFileName="")
        {
            try
            {

                DataTable ldtClientfilter = new DataTable();
                Initmargin.Initmargincalc objinitmar = new Initmargin.Initmargincalc();

                // Only the settlement filter and the client code and name ranges come from the
                // parameter object. The selection is fixed at 1 and the client filter is passed as
                // an empty string.
                ldtClientfilter = objinitmar.Initmargindigclientfilter(1, 0, "", "", tcInitialMarginParam.tcFosettlementfilter, "IMRG", mobjldcommanclass,
                    tcInitialMarginParam.tcStartclientcode, tcInitialMarginParam.tcEndclientcode, tcInitialMarginParam.tcStartclientname,
                    tcInitialMarginParam.tcEndclientname,"", ReportLocation, trasdt);


                mErrormsg = mobjldcommanclass.gcErrormessage;
                if (ErrorHelper.HasError(mErrormsg))
                {
                    throw new Exception(mErrormsg);
                }


                // The default path is the download folder plus "InitialMargin", a new GUID and
                // ".dat". A GUID name keeps separate runs from overwriting each other.
                string StaticDatrptLocationfile = bllBase.getDownloadPath() + "InitialMargin" + Guid.NewGuid().ToString() + ".dat";

                if (!string.IsNullOrWhiteSpace(DigitalFileName))
                {
                    // A non-blank digital file name replaces the GUID. For example, "ABC" gives
                    // download path + "InitialMarginABC.dat".
                    StaticDatrptLocationfile = bllBase.getDownloadPath() + "InitialMargin" +  DigitalFileName + ".dat";
                }

               

                // A non-blank report location overrides both download-path names. The folder is
                // created first if it is missing.
                if (!string.IsNullOrWhiteSpace(ReportLocation))
                {

                    if (!Directory.Exists(ReportLocation))
                    {
                        System.IO.DirectoryInfo di = Directory.CreateDirectory(ReportLocation);
                    }
                    // For one specific firm number, the name is "InitialMargin_" followed by the
                    // transaction date as eight digits, day first. The same date therefore always
                    // maps to the same file.
                    if (mCurrentUserObj.FirmNumber == "EVVARIA")
                        StaticDatrptLocationfile = ReportLocation + "\\" + "InitialMargin" + "_" + trasdt.ToString("ddMMyyyy") + ".dat";

                    else
                    {
                        // Other firms get ReportLocation\ABC.dat for a digital name "ABC", without
                        // the "InitialMargin" prefix, or a GUID name when no digital name is
                        // given.
                        if (!string.IsNullOrWhiteSpace(DigitalFileName))
                            StaticDatrptLocationfile = ReportLocation + "\\" + DigitalFileName + ".dat";
                        else
                            StaticDatrptLocationfile = ReportLocation + "\\" + Guid.NewGuid().ToString() + ".dat";

                       
                    }

                }


                dalContracts objContract = new dalContracts(mCurrentUserObj);

                // Writes the filtered client table to the chosen path; this happens only after
                // gcErrormessage has been checked.
                objContract.DigitalDatFile(ldtClientfilter, StaticDatrptLocationfile,"","");

                return StaticDatrptLocationfile;




            }
            catch (Exception ex)
            {

                throw new Exception(ex.Message);
            }
            finally
            {

                DBConnection.Kill(mobjldcommanclass);

            }



        }


        /// <summary>
        /// Logs the client filter in use, then runs the full initial margin calculation and returns
        /// its DataSet.
        /// </summary>
        public DataSet Initialmargin(Model.InitialMarginParam tcInitialMarginParam)
        {
            try
            {

                // Convert.ToString turns a null client filter into an empty string, so the history
                // text can always be built.
                mcLoggedHistory = "Initial Margin Statement" + "; Client Filter Used: " + Convert.ToString(tcInitialMarginParam.tcClientfilter);

                short cPrgmIdn = 859;

                dalLDClassLibrary objldclass = new dalLDClassLibrary(mCurrentUserObj);
                objldclass.OptionHistory("INSERT", mcLoggedHistory, cPrgmIdn, "Loaded Client List", "", "", 0);

                DataSet ldtbl = new DataSet();

                Ldcommon.ldclasslibrary objalderia = new Ldcommon.ldclasslibrary();

                Initmargin.Initmargincalc objinitmar = new Initmargin.Initmargincalc();

                // The product filter is blanked on the parameter object itself before the call, so
                // the calculation always receives an empty product filter.
                tcInitialMarginParam.tcProductfilter = String.Empty;

                // A second, freshly created library instance is passed alongside the shared one,
                // but errors are read only from the shared mobjldcommanclass.
                ldtbl = objinitmar.Initialmargin(tcInitialMarginParam.tnAngleselection, tcInitialMarginParam.tcClientfilter,
                                             tcInitialMarginParam.tcScripfilter,
                                             tcInitialMarginParam.tcCashhavingfilter,
                                             tcInitialMarginParam.tcFohavingfilter,
                                             tcInitialMarginParam.tlGlobalos,
                                             tcInitialMarginParam.tcBackend,
                                             tcInitialMarginParam.tcCashTransactiontype,
                                             tcInitialMarginParam.tcFoTransactiontype,
                                             tcInitialMarginParam.tcCashsettlementfilter,
                                             tcInitialMarginParam.tcFosettlementfilter,
                                             tcInitialMarginParam.tcFoBillchargesfilter,
                                             mobjldcommanclass,
                                             tcInitialMarginParam.tcNotionalfilter,
                                             tcInitialMarginParam.tcFodbillsettlementfilter,
                                             tcInitialMarginParam.tcFocbillsettlementfilter,
                                             tcInitialMarginParam.tcMainstring,
                                             tcInitialMarginParam.tcSubstring,
                                             tcInitialMarginParam.tnMarkethistory,
                                             tcInitialMarginParam.tdMarketdate,
                                             tcInitialMarginParam.tcProductfilter,
                                             objalderia,
                                             tcInitialMarginParam.tcStartclientname,
                                             tcInitialMarginParam.tcEndclientname,
                                             tcInitialMarginParam.tdTransactiondate, tcInitialMarginParam.tcExchangecode,
                                             tcInitialMarginParam.tcStartclientcode, tcInitialMarginParam.tcEndclientcode,
                                             tcInitialMarginParam.tnOnlyliquid,
                                             tcInitialMarginParam.tnOnlyApproved,
                                             tcInitialMarginParam.tdIlliquiddate,
                                             tcInitialMarginParam.tdPreviousdate,
                                             tcInitialMarginParam.tcGlobalclientfilter,
                                             tcInitialMarginParam.tlScreenOutput,
                                             tcInitialMarginParam.tnOnlyfostocks);







                mErrormsg = mobjldcommanclass.gcErrormessage;
                if (ErrorHelper.HasError(mErrormsg))
                {
                    throw new Exception(mErrormsg);
                }



                return ldtbl;


            }
            catch (Exception ex)
            {

                throw new Exception(ex.Message);
            }
            finally
            {

                DBConnection.Kill(mobjldcommanclass);

            }
        }

    }
}
