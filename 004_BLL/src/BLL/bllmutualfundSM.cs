/*
 * Reads query results through the DAL, copies each row into typed model objects and returns them
 * compressed as a clsZipFile. Each public method builds a DAL object for the current user, fetches
 * a DataTable or DataSet, maps rows by column name with every value converted to a string, and
 * passes the list to Compressor.Execute. getCanclibank is a dispatcher: its option and start-code
 * strings choose which table and mapper run, and for most options it first writes the raw table to
 * an XML file. getcanaraexport builds XML paths from the same CLIENT, BANK, DPA and PRODUCT
 * prefixes and zips the file list the DAL returns. Only those two methods share the mutualFundDal
 * field, creating it on entry and releasing it in their finally blocks.
 */
using System;
using System.Collections.Generic;
using System.Data;
using DAL;
using Model;
using System.Web;
using System.Linq;
using System.Linq.Expressions;

namespace BLL
{
    public partial class bllmutualfundSM : BllDisposable
    {
        /// <summary>
        /// Set only by getCanclibank and getcanaraexport and cleared by DisposeDal; the other
        /// public methods create their own short-lived DAL instances instead.
        /// </summary>
        private DAL.dalmutualfundSM mutualFundDal = null;

        /// <summary>
        /// Resolved once per instance from the user in the constructor; getpaymentrecpt and
        /// getcanaraexport declare a local dirPath from bllBase.getDownloadPath that hides this
        /// field inside them.
        /// </summary>
        private Model.GetDirPath dirPath = null;
        /// <summary>
        /// The user object is kept so that every DAL created later in this class is built for the
        /// same user.
        /// </summary>
        public bllmutualfundSM(Model.modUser vCurrUserObj)
        {
            currUserobj = vCurrUserObj;
            dirPath = bllCommon.filedirectory(vCurrUserObj);
        }
        public modUser currUserobj { get; set; }

        /// <summary>
        /// Nulling the field after disposing means a second call does nothing, and the next method
        /// that needs the DAL must create a new one.
        /// </summary>
        private void DisposeDal()
        {
            if (mutualFundDal != null)
                mutualFundDal.Dispose();
            mutualFundDal = null;
        }
        /// <summary>
        /// Only the first table of the returned DataSet is mapped; any further tables are ignored.
        /// </summary>
        public Model.clsZipFile getMFscripexchange(Model.modmutualfundSM vmutualfsm)
        {
            // Indexing Tables[0] throws if the DAL returns a DataSet with no tables.
            DataSet ds = new DAL.dalmutualfundSM(currUserobj).getMFscripexchange(vmutualfsm);
            return Compressor.Execute(ToMutualFundList(ds.Tables[0]), true);
        }
        /// <summary>
        /// The try block has no catch, so a missing column or any other mapping error goes to the
        /// caller instead of producing an empty list.
        /// </summary>
        private List<Model.modmutualfundSM> ToMutualFundList(DataTable dt)
        {
            List<Model.modmutualfundSM> listmodel = new List<Model.modmutualfundSM>();
            try
            {
                listmodel = (from DataRow dr in dt.Rows
                             select new modmutualfundSM
                             {
                                 // Calling ToString on a DBNull cell gives an empty string, so
                                 // null database values become "" in the model, not null.
                                 ExchangePartcode = dr["EXCHANGEPARTCODE"].ToString(),
                                 TransactionCode = dr["TRANSACTIONCODE"].ToString(),
                                 SettlementNumber = dr["SETTLEMENTNUMBER"].ToString(),
                                 TransferDeedNo = dr["TRANSFERDEEDNO"].ToString(),
                                 Amc = dr["AMC"].ToString(),
                                 Folio = dr["FOLIO"].ToString(),
                                 Euin = dr["EUIN"].ToString(),
                                 Quantity = dr["QUANTITY"].ToString(),
                                 DetailsReference = dr["DETAILSREFERENCE"].ToString(),
                                 TransactionType = dr["TRANSACTIONTYPE"].ToString(),
                                 AuditTrailnumber = dr["AUDITTRAILNUMBER"].ToString(),
                                 Amount = dr["AMOUNT"].ToString(),
                                 InstrumentRefNo = dr["INSTRUMENTREFERENCE"].ToString(),
                                 SchemeReferenceNumber = dr["SCHEMEREFERENCENUMBER"].ToString(),
                                 Status = dr["STATUS"].ToString()
                             }).ToList();
            }
            finally
            {
            }
            return listmodel;
        }
        /// <summary>
        /// Both dates are passed unchanged to the DAL, which decides how the range is applied.
        /// </summary>
        public Model.clsZipFile ipofileexp(DateTime tdStartdate, DateTime tdEnddate)
        {
            DataTable dsres = new DataTable();
            dsres = new DAL.dalmutualfundSM(currUserobj).ipofileexp(tdStartdate, tdEnddate);
            return Compressor.Execute(ToIpoFileList(dsres), true);
        }

