/*
 * Builds client output files for contracts from table data and from the data layer. DigitalDatFile
 * writes each DataTable row as one comma-separated line starting with "Pair", after deleting any
 * existing file. In mutual-fund mode it also strips one known suffix from institution names and
 * skips repeated account numbers. The three filter methods each create a dalContracts object for
 * the current user and pass their arguments to the data-layer method of the same name. They
 * dispose that object in a finally block whether the call returns or throws, and
 * Contdigitalclifilter also picks the output folder and zips the file it gets back.
 */
using DAL;
using Model;
using System;
using System.Data;
using System.IO;
namespace BLL
{
    public partial class bllContracts : BllDisposable
    {
        /// <summary>
        /// Each written row opens the file in append mode, writes one line and closes it, so lines
        /// from earlier rows stay in the file if a later row throws. An empty table leaves no file
        /// at all, because the old one is deleted and nothing creates a new one. Every column named
        /// below must exist in the table, or row access throws.
        /// </summary>
        public void DigitalDatFile(DataTable dataTable, string FileName, bool MutualFund = false)
        {
            string line = string.Empty;
            // Deletes the file if it exists.
            if (File.Exists(FileName)) File.Delete(FileName);

            // Comma-joined list of account numbers already written. A row is skipped when its
            // trimmed account number is already one of the entries in this string.
            string tmp = "";//store value to check duplicate rows
            for (var i = 0; i <= dataTable.Rows.Count - 1; i++)
            {
                if (MutualFund)
                {
                    // The name is cleaned only when the user's firm is neither of the two named
                    // branches and the upper-cased name contains INSTITUTION. The cleaned value is
                    // written back into the caller's DataTable, so the change outlives this call.
                    // Only the first matching suffix in this chain is removed. The
                    // region-qualified suffix is tested before the shorter one it begins with;
                    // otherwise removing the shorter one would leave the region text behind.
                    if (CurrUserObj.FirmNumber != Branch.CIMA.firm && CurrUserObj.FirmNumber != Branch.Capital1.firm && Convert.ToString(dataTable.Rows[i]["otherCustName"]).ToUpper().Contains("INSTITUTION"))
                    {
                        if (dataTable.Rows[i]["otherCustName"].ToString().Trim().Contains("-Oakmere Holdings Group-Sample Region")) dataTable.Rows[i]["otherCustName"] = dataTable.Rows[i]["otherCustName"].ToString().Trim().Replace("-Oakmere Holdings Group-Sample Region", "");
                        else if (dataTable.Rows[i]["otherCustName"].ToString().Trim().Contains("-Birchwood Trust Co")) dataTable.Rows[i]["otherCustName"] = dataTable.Rows[i]["otherCustName"].ToString().Trim().Replace("-Birchwood Trust Co", "");
                        else if (dataTable.Rows[i]["otherCustName"].ToString().Trim().Contains("- Birchwood Trust Co")) dataTable.Rows[i]["otherCustName"] = dataTable.Rows[i]["otherCustName"].ToString().Trim().Replace("- Birchwood Trust Co", "");
                        else if (dataTable.Rows[i]["otherCustName"].ToString().Trim().Contains("-Maplecrest Reassurance Pool")) dataTable.Rows[i]["otherCustName"] = dataTable.Rows[i]["otherCustName"].ToString().Trim().Replace("-Maplecrest Reassurance Pool", "");
                        else if (dataTable.Rows[i]["otherCustName"].ToString().Trim().Contains("-Oakmere Holdings Group")) dataTable.Rows[i]["otherCustName"] = dataTable.Rows[i]["otherCustName"].ToString().Trim().Replace("-Oakmere Holdings Group", "");
                        else if (dataTable.Rows[i]["otherCustName"].ToString().Trim().Contains("- Oakmere Holdings Group")) dataTable.Rows[i]["otherCustName"] = dataTable.Rows[i]["otherCustName"].ToString().Trim().Replace("- Oakmere Holdings Group", "");
                        else if (dataTable.Rows[i]["otherCustName"].ToString().Trim().Contains("- Maplecrest Reassurance Pool")) dataTable.Rows[i]["otherCustName"] = dataTable.Rows[i]["otherCustName"].ToString().Trim().Replace("- Maplecrest Reassurance Pool", "");
                        else dataTable.Rows[i]["otherCustName"] = dataTable.Rows[i]["otherCustName"].ToString().Trim();
                    }
                    // Prefixing tmp with a comma and wrapping the account in commas makes the
                    // match whole-entry only. For example, with tmp "A12,B7," the test string is
                    // ",A12,B7,", so account "B7" matches and is skipped, while account "2" does
                    // not match. The first row for an account number wins.
                    if (!("," + tmp).Contains("," + dataTable.Rows[i]["accountNumber"].ToString().Trim() + ","))
                    {
                        tmp += dataTable.Rows[i]["accountNumber"].ToString().Trim() + ",";
                        // The line always has 15 fields in this order: Pair, lender, name,
                        // account, email, open date as dd/MM/yyyy, accEntity, edge_AF_no,
                        // client_edge_ref, four address lines, postcode and broker. Each value is
                        // trimmed before joining.
                        line = "Pair" + "," + dataTable.Rows[i]["lender"].ToString().Trim() + "," + dataTable.Rows[i]["otherCustName"].ToString().Trim() + "," + dataTable.Rows[i]["accountNumber"].ToString().Trim() + "," + dataTable.Rows[i]["otherCustEmail"].ToString().Trim() + "," +
                        bllBase.DateTime(dataTable.Rows[i]["openDate"]).ToString("dd/MM/yyyy") + "," + dataTable.Rows[i]["accEntity"].ToString().Trim() + "," + dataTable.Rows[i]["edge_AF_no"].ToString().Trim() + "," + dataTable.Rows[i]["client_edge_ref"].ToString().Trim() + "," +
                        dataTable.Rows[i]["Address1"].ToString().Trim() + "," + dataTable.Rows[i]["Address2"].ToString().Trim() + "," + dataTable.Rows[i]["Address3"].ToString().Trim() + "," + dataTable.Rows[i]["Address4"].ToString().Trim() + "," + dataTable.Rows[i]["PostCode"].ToString().Trim()
                        + "," + dataTable.Rows[i]["broker"].ToString().Trim();

                        using (StreamWriter outputFile = new StreamWriter(FileName, true))
                        {
                            outputFile.WriteLine(line);
                        }
                    }
                }
                else
                {
                    // Outside mutual-fund mode the layout is the same, but there is no name
                    // cleaning and no duplicate check, so every row yields exactly one line.
                    line = "Pair" + "," + dataTable.Rows[i]["lender"].ToString().Trim() + "," + dataTable.Rows[i]["otherCustName"].ToString().Trim() + "," + dataTable.Rows[i]["accountNumber"].ToString().Trim() + "," + dataTable.Rows[i]["otherCustEmail"].ToString().Trim() + "," +
                    bllBase.DateTime(dataTable.Rows[i]["openDate"]).ToString("dd/MM/yyyy") + "," + dataTable.Rows[i]["accEntity"].ToString().Trim() + "," + dataTable.Rows[i]["edge_AF_no"].ToString().Trim() + "," + dataTable.Rows[i]["client_edge_ref"].ToString().Trim() + "," +
                    dataTable.Rows[i]["Address1"].ToString().Trim() + "," + dataTable.Rows[i]["Address2"].ToString().Trim() + "," + dataTable.Rows[i]["Address3"].ToString().Trim() + "," + dataTable.Rows[i]["Address4"].ToString().Trim() + "," + dataTable.Rows[i]["PostCode"].ToString().Trim()
                    + "," + dataTable.Rows[i]["broker"].ToString().Trim();

                    using (StreamWriter outputFile = new StreamWriter(FileName, true)) { outputFile.WriteLine(line); }
                }
            }
        }

