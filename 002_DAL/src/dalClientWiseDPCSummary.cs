/*
 * Produces the client-wise DP-charges summary for a date range. The constructor connects _ClassLib
 * for the user, and ClientDPCSummary logs the request, fetches rows from dalvezo.rel, then turns
 * the library's error text or an empty result into an exception.
 */
using System;
using System.Linq;
using System.Data;
using Model;
using dalvezo;

namespace DAL
{
    public class dalClientWiseDPCSummary
    {
        Ldcommon.ldclasslibrary _ClassLib = null;
        Model.modUser _ModUser = null;

        public dalClientWiseDPCSummary(Model.modUser currUser)
        {
            _ClassLib = new Ldcommon.ldclasslibrary();
            _ModUser = currUser;
            string lcString = DBConnection.Initconnection(currUser, _ClassLib, "");      //DAL Common
        }

        public DataTable ClientDPCSummary(DateTime tdStartdate, DateTime tdEnddate, int tnDatasessionid,
            int tnCreditInterest, int tnExcludefo, int tnSetoff, string tcExchangecode,int tnIncludemargin,int tnChargeabove)
        {
            DataTable loResult = new DataTable();
            dalvezo.rel busObj = null;
            try
            {
                string lcAsOnDate = "From " + tdStartdate.ToString("dd/MM/yyyy") + " To " + tdEnddate.ToString("dd/MM/yyyy") + " ";
                // The history entry is written before any data is fetched, so it is recorded even
                // when the query later fails.
                new DAL.dalLDClassLibrary(_ModUser).OptionHistory("Client Wise DP-Charges Summary", lcAsOnDate, 2100, "Opened", "", "", 0);

                busObj = new dalvezo.rel();
                // _ClassLib is passed in, and its gcErrormessage is read right after the call.
                loResult = busObj.Clientdpcsummary(tdStartdate, tdEnddate, _ClassLib, tnDatasessionid, tnCreditInterest, tnExcludefo, tnSetoff, tcExchangecode,tnIncludemargin,tnChargeabove);
                string lcErrorMsg = _ClassLib.gcErrormessage; 
                if (ErrorHelper.HasError(lcErrorMsg))
                {
                    throw new Exception(lcErrorMsg);
                }

                if (loResult.Rows.Count<=0)
                {
                    throw new Exception("Records Not Found !");
                }

                return loResult;

            }
            catch (Exception ex)
            {
                // Every failure, including the two thrown above, is rethrown with the first three
                // characters of its message dropped.
                throw new Exception(ex.Message.Substring(3).ToString());
            }
            finally
            {
                IDisposable loDisposable = busObj;
                if (loDisposable != null)
                {
                    loDisposable.Dispose();
                }
            }
        }
    }
}
