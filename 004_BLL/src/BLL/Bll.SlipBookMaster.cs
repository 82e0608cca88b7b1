/*
 * Wraps the slip-book data-access calls for one user: it runs slip-book process actions, loads the
 * slip-book screen data, and builds the slip-book print file. The screen load serializes slip
 * books, exchanges and firms into one compressed bundle and returns the button permissions through
 * an out parameter. The print path records option history, filters slip books by depository and/or
 * exchange code, and writes either an XML file (Excel) or a DOS text report. Either output is then
 * zipped. DAL error strings are turned into exceptions.
 */
using Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace BLL
{
/// <summary>
/// Every DAL object is built from the user passed to the constructor, so that user must be set
/// before any method runs.
/// </summary>
public class  bllSlipBookMaster : BllDisposable
{
    public bllSlipBookMaster(modUser vCurrUserObj)
    {
         CurrUserObj = vCurrUserObj; 
	}

    #region Property

    private modUser CurrUserObj { get; set; }

    #endregion Property

    #region Methods

    /// <summary>
    /// Returns an empty string when the DAL reports exactly "SUCCESS". Any other text goes to
    /// ErrorHelper.HasError: if that finds an error, the extracted message is thrown; otherwise the
    /// message it produced is returned.
    /// </summary>
    public string ExProcSlipBookMast(slipbookdetailsParam vGetProcSlipbookExeParm, string UserAction)
    {        
        string tcErrmsg = new DAL.dalSlipBookMaster(CurrUserObj).ExProcSlipBookMast(vGetProcSlipbookExeParm, UserAction);

        string gMessage = string.Empty;
        // The "SUCCESS" check comes first, so a success result is never parsed as an error.
        if (tcErrmsg != "SUCCESS" && DAL.ErrorHelper.HasError(tcErrmsg, out gMessage))
        {
            throw new Exception(gMessage);
        }
        return gMessage;
    }

    /// <summary>
    /// Builds the screen payload in a fixed order: slip books, then exchanges, then firms. The
    /// receiver must unpack the three lists in that order.
    /// </summary>
    public clsZipFile getslipbook(out string[] RoleButton)
    {
        int tnflag = 1;
        int tnExServiceProvider = 0;
        string tcBrokerCode = string.Empty;
        string tccboExchange = string.Empty;
        string tccboDepository = string.Empty;

        DataTable getdeposit = new DataTable();
        // Flag 1 with an empty broker, exchange and depository asks for slip books with no filter.
        getdeposit = new DAL.dalSlipBookMaster(CurrUserObj).getslipbook(tnflag, tnExServiceProvider, tcBrokerCode, tccboExchange, tccboDepository);
        List<getSlipBookMaster> _Slipbook = this.fillgetdepositmasterobj(getdeposit);

        // The same variable is reused: flag 2 is the value sent to GetExchangeDetails.
        tnflag = 2;

        DataSet _dsExmas = new DAL.dalLDClassLibrary(CurrUserObj).GetExchangeDetails(0, tnflag);
        List<getExchangemaster> _getExchmaster = bllCommon.FillgetExchangemasterSC(_dsExmas.Tables[0]);

        // The getdeposit table variable is reused here to hold the firm master rows.
        getdeposit = new DAL.dalLDClassLibrary(CurrUserObj).GetFirmMaster(string.Empty);
        List<GetFirmMaster> _Firm = bllCommon.FillGetFirmMasterSC(getdeposit);

        RoleButton = null;
        
        // Checks BUTTON3, BUTTON6 and BUTTON7 for menu M00190. The resulting permissions go back
        // to the caller alongside the data.
        RoleButton = new DAL.dalLDClassLibrary(CurrUserObj).RolesCheck("BUTTON3," + "BUTTON6" + ",BUTTON7", "M00190", "Process Slip");

        List<ListContainer> _Collection = new System.Collections.Generic.List<ListContainer>();
        _Collection = Compressor.AddCollection(
            Compressor.ExeByte<List<getSlipBookMaster>>(_Slipbook, string.Empty),
            Compressor.ExeByte<List<getExchangemaster>>(_getExchmaster, string.Empty),
            Compressor.ExeByte<List<GetFirmMaster>>(_Firm, string.Empty));
        return Compressor.Execute(_Collection, true, false, string.Empty);
    }

    /// <summary>
    /// The two check flags choose the filter: 0 means filter on the selected value, 1 means take
    /// all. The two flags give four combinations, and each one issues one query. If either flag is
    /// outside 0 and 1, no query runs, the table stays empty and the method returns null.
    /// tnFileType 2 produces Excel XML; 0, 1 and 3 select DOS report templates.
    /// </summary>
    public clsZipFile GetDosSlipMaster(string ccboDepository, string ccboDepositoryBooktype,
        string tcfilename, int tncopies, int tnFileType, int nchkentDepo, int nchkentSliptype,
        string tcFirmname,out string  p_OutputType)
    {
        //********* GET OPTION HISTORY *****
        string tcIdvalue = "LDToolbarLabel" + "Slip Book Print" +".ToolTipText";
        string vIRight = "D";
        int lccategorycode = 57;
        new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory(vIRight, tcIdvalue, lccategorycode, "CW00", "", "", 0, true, 1);    

        int tnflag = 1;
        int tnExServiceProvider = 0;
        string tcBrokerCode = string.Empty;
        string tccboDepositoryBooktype = string.Empty;
        DataTable gettable = new DataTable();
        // Single quotes are doubled because both values are pasted inside '...' in the WHERE text
        // below, so "A'B" becomes "A''B".
        ccboDepository = QuoteLiteral(ccboDepository);
        ccboDepositoryBooktype = QuoteLiteral(ccboDepositoryBooktype);

        // Example: nchkentDepo=0 and nchkentSliptype=1 filters on depository type only, leaving
        // every exchange code included.
        if (nchkentDepo == 0 && nchkentSliptype == 1)
        {
            gettable = new DAL.dalSlipBookMaster(CurrUserObj).getslipbook(tnflag, tnExServiceProvider, tcBrokerCode,
             " WHERE TRIM(A.CDEPOTRTYPE) IN ('" + ccboDepository + "')", tccboDepositoryBooktype);
        }
        if (nchkentSliptype == 0 && nchkentDepo == 1)
        {
            gettable = new DAL.dalSlipBookMaster(CurrUserObj).getslipbook(tnflag, tnExServiceProvider, tcBrokerCode,
                              " WHERE TRIM(A.CEXCHCODE) IN ('" + ccboDepositoryBooktype + "')", tccboDepositoryBooktype);
        }
        if (nchkentDepo == 0 && nchkentSliptype == 0)
        {
            gettable = new DAL.dalSlipBookMaster(CurrUserObj).getslipbook(tnflag, tnExServiceProvider, tcBrokerCode,
            " WHERE TRIM(A.CDEPOTRTYPE) IN ('" + ccboDepository + "') AND TRIM(A.CEXCHCODE) IN ('" + ccboDepositoryBooktype + "')", tccboDepositoryBooktype);
        }
        if (nchkentDepo == 1 && nchkentSliptype == 1)
        {
            // Both flags at 1 pass an empty filter, which returns every slip book, as in
            // getslipbook.
            gettable = new DAL.dalSlipBookMaster(CurrUserObj).getslipbook(tnflag, tnExServiceProvider, tcBrokerCode, "", tccboDepositoryBooktype);
        }

        if (tnFileType == 2)        // For  Excel  Report
        {
            if (gettable.Rows.Count != 0)
            {
                string gcPath = string.Empty;
                gcPath = System.Guid.NewGuid().ToString();
                // Sorting on CEXCHCODE groups rows by exchange. ToTable then copies them in that
                // sorted order.
                gettable.DefaultView.Sort = "CEXCHCODE";
                XmlFileWriter.DataTableToXml(gettable.DefaultView.ToTable(), gcPath, true);
                // For Excel output the out value is the generated GUID file name, which the caller
                // uses to locate the XML.
                p_OutputType = gcPath;
                return ServerZip.fnZipData(gcPath); 
            }
        }
        else                          //For Dos  Report
        {
            if (gettable.Rows.Count != 0)
            {
                Reports.WideReportGroup.WideReportPrinter oLDXmlForBillingRec = new Reports.WideReportGroup.WideReportPrinter(CurrUserObj);
                oLDXmlForBillingRec.gcFinancialyear = CurrUserObj.FinancialYear;
                // An empty file name gives "SlipBook"; otherwise ".dos" is appended, so "Mar"
                // becomes "Mar.dos".
                oLDXmlForBillingRec.tcOutputfile = (tcfilename == string.Empty ? "SlipBook" : tcfilename + ".dos");
                oLDXmlForBillingRec.tnTotcopies = tncopies;
                if (nchkentDepo == 0)
                {
                    oLDXmlForBillingRec.tcBrCode = "AND TRIM(A.CDEPOTRTYPE) IN ('" + ccboDepository;
                }
                else if (nchkentDepo == 1)
                {
                    oLDXmlForBillingRec.tcBrCode = "";
                }
                if (nchkentSliptype == 0)
                {
                    oLDXmlForBillingRec.tcExchangecode = "AND TRIM(A.CEXCHCODE) IN ('" + ccboDepositoryBooktype;
                }
                else if (nchkentSliptype == 1)
                {
                    oLDXmlForBillingRec.tcExchangecode = "";
                }
                // File type 0 selects the TEXT template, 1 selects BROKER and 3 selects SYSTEM.
                // Any other value gives an empty template name.
                oLDXmlForBillingRec.tcReportselect = (tnFileType == 0 ? "XLST_BROKERAGESLIPPRINT_TEXT" :
                    (tnFileType == 1 ? "XLST_BROKERAGESLIPPRINT_BROKER" :
                    (tnFileType == 3 ? "XLST_BROKERAGESLIPPRINT_SYSTEM" : "")));
                oLDXmlForBillingRec.gcFirmname = tcFirmname;
                gettable.DefaultView.Sort = "CEXCHCODE";
                oLDXmlForBillingRec.PrintReport(gettable.DefaultView.ToTable());
                p_OutputType = string.Empty;
                return ServerZip.fnZipData(oLDXmlForBillingRec.tcOutputfile);
            }
        }
        // This point is reached only when the selected query returned no rows. The caller then
        // gets null and an empty output type.
        p_OutputType = string.Empty;
        return null;
    }

    private static string QuoteLiteral(string value)
    {
        // Null passes through unchanged, so callers can hand over an unset combo value.
        return value == null ? null : value.Replace("'", "''");
    }

    #endregion Methods

    #region FILL METHODS

    /// <summary>
    /// Maps each row to a getSlipBookMaster, using bllBase helpers for string and Int64 conversion.
    /// An empty table yields an empty list. With no catch block, conversion errors reach the
    /// caller.
    /// </summary>
    private List<getSlipBookMaster> fillgetdepositmasterobj(DataTable mtable)
    {
        List<getSlipBookMaster> _List = null;
        try
        {
            _List = (from rw in mtable.AsEnumerable()
                     select new getSlipBookMaster()
                     {
                         CBOOKTYPE = bllBase.String(rw["CBOOKTYPE"], true),
                         CSLIPBOOK = bllBase.String(rw["CSLIPBOOK"], true),
                         NBOOKNUMBER = bllBase.Int64(rw["NBOOKNUMBER"]),
                         NSTARTSLIPNUMBER = bllBase.Int64(rw["NSTARTSLIPNUMBER"]),
                         NENDSLIPNUMBER = bllBase.Int64(rw["NENDSLIPNUMBER"]),
                         NENTRIESALLOWED = bllBase.Int64(rw["NENTRIESALLOWED"]),
                         NUSED = bllBase.Int64(rw["NUSED"]),
                         NTOTALPAGES = bllBase.Int64(rw["NTOTALPAGES"]),
                         CEXCHCODE = bllBase.String(rw["CEXCHCODE"], true),
                         RECORDUPDATE = bllBase.String(rw["RECORDUPDATE"], true),
                         ICPREFIX = bllBase.String(rw["ICPREFIX"], true)

                     }).ToList();
        }
        finally
        {
        }
        return _List;
    }

    #endregion FILL METHODS
}
}