        public clsZipFile Contdigitalclifilter(DateTime tdTransactiondate, int tnAngleselection, int tnDatasessionid, string tcClientfilter, string tcClientnamefilter, string tcDigitalprovider, int tnPrintonlybounced, int tnPrintonlyFailures, string tcCashsettlementfilter, string tcFosettlementfilter, int tnIgnoreeconfirm, int tnIgnoreFamily, int tnMergecontract, int tnEntirecontract, double tnStartcontractno, double tnEndcontractno, string tcContractselfilter, int tnIgnoresubbroker, string tcFileLocation = "", int tnIgnoreinstitution = 0, int tnSegment = 0, int tnOnlyQrcodeclients = 0, int tnOnlycommodityclients = 0)
        {
            dalContracts objServer = new dalContracts(this.CurrUserObj);

            try
            {
                // The default download folder is used unless tcFileLocation holds non-blank text,
                // in which case that location replaces it.
                var path = bllBase.getDownloadPath("", false);
                if (!string.IsNullOrWhiteSpace(tcFileLocation)) path = tcFileLocation;
                // The angle selection passes through only when it is 4; any other value becomes 1.
                // For example, 2 gives 1 and 4 gives 4.
                var tnIGnoresubounced = tnAngleselection == 4 ? tnAngleselection : 1;

                // The chosen folder goes in the path slot, and tcFileLocation is passed again
                // later. The fixed empty strings and zeros fill the data method's remaining
                // parameters. The returned value is used as the full path of the produced file.
                var filename = objServer.Contdigitalclifilter(tdTransactiondate, tnIGnoresubounced, tnDatasessionid, tcClientfilter, tcClientnamefilter, tcDigitalprovider, path, tnPrintonlybounced, tnPrintonlyFailures, tcCashsettlementfilter, tcFosettlementfilter, tnIgnoreeconfirm, tnIgnoreFamily, tnMergecontract, tnEntirecontract, tnStartcontractno, tnEndcontractno, tcContractselfilter, tnIgnoresubbroker, tcFileLocation, "", 0, "", tnIgnoreinstitution, tnSegment, 0, tnOnlyQrcodeclients, tnOnlycommodityclients);
                // The first argument is the file name without its directory and with every "_Copy"
                // removed. For example, a path ending in Contract_Copy.pdf gives Contract.pdf. The
                // second argument holds the one full path to include.
                return Compressor.createZip(Path.GetFileName(filename).Replace("_Copy", ""), new string[] { filename });
            } catch (Exception ex) { throw ex; } finally { objServer.Dispose(); objServer = null; }
        }

