using Model;
using System;
using System.Data;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DAL;

namespace BLL
{
    public partial class bllContracts : BllDisposable
    {
        /// <summary>
        /// Fills the contract client master list with data from the specified DataTable.
        /// </summary>
        /// <param name="vDataTable">The DataTable containing the data.</param>
        /// <returns>The contract client master list.</returns>
        public static List<Model.getContractClientMaster> FillContractClientMasterListSC(System.Data.DataTable vDataTable)
        {
            List<Model.getContractClientMaster> lOut = null;
            // The empty finally block does not catch anything, so conversion errors reach the
            // caller. A null table throws before any rows are read.
            try
            {
                // AsOrdered keeps the output in row order despite the parallel conversion. Callers
                // that rely on the data layer's sort order depend on this.
                lOut = vDataTable.Rows.AsParallel().AsOrdered().
                    Cast<System.Data.DataRow>().
                    Select(t => new Model.getContractClientMaster(
                            BLLConverter.GetInt64(t, "PERNR")
                            , BLLConverter.GetString(t, "BRANCH")
                            , BLLConverter.GetString(t, "CL_TYPE")
                            , BLLConverter.GetString(t, "FROM_ADD_1")
                            , BLLConverter.GetString(t, "FROM_ADD_2")
                            , BLLConverter.GetString(t, "FROM_ADD_3")
                            , BLLConverter.GetString(t, "FROM_ADD_4")
                            , BLLConverter.GetString(t, "FROM_ADD_5")
                            , BLLConverter.GetString(t, "FROM_PIN_CODE")
                            , BLLConverter.GetString(t, "CTXT")
                            , BLLConverter.GetButye(t, "TRADING_RIGHTS")
                            , BLLConverter.GetString(t, "CLIENT2")
                            , BLLConverter.GetString(t, "CLIENT2_ADD1")
                            , BLLConverter.GetString(t, "CLIENT2_ADD2")
                            , BLLConverter.GetString(t, "CLIENT2_ADD3")
                            , BLLConverter.GetString(t, "CLIENT2_ADD4")
                            , BLLConverter.GetString(t, "CLIENT2_ADD5")
                            , BLLConverter.GetString(t, "CLIENT2_PIN_CODE")
                            , BLLConverter.GetString(t, "DEMAT")
                            , BLLConverter.GetString(t, "DEMAT_ADD1")
                            , BLLConverter.GetString(t, "DEMAT_ADD2")
                            , BLLConverter.GetString(t, "DEMAT_ADD3")
                            , BLLConverter.GetString(t, "DEMAT_ADD4")
                            , BLLConverter.GetString(t, "DEMAT_ADD5")
                            , BLLConverter.GetString(t, "DEMAT_PIN_CODE")
                            , BLLConverter.GetString(t, "CLIPAN")
                            , BLLConverter.GetString(t, "EMPCODE")
                            , BLLConverter.GetString(t, "CL_ECON_GRP")
                            , BLLConverter.GetString(t, "CLICKCODE")
                            , BLLConverter.GetString(t, "CLIENT1_ACCESS")
                            , BLLConverter.GetString(t, "CLIENT1_EMAIL")
                            , BLLConverter.GetBool(t, "ECONFIRM_MODE")
                            , BLLConverter.GetString(t, "SEBI")
                            , BLLConverter.GetString(t, "INST_CODE_")
                            , BLLConverter.GetString(t, "COD_REGION")
                            , BLLConverter.GetString(t, "CONTFILENAME")
                            , BLLConverter.GetInt16(t, "CONTFILECHECKSUM"))).
                ToList();
            }
            finally { }
            return lOut;
        }

        /// <summary>
        /// Retrieves the contract logo based on the provided parameters.
        /// </summary>
        /// <param name="lcFirmNumber">The firm number.</param>
        /// <param name="lcFinancialYear">The financial year.</param>
        /// <param name="loCompanyDetails">The company details.</param>
        /// <returns>A MemoryStream containing the contract logo.</returns>
        public MemoryStream GetContractLogo(string lcFirmNumber, string lcFinancialYear, out string loCompanyDetails)
        {
            string lcLocation = string.Empty;
            loCompanyDetails = "";
            DataTable oDS = null;
            bllCommon objcommon = new bllCommon();

            try
            {
                // The company details come straight from the data layer. They keep their empty
                // default only if the call throws before assigning them.
                oDS = new dalContracts(CurrUserObj).GetContractLogo(lcFirmNumber, lcFinancialYear, out loCompanyDetails);

                if (oDS != null && oDS.Rows.Count > 0)
                {
                    // Only the first row's logo is used. A DBNull or non-byte value becomes null
                    // through the as cast, so no logo is returned for it.
                    var arrImage = oDS.Rows[0]["clientlogo"] as byte[];
                    if (arrImage != null && arrImage.Length > 0)
                    {
                        MemoryStream memoryStream = new MemoryStream();
                        // After the write, the stream position is at the end. A reader must seek
                        // to the start before reading, and the caller owns and disposes the
                        // stream.
                        memoryStream.Write(arrImage, 0, arrImage.Length);
                        return memoryStream;
                    }
                }
                return null;
            }
            catch (Exception) { return null; }
        }