        /// <summary>
        /// Unlike ToMutualFundList, this mapper catches every exception: listmodel is assigned only
        /// after ToList finishes, so one bad row or missing column makes the method return the
        /// empty list created above.
        /// </summary>
        private List<Model.ipofileex> ToIpoFileList(DataTable dt)
        {
            List<Model.ipofileex> listmodel = new List<Model.ipofileex>();
            try
            {
                listmodel = (from DataRow dr in dt.Rows
                             select new ipofileex
                             {
                                 // The IPOISSUERDETAIL column fills the IPOissuerDETAILS property;
                                 // other properties use their column names directly.
                                 Pan = dr["PAN"].ToString(),
                                 Dpid = dr["DPID"].ToString(),
                                 Bankaccountnumber = dr["BANKACCOUNTNUMBER"].ToString(),
                                 DPclientid = dr["DPCLIENTID"].ToString(),
                                 IPOname = dr["IPONAME"].ToString(),
                                 IPOissuerDETAILS = dr["IPOISSUERDETAIL"].ToString(),
                                 Category = dr["CATEGORY"].ToString(),
                                 Dateandtime = dr["DATEANDTIME"].ToString(),
                                 APPno = dr["APPNO"].ToString(),
                                 Dpname = dr["DPNAME"].ToString(),
                                 IPOcode = dr["IPOCODE"].ToString()
                             }
                             ).ToList<ipofileex>();
            }
            catch (Exception ex)
            {

            }
            // Callers cannot tell an empty query result from a failed mapping, because both give
            // an empty list.
            return listmodel;
        }
        /// <summary>
        /// Does two things: saves the raw payment table as an XML file, returning its path through
        /// vFileName, and returns the mapped rows compressed. When the DAL returns null, no file is
        /// written, vFileName stays empty and an empty container list is compressed.
        /// </summary>
        public Model.clsZipFile getpaymentrecpt(string tcClientcode, DateTime tdEnddate, out string vFileName)
        {
            // An out parameter must be assigned on every path, so it is set before the null check
            // can skip the write.
            vFileName = string.Empty;
            DataTable ds = null;
            string dirPath = bllBase.getDownloadPath("", false);
            List<Model.ListContainer> listContainers = new List<Model.ListContainer>();
            ds = new DAL.dalmutualfundSM(currUserobj).getpaymentrecpt(tcClientcode, tdEnddate);
            // In practice the only gate is whether the DAL returned a table; an empty table still
            // produces a file and an empty payment list.
            if (ds != null && ds.Rows.Count >= 0)
            {
                List<Model.paymentmov> distpayment = ToPaymentList(ds);
                // A new GUID gives each call its own file name. Any ".zip" text in the path from
                // getDownloadPath is removed, so the caller receives the path of the XML file.
                vFileName = bllBase.getDownloadPath(Convert.ToString(Guid.NewGuid()) + ".xml").Replace(".zip", "");
                // DataTable.WriteXml needs a table name, which also becomes the XML element name
                // for each row.
                ds.TableName = "pay";
                // WriteSchema puts the table schema inline, so the file can be read back into a
                // DataTable with its column types.
                ds.WriteXml(vFileName, XmlWriteMode.WriteSchema);
                // The mapped list is first turned into bytes by ExeByte and wrapped by
                // AddCollection, so this method compresses a container list instead of the model
                // list itself.
                listContainers = Compressor.AddCollection(Compressor.ExeByte(distpayment, ""));
            }
            // On the null path listContainers is still the empty list created above.
            return Compressor.Execute(listContainers, true);
        }

