/*
 * Builds the outsourced printing summary report. Rows for a firm and date range come from the data
 * layer, are mapped into summary records in one of three shapes, and are returned as a compressed
 * archive. The file format and commodity flag choose the shape. A SUMMARY format gives exchange
 * and book-type counts. Any other format gives dated rows: with margin and pledge figures when the
 * commodity flag is zero, and with exchange, bill and margin counts otherwise. The settlement
 * mapper is not on this path and reads only two value columns.
 */
using Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace BLL
{
    public class BllOutSourceStaticSummary : BllDisposable
    {
        private modUser CurrUserObj { get; set; }
        public BllOutSourceStaticSummary(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }
        /// <summary>
        /// Turns each row into a settlement value pair read from the VALLAN and SETTLEVALLAN
        /// columns, so the table must have both columns.
        /// </summary>
        public static List<SettleDet> GetListTransactiondet(DataTable vDataTable)
        {
            List<SettleDet> tcData = null;
            try
            {
                tcData = vDataTable.Rows.Cast<DataRow>().Select(p => new SettleDet
                {
                    _VALLAN = bllBase.Double(p["VALLAN"]),
                    _SETTLEVALLAN = bllBase.Double(p["SETTLEVALLAN"]),
                }).ToList();
            }
            finally { }
            return tcData;
        }
        public clsZipFile getOutSourceStaticSummary(string tcfirmnumber, DateTime tdfromdate, DateTime tdLessdate, string tcFileformat, int tnCommodity)
        {
            DataTable dt = null;
            // The exchange code sent to the data layer is always zero here, and callers cannot
            // choose it.
            int tnExchCode = 0;
            dt = new DAL.DALOutSourceSummary(this.CurrUserObj).getOutSourceSummary(tcfirmnumber, tdfromdate, tnExchCode, tdLessdate, tcFileformat, tnCommodity);
            XmlFileWriter.DataTableToXml(dt, "Data", true);
            // The same format and commodity values that were passed to the query also pick the
            // mapping branch. That branch decides which columns the mapper reads.
            List<OutSourceSummary> pact = GetOutSourceStaticSummary(dt, tcFileformat, tnCommodity);


            return Compressor.Execute(pact, true);
        }

        /// <summary>
        /// Returns null when the table is null. Otherwise the format is compared
        /// case-insensitively, so "summary" and "Summary" both pick the summary branch, and a null
        /// format throws at the ToUpperInvariant call. Every column named in the chosen branch must
        /// be present, or the row indexer throws.
        /// </summary>
        public static List<OutSourceSummary> GetOutSourceStaticSummary(DataTable vDataTable,string lcFileformat, int tnCommodity)
        {
            
            List<OutSourceSummary> tcData = null;
            try
            {
                if (vDataTable != null)
                {
                    if (lcFileformat.ToUpperInvariant().Equals("SUMMARY"))
                    {
                        tcData = vDataTable.Rows.Cast<DataRow>().Select(p => new OutSourceSummary
                        {
                            _CEXCHCODE = bllBase.String(p["CEXCHCODE"], true),
                            _CBOOKTYPE = bllBase.String(p["CBOOKTYPE"], true),
                            _NOWNCODE = bllBase.Double(p["NOWNCODE"]),
                            _NMINCOTRACT = bllBase.Double(p["NMINCOTRACT"]),
                            _NMAXCOTRACT = bllBase.Double(p["NMAXCOTRACT"]),
                            _NTOTALCONTRACT = bllBase.Double(p["NTOTALCONTRACT"]),
                            _NCNGENERATED = bllBase.Double(p["NCNGENERATED"]),
                            _NCONTRACTDIFF = bllBase.Double(p["NCONTRACTDIFF"]),
                            _NPHYSICALCONTRACT = bllBase.Double(p["NPHYSICALCONTRACT"]),
                            _NPHYPRINTPERC = bllBase.Double(p["NPHYPRINTPERC"]),
                            _NBILLGENERATED = bllBase.Double(p["NBILLGENERATED"]),
                            _NBILLPRINTED = bllBase.Double(p["NBILLPRINTED"])

                        }).ToList();
                    } else
                    {
                        if (tnCommodity == 0)
                        {
                            // Each date is formatted as day, short month and year text and then
                            // parsed back, which drops the time of day: 14:30 on a date becomes
                            // midnight of that date. The last field is computed here rather than
                            // read from the row. With 45 printed out of 60 margin statements it is
                            // 45 / 60 * 100 = 75, rounded to two decimals.
                            tcData = vDataTable.Rows.Cast<DataRow>().Select(p => new OutSourceSummary
                            {
                                _DTRANDATE = DateTime.ParseExact(bllBase.DateTime(p["DTRANDATE"]).ToString("dd-MMM-yyyy"), "dd-MMM-yyyy", new System.Globalization.CultureInfo("en-IN")),
                                _NOWNCODE = bllBase.Double(p["NOWNCODE"]),
                                _NMINCOTRACT = bllBase.Double(p["NMINCOTRACT"]),
                                _NMAXCOTRACT = bllBase.Double(p["NMAXCOTRACT"]),
                                _NTOTALCONTRACT = bllBase.Double(p["NTOTALCONTRACT"]),
                                _NCNGENERATED = bllBase.Double(p["NCNGENERATED"]),
                                _NCONTRACTDIFF = bllBase.Double(p["NCONTRACTDIFF"]),
                                _NPHYSICALCONTRACT = bllBase.Double(p["NPHYSICALCONTRACT"]),
                                _NPHYPRINTPERC = bllBase.Double(p["NPHYPRINTPERC"]),
                                _NTOTALMARGSTMT = bllBase.Double(p["NTOTALMARGSTMT"]),
                                _NPHYSPRINASPERMARG = bllBase.Double(p["NPHYSPRINASPERMARG"]),
                                nTotalPledge = bllBase.Double(p["NTOTALPLEDGE"]),
                                nPledgePhysical = bllBase.Double(p["NPLEDGEPHYSICAL"]),
                                nPledgePercent = bllBase.Double(p["NPLEDGEPERCENT"]),
                                _NPHYSPRINASPERMARGPERC = Math.Round((bllBase.Double(p["NPHYSPRINASPERMARG"]) / (bllBase.Double(p["NTOTALMARGSTMT"])) * 100), 2),
                            }).ToList();
                        }
                        else
                        {
                            // In this shape the NOWNCODE column is read as a 64-bit integer into
                            // _NTOTALTRADEDCL instead of _NOWNCODE. Exchange code, bill counts and
                            // margin counts are added, and the pledge figures and computed
                            // percentage are left out.
                            tcData = vDataTable.Rows.Cast<DataRow>().Select(p => new OutSourceSummary
                            {
                                _DTRANDATE = DateTime.ParseExact(bllBase.DateTime(p["DTRANDATE"]).ToString("dd-MMM-yyyy"), "dd-MMM-yyyy", new System.Globalization.CultureInfo("en-IN")),
                                _CEXCHCODE = bllBase.String(p["CEXCHCODE"], true),
                                _NTOTALTRADEDCL = bllBase.Int64(p["NOWNCODE"]),
                                _NMINCOTRACT = bllBase.Double(p["NMINCOTRACT"]),
                                _NMAXCOTRACT = bllBase.Double(p["NMAXCOTRACT"]),
                                _NTOTALCONTRACT = bllBase.Double(p["NTOTALCONTRACT"]),
                                _NCNGENERATED = bllBase.Double(p["NCNGENERATED"]),
                                _NCONTRACTDIFF = bllBase.Double(p["NCONTRACTDIFF"]),
                                _NPHYSICALCONTRACT = bllBase.Double(p["NPHYSICALCONTRACT"]),
                                _NPHYPRINTPERC = bllBase.Double(p["NPHYPRINTPERC"]),
                                _NBILLGENERATED = bllBase.Double(p["NBILLGENERATED"]),
                                _NBILLPRINTED = bllBase.Double(p["NBILLPRINTED"]),
                                _nMargingenerated = bllBase.Double(p["nMargingenerated"]),
                                _nMarginprinted = bllBase.Double(p["nMarginprinted"]),

                            }).ToList();
                        }

                    }

                }
                
               
            }
            finally { }
            // A null result means no table was given, while an empty table gives an empty list.
            return tcData;
        }
    }
}
