/*
 * Fetches the book-type turnover grid from one of two backends, chosen by whether the main-string
 * argument equals the bill constant. Each path records an option-history entry with its own
 * control string. It then hands the query to a helper that reports failure by leaving error text
 * on the shared ldclasslibrary instance instead of throwing. That text is turned into an
 * exception, and cleanup runs either way.
 */
#region UsingDirectives
using System;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Diagnostics; 

using Model;
using Ldcommon;

#endregion



namespace DAL
{
    public partial class DALBookTypeTotTurn : DalDispose
    {

        #region "Global Variables"
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            
            private modUser Muser;
            /// <summary>
            /// Shared across calls: the query helpers write their error text into it, and
            /// DBConnection.Kill releases it after each query.
            /// </summary>
            ldclasslibrary oLDClassLibrary = new ldclasslibrary();
            private String lcErrormessage = string.Empty;
            private DbCommand dbCmd = null;
        #endregion


        #region "CONSTRUCTOR"

        #endregion

        #region "Private Properties and Methods"


        #endregion



            public DataTable getBooktypeTurn(String tcExchBooktypeFilter, Int32 tnEntiredate, DateTime tdStartdate, DateTime tdEnddate
                                            , Int32 tnIgnorefirmnumber, String tcFirmfilter, Int32 tnEntireproduct, Int32 tnProductcode
                                            , Int32 tnOptTurn, String tcMainstring, String tcSubstring, Int32 tnPreviousyear)

            {

                DataTable loDatatable = new DataTable();

                nb loObjNb = new nb();
                brokerage.brokqry oBrokerage = new brokerage.brokqry();
                try
                {
                    // The bill path passes only the start date, product flag, substring, exchange
                    // filter and previous-year flag. The end date, firm and option-turn arguments
                    // go unused there, and the previous-year flag is used only on this path.
                    if (tcMainstring == KeyConnectStrings.nb_mainstring_bill)
                    {
                        var loCntrlno =  KeyConnectStrings.query_data_36;
                        new dalLDClassLibrary(CurrUser).OptionHistory(KeyConnectStrings.nb_optionnn_UserDefinedDateWiseTurnOnTrading, loCntrlno, 1720, KeyConnectStrings.fillgrid, "", "", 0, true, 1);
                        loDatatable = loObjNb.getClientageing(tdStartdate, oLDClassLibrary, tnEntireproduct,  tcSubstring,tcExchBooktypeFilter, tnPreviousyear);
                    }
                    else
                    {
                        var loCntrlno =  KeyConnectStrings.query_data_37;
                        new dalLDClassLibrary(CurrUser).OptionHistory(KeyConnectStrings.brokerage_brokqry_getBooktypeTurn, loCntrlno, 1720, KeyConnectStrings.fillgrid, "", "", 0, true, 1);
                        loDatatable = oBrokerage.getBooktypeTurn(tcExchBooktypeFilter, tnEntiredate,  tdStartdate,  tdEnddate
                                                           , tnIgnorefirmnumber,  tcFirmfilter,  tnEntireproduct,  tnProductcode
                                                           , tnOptTurn,  tcMainstring,  tcSubstring,oLDClassLibrary);
                    }
                    lcErrormessage = oLDClassLibrary.gcErrormessage;
                    // HasError overwrites the field through its out parameter, so the exception
                    // carries the text HasError returns rather than the raw helper text.
                    if (ErrorHelper.HasError(lcErrormessage, out lcErrormessage))
                    {
                        throw new Exception(lcErrormessage);
                    }
                }
                finally
                {
                    // Runs even when the exception above is thrown. Both helpers are created
                    // before the try, so they are not null when disposed here.
                    DBConnection.Kill(oLDClassLibrary);
                    loObjNb.Dispose(); loObjNb = null;
                    oBrokerage.Dispose(); oBrokerage = null;
                }
                return loDatatable;
            }


        }
    }