        /// <summary>
        /// Returns an empty string when the value is "00", otherwise the value itself.
        /// </summary>
        /// <param name="ccadd1">The value to check.</param>
        /// <returns>The value or an empty string.</returns>
        string ZeroToEmpty(string ccadd1)
        {
            // Only the exact string "00" is blanked. "0", " 00" and null are returned as they are.
            if (ccadd1 == "00") return string.Empty; else return ccadd1;
        }

        /// <summary>
        /// Retrieves the index of the specified client code.
        /// </summary>
        /// <param name="ClientCode">The client code to retrieve the index for.</param>
        /// <returns>The index of the specified client code.</returns>
        int GetKeyIndex(string ClientCode)
        {
            // Only a key equal to the immediately previous one counts as a repeat, so rows must
            // arrive grouped by client code. A code that comes back after another code is treated
            // as new.
            if (ClientCode == lastKey) return distinctKeyCount; else
            {
                // For a new key, distinctKeyCount is raised, and the value of initialStep before
                // its increment is returned. A repeat returns distinctKeyCount, not that earlier
                // step value.
                lastKey = ClientCode;
                distinctKeyCount++;
                return initialStep++;
            }
        }

        /// <summary>
        /// Joins five lines with line breaks.
        /// </summary>
        /// <param name="cLine1">The first line.</param>
        /// <param name="cLine2">The second line.</param>
        /// <param name="cLine3">The third line.</param>
        /// <param name="cLine4">The fourth line.</param>
        /// <param name="cLine5">The fifth line.</param>
        /// <returns>The joined text.</returns>
        string JoinWithNewlines(string cLine1, string cLine2, string cLine3, string cLine4, string cLine5)
        {
            string lText = string.Empty;
            // Null lines become empty lines, so the result always has exactly five lines.
            lText = cLine1 + Environment.NewLine + cLine2 + Environment.NewLine + cLine3 + Environment.NewLine + cLine4 + Environment.NewLine + cLine5;
            return lText;
        }

        /// <summary>
        /// Generates a contract for the specified data.
        /// </summary>
        /// <param name="tcExchangecode">The exchange code.</param>
        /// <param name="tcBooktypecode">The book type code.</param>
        /// <param name="tcGroupName">The group name.</param>
        /// <param name="tnSettlement">The settlement type.</param>
        /// <param name="tcClientfilter">The client filter.</param>
        /// <param name="tdTransactiondate">The transaction date.</param>
        /// <param name="tnPrintbouncedcontract">Indicates whether to print bounced contracts.</param>
        /// <param name="tnOnlyfailures">Indicates whether to include only failures.</param>
        /// <param name="tnAnglselection">The angle selection.</param>
        /// <param name="tlContbillcombine">Indicates whether to combine contract bills.</param>
        /// <param name="tcExchangeOperation">The exchange operation.</param>
        /// <param name="tcScripfilter">The script filter.</param>
        /// <param name="tnSortorder">The sort order.</param>
        /// <param name="tnEntirecontract">Indicates whether to include the entire contract.</param>
        /// <param name="tnStartcontractno">The start contract number.</param>
        /// <param name="tnEndcontractno">The end contract number.</param>
        /// <param name="tnIgnoresubbroker">Indicates whether to ignore sub-brokers.</param>
        /// <param name="tnIgnoreeconfirm">Indicates whether to ignore e-confirmations.</param>
        /// <param name="tnIgnoreFamily">Indicates whether to ignore family.</param>
        /// <param name="tcCliinstfilter">The client institution filter.</param>
        /// <param name="tcStartClientCode">The start client code.</param>
        /// <param name="tcEndClientCode">The end client code.</param>
        /// <param name="dataset">The generated contract dataset.</param>
        /// <param name="vXmlFileName">The XML file name.</param>
        public void derivativesDigitalContract(string tcExchangecode, string tcBooktypecode, string tcGroupName, int tnSettlement, string tcClientfilter, DateTime tdTransactiondate, int tnPrintbouncedcontract, int tnOnlyfailures, int tnAnglselection, bool tlContbillcombine,
                string tcExchangeOperation, string tcScripfilter, int tnSortorder, int tnEntirecontract, double tnStartcontractno, double tnEndcontractno, int tnIgnoresubbroker, int tnIgnoreeconfirm, int tnIgnoreFamily, string tcCliinstfilter, string tcStartClientCode, string tcEndClientCode,
                out DataSet dataset, out string vXmlFileName)
        {
            // The data-layer call takes two extra fixed arguments, true and null, that this
            // method's callers cannot change.
            dataset = new dalContracts(CurrUserObj).derivativescontract
                    (tcExchangecode, tcBooktypecode, tcGroupName, tnSettlement, tcClientfilter, tdTransactiondate, tnPrintbouncedcontract, tnOnlyfailures,
                tnAnglselection, tlContbillcombine, tcExchangeOperation, tcScripfilter, tnSortorder, tnEntirecontract, tnStartcontractno, tnEndcontractno, tnIgnoresubbroker, tnIgnoreeconfirm, tnIgnoreFamily, tcCliinstfilter, tcStartClientCode, tcEndClientCode,
                out vXmlFileName, true, null);
        }

