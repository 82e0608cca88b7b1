/*
 * Serves the narration master and the cheque bounce master. Each read fetches rows, maps them to
 * model lists, and returns them compressed with the role buttons for the matching option.
 * ExProcNarrtionMast passes a save for either master to the DAL, with OptionName passed through,
 * and throws on a reported error. getDosNarrMast records an option-history entry and reloads the
 * narration rows. It then turns them into an XML node for file type 2, or into a printed text file
 * for other types, and zips whichever it produced.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using Model;
using System.Data.SqlClient;
using DAL;
using BLL;
using Microsoft.VisualBasic;

namespace BLL
{
    public class bllNarrationMaster : BllDisposable
    {
        private Model.modUser CurrUserObj { get; set; }

        // Ctor
        public bllNarrationMaster(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }

        public Model.clsZipFile getNarrtionMasterDetails(out string[] RoleButton)
        {
            // Process code 1 with empty code, narration and user type is the argument set for the
            // grid read. getDosNarrMast passes the identical values, so both read through the same
            // call.
            int n = 0;
            string cFirmCode = A.Resources.FirmCode;
            int nProcessCode = 1;
            string cNarrationCode = string.Empty;
            string cNarration = string.Empty;
            string cUserType = string.Empty;

            DataTable dt = new DAL.dalLDClassLibrary(CurrUserObj).GetNarrationDetails(nProcessCode, n, cNarrationCode, cNarration, cUserType, cFirmCode);
            // Row mapping for narrations is shared through bllCommon, while the cheque bounce list
            // uses the private helper below.
            List<Model.getNarrationmaster> getNarrationmaster_Values = bllCommon.FillgetNarrationmasterSC(dt);
            RoleButton = null;

            RoleButton = new DAL.dalLDClassLibrary(CurrUserObj).RolesCheck(A.Resources.N, A.Resources.DC, A.Resources.AmendID);


            List<Model.ListContainer> Clist = new List<Model.ListContainer>();
            Clist = Compressor.AddCollection(new[] { Compressor.ExeByte(getNarrationmaster_Values, "") });
            return Compressor.Execute(Clist, true, false);
        }
        // Retrive Cheque Bounce master
        public Model.clsZipFile getChqbouncemaster(out string[] RoleButton)
        {
            DataTable dt = null;
            dalNarrationMaster Obj_Chqbouncemaster = new dalNarrationMaster(CurrUserObj);
            string chqbouncemaster = Obj_Chqbouncemaster.ChqbouncemasterQuiry();
            // The DAL supplies query text and LD_DataTable executes it, as in the other master
            // reads.
            dt = new DAL.dalLDClassLibrary(CurrUserObj).LD_DataTable(chqbouncemaster, true);

            List<Model.ChqbouncemasterSC> ChqbouncemasterValues = getChqbouncemasterSC(dt);
            RoleButton = null;

            RoleButton = new DAL.dalLDClassLibrary(CurrUserObj).RolesCheck(A.Resources.chqbounceMast, A.Resources.DC, A.Resources.AmendID);


            List<Model.ListContainer> Clist = new List<Model.ListContainer>();
            Clist = Compressor.AddCollection(new[] { Compressor.ExeByte(ChqbouncemasterValues, "") });
            return Compressor.Execute(Clist, true, false);
        }

        // Converts DataTable values to ChqbouncemasterSC
        private List<Model.ChqbouncemasterSC> getChqbouncemasterSC(DataTable mDataTable)
        {
            List<Model.ChqbouncemasterSC> ChqbouncemasterValues = null;

            try
            {
                // Column keys do not always match property names: NDEFAULTERMARKING is read from
                // the ProForDefaulter column as Int32, and NCHARGEAMOUNT is read as Double. A
                // missing column is not caught here and reaches the caller.
                ChqbouncemasterValues = mDataTable.Rows.Cast<DataRow>().Select(o => new Model.ChqbouncemasterSC
                {
                    CNARRATCODE = bllBase.String(o[A.Resources.CNARRATCODE], true),
                    CREASONNAME = bllBase.String(o[A.Resources.REASONNAME], true),
                    CREASONSHORTNAME = bllBase.String(o[A.Resources.REASONSHORTNAME], true),
                    CNARRATION1 = bllBase.String(o[A.Resources.CNARRATION1], true),
                    CNARRATION2 = bllBase.String(o[A.Resources.CNARRATION2], true),
                    CNARRATION3 = bllBase.String(o[A.Resources.CNARRATION3], true),
                    CNARRATION4 = bllBase.String(o[A.Resources.CNARRATION4], true),
                    NDEFAULTERMARKING = bllBase.Int32(o[A.Resources.ProForDefaulter]),
                    NCHARGEAMOUNT = bllBase.Double(o[A.Resources.CHARGEAMOUNT]),
                    CPOSTINGACCOUNT = bllBase.String(o[A.Resources.POSTINGACCOUNT], true),
                }).ToList();
            }
            finally { }

            return ChqbouncemasterValues;
        }

        // For Execute Narration and Chq bounce master passing parameter

        public string ExProcNarrtionMast(Model.NarrationParam vGetProcsNarrationMastParam, string UserAction,string OptionName)
        {
            // Both masters share this entry point, and OptionName is forwarded unchanged so the
            // DAL call receives it. HasError assigns result through its out parameter, and that
            // value is returned when no error is found.
            string dbError = new dalNarrationMaster(CurrUserObj).ExProcNarrtionMast(vGetProcsNarrationMastParam, UserAction, OptionName);
            string result;

            // Check if there is error from DAL
            if (ErrorHelper.HasError(dbError, out result))
            {
                throw new Exception(result);
            }

            return result;
        }

        /// <summary>
        /// For Narration master Print
        /// </summary>
        public Model.clsZipFile getDosNarrMast(string tcfilename, int tncopies, int tnFileType, string tcFirmname, out string p_OutputType)
        {

            try
            {
                string lcOptionName = A.Resources.NarrationMaster;
                string cLogUserName = A.Resources.CLOGUSERNAME;
                int cCreatenthModule = (int)ModuleList.FIN;
                // The history entry is written before any data is read, so it is recorded even
                // when there turn out to be no rows to print.
                var lnHistoryResult = new dalLDClassLibrary(CurrUserObj).OptionHistory(cLogUserName, lcOptionName, cCreatenthModule);
                // for print-Start 
                int n = 0;
                string cFirmCode = A.Resources.FirmCode;
                int nProcessCode = 1;
                string cNarrationCode = string.Empty;
                string cNarration = string.Empty;
                string cUserType = string.Empty;
                DataTable dt = new DataTable();
                dt = new DAL.dalLDClassLibrary(CurrUserObj).GetNarrationDetails(nProcessCode, n, cNarrationCode, cNarration, cUserType, cFirmCode);
                // File type 2 exports XML instead of printing. Types 0, 1 and 3 pick a print
                // format in the switch below, and any other value prints with an empty format.
                if ((tnFileType == 2))
                {
                    string DataTableNode = "";
                    if (dt.Rows.Count != 0)
                    {
                        // A new GUID names the XML node. The same name is returned in p_OutputType
                        // and passed to fnZipData, so the output type and the zip refer to one
                        // node.
                        DataTableNode=System.Guid.NewGuid().ToString();
                        // DefaultView.Sort orders the view by narration code, and ToTable produces
                        // a sorted copy that is handed on.
                        dt.DefaultView.Sort = A.Resources.NARRATIONCODE;
                        XmlFileWriter.DataTableToXml(dt.DefaultView.ToTable(),DataTableNode,true);
                        p_OutputType = DataTableNode;
                        return ServerZip.fnZipData(DataTableNode);
                    }
                }
                else
                {
                    // PRINT BODY
                    if (dt.Rows.Count != 0)
                    {
                        dosNarrationMaster.Ledger Obj_VoucherPrint = new dosNarrationMaster.Ledger(CurrUserObj);
                        Obj_VoucherPrint.gcFinancialyear = CurrUserObj.FinancialYear;
                        // An empty tcfilename falls back to the default print name with no suffix
                        // added. Otherwise the txt suffix is appended, so "narr" becomes "narr"
                        // followed by that suffix.
                        Obj_VoucherPrint.tcOutputfile = tcfilename == "" ? A.Resources.NarrationMasterPrint : tcfilename + A.Resources.txt;
                        switch (tnFileType)
                        {
                            case 0:
                                Obj_VoucherPrint.tcReportselect = A.Resources.ScriptBorderPrintFileFormat;
                                break;
                            case 1:
                                Obj_VoucherPrint.tcReportselect = A.Resources.PlainPrintFileFormat;
                                break;
                            case 3:
                                Obj_VoucherPrint.tcReportselect = A.Resources.PlainPrintFileFormatAscii;
                                break;
                            default:
                                Obj_VoucherPrint.tcReportselect = "";
                                break;
                        }
                        Obj_VoucherPrint.tnTotcopies = tncopies;
                        Obj_VoucherPrint.gcFirmname = tcFirmname;
                        dt.DefaultView.Sort = A.Resources.NARRATIONCODE;
                        // PrintBody receives the sorted copy and must write tcOutputfile, because
                        // the zip below is built from that file name.
                        Obj_VoucherPrint.PrintBody(dt.DefaultView.ToTable());
                        p_OutputType = "";
                        return ServerZip.fnZipData(Obj_VoucherPrint.tcOutputfile);
                    }
                }
                // Reached only when the table has no rows, in either branch: the caller gets null
                // and an empty output type.
                p_OutputType = "";
                return null;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
