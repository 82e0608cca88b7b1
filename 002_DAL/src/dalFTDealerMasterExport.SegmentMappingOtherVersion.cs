/*
 * Runs mapping and enabled-list exports for dealers, products, exchanges and clients through one
 * of several exporter classes, and returns the resulting rows along with the output file path in
 * an out parameter. Each public method follows the same sequence: optionally record an
 * option-history entry for an exact COPTION value, pick an exporter, and pass it the shared
 * m_DALInitconnection and the fields of the parameter object. Next it reads gcErrormessage back
 * from that connection and throws if an error was reported or no rows came back. Finally it hands
 * the connection to DBConnection.Kill, so each call uses the shared connection for exactly one
 * export.
 */
using Ldcommon;
using Model;
using System;
using System.Data;

namespace DAL
{
    public partial class dalFTDealerMasterExport : DalDispose
    {
        /// <summary>
        /// Exports the dealer segment mapping through the now_prideren exporter, whose out
        /// parameter supplies cOutDealerFile.
        /// </summary>
        public DataTable GetDealersegmentmapping(ClientDealerMappingParamSC mMappingParamSC, out string cOutDealerFile)
        {
            DataTable dt = new DataTable();
            try
            {
                string lcErrorMessage = string.Empty;
                // COPTION matching is exact and case-sensitive, so "05.20.6.D|DDD|" records 1863,
                // but a value with extra text after it records nothing and still exports.
                if (mMappingParamSC.COPTION == "05.20.6.D|DDD|")
                {
                    new dalLDClassLibrary(m_CurrUserObj).OptionHistory("INITCONNECT", "FTReports.frmMapping", 1863, "Export option selected", "", "", 0, true, 1);
                }
                if (mMappingParamSC.COPTION == "05.20.6.D|NN|")
                    new dalLDClassLibrary(m_CurrUserObj).OptionHistory("INITCONNECT", "FTReports.frmMapping", 2454, "Export option selected", "", "", 0, true, 1);


                // This method has only one exporter and never calls Dispose on it, unlike the
                // exchange and client exports.
                nowprideren.now_prideren_ctclexport mELTALIO = new nowprideren.now_prideren_ctclexport();

                // The ISIN flag is a substring test, so it is true for any option containing
                // "|WITHISIN|", whatever its prefix. For example, "05.20.6.D|DDD|" yields false.
                dt = mELTALIO.Dealersegmentmapping(m_DALInitconnection, mMappingParamSC.CFILEPATH, mMappingParamSC.NENTIREDEALERCODE, mMappingParamSC.CFROMDEALERCODE,
                    mMappingParamSC.CTODEALERCODE, mMappingParamSC.CVERSIONNUMBER, mMappingParamSC.COPTION.Contains("|WITHISIN|") ? true : false, mMappingParamSC.NENTIREFIRM, mMappingParamSC.CFIRMFILTER,
                    out cOutDealerFile, mMappingParamSC.tnUserDealerfrontcode);

                // The exporter reports failure through the connection's gcErrormessage rather than
                // by throwing, so this must be read before the connection is killed in finally.
                lcErrorMessage = m_DALInitconnection.gcErrormessage;
                if (ErrorHelper.HasError(lcErrorMessage))
                    throw new Exception(lcErrorMessage);

                // An empty result is treated as a failure: the caller gets ERROR_NO_DATA instead
                // of an empty table.
                if (!(dt.Rows.Count > 0))
                    throw new Exception(ErrorHelper.ERROR_NO_DATA);
                return dt;
            }
            catch (Exception ex)
            {
                // Rewrapping keeps only the message, so callers always receive a plain Exception,
                // and any specific type and inner exception are dropped.
                throw new Exception(ex.Message.ToString());
            }
            finally
            {
                // Runs on success and on failure alike, so the shared connection is finished after
                // this one export.
                DBConnection.Kill(m_DALInitconnection);
            }
        }
        /// <summary>
        /// Exports the product-enabled list, choosing the brilarix exporter or the now_prideren
        /// exporter by COPTION, and returns the file path in cOutProductFile.
        /// </summary>
        public DataTable GetProductenabled(ClientDealerMappingParamSC mMappingParamSC, out string cOutProductFile)
        {
            DataTable dt = new DataTable();
            try
            {
                // Example: "05.21.2.D|DDD|" records 1599 and later passes true to the now_prideren
                // exporter, while "05.21.2.D|NN|" records 2447 and passes false.
                if (mMappingParamSC.COPTION == "05.21.2.D|DDD|")
                {
                    new dalLDClassLibrary(m_CurrUserObj).OptionHistory("INITCONNECT", "FTReports.frmMapping", 1599, "Export option selected", "", "", 0, true, 1);
                }
                if (mMappingParamSC.COPTION == "05.21.2.D|NN|")
                    new dalLDClassLibrary(m_CurrUserObj).OptionHistory("INITCONNECT", "FTReports.frmMapping", 2447, "Export option selected", "", "", 0, true, 1);
                // Only "10.17.5.D|19" uses the brilarix exporter. That exporter also takes the
                // modified-data, product-wise-file and ignore-suffix settings.
                if (mMappingParamSC.COPTION == "10.17.5.D|19")
                {
                    new dalLDClassLibrary(m_CurrUserObj).OptionHistory("INITCONNECT", "FTReports.frmMapping", 3003, "Export option selected", "", "", 0, true, 1);
                    brilarix.brilarix mBrilarix = new brilarix.brilarix();
                    dt = mBrilarix.Productenabled(mMappingParamSC.CFILEPATH, m_DALInitconnection, mMappingParamSC.NENTIRECLIENT, mMappingParamSC.CSTARTDEALERCODE,
                        mMappingParamSC.NACTIVECLIENT, mMappingParamSC.CFIRMFILTER, out cOutProductFile, mMappingParamSC.CVERSIONNUMBER, mMappingParamSC.NENTIREDATE, 
                        mMappingParamSC.DSTARTDATE, mMappingParamSC.DENDDATE, mMappingParamSC.tnIgnoreprovider, mMappingParamSC.NUSERDEFINEDBRILARIX, 
                        mMappingParamSC.NMODIFIEDDATA, mMappingParamSC.tnProductwisefile, mMappingParamSC.tnIgnoreSuffix);
                }
                else
                {
                    nowprideren.now_prideren_ctclexport mELTALIO = new nowprideren.now_prideren_ctclexport();

                    // The boolean argument is true only for the exact "05.21.2.D|DDD|" option. It
                    // does not test for WITHISIN as the other exports do.
                    dt = mELTALIO.Productenabled(mMappingParamSC.CFILEPATH, m_DALInitconnection, mMappingParamSC.NENTIRECLIENT, mMappingParamSC.CSTARTDEALERCODE,
                        mMappingParamSC.NACTIVECLIENT, mMappingParamSC.CFIRMFILTER, out cOutProductFile, mMappingParamSC.CVERSIONNUMBER, mMappingParamSC.COPTION == "05.21.2.D|DDD|" ? true : false,
                        mMappingParamSC.NENTIREDATE, mMappingParamSC.DSTARTDATE, mMappingParamSC.DENDDATE, mMappingParamSC.tnIgnoreprovider,
                        mMappingParamSC.NUSERDEFINEDBRILARIX);
                }

                string lcErrorMessage = m_DALInitconnection.gcErrormessage;
                if (ErrorHelper.HasError(lcErrorMessage))
                    throw new Exception(lcErrorMessage);
                if (!(dt.Rows.Count > 0))
                    throw new Exception(ErrorHelper.ERROR_NO_DATA);
                return dt;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message.ToString());
            }
            finally
            {
                DBConnection.Kill(m_DALInitconnection);
            }
        }