        /// <summary>
        /// Column names here are lower case; DataRow name lookups also accept a case-only
        /// difference in the actual column names. Exceptions are swallowed as in ToIpoFileList,
        /// which gives an empty list.
        /// </summary>
        private List<Model.paymentmov> ToPaymentList(DataTable dt)
        {
            List<Model.paymentmov> listmodel = new List<Model.paymentmov>();
            try
            {
                listmodel = (from DataRow dr in dt.Rows
                             select new paymentmov
                             {
                                 issuername = dr["issuername"].ToString(),
                                 applicationno = dr["applicationno"].ToString(),
                                 issueclosedate = dr["issueclosedate"].ToString(),
                                 clientbankname = dr["clientbankname"].ToString(),
                                 clientbankac = dr["clientbankac"].ToString(),
                                 errmsg = dr["errmsg"].ToString(),
                                 sharetype = dr["sharetype"].ToString(),
                                 issuetype = dr["issuetype"].ToString(),
                                 opentype = dr["opentype"].ToString(),
                                 ichequeno = dr["ichequeno"].ToString(),
                                 ichequedate = dr["ichequedate"].ToString(),
                                 applytype = dr["applytype"].ToString(),
                                 amount = dr["amount"].ToString(),
                                 blockbankname = dr["blockbankname"].ToString(),
                                 blockbankac = dr["blockbankac"].ToString(),
                                 quantity = dr["quantity"].ToString(),
                                 http = dr["http"].ToString()
                             }).ToList<paymentmov>();
            }
            catch (Exception ex)
            {

            }
            // On a mapping failure this is still the empty list created before the try.
            return listmodel;
        }
        /// <summary>
        /// Both file names go to the DAL, and the rows it returns, each pairing a client code with
        /// a file name, are compressed.
        /// </summary>
        public Model.clsZipFile physicalflag(string tcFilename, string tcMainFilename)
        {
            List<Model.physicalflag> lphysicalflag = new List<Model.physicalflag>();
            DataTable dtphysicalflag = new DataTable();
            dtphysicalflag = new DAL.dalmutualfundSM(currUserobj).physicalflag(tcFilename, tcMainFilename);
            lphysicalflag = ToPhysicalFlagList3(dtphysicalflag);
            return Compressor.Execute(lphysicalflag, true);
        }

        /// <summary>
        /// There is no try block, so a missing CCODE or FILENAME column throws to physicalflag's
        /// caller.
        /// </summary>
        private List<physicalflag> ToPhysicalFlagList3(DataTable dt)
        {
            List<Model.physicalflag> listmodel = new List<Model.physicalflag>();
            listmodel = (from DataRow dr in dt.Rows
                         select new physicalflag
                         {
                             Ccode = dr["CCODE"].ToString(),
                             Filename = dr["FILENAME"].ToString()
                         }
                  ).ToList();
            return listmodel;
        }

