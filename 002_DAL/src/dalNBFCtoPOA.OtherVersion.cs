/*
 * Runs pledge and beneficiary-transfer calculations for a user by passing fields of
 * modNBFCtoPOAparam to external calculation classes and returning their DataTable or DataSet
 * results. The constructor prepares one library object, and every method hands it to the
 * downstream calls. Those calls report failure by filling its gcErrormessage, which each method
 * reads afterwards and rethrows as an Exception. Most entry points first record an option-history
 * entry, then pick a branch from tcoption, tnSebimtfshortageMovement or Formula, passing
 * intermediate tables between stages as GUID-named XML files.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Ldcommon;
using AldeRia;
namespace DAL
{
    public class dalNBFCtoPOA
    {
        private Database _db;
        private string _Errormsg;
        private Model.modUser _CurrUserObj;
        /// <summary>
        /// One library object for the life of this instance, shared by every method as the argument
        /// to each downstream call and as the source of the gcErrormessage text checked after it.
        /// </summary>
        Ldcommon.ldclasslibrary ObjBase = null;
        /// <summary>
        /// Order matters: the user is stored first because GetDatabase and Initconnection both read
        /// it through CurrUserObj, and the library object must exist before Initconnection receives
        /// it.
        /// </summary>
        public dalNBFCtoPOA(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
            _db = DBHelper.GetDatabase(CurrUserObj);
            ObjBase = new Ldcommon.ldclasslibrary();
            DBConnection.Initconnection(CurrUserObj,ObjBase, "");
        }

        public Model.modUser CurrUserObj
        {
            get { return _CurrUserObj; }
            set { _CurrUserObj = value; }
        }

        /// <summary>
        /// tcoption is compared with the integer value of a vOperation member converted to text, so
        /// callers must pass the number as a string, not the member name. Both exchange-pledge
        /// options go to ExchangePledgemarkup. Any other value, including null or empty, takes the
        /// NBFC control-sheet path.
        /// </summary>
        public DataTable getNBFCtoPOAdetails(Model.modNBFCtoPOAparam param)
        {
            DataTable dt = new DataTable();
            if (param.tcoption == Convert.ToString((int)Configuration.vOperation.ExcPledgeEntry) || param.tcoption == Convert.ToString((int)Configuration.vOperation.ExcPledgeEntrymarkup))
            {
               
                if (param.tcoption == Convert.ToString((int)Configuration.vOperation.ExcPledgeEntrymarkup))
                {
                    // The markup option always runs for segment 1, overwriting whatever
                    // tnSegmentid the caller set before it is passed on.
                    param.tnSegmentid = 1;
                }
                pledgeholding.pledge Pledge = new pledgeholding.pledge();
                // tdStartdate and tdEnddate are passed through .Date, so any time of day is
                // dropped.
                dt = Pledge.ExchangePledgemarkup(1, Convert.ToDateTime(param.Execdt), param.Marketdt, ObjBase, param.tcFromdpid, param.tcFromdpcode, param.tnPledgeamount, param.tnExchangepledge , param.tnSegmentid, param.tnTurnovermarkup, param.tdStartdate.Date, param.tdEnddate.Date, param.tnSpanmarkup, param.tnIgnoresebimtfclient, param.tcToPledgeedpid, param.tcToPledgeedpcode, param.tnSebimtfmarkup, param.tnApplyelmrate, param.tnReversemarkup);
            }
            else
            {
                dalLDClassLibrary dalldobj = new dalLDClassLibrary(CurrUserObj);
                // Writes an Execute history entry whose key ends with Trasdt formatted as
                // day/month/year hour:minute; Convert.ToDateTime gives DateTime.MinValue for a
                // null value here rather than throwing.
                dalldobj.OptionHistory("alderia.DLL", "Temporary LDOption for Debugging" + Convert.ToDateTime(param.Trasdt).ToString("dd/MM/yyyy HH:mm"), Convert.ToInt32(Configuration.vOptions.NBFCtoPOA), "Execute", "", "",0, true);
                Ldcommon.ldclasslibrary objaddonbase = new Ldcommon.ldclasslibrary();
                Nbfccontrolsheet.Nbfc Objnbfc = new Nbfccontrolsheet.Nbfc();
                dt = Objnbfc.NbfctoPoa(1, 1, "", "", "", param.tcNodelfilter, param.tcPhysicalfilter, param.tcDematfilter, ObjBase, param.tcSettlementfilter, objaddonbase, (Convert.ToDateTime(param.Transferdt)), Convert.ToDateTime(param.Execdt), param.FirmCode, Convert.ToDateTime(param.PoaHldgdt), Convert.ToInt32(param.nPoawithnbfc), Convert.ToInt32(param.nIncludeExpectpayout), param.tcBeneficiaryfilter);
            }
            // Downstream calls report problems through gcErrormessage instead of throwing, so the
            // text is copied and raised as an exception whenever ErrorHelper.HasError treats it as
            // an error.
            _Errormsg = ObjBase.gcErrormessage;
            if (ErrorHelper.HasError(_Errormsg) != false) throw new Exception(_Errormsg);
            return dt;
        }

        /// <summary>
        /// Saves the rows in tcXmlFile with the same tcoption split as getNBFCtoPOAdetails:
        /// exchange-pledge options update the margin pledge, others add entries dated by Trasdt and
        /// Execdt. In that second branch a null SelectedBseEXchItem throws NullReferenceException
        /// before the save runs. The string returned is gcErrormessage after it has passed the
        /// error check.
        /// </summary>
        public string SaveNBFCtoPOA(string tcXmlFile, Model.modNBFCtoPOAparam param)
        {
            string _Msg="";
            bool _Result;
            Ldcommon.ldclasslibrary Objbae = new Ldcommon.ldclasslibrary();
            DataTable dt = new DataTable();
            if (param.tcoption == Convert.ToString((int)Configuration.vOperation.ExcPledgeEntry) || param.tcoption == Convert.ToString((int)Configuration.vOperation.ExcPledgeEntrymarkup))
            {
                pledgeholding.pledge Pledge = new pledgeholding.pledge();
                _Msg = Pledge.UpdateExchangeMarginPledge(ObjBase, tcXmlFile, param.tcMachinIP, param.tcEntryDoneAt, param.tcFromdpid,
                param.tcFromdpcode, param.tcToPledgeedpid, param.tcToPledgeedpcode, param.tnSegmentid, param.tnExchangepledge,
                param.tnSebimtfmarkup, param.tnReversemarkup);
            }
            else
            {
                dalLDClassLibrary dalldobj = new dalLDClassLibrary(CurrUserObj);
                dalldobj.OptionHistory("alderia.DLL", "Temporary LDOption for Debugging" + Convert.ToDateTime(param.Trasdt).ToString("dd/MM/yyyy HH:mm"), Convert.ToInt32(Configuration.vOptions.NBFCtoPOA), "Addition", "", "",0, true);

                Nbfccontrolsheet.Nbfc Objnbfc = new Nbfccontrolsheet.Nbfc();
                _Result = Objnbfc.NbfctoPoaAddition(ObjBase, tcXmlFile, Convert.ToDateTime(param.Trasdt), Convert.ToDateTime(param.Execdt), param.creason, param.SelectedBseEXchItem.EXCHCODE, param.SelectedBseEXchItem.GROUPCODE, param.SelectedBseEXchItem.VALLAN);
            }
            _Errormsg = ObjBase.gcErrormessage;
            if (ErrorHelper.HasError(_Errormsg) != false) throw new Exception(_Errormsg);
            return _Errormsg;
        }

        /// <summary>
        /// With tnSebimtfshortageMovement equal to 1 the transfer query feeds a second
        /// movement-formula stage whose result replaces it; any other value returns the transfer
        /// table itself. Trasdt is read with .Value, so a null Trasdt throws
        /// InvalidOperationException.
        /// </summary>
        public DataTable getBentoBendetails(string tcBranchxmlfile, Model.modNBFCtoPOAparam param)
        {
            dalLDClassLibrary dalldobj = new dalLDClassLibrary(CurrUserObj);
            dalldobj.OptionHistory("alderia.DLL", "Temporary LDOption for Debugging" + Convert.ToDateTime(param.Poadate).ToString("dd/MM/yyyy HH:mm"), Convert.ToInt32(Configuration.vOptions.BentoBen), "Execute", "", "",0, true);

            beneficiarytoclient.bentoclient Objbentoclient = new beneficiarytoclient.bentoclient();
            DataTable dt = new DataTable();
            Ldcommon.ldclasslibrary objaddonbase = new Ldcommon.ldclasslibrary();
            string fileName;
           
            if (param.tnSebimtfshortageMovement == 1)
            {
                // A status filter equal to the All display option, given as its number in text, is
                // sent as an empty string; other values pass unchanged.
                dt = Objbentoclient.BentoBentransfer(1, 1, "", "", "",
                param.tcNodelfilter, param.tcPhysicalfilter, param.tcDematfilter, ObjBase, param.tcSettlementfilter, objaddonbase,
                Convert.ToDateTime(param.PoaHldgdt), Convert.ToDateTime(param.Execdt), Convert.ToDateTime(param.Poadate), Convert.ToInt32(param.nIncludeExpectpayout),
                param.tcBeneficiaryfilter, Convert.ToInt32(param.tnNbfceligiblescrips), param.tcStatusfilter == Convert.ToString((int)Configuration.vDisplayOptions.All) ? "" : param.tcStatusfilter,
                param.tcBentransfertofilter, Convert.ToInt32(param.tnProductshortage), param.tnNormalTransfer, tcBranchxmlfile, param.Trasdt.Value,
                param.tnSebimtfshortage,param.tnSebimtfcredit,param.tdFinupto, param.tnSebimtfdisapprovedscrips, param.tnIgnoreelm, param.Marketdt,param.Vardt, param.tdPledgedate, param.tnDonotSquareoff);
                // Checked before the intermediate file is written, so a failed first stage never
                // reaches the movement formula.
                _Errormsg = ObjBase.gcErrormessage;
                if (ErrorHelper.HasError(_Errormsg) != false) throw new Exception(_Errormsg);
                // A new GUID keeps each request's file name distinct; the second stage opens it at
                // getDownloadPath() plus this name plus .xml.
                fileName = "beneshortage_SEBIMTF" + Guid.NewGuid();
                XmlFileWriter.DataTableToXml(dt, fileName, true);
                // Initialises the connection again on the shared library object before the second
                // stage uses it.
                string str = DBConnection.Initconnection(CurrUserObj, ObjBase, "");
                dt = Objbentoclient.Bentobensebimtfmovementformula(bllBase.getDownloadPath() + fileName + ".xml", ObjBase,
                                    param.Trasdt.Value, param.tnAdditionalpercentage, param.tnReverseTransfer); 
                _Errormsg = ObjBase.gcErrormessage;
                if (ErrorHelper.HasError(_Errormsg) != false) throw new Exception(_Errormsg);

            }
            else
            {
                dt = Objbentoclient.BentoBentransfer(1, 1, "", "", "",
                  param.tcNodelfilter, param.tcPhysicalfilter, param.tcDematfilter,
                  ObjBase, param.tcSettlementfilter, objaddonbase,
                  Convert.ToDateTime(param.PoaHldgdt), Convert.ToDateTime(param.Execdt), Convert.ToDateTime(param.Poadate), Convert.ToInt32(param.nIncludeExpectpayout),
                  param.tcBeneficiaryfilter, Convert.ToInt32(param.tnNbfceligiblescrips), param.tcStatusfilter == Convert.ToString((int)Configuration.vDisplayOptions.All) ? "" : param.tcStatusfilter,
                  param.tcBentransfertofilter, Convert.ToInt32(param.tnProductshortage), param.tnNormalTransfer, tcBranchxmlfile, param.Trasdt.Value,
                  param.tnSebimtfshortage, param.tnSebimtfcredit, param.tdFinupto, param.tnSebimtfdisapprovedscrips, param.tnIgnoreelm, param.Marketdt,param.Vardt, param.tdPledgedate, param.tnDonotSquareoff);
                _Errormsg = ObjBase.gcErrormessage;
                if (ErrorHelper.HasError(_Errormsg) != false) throw new Exception(_Errormsg);       
            }
            _Errormsg = ObjBase.gcErrormessage;
            if (ErrorHelper.HasError(_Errormsg) != false) throw new Exception(_Errormsg);

            return dt;
        }

        
        /// <summary>
        /// Logs an Addition entry keyed by Transferdt, then saves tcXmlFile through
        /// BentoBenAddition with tlProductwiseentry passed straight through.
        /// </summary>
        public string SaveBentoBen(string tcXmlFile, Model.modNBFCtoPOAparam param, bool tlProductwiseentry)
        {
            dalLDClassLibrary dalldobj = new dalLDClassLibrary(CurrUserObj);
            dalldobj.OptionHistory("alderia.DLL", "Temporary LDOption for Debugging" + Convert.ToDateTime(param.Transferdt).ToString("dd/MM/yyyy HH:mm"), Convert.ToInt32(Configuration.vOptions.BentoBen), "Addition", "", "",0, true);

            beneficiarytoclient.bentoclient Objbentoclient = new beneficiarytoclient.bentoclient();
            bool _Result = Objbentoclient.BentoBenAddition(ObjBase, tcXmlFile, Convert.ToDateTime(param.Transferdt), Convert.ToDateTime(param.Execdt), param.creason, param.SelectedBseEXchItem.EXCHCODE, param.SelectedBseEXchItem.GROUPCODE, param.SelectedBseEXchItem.VALLAN, tlProductwiseentry);
            _Errormsg = ObjBase.gcErrormessage;
            if (ErrorHelper.HasError(_Errormsg) != false) throw new Exception(_Errormsg);
            return _Errormsg;
        }

        /// <summary>
        /// Writes dt to a GUID-named XML file, then Formula picks the calculation run on it: 1 the
        /// general formula, 2 the exchange-pledge formula, 3 the exchange-unpledge formula. Any
        /// other value runs none and returns an empty DataSet after the error check. Startdt and
        /// Enddt are read with .Value and throw if null.
        /// </summary>
        public DataSet getbenformula(DataTable dt, Model.modNBFCtoPOAparam param)
        {   
            DataSet dtdataset = new DataSet();
            string fileName;
            fileName = "beneshortage_ClientData" + Guid.NewGuid();
            XmlFileWriter.DataTableToXml(dt, fileName, true);
            beneficiarytoclient.bentoclient Objbentoclient = new beneficiarytoclient.bentoclient();
            if (param.Formula == 1)
                dtdataset = Objbentoclient.bentobenformula(param.Startdt.Value, param.Enddt.Value, param.tnIncludemargin, param.tnClearbalance, param.tdSpandate, param.tnIncludecashvar,
                                    param.Marketdt, param.tcPledgeecode, param.tcFromdpid, param.tcFromdpcode, param.tnPledgeamount, ObjBase, bllBase.getDownloadPath() + fileName + ".xml",param.tdFinupto,
                                    param.tnMinimumamount, param.tnIncludebenmargin, param.tcIncludesebimtf);
            else if (param.Formula == 2)
                dtdataset = Objbentoclient.bentobenexchangepledgeformula(param.Startdt.Value, param.Enddt.Value, param.Marketdt, param.tcPledgeecode,
                                        param.tcFromdpid, param.tcFromdpcode, param.tnPledgeamount, ObjBase, bllBase.getDownloadPath() + fileName + ".xml",
                                        param.tnIncludebenmargin, param.tcIncludesebimtf, param.tdPledgedate);
            else if (param.Formula == 3)
                dtdataset = Objbentoclient.bentobenexchangeunpledgeformula(param.Startdt.Value, param.Enddt.Value, param.Marketdt,
                                           param.tcPledgeecode, param.tcFromdpid, param.tcFromdpcode, param.tnPledgeamount, ObjBase, bllBase.getDownloadPath() + fileName + ".xml",
                                           param.tnIncludebenmargin, param.tcIncludesebimtf, param.tdPledgedate);
            _Errormsg = ObjBase.gcErrormessage;
            if (ErrorHelper.HasError(_Errormsg) != false) throw new Exception(_Errormsg);
            return dtdataset;
        }
    }
}