        /// <summary>
        /// Exports the exchange-enabled list using one of three exporters chosen by COPTION, and
        /// returns the file path in cOutExchangeFile.
        /// </summary>
        public DataTable GetInvexchangeenabled(ClientDealerMappingParamSC mMappingParamSC, out string cOutExchangeFile)
        {
            DataTable dt = new DataTable();
            // All three exporters are created up front, whichever one is used, so that finally can
            // dispose each of them unconditionally.
            nowprideren.now_prideren_ctclexport mELTALIO = new nowprideren.now_prideren_ctclexport();
            brilarix.brilarix mBrilarix = new brilarix.brilarix();
            Greek.Greek_ctclexport mGreekELTALIO = new Greek.Greek_ctclexport();
            try
            {
                // Example: "05.20.8.D|NN|" records 2455, fails both the "05.20.9.D|" and the
                // "05.20.8.D|" tests, and reaches the now_prideren exporter with the ISIN flag set
                // to false.
                if (mMappingParamSC.COPTION == "05.20.8.D|DDD|")
                    new dalLDClassLibrary(m_CurrUserObj).OptionHistory("INITCONNECT", "FTReports.frmMapping", 1865, "Export option selected", "", "", 0, true, 1);
                if (mMappingParamSC.COPTION == "05.20.8.D|NN|")
                    new dalLDClassLibrary(m_CurrUserObj).OptionHistory("INITCONNECT", "FTReports.frmMapping", 2455, "Export option selected", "", "", 0, true, 1);
                if (mMappingParamSC.COPTION == "05.20.8.D|")
                    new dalLDClassLibrary(m_CurrUserObj).OptionHistory("INITCONNECT", "FTReports.frmMapping", 3087, "Export option selected", "", "", 0, true, 1);
                // This option goes to the brilarix exporter and never writes an option history
                // entry.
                if (mMappingParamSC.COPTION == "05.20.9.D|")
                    dt = mBrilarix.Clientexchangeenabled(mMappingParamSC.CFILEPATH, m_DALInitconnection, mMappingParamSC.NENTIRECLIENT, mMappingParamSC.CSTARTDEALERCODE,
                        mMappingParamSC.NACTIVECLIENT, mMappingParamSC.CFIRMFILTER, mMappingParamSC.CVERSIONNUMBER, out cOutExchangeFile, mMappingParamSC.tnIgnoreprovider,
                        mMappingParamSC.NENTIREDATE, mMappingParamSC.DSTARTDATE, mMappingParamSC.DENDDATE, mMappingParamSC.NMODIFIEDDATA, mMappingParamSC.tnProductwisefile ,mMappingParamSC.tnIgnoreSuffix);
                else
                {
                    // "05.20.8.D|" is logged above under 3087 and exported through the Greek
                    // exporter. Every other option uses the now_prideren exporter, including the
                    // DDD and NN variants that were logged.
                    if (mMappingParamSC.COPTION == "05.20.8.D|")
                    {
                        dt = mGreekELTALIO.Invexchangeenabled(mMappingParamSC.CFILEPATH, m_DALInitconnection, mMappingParamSC.CFIRMFILTER, out cOutExchangeFile,
                        mMappingParamSC.CVERSIONNUMBER, mMappingParamSC.NENTIREDATE, mMappingParamSC.DSTARTDATE, mMappingParamSC.DENDDATE, mMappingParamSC.NMODIFIEDDATA,
                        mMappingParamSC.tnIgnoreprovider);
                    }
                    else
                    {
                        // This is the only exporter here that receives NENTIREDEALER, and the only
                        // one whose ISIN flag comes from COPTION.
                        dt = mELTALIO.Invexchangeenabled(mMappingParamSC.CFILEPATH, m_DALInitconnection, mMappingParamSC.NENTIRECLIENT, mMappingParamSC.CSTARTDEALERCODE,
                            mMappingParamSC.NACTIVECLIENT, mMappingParamSC.CFIRMFILTER, out cOutExchangeFile, mMappingParamSC.CVERSIONNUMBER,
                            (mMappingParamSC.COPTION.Contains("|WITHISIN|") ? true : false), mMappingParamSC.NENTIREDATE, mMappingParamSC.DSTARTDATE,
                            mMappingParamSC.DENDDATE, mMappingParamSC.NENTIREDEALER, mMappingParamSC.tnIgnoreprovider);
                    }
                }

                string lcErrorMessage = m_DALInitconnection.gcErrormessage;
                if (ErrorHelper.HasError(lcErrorMessage))
                    throw new Exception(lcErrorMessage);
                if (!(dt.Rows.Count > 0))
                    throw new Exception(ErrorHelper.ERROR_NO_DATA);
                return dt;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message.ToString());
            }
            finally
            {
                // The connection is killed before the exporters are disposed. Setting the locals
                // to null has no effect beyond this method.
                DBConnection.Kill(m_DALInitconnection);
                
                mELTALIO.Dispose();
                mELTALIO = null;
                mGreekELTALIO.Dispose();
                mGreekELTALIO = null;
                mBrilarix.Dispose();
                mBrilarix = null;
            }
        }
        /// <summary>
        /// Exports the client list through the boltfreectcl exporter, returning the exchange file
        /// path and a separate trdstat file path.
        /// </summary>
        public DataTable boltClientexport(ClientDealerMappingParamSC mMappingParamSC, out string cOutEchangeFile, out string tcTrdstatfile)
        {
            // Unlike the other exports, this always records 2496, whatever the COPTION, and passes
            // cExchange as an extra detail.
            new dalLDClassLibrary(m_CurrUserObj).OptionHistory("INITCONNECT", "FTReports.frmMapping", 2496, "Export option selected", mMappingParamSC.cExchange, "", 0, true, 1);
            DataTable dt = new DataTable();

            boltonweb.boltfreectcl mboltfreectcl = new boltonweb.boltfreectcl();
            try
            {
                string lcErrorMessage = string.Empty;
                // NPRODUCTENABLE and the second out parameter, tcTrdstatfile, are specific to this
                // exporter.
                dt = mboltfreectcl.Clientexportenabled(mMappingParamSC.CFILEPATH, m_DALInitconnection, mMappingParamSC.NENTIRECLIENT,
                    mMappingParamSC.CSTARTDEALERCODE, mMappingParamSC.NACTIVECLIENT, mMappingParamSC.CFIRMFILTER, out cOutEchangeFile,
                    mMappingParamSC.CVERSIONNUMBER, mMappingParamSC.NENTIREDATE, mMappingParamSC.DSTARTDATE, mMappingParamSC.DENDDATE,
                    mMappingParamSC.NMODIFIEDDATA, mMappingParamSC.NPRODUCTENABLE, mMappingParamSC.tnIgnoreprovider, out tcTrdstatfile);

                lcErrorMessage = m_DALInitconnection.gcErrormessage;
                if (ErrorHelper.HasError(lcErrorMessage))
                    throw new Exception(lcErrorMessage);
                // There is no catch block here, so the original exception type from the exporter
                // or from these checks reaches the caller unchanged.
                if (!(dt.Rows.Count > 0))
                    throw new Exception(ErrorHelper.ERROR_NO_DATA);
            }
            finally
            {
                DBConnection.Kill(m_DALInitconnection);
                mboltfreectcl.Dispose();
                mboltfreectcl = null;
            }
            // Reached only when both checks pass, after finally has killed the connection and
            // disposed the exporter.
            return dt;
        }
    }
}