        /// <summary>
        /// Retrieves the client filter based on various criteria and returns a ZipFile object.
        /// </summary>
        /// <param name="tcClientfilter">The client filter.</param>
        /// <param name="tdTransactiondate">The transaction date.</param>
        /// <param name="tnPrintbouncedcontract">Whether to print bounced contracts.</param>
        /// <param name="tnOnlyfailures">Whether to include only failures.</param>
        /// <param name="tnAnglselection">The angle selection.</param>
        /// <param name="tnEntirecontract">Whether to include the entire contract.</param>
        /// <param name="tnStartcontractno">The start contract number.</param>
        /// <param name="tnEndcontractno">The end contract number.</param>
        /// <param name="tcContractselfilter">The contract filter.</param>
        /// <param name="tnIgnoresubbroker">Whether to ignore sub-brokers.</param>
        /// <param name="tnIgnoreeconfirm">Whether to ignore e-confirmations.</param>
        /// <param name="tnIgnoreFamily">Whether to ignore family.</param>
        /// <param name="tcCashClientFilter">The cash client filter.</param>
        /// <param name="tcFutureClientFilter">The future client filter.</param>
        /// <param name="tcDigitalClientFilter">The digital client filter.</param>
        /// <param name="tcNameFilter">The name filter.</param>
        /// <returns>A ZipFile object containing the client filter.</returns>
        public clsZipFile Contclifilter(string tcClientfilter, DateTime tdTransactiondate, int tnPrintbouncedcontract, int tnOnlyfailures, int tnAnglselection, int tnEntirecontract, double tnStartcontractno, double tnEndcontractno, string tcContractselfilter,
                    int tnIgnoresubbroker, int tnIgnoreeconfirm, int tnIgnoreFamily, string tcCashClientFilter, string tcFutureClientFilter, string tcDigitalClientFilter, string tcNameFilter)
        {
            List<ListContainer> aListContainers = new List<ListContainer>();
            dalContracts objdal = new dalContracts(CurrUserObj);

            DataTable oDS = objdal.Contclifilter(tcClientfilter, tdTransactiondate, tnPrintbouncedcontract, tnOnlyfailures, tnAnglselection, tnEntirecontract, tnStartcontractno, tnEndcontractno, tcContractselfilter, tnIgnoresubbroker,
                tnIgnoreeconfirm, tnIgnoreFamily, tcCashClientFilter, tcFutureClientFilter, tcDigitalClientFilter, tcNameFilter);

            // The parallel, ordered fill keeps the rows in the order the data layer returned them.
            List<getContractClientMaster> lPernr = FillContractClientMasterListSC(oDS);

            // The client list is serialised and compressed as the single entry of the container
            // list.
            aListContainers = Compressor.AddCollection(new byte[][] {
                    Compressor.ExeByte(lPernr, "")
                });

            // The table and data object are released before compression, since only the built list
            // is needed from here on.
            DisposeDataTable(ref oDS);
            objdal.Dispose();
            objdal = null;

            return Compressor.Execute(aListContainers, true, false, "");
        }

