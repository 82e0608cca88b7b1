/*
 * Picks one client export routine from the option code in the mapping parameters and logs that
 * option to history. It then runs the matching exporter against the shared DAL connection and
 * returns its table, passing the export file name out through the out parameter. After the export,
 * each branch reads the error text the exporter left on the connection. A non-empty error or a
 * table with no rows becomes an exception. The finally block kills the connection and disposes the
 * money, Symphony, rupee and now exporters, so the connection cannot be reused after one call,
 * whether it succeeds or fails.
 */
using System;
using System.Data;
using Model;//ClientDealerMappingParamSC
using melnorio;
using Ldcommon;//ldcommon.ldclassLibrary
using brilarix;
using nowprideren;
namespace DAL
{
    public partial class dalFTDealerMasterExport : DalDispose
    {
        /// <summary>
        /// Returns the rows the chosen exporter produced. cOutEchangeFile is filled in by that
        /// exporter. Any failure reaches the caller as a plain Exception that carries only the
        /// message text.
        /// </summary>
        public DataTable GetClientexportenabled(ClientDealerMappingParamSC mMappingParamSC, out string cOutEchangeFile, bool vflag)
        {
            // Starts as an empty table so the row-count check below has an object to test in every
            // branch.
            DataTable odtbl = new DataTable();
            // Collects the connection's error text from whichever branch ran, so a single check
            // after the if/else chain covers all exporters.
            string gcerrormsg = string.Empty;
            // An out parameter must be assigned before it can be passed by ref, and the ref-taking
            // exporters receive this empty string as their starting value.
            cOutEchangeFile = "";
            // All exporters are created up front, whichever option is chosen, so the finally block
            // can call Dispose on them without null checks.
            moneyctclexport mctclexportmoney = new melnorio.moneyctclexport();
              brilarix.brilarix mctclexportrupee = new brilarix.brilarix();
              now_prideren_ctclexport mctclexportnow = new now_prideren_ctclexport();
            symphony.symphony mctclexportsymphony = new global::symphony.symphony();
              Greek_ctclexport mctclexportgreek = new Greek_ctclexport();
            try
            {

                #region<<<<<<<<<<<<<<<For Money Book >>>>>>>>>>>>>>>

                // Uses Equals on COPTION, so a null option throws here and is rethrown by the
                // catch as a message-only exception. The later branches compare with ==, which
                // does not throw on null.
                if (mMappingParamSC.COPTION.Equals(Resources.ConstantString_Resource.PARAMETER_CTCLEXPORT_OPTION_MELNORIOFILE_CT))
                {

                    // The history entry is written before the export runs, so it is recorded even
                    // when the export then fails or returns no rows.
                    new dalLDClassLibrary(m_CurrUserObj).OptionHistory(Resources.ConstantString_Resource.PARAMETERNODE_KEYWORD,
                                           Resources.ConstantString_Resource.PARAMETERNODE_SETUPPARAMETER_MELNORIOFILE_FTCT, 2522,
                                           Resources.ConstantString_Resource.PARAMETERNODE_OUTPUT_TXT, mMappingParamSC.cExchange);


                    // The money exporter takes the file name by ref and works through the shared
                    // connection object. It reports problems through that connection rather than
                    // by throwing.
                    odtbl = mctclexportmoney.Clientexportenabled(mMappingParamSC.CFILEPATH, m_DALInitconnection, mMappingParamSC.NENTIRECLIENT, mMappingParamSC.CSTARTDEALERCODE, mMappingParamSC.NACTIVECLIENT, mMappingParamSC.CFIRMFILTER, ref cOutEchangeFile, mMappingParamSC.CVERSIONNUMBER, mMappingParamSC.NENTIREDATE, mMappingParamSC.DSTARTDATE, mMappingParamSC.DENDDATE, mMappingParamSC.NMODIFIEDDATA, mMappingParamSC.NMARKETWATCH,mMappingParamSC.NCODEFILTER);
                    // Copies the connection's error text for the shared HasError check after the
                    // chain.
                    gcerrormsg = m_DALInitconnection.gcErrormessage;
                }

                #endregion

                #region<<<<<<<<<<<<<<BRILARIX>>>>>>>>>>>>>

                else if (mMappingParamSC.COPTION.Equals(Resources.ConstantString_Resource.PARAMETER_CTCLEXPORT_OPTION_BRILARIXFILE_CT))
                {
                    // Logs the BrilaRix option with its own parameter node and number, then the
                    // exporter below is called with the extra user-defined and NRI filters.
                    new dalLDClassLibrary(m_CurrUserObj).OptionHistory(Resources.ConstantString_Resource.PARAMETERNODE_KEYWORD,
                                            Resources.ConstantString_Resource.PARAMETERNODE_EXPORTPARAMETER_BRILARIX_FTCT, 2830,
                                            Resources.ConstantString_Resource.PARAMETERNODE_OUTPUT_TXT, mMappingParamSC.cExchange);


                    // BrilaRix takes cOutEchangeFile as out rather than ref, so its exporter
                    // always overwrites the empty default set above.
                    odtbl = mctclexportrupee.Clientexportenabled(mMappingParamSC.CFILEPATH, m_DALInitconnection, mMappingParamSC.NENTIRECLIENT, mMappingParamSC.CSTARTDEALERCODE, mMappingParamSC.NACTIVECLIENT, mMappingParamSC.CFIRMFILTER, out cOutEchangeFile, mMappingParamSC.CVERSIONNUMBER, mMappingParamSC.NENTIREDATE, mMappingParamSC.DSTARTDATE, mMappingParamSC.DENDDATE, mMappingParamSC.NMODIFIEDDATA, mMappingParamSC.NMARKETWATCH, mMappingParamSC.NCODEFILTER, mMappingParamSC.tnIgnoreprovider, mMappingParamSC.tnUserdefinedfield1, mMappingParamSC.tnUserdefinedfield2, mMappingParamSC.tnProductwisefile, mMappingParamSC.tnUserdefinedfield3,mMappingParamSC.tnExcludeNriclients,mMappingParamSC.tnOnlyNriclients, mMappingParamSC.tnUserdefinedfield4, mMappingParamSC.tnIgnoreSuffix);

                    // Same error hand-off as the other branches. The text is only tested after the
                    // if/else chain finishes.
                    gcerrormsg = m_DALInitconnection.gcErrormessage;

                }

                #endregion

                #region<<<<<<<<<<<<<<NOW PRIDEREN>>>>>>>>>>>>>

                else if (mMappingParamSC.COPTION.Equals(Resources.ConstantString_Resource.PARAMETER_CTCLEXPORT_OPTION_NOWPRIDERENFILE_CT))
                {
                    // Logs the now-exporter option before calling OnlineOffline rather than
                    // Clientexportenabled on the same exporter object used by the final else
                    // branch.
                    new dalLDClassLibrary(m_CurrUserObj).OptionHistory(Resources.ConstantString_Resource.PARAMETERNODE_KEYWORD,
                                            Resources.ConstantString_Resource.PARAMETERNODE_EXPORTPARAMETER_NOWPRIDEREN_FTCT, 2546,
                                            Resources.ConstantString_Resource.PARAMETERNODE_OUTPUT_TXT, mMappingParamSC.cExchange);

                    // The literal true sits in the argument slot where the else branch passes its
                    // text-or-XML flag, so this option always takes the true path of that
                    // argument.
                    odtbl = mctclexportnow.OnlineOffline(mMappingParamSC.CFILEPATH, m_DALInitconnection, mMappingParamSC.NENTIRECLIENT, mMappingParamSC.CSTARTDEALERCODE, mMappingParamSC.NACTIVECLIENT, mMappingParamSC.CFIRMFILTER, ref cOutEchangeFile, mMappingParamSC.CVERSIONNUMBER, true, mMappingParamSC.NENTIREDATE, mMappingParamSC.DSTARTDATE, mMappingParamSC.DENDDATE, mMappingParamSC.NMODIFIEDDATA, mMappingParamSC.NPRODUCTENABLE, mMappingParamSC.NBROKERID, mMappingParamSC.NROLENAME, mMappingParamSC.NROLETYPE, mMappingParamSC.NBRANCHID, mMappingParamSC.NDECIMALPREF, mMappingParamSC.NUSERDEFINED7, mMappingParamSC.isInvestClient, mMappingParamSC.ISBranchID, mMappingParamSC.NMARKETWATCH, mMappingParamSC.NCODEFILTER, mMappingParamSC.tnIgnoreprovider);

                    // Error text from OnlineOffline is read from the same connection field as
                    // every other branch.
                    gcerrormsg = m_DALInitconnection.gcErrormessage;
                }

                #endregion

                #region<<<<<<<<<<<<<<Symphony>>>>>>>>>>>>>

                else if (mMappingParamSC.COPTION.Equals(Resources.ConstantString_Resource.PARAMETER_CTCLEXPORT_OPTION_SYMPHONYFILE_CT))
                {
                    // Logs the Symphony option, whose exporter takes a shorter argument list than
                    // the others.
                    new dalLDClassLibrary(m_CurrUserObj).OptionHistory(Resources.ConstantString_Resource.PARAMETERNODE_KEYWORD,
                          Resources.ConstantString_Resource.PARAMETERNODE_EXPORTPARAMETER_SYMPHONY_FTCT, 3082,
                          Resources.ConstantString_Resource.PARAMETERNODE_OUTPUT_TXT, mMappingParamSC.cExchange);

                    // Symphony receives tnOnlyActiveclients in the slot where the other exporters
                    // pass NACTIVECLIENT. It gets no market-watch or code filter.
                    odtbl = mctclexportsymphony.Clientexportenabled(mMappingParamSC.CFILEPATH, m_DALInitconnection, mMappingParamSC.NENTIRECLIENT, mMappingParamSC.CSTARTDEALERCODE, mMappingParamSC.tnOnlyActiveclients, mMappingParamSC.CFIRMFILTER, ref cOutEchangeFile, mMappingParamSC.CVERSIONNUMBER, mMappingParamSC.NENTIREDATE, mMappingParamSC.DSTARTDATE, mMappingParamSC.DENDDATE, mMappingParamSC.NMODIFIEDDATA);

                    // Picks up the Symphony exporter's error text for the check after the chain.
                    gcerrormsg = m_DALInitconnection.gcErrormessage;
                }

                #endregion
                #region<<<<<<<<<<<<<<Epict Styronics Greek>>>>>>>>>>>>>
                else if (mMappingParamSC.COPTION == Resources.ConstantString_Resource.PARAMETER_CTCLEXPORT_OPTION_GREEKFILE_CT)
                {
                    // Greek uses ==, unlike the earlier branches, so a null COPTION that got this
                    // far would not throw here.
                    new dalLDClassLibrary(m_CurrUserObj).OptionHistory(Resources.ConstantString_Resource.PARAMETERNODE_KEYWORD,
                          Resources.ConstantString_Resource.PARAMETERNODE_EXPORTPARAMETER_GREEK_FTCT, 3088,
                          Resources.ConstantString_Resource.PARAMETERNODE_OUTPUT_TXT, mMappingParamSC.cExchange);

                    // Same argument shape as the Symphony call, including tnOnlyActiveclients in
                    // place of NACTIVECLIENT.
                    odtbl = mctclexportgreek.Clientexportenabled(mMappingParamSC.CFILEPATH, m_DALInitconnection, mMappingParamSC.NENTIRECLIENT, mMappingParamSC.CSTARTDEALERCODE, mMappingParamSC.tnOnlyActiveclients, mMappingParamSC.CFIRMFILTER, ref cOutEchangeFile, mMappingParamSC.CVERSIONNUMBER, mMappingParamSC.NENTIREDATE, mMappingParamSC.DSTARTDATE, mMappingParamSC.DENDDATE, mMappingParamSC.NMODIFIEDDATA);

                    // Greek's error text goes through the same shared check below.
                    gcerrormsg = m_DALInitconnection.gcErrormessage;
                }
                #endregion


                else
                {
                    // These history checks are separate ifs rather than else-ifs. An option that
                    // matches none of them logs nothing but still runs the export below.
                    if (mMappingParamSC.COPTION == Resources.ConstantString_Resource.PARAMETER_CTCLEXPORT_OPTION_TEXTFILE_CT)
                        new dalLDClassLibrary(m_CurrUserObj).OptionHistory(Resources.ConstantString_Resource.PARAMETERNODE_KEYWORD,
                                                                     Resources.ConstantString_Resource.PARAMETERNODE_OUTPUT_TXT, 1591,
                                                                     Resources.ConstantString_Resource.PARAMETERNODE_TEXTBASED, "", "");

                    // The XML option logs under the XML output node. It then shares the text
                    // option's exporter call and flag value below.
                    if (mMappingParamSC.COPTION == Resources.ConstantString_Resource.PARAMETER_CTCLEXPORT_OPTION_XMLFILE_CT)
                        new dalLDClassLibrary(m_CurrUserObj).OptionHistory(Resources.ConstantString_Resource.PARAMETERNODE_KEYWORD,
                                                    Resources.ConstantString_Resource.PARAMETERNODE_OUTPUT_XML, 1601,
                                                    Resources.ConstantString_Resource.PARAMETERNODE_TEXTBASED, "", "");

                    // The 25FILE option is tested twice: here to log history, and again below to
                    // choose the Cumballa exporter.
                    if (mMappingParamSC.COPTION == Resources.ConstantString_Resource.PARAMETER_CTCLEXPORT_OPTION_25FILE_CT)
                        new dalLDClassLibrary(m_CurrUserObj).OptionHistory(Resources.ConstantString_Resource.PARAMETERNODE_KEYWORD,
                                                    Resources.ConstantString_Resource.PARAMETERNODE_ICE2_5, 3112,
                                                    Resources.ConstantString_Resource.PARAMETERNODE_TEXTBASED, "", "");

                    // The 3FILE option is only logged here. Its export falls through to the else
                    // branch with the text-or-XML flag false.
                    if (mMappingParamSC.COPTION == Resources.ConstantString_Resource.PARAMETER_CTCLEXPORT_OPTION_3FILE_CT)
                        new dalLDClassLibrary(m_CurrUserObj).OptionHistory(Resources.ConstantString_Resource.PARAMETERNODE_KEYWORD,
                                                   Resources.ConstantString_Resource.PARAMETERNODE_SCRIPTBASED_FILE_FILE_IN_DATABASE, 2445,
                                                    Resources.ConstantString_Resource.PARAMETERNODE_TEXTBASED, "", "");

                    // The 4FILE option is likewise only logged here and handled by the else branch
                    // with the flag false.
                    if (mMappingParamSC.COPTION == Resources.ConstantString_Resource.PARAMETER_CTCLEXPORT_OPTION_4FILE_CT)
                        new dalLDClassLibrary(m_CurrUserObj).OptionHistory(Resources.ConstantString_Resource.PARAMETERNODE_KEYWORD,
                                                   Resources.ConstantString_Resource.PARAMETERNODE_SCRIPTBASED_FILE_DIRECT_IN_DATABASE, 2449,
                                                   Resources.ConstantString_Resource.PARAMETERNODE_TEXTBASED, "", "");

                    // Only the 25FILE option uses the Cumballa exporter. Every other option
                    // reaching this block uses the now exporter.
                    if (mMappingParamSC.COPTION == Resources.ConstantString_Resource.PARAMETER_CTCLEXPORT_OPTION_25FILE_CT)
                    {
                        // Created only inside this branch, unlike the exporters declared at the
                        // top of the method.
                        Cumballa_ctclexport mctclexport = new Cumballa_ctclexport();
                        // Cumballa takes the file name as out, so its result replaces the empty
                        // default. It receives the frequency, sequence and reset/event settings.
                        odtbl = mctclexport.Clientexportenabled(mMappingParamSC.CFILEPATH, m_DALInitconnection, mMappingParamSC.NENTIRECLIENT, mMappingParamSC.CSTARTDEALERCODE, mMappingParamSC.NACTIVECLIENT, mMappingParamSC.CFIRMFILTER, out cOutEchangeFile, mMappingParamSC.CVERSIONNUMBER, mMappingParamSC.NENTIREDATE, mMappingParamSC.DSTARTDATE, mMappingParamSC.DENDDATE, mMappingParamSC.NMODIFIEDDATA, mMappingParamSC.NPRODUCTENABLE, mMappingParamSC.NBROKERID, mMappingParamSC.NROLENAME, mMappingParamSC.NROLETYPE, mMappingParamSC.NBRANCHID, mMappingParamSC.NDECIMALPREF, mMappingParamSC.NUSERDEFINED7, mMappingParamSC.isInvestClient, mMappingParamSC.ISBranchID, mMappingParamSC.NMARKETWATCH, mMappingParamSC.NCODEFILTER, mMappingParamSC.tnIgnoreprovider, mMappingParamSC.cFrequency, mMappingParamSC.nSequence, mMappingParamSC.NUSERDEFINED8, mMappingParamSC.tnInludeNRI, mMappingParamSC.tnAutotranpswreset, mMappingParamSC.tnResetansflag, mMappingParamSC.tcEventforsmsandemail);

                    }
                    else
                    {

                        // The flag argument is true only for the text and XML options. For
                        // example, COPTION equal to the XML constant gives true, while the 3FILE
                        // or 4FILE options give false.
                        odtbl = mctclexportnow.Clientexportenabled(mMappingParamSC.CFILEPATH, m_DALInitconnection, mMappingParamSC.NENTIRECLIENT, mMappingParamSC.CSTARTDEALERCODE,
                                                         mMappingParamSC.NACTIVECLIENT, mMappingParamSC.CFIRMFILTER, ref cOutEchangeFile, mMappingParamSC.CVERSIONNUMBER, (mMappingParamSC.COPTION == Resources.ConstantString_Resource.PARAMETER_CTCLEXPORT_OPTION_TEXTFILE_CT || mMappingParamSC.COPTION == Resources.ConstantString_Resource.PARAMETER_CTCLEXPORT_OPTION_XMLFILE_CT),
                                                          mMappingParamSC.NENTIREDATE, mMappingParamSC.DSTARTDATE, mMappingParamSC.DENDDATE, mMappingParamSC.NMODIFIEDDATA, mMappingParamSC.NPRODUCTENABLE, mMappingParamSC.NBROKERID, mMappingParamSC.NROLENAME, mMappingParamSC.NROLETYPE, mMappingParamSC.NBRANCHID, mMappingParamSC.NDECIMALPREF, mMappingParamSC.NUSERDEFINED7,
                                                          mMappingParamSC.isInvestClient, mMappingParamSC.ISBranchID, mMappingParamSC.NMARKETWATCH, mMappingParamSC.NCODEFILTER, mMappingParamSC.tnIgnoreprovider, mMappingParamSC.cFrequency, mMappingParamSC.nSequence, mMappingParamSC.NUSERDEFINED8, mMappingParamSC.tnInludeNRI, mMappingParamSC.tnAutotranpswreset, mMappingParamSC.tnResetansflag, mMappingParamSC.tcEventforsmsandemail, mMappingParamSC.tnUserdefined9);
                    }

                    // One error read covers both the Cumballa call and the now-exporter call in
                    // this block.
                    gcerrormsg = m_DALInitconnection.gcErrormessage;
                }

                // Runs after every branch, so an exporter error is raised before the row count is
                // checked.
                if (ErrorHelper.HasError(gcerrormsg))
                    throw new Exception(gcerrormsg);


                // An empty result is treated as a failure rather than returned, so callers never
                // receive a table with zero rows.
                if (odtbl.Rows.Count <= 0)
                {
                    // This message passes through the catch below unchanged, since only the
                    // message text is rewrapped.
                    throw new Exception(Resources.ConstantString_Resource.ERROR_NORECORD_FOR_GENERATEFILE);
                }


                // The finally block still runs after this return, so the connection is killed even
                // on success.
                return odtbl;
            }
            catch (Exception ex)
            {
                // Rewraps every exception, including the two thrown above, as a new Exception
                // holding only the message. The original type and stack trace are not kept.
                throw new Exception(ex.Message.ToString());
            }
            finally
            {
                // Kills the shared connection the exporters used, so any later call on this object
                // needs that connection set up again.
                DBConnection.Kill(m_DALInitconnection);
                // Disposes each exporter created at the top of the method and clears the local
                // references.
                mctclexportmoney.Dispose();
                mctclexportmoney = null;
                mctclexportsymphony.Dispose();
                mctclexportsymphony = null;
                mctclexportrupee.Dispose();
                mctclexportrupee = null;
                mctclexportnow.Dispose();
                mctclexportnow = null;
            }
        }
    }
}