        /// <summary>
        /// tcOpt picks the export mode. With "ALLX", tcStartclientcode selects the PARTA, PARTB or
        /// HEADER table. Otherwise tcOpt selects the CLIENT, BANK, DPA or PRODUCT mapper on the
        /// first table. Any other combination returns the whole DataSet compressed. For example,
        /// tcOpt "BANK" with FileExt ".xml" writes BANK.xml and returns the canclibank list.
        /// </summary>
        public Model.clsZipFile getCanclibank(string tcOpt, int tnEntireClient, string tcStartclientcode, string tcEndclientcode, string tcClientfilter, string FileExt)
        {
            List<Model.canclient> lcanclient = new List<Model.canclient>();
            List<Model.canclibank> lcanclibank = new List<Model.canclibank>();
            List<Model.candp> lcandp = new List<Model.candp>();
            List<Model.ProductDet> ProductDet = new List<Model.ProductDet>();
            List<Model.kotak3tabdtls> Lpartb = new List<Model.kotak3tabdtls>();
            List<Model.kotak3tabdtls> Lparta = new List<Model.kotak3tabdtls>();
            List<Model.kotak3tabdtls> Lhdrrec = new List<Model.kotak3tabdtls>();
            try
            {
                // Kept in the field so that the finally block can dispose it on every exit path,
                // including the early returns.
                mutualFundDal = new DAL.dalmutualfundSM(currUserobj);

                DataSet dts = mutualFundDal.getCanclibank(tcOpt, tnEntireClient, tcStartclientcode, tcEndclientcode, tcClientfilter);
                // Every mode except ALLX writes the first table to a file named option plus
                // extension before mapping; this is the only place that file is produced.
                if (tcOpt != "ALLX")
                    XmlFileWriter.DataTableToXml(dts.Tables[0], tcOpt + FileExt, false);
                // In ALLX mode the start-client-code argument names a table, not a client code.
                if (tcOpt == "ALLX")
                {
                    if (tcStartclientcode == "PARTA")
                    {
                        // The DataSet string indexer returns null for an unknown table name, so a
                        // missing table skips to the whole-DataSet fallback at the end instead of
                        // throwing.
                        if (dts != null && dts.Tables["PARTA"] != null)
                        {
                            Lparta = ToKotakList(dts.Tables["PARTA"]);
                            return Compressor.Execute(Lparta, true);
                        }
                    }
                    if (tcStartclientcode == "PARTB")
                    {
                        if (dts != null && dts.Tables["PARTB"] != null)
                        {
                            Lpartb = ToKotakList(dts.Tables["PARTB"]);
                            return Compressor.Execute(Lpartb, true);
                        }
                    }
                    if (tcStartclientcode == "HEADER")
                    {
                        if (dts != null && dts.Tables["HEADER"] != null)
                        {
                            Lhdrrec = ToKotakList(dts.Tables["HEADER"]);
                            return Compressor.Execute(Lhdrrec, true);
                        }
                    }
                }
                else
                {
                    // Each mode maps the first table of the DataSet and returns at once; an
                    // unmatched option falls through to the fallback.
                    if (tcOpt == "CLIENT")
                    {
                        lcanclient = ToCanClientList(dts);
                        return Compressor.Execute(lcanclient, true);
                    }
                    if (tcOpt == "BANK")
                    {
                        lcanclibank = ToCanLiBankList(dts);
                        return Compressor.Execute(lcanclibank, true);
                    }
                    if (tcOpt == "DPA")
                    {
                        lcandp = ToCanDpList(dts);
                        return Compressor.Execute(lcandp, true);
                    }
                    if (tcOpt == "PRODUCT")
                    {
                        ProductDet = ToProductDetList(dts);
                        return Compressor.Execute(ProductDet, true);
                    }
                }
                // Reached for an unknown tcOpt, an ALLX call with an unknown start code, or a
                // missing named table; the raw DataSet is compressed instead of a model list.
                return Compressor.Execute(dts, true);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Runs after the return value has been computed, so disposing the DAL and the
                // lists here does not affect the clsZipFile already built from them.
                DisposeDal();
                // Each list is disposed whether or not it was filled; most stay as the empty lists
                // created at the top.
                DisposeGenericList(ref lcanclient);
                DisposeGenericList(ref lcanclibank);
                DisposeGenericList(ref lcandp);
                DisposeGenericList(ref ProductDet);
                DisposeGenericList(ref Lparta);
                DisposeGenericList(ref Lpartb);
                DisposeGenericList(ref Lhdrrec);

            }
        }