        /// <summary>
        /// Fills the Contract Annexure SC list with data from the provided DataTable.
        /// </summary>
        /// <param name="vDataTable">The DataTable containing the data.</param>
        /// <returns>The filled Contract Annexure SC list.</returns>
        public static List<Model.MainReport.CpmmonContractAnnexure> FillContractAnnexureSC(System.Data.DataTable vDataTable)
        {
            List<Model.MainReport.CpmmonContractAnnexure> lOut = null;
            try
            {
                // Row order is kept in the same way as in the client master fill. Each column maps
                // by name to the matching constructor position, so the argument order must follow
                // the model's constructor.
                lOut = vDataTable.Rows.AsParallel().AsOrdered().
                    Cast<System.Data.DataRow>().
                    Select(t => new Model.MainReport.CpmmonContractAnnexure(BLLConverter.GetString(t, "FAMILY_GROUP_CODE")
                            , BLLConverter.GetString(t, "INC_TYPE")
                            , BLLConverter.GetDecimal(t, "INT")
                            , BLLConverter.GetDecimal(t, "INT_RATE")
                            , BLLConverter.GetDecimal(t, "INT_GST_RATE")
                            , BLLConverter.GetDecimal(t, "INT_GST")
                            , BLLConverter.GetString(t, "NO_OF_DAYS")
                            , BLLConverter.GetDecimal(t, "CLEARING_CHARGES")
                            , BLLConverter.GetDecimal(t, "CLEAR_GST_RATE")
                            , BLLConverter.GetDecimal(t, "CLEAR_GST")
                            , BLLConverter.GetDecimal(t, "CDPDPCHARGES")
                            , BLLConverter.GetDecimal(t, "CDPDP_GST_RATE")
                            , BLLConverter.GetDecimal(t, "CDPDPCHARGES_GST")
                            , BLLConverter.GetDecimal(t, "SEBISTAMPDUTY")
                            , BLLConverter.GetDecimal(t, "SEBISTAMPDUTY_GST_RATE")
                            , BLLConverter.GetDecimal(t, "SEBISTAMPDUTYCHARGE")
                            , BLLConverter.GetDecimal(t, "STT")
                            , BLLConverter.GetDecimal(t, "STT_GST_RATE")
                            , BLLConverter.GetDecimal(t, "STTCGST")
                            , BLLConverter.GetDecimal(t, "QTY_SQ_OFF_CHARGE")
                            , BLLConverter.GetDecimal(t, "QTY_SQ_OFF_CHARGE_GST_RATE")
                            , BLLConverter.GetDecimal(t, "QTY_SQ_OFF_GST")
                            , BLLConverter.GetDecimal(t, "INT_AMT")
                            , BLLConverter.GetDecimal(t, "INT_RATE_AMT")
                            , BLLConverter.GetDecimal(t, "INT_GST_RATE_AMT")
                            , BLLConverter.GetDecimal(t, "INT_GST_AMT")
                            , BLLConverter.GetDecimal(t, "CLAER_CHARGES_AMT")
                            , BLLConverter.GetDecimal(t, "CLEAR_GST_RATE_AMT")
                            , BLLConverter.GetDecimal(t, "CLEAR_GST_AMT")
                            , BLLConverter.GetDecimal(t, "CDPDPCHARGES_AMT")
                            , BLLConverter.GetDecimal(t, "CDPDP_GST_RATE_AMT")
                            , BLLConverter.GetDecimal(t, "CDPDPCHARGES_GST_AMT")
                            , BLLConverter.GetDecimal(t, "SEMIINTEGRATEDGSTRATE_AMT")
                            , BLLConverter.GetDecimal(t, "CGST_AMT")
                            , BLLConverter.GetDecimal(t, "IGST_AMT")
                            , BLLConverter.GetDecimal(t, "SGST_AMT")
                            , BLLConverter.GetDecimal(t, "SEBISTAMPDUTYCHARGE_AMT")
                            , BLLConverter.GetDecimal(t, "SEBISTAMPDUTY_GST_RATE_AMT")
                            , BLLConverter.GetDecimal(t, "SEBISTAMPDUTY_GST_AMT")
                            , BLLConverter.GetDecimal(t, "STT_AMT")
                            , BLLConverter.GetDecimal(t, "STT_GST_RATE_AMT")
                            , BLLConverter.GetDecimal(t, "STT_GST_AMT")
                            , BLLConverter.GetDecimal(t, "QTY_SQ_OFF_CHARGE_AMT")
                            , BLLConverter.GetDecimal(t, "QTY_SQ_OFF_CHARGE_GST_RATE_AMT")
                            , BLLConverter.GetDecimal(t, "QTY_SQ_OFF_GST_AMT")
                            , BLLConverter.GetDecimal(t, "INCOME_GST_RATE")
                            , BLLConverter.GetDecimal(t, "INCOME_GST_RATE_AMT")
                            )).
                ToList();
            }
            finally { }
            return lOut;
        }

