/*
 * Builds pool-detail output for the user passed to the constructor, who is kept in currUserobj and
 * handed to every dalPoolDetails call. Both public methods run the same getpooldetails query with
 * the caller's PoolDetailsparam and differ only in how they package the resulting DataTable.
 * getPoolDetails maps each row to a modPoolDetails and passes the list through Compressor.
 * getPoolDetailsDosfile fills a Ledger report from the parameters and the user's year and company,
 * prints the table into it, and zips the output file it names.
 */
using System;
using System.Data;
using System.Linq;
using System.Collections.Generic;
using Model;
using DAL;
using BLL.DosReports;

namespace BLL
{
    /// <summary>
    /// Each instance is tied to one user, whose context shapes both the query and the report
    /// header.
    /// </summary>
    public class bllPoolDetails: BllDisposable
    {
        private Model.modUser _currUserobj;
        public bllPoolDetails(Model.modUser vCurrUserObj)
        {
            currUserobj = vCurrUserObj;
        }
        #region "Properties"
        public modUser currUserobj
        {
            get
            {
                return _currUserobj;
            }
            set
            {
                _currUserobj = value;
            }
        }
        #endregion
        #region"Member functions"

        /// <summary>
        /// Returns the query rows as a modPoolDetails list: the list goes through
        /// Compressor.ExeByte, is wrapped as the single byte array of a ListContainer collection,
        /// and that collection is handed to Compressor.Execute with flags true and false.
        /// </summary>
        public clsZipFile getPoolDetails(Model.PoolDetailsparam param)
        {
            DataTable dtbl = null;
            dalPoolDetails obj = null;
            List<ListContainer> lstData = new List<ListContainer>();
            List<Model.modPoolDetails> lstpooldata=new List<modPoolDetails>();
            obj = new dalPoolDetails(currUserobj);
            dtbl = obj.getpooldetails(param);
            lstpooldata = prepareselective(dtbl);
            lstData = Compressor.AddCollection(new byte[][] { Compressor.ExeByte<List<Model.modPoolDetails>>(lstpooldata) });
            return Compressor.Execute<List<ListContainer>>(lstData, true, false);
        }
        /// <summary>
        /// Yields one modPoolDetails per row, in row order, and an empty list for an empty table;
        /// each column is looked up by the name BLLConverter.AppendQuote builds from the matching
        /// enmFields member.
        /// </summary>
        private List<Model.modPoolDetails> prepareselective(DataTable dtbl)
        {
            List<Model.modPoolDetails> ret_lstData = new List<Model.modPoolDetails>();
            ret_lstData = dtbl.Rows.Cast<DataRow>().Select(
                       x => new Model.modPoolDetails()
                       {
                           CBENDPCODE = BLLConverter.GetString(x, BLLConverter.AppendQuote(Model.modPoolDetails.enmFields.CBENDPCODE)),
                           CBENDPID = BLLConverter.GetString(x, BLLConverter.AppendQuote(Model.modPoolDetails.enmFields.CBENDPID)),
                           DTRANSACTIONDATE = BLLConverter.GetNullableDateTime(x, BLLConverter.AppendQuote(Model.modPoolDetails.enmFields.DTRANSACTIONDATE)),
                           CEXCHCODE = BLLConverter.GetString(x, BLLConverter.AppendQuote(Model.modPoolDetails.enmFields.CEXCHCODE)),
                           CBOOKTYPE = BLLConverter.GetString(x, BLLConverter.AppendQuote(Model.modPoolDetails.enmFields.CBOOKTYPE)),
                           NSETTLEMENT = BLLConverter.GetNullableDouble(x, BLLConverter.AppendQuote(Model.modPoolDetails.enmFields.NSETTLEMENT)),
                           CSCRIPCODE = BLLConverter.GetString(x, BLLConverter.AppendQuote(Model.modPoolDetails.enmFields.CSCRIPCODE)),
                           CSCRIPNAME = BLLConverter.GetString(x, BLLConverter.AppendQuote(Model.modPoolDetails.enmFields.CSCRIPNAME)),
                           CCLIENTCODE = BLLConverter.GetString(x, BLLConverter.AppendQuote(Model.modPoolDetails.enmFields.CCLIENTCODE)),
                           CCLIENTNAME = BLLConverter.GetString(x, BLLConverter.AppendQuote(Model.modPoolDetails.enmFields.CCLIENTNAME)),
                           CISINCODE = BLLConverter.GetString(x, BLLConverter.AppendQuote(Model.modPoolDetails.enmFields.CISINCODE)),
                           NRECQTY = BLLConverter.GetNullableDouble(x, BLLConverter.AppendQuote(Model.modPoolDetails.enmFields.NRECQTY)),
                           NGIVQTY = BLLConverter.GetNullableDouble(x, BLLConverter.AppendQuote(Model.modPoolDetails.enmFields.NGIVQTY)),
                           NDEMATTRANSACT = BLLConverter.GetNullableDouble(x, BLLConverter.AppendQuote(Model.modPoolDetails.enmFields.NDEMATTRANSACT)),
                           CDESCRIPTION = BLLConverter.GetString(x, BLLConverter.AppendQuote(Model.modPoolDetails.enmFields.CDESCRIPTION)),
                           NBALANCE = BLLConverter.GetNullableDouble(x, BLLConverter.AppendQuote(Model.modPoolDetails.enmFields.NBALANCE))

                       }
                   ).ToList();
            return ret_lstData;
        }
        /// <summary>
        /// Runs the same query as getPoolDetails but renders the rows through a Ledger report
        /// instead of returning them as a list.
        /// </summary>
        public clsZipFile getPoolDetailsDosfile(Model.PoolDetailsparam param)
        {
            DataTable dtblNewData = null;
                dtblNewData = new dalPoolDetails(currUserobj).getpooldetails(param);
                Ledger report = new Ledger();
                report.tcReportselect = param.OutputType;
                // The output name is FileName, then GalneRo.ApplicationUser, then ".pdf"; for
                // example "Pool" and "U1" give "PoolU1.pdf", and this same path is zipped at the
                // end.
                report.tcOutputfile = param.FileName + GalneRo.ApplicationUser + ".pdf";
                // A null NoofCopies converts to 0 copies.
                report.tnTotcopies = Convert.ToInt32(param.NoofCopies);
                report.tnEntireexchange = 0;
                report.tcBranchcode = string.Empty;
                report.tdStartdate = param.Startdate;
                report.tdEnddate = param.Enddate;
                // The transaction type from the parameters is what the report receives as its
                // special message.
                report.tcSpecialmessage = param.cTransactiontype;
                report.tcExchangecode = param.cExchangecode;
                // The financial year and firm name come from the user object, not from the
                // parameters.
                report.gcFinancialyear = currUserobj.FinancialYear;
                report.gcFirmname = currUserobj.CompanyName;
                // Every report field above is assigned before this call, and tcOutputfile is read
                // again afterwards for zipping.
                report.PrintBody(dtblNewData, param.tcOptionType);
                // The zip is built from the file at tcOutputfile, the path set above.
                return ServerZip.fnZipData(report.tcOutputfile);


        }


        #endregion
    }

}