        /// <summary>
        /// The PARTA, PARTB and HEADER tables share this shape: one desc1 text column, each row
        /// becoming one kotak3tabdtls object.
        /// </summary>
        private List<kotak3tabdtls> ToKotakList(DataTable dt)
        {
            List<kotak3tabdtls> listmodel = new List<kotak3tabdtls>();
            listmodel = (from DataRow dr in dt.Rows
                         select new kotak3tabdtls
                         {
                             Desc1 = dr["desc1"].ToString()
                         }).ToList();
            return listmodel;
        }
        /// <summary>
        /// Reads only the first table of the set. The Productname column name differs from the
        /// property only in case.
        /// </summary>
        private List<ProductDet> ToProductDetList(DataSet dt)
        {
            List<ProductDet> listmodel = new List<ProductDet>();
            listmodel = (from DataRow dr in dt.Tables[0].Rows
                         select new ProductDet
                         {
                             productid = dr["productid"].ToString(),
                             Categorycode = dr["Categorycode"].ToString(),
                             productname = dr["Productname"].ToString(),
                             status = dr["status"].ToString(),
                             maturitydt = dr["maturitydt"].ToString(),
                             Subcat = dr["Subcat"].ToString()
                         }).ToList();
            return listmodel;
        }

        /// <summary>
        /// Each row of the first table becomes one canclient object, mostly with property names
        /// equal to column names.
        /// </summary>
        private List<canclient> ToCanClientList(DataSet ds)
        {
            List<canclient> listmodel = new List<canclient>();
            listmodel = (from DataRow dr in ds.Tables[0].Rows
                         select new canclient
                         {
                             // dpfiller1 takes its value from the ifsc_code column, not from a
                             // column of its own name, so changes to that column affect this
                             // property.
                             optioncode = dr["optioncode"].ToString(),
                             reg_no = dr["reg_no"].ToString(),
                             client_type = dr["client_type"].ToString(),
                             client_cat = dr["client_cat"].ToString(),
                             client_short_name = dr["client_short_name"].ToString(),
                             sex = dr["sex"].ToString(),
                             name1 = dr["name1"].ToString(),
                             name2 = dr["name2"].ToString(),
                             name3 = dr["name3"].ToString(),
                             dob = dr["dob"].ToString(),
                             fh_name = dr["fh_name"].ToString(),
                             fh_mname = dr["fh_mname"].ToString(),
                             fh_fname = dr["fh_fname"].ToString(),
                             tax_status = dr["tax_status"].ToString(),
                             occ_code = dr["occ_code"].ToString(),
                             remarks = dr["remarks"].ToString(),
                             customer_status = dr["customer_status"].ToString(),
                             referral = dr["referral"].ToString(),
                             bo_id = dr["bo_id"].ToString(),
                             dp_id = dr["dp_id"].ToString(),
                             Category = dr["Category"].ToString(),
                             active_date = dr["active_date"].ToString(),
                             inactive_date = dr["inactive_date"].ToString(),
                             last_maintained_on = dr["last_maintained_on"].ToString(),
                             guardian_name = dr["guardian_name"].ToString(),
                             guardian_pan = dr["guardian_pan"].ToString(),
                             status = dr["status"].ToString(),
                             dpfiller1 = dr["ifsc_code"].ToString(),
                             dpfiller2 = dr["dpfiller2"].ToString(),
                             dpfiller3 = dr["dpfiller3"].ToString(),
                             fillerfiller = dr["fillerfiller"].ToString()

                         }
              ).ToList<canclient>();
            return listmodel;

        }
        /// <summary>
        /// All nineteen fields are copied from columns of the same name on the first table, so the
        /// DAL query must return every one of them or mapping throws.
        /// </summary>
        private List<canclibank> ToCanLiBankList(DataSet ds)
        {
            List<canclibank> listmodel = new List<canclibank>();
            listmodel = (from DataRow dr in ds.Tables[0].Rows
                         select new canclibank
                         {
                             REC_CODE = dr["REC_CODE"].ToString(),
                             reg_no = dr["reg_no"].ToString(),
                             sequence = dr["sequence"].ToString(),
                             AC_NO = dr["AC_NO"].ToString(),
                             accno = dr["accno"].ToString(),
                             ACB_NOTES = dr["ACB_NOTES"].ToString(),
                             ACCOUNT_DEFAULT = dr["ACCOUNT_DEFAULT"].ToString(),
                             ACCTYPE = dr["ACCTYPE"].ToString(),
                             bank_name = dr["bank_name"].ToString(),
                             BRANCH_ADD1 = dr["BRANCH_ADD1"].ToString(),
                             BRANCH_ADD2 = dr["BRANCH_ADD2"].ToString(),
                             BRANCH_ADD3 = dr["BRANCH_ADD3"].ToString(),
                             BRANCH_CODE = dr["BRANCH_CODE"].ToString(),
                             BRANCH_CITY = dr["BRANCH_CITY"].ToString(),
                             BRANCH_NAME = dr["BRANCH_NAME"].ToString(),
                             MICR_CODE = dr["MICR_CODE"].ToString(),
                             CHQ_ZERO = dr["CHQ_ZERO"].ToString(),
                             SH_AC_DEFAULT = dr["SH_AC_DEFAULT"].ToString(),
                             SL_NO = dr["SL_NO"].ToString()
                         }
             ).ToList<canclibank>();
            return listmodel;
        }
        /// <summary>
        /// Column names differ from property names here: REC_CODE comes from reccode, and both
        /// activedt and mastdate are filled from the activedt column.
        /// </summary>
        private List<candp> ToCanDpList(DataSet ds)
        {
            List<candp> listmodel = new List<candp>();
            listmodel = (from DataRow dr in ds.Tables[0].Rows
                         select new candp
                         {
                             REC_CODE = dr["reccode"].ToString(),
                             reg_no = dr["reg_no"].ToString(),
                             ref_no = dr["ref_no"].ToString(),
                             DPNAME = dr["dpname"].ToString(),
                             DPCODE = dr["dpcode"].ToString(),
                             DPTYPE = dr["dptype"].ToString(),
                             boid = dr["boid"].ToString(),
                             DEFAULTDP = dr["defaultdp"].ToString(),
                             activedt = dr["activedt"].ToString(),
                             mastdate = dr["activedt"].ToString()
                         }
                 ).ToList<candp>();
            return listmodel;
        }
        /// <summary>
        /// Builds the four export paths from one base file name, has the DAL process them, and zips
        /// the files named in the table it returns through the out parameter.
        /// </summary>
        public Model.clsZipFile getcanaraexport(string tcfilename)
        {
            string tcdeactfilename = string.Empty;
            DataTable dt = new DataTable();
            DataTable dtres = new DataTable();

            string dirPath = bllBase.getDownloadPath("", false);
            string cllient = string.Empty;
            string bank = string.Empty;
            string dp = string.Empty;
            string product = string.Empty;
            try
            {
                // The prefixes are the same option names that getCanclibank puts in front of
                // FileExt when it writes its XML files; with tcfilename "_01" the client path ends
                // in CLIENT_01.xml.
                cllient = "CLIENT" + tcfilename;
                bank = "BANK" + tcfilename;
                dp = "DPA" + tcfilename;
                product = "PRODUCT" + tcfilename;
                mutualFundDal = new DAL.dalmutualfundSM(currUserobj);
                // The returned table dtres is not read here; only the out table dt is used, and
                // both are disposed in the finally block.
                dtres = mutualFundDal.getcanaraexport(dirPath, dirPath + cllient + ".xml", dirPath + bank + ".xml", dirPath + dp + ".xml", dirPath + product + ".xml", out dt);
                // The first column of each row of dt is read as a string and the values become the
                // array passed to createZip; a non-string first column throws
                // InvalidCastException.
                return Compressor.createZip(bllBase.getFileName(), dt.AsEnumerable().Select(x => x.Field<String>(0)).ToArray());
            }
            catch (Exception ex)
            {
                throw ex;
            }

            finally
            {
                // Disposal runs on success and after a rethrown exception alike, so the DAL and
                // both tables are released on every exit.
                DisposeDal();
                DisposeDataTable(ref dt);
                DisposeDataTable(ref dtres);
            }
        }
    }
}