        /// <summary>
        /// Fills the contract client master list with data from the specified DataTable.
        /// </summary>
        /// <param name="vDataTable">The DataTable containing the data.</param>
        /// <returns>The contract client master list.</returns>
        public static List<Model.getContractClientMaster> FillContractClientMaster(System.Data.DataTable vDataTable)
        {
            List<Model.getContractClientMaster> lOut = null;
            try
            {
                // This is the sequential version of FillContractClientMasterListSC and builds the
                // same fields in the same positions.
                lOut = vDataTable.Rows.Cast<System.Data.DataRow>().
                    Select(t => new Model.getContractClientMaster(
                            BLLConverter.GetInt64(t, "PERNR")
                            , BLLConverter.GetString(t, "BRANCH")
                            , BLLConverter.GetString(t, "CL_TYPE")
                            , BLLConverter.GetString(t, "FROM_ADD_1")
                            , BLLConverter.GetString(t, "FROM_ADD_2")
                            , BLLConverter.GetString(t, "FROM_ADD_3")
                            , BLLConverter.GetString(t, "FROM_ADD_4")
                            , BLLConverter.GetString(t, "FROM_ADD_5")
                            , BLLConverter.GetString(t, "FROM_PIN_CODE")
                            , BLLConverter.GetString(t, "CTXT")
                            , BLLConverter.GetButye(t, "TRADING_RIGHTS")
                            , BLLConverter.GetString(t, "CLIENT2")
                            , BLLConverter.GetString(t, "CLIENT2_ADD1")
                            , BLLConverter.GetString(t, "CLIENT2_ADD2")
                            , BLLConverter.GetString(t, "CLIENT2_ADD3")
                            , BLLConverter.GetString(t, "CLIENT2_ADD4")
                            , BLLConverter.GetString(t, "CLIENT2_ADD5")
                            , BLLConverter.GetString(t, "CLIENT2_PIN_CODE")
                            , BLLConverter.GetString(t, "DEMAT")
                            , BLLConverter.GetString(t, "DEMAT_ADD1")
                            , BLLConverter.GetString(t, "DEMAT_ADD2")
                            , BLLConverter.GetString(t, "DEMAT_ADD3")
                            , BLLConverter.GetString(t, "DEMAT_ADD4")
                            , BLLConverter.GetString(t, "DEMAT_ADD5")
                            , BLLConverter.GetString(t, "DEMAT_PIN_CODE")
                            , BLLConverter.GetString(t, "CLIPAN")
                            , BLLConverter.GetString(t, "EMPCODE")
                            , BLLConverter.GetString(t, "CL_ECON_GRP")
                            , BLLConverter.GetString(t, "CLICKCODE")
                            , BLLConverter.GetString(t, "CLIENT1_ACCESS")
                            , BLLConverter.GetString(t, "CLIENT1_EMAIL")
                            , BLLConverter.GetBool(t, "ECONFIRM_MODE")
                            , BLLConverter.GetString(t, "SEBI")
                            , BLLConverter.GetString(t, "INST_CODE_")
                            , BLLConverter.GetString(t, "COD_REGION")
                            , BLLConverter.GetString(t, "CONTFILENAME")
                            , BLLConverter.GetInt16(t, "CONTFILECHECKSUM"))).
                ToList();
            }
            finally { }
            return lOut;
        }

        /// <summary>
        /// Calculates the difference between the amount rounded to whole units and the amount.
        /// </summary>
        /// <param name="d">The input amount.</param>
        /// <returns>The roundoff difference as a string.</returns>
        public string ROUNDOFFDIFFERENCE(double d)
        {
            // The amount is first fixed to two decimals through a format and parse round trip, so
            // the difference is taken from the printed value and not from raw floating-point
            // noise. If the parse fails, the value stays 0 and the result is empty.
            double lq = 0;
            double.TryParse(string.Format("{0:0.00}", d), out lq);
            // Halves round away from zero. For example, 10.456 is fixed to 10.46, rounds to 10,
            // and the difference is -0.46, shown as "-0.46". A value of 10.50 gives "0.50".
            double lw = Math.Round(lq, MidpointRounding.AwayFromZero) - lq;
            // Whole amounts give an empty string rather than "0.00", so nothing is printed for
            // them.
            if (lw != 0)
            {
                return string.Format("{0:0.00}", lw);
            }
            else
                return "";
        }
    }
}