        /// <summary>
        /// The call is a thin pass-through that returns the data layer's string unchanged.
        /// tcFileLocation fills both the location slot after the provider and the later location
        /// slot next to tcFilePath.
        /// </summary>
        public string confdigitalclientfilter(DateTime tdTransactiondate, int tnAngleselection, int tnDatasessionid, string tcClientfilter, string tcClientnamefilter, string tcDigitalprovider, int tnPrintonlybounced, int tnPrintonlyFailures, string tcCashsettlementfilter, string tcFosettlementfilter, int tnIgnoreeconfirm, int tnIgnoreFamily, int tnMergecontract, int tnEntirecontract, double tnStartcontractno, double tnEndcontractno, string tcContractselfilter, int tnIgnoresubbroker, string tcFileLocation, string tcFilePath = "")
        {
            dalContracts objServer = new dalContracts(this.CurrUserObj);
            try
            {
                return objServer.confdigitalclientfilter(tdTransactiondate, tnAngleselection, tnDatasessionid, tcClientfilter, tcClientnamefilter, tcDigitalprovider, tcFileLocation, tnPrintonlybounced, tnPrintonlyFailures, tcCashsettlementfilter, tcFosettlementfilter, tnIgnoreeconfirm, tnIgnoreFamily, tnMergecontract, tnEntirecontract, tnStartcontractno, tnEndcontractno, tcContractselfilter, tnIgnoresubbroker, tcFileLocation, tcFilePath);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // This runs after the return value has been computed or an exception has been
                // caught, so the data object is released on both paths.
                objServer.Dispose();
                objServer = null;
            }
        }

        public string Globaldigitalclientfilter(DateTime tdTransactiondate, int tnAngleselection, string tcClientfilter, string tcClientnamefilter, string tcFilepath)
        {
            dalContracts objServer = new dalContracts(this.CurrUserObj);
            try
            {
                // All five arguments are passed in order, with an empty string added as the final
                // argument. The data layer's string result is returned as is.
                return objServer.Globaldigitalclientfilter(tdTransactiondate, tnAngleselection, tcClientfilter, tcClientnamefilter, tcFilepath, "");
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                objServer.Dispose();
                objServer = null;
            }
        }
    }
}
