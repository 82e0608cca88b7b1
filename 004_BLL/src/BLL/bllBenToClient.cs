/*
 * Loads one saved settings blob for the current user from the UserSetting table and, for a fixed
 * set of options, moves any stored date list onto a given transaction date before returning the
 * bytes. The blob is deserialized into the settings type that matches the option. Its
 * pipe-separated date list is split, and each date is recomputed as a traded-day offset from
 * ldTranDate using the data layer's next and last traded date lookups. The updated object is then
 * serialized again. Deserialization and write-back are separate chains of option checks, so an
 * option's changed dates reach the caller only if the option appears in both chains.
 */
using DAL;
using Model;
using Reports;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace BLL {
    public partial class bllBenToClient : BllDisposable {

        /// <summary>
        /// Returns the stored setting bytes for Option, with dates rebased onto ldTranDate where
        /// the option supports it. Returns null when the user has no row for the option. Options
        /// outside the recognised set come back exactly as stored.
        /// </summary>
        public byte[] getDefaultSetting(string Option, DateTime ldTranDate) {
            // Single quotes in the user name and option are doubled so that each value fits inside
            // its quoted SQL literal. The query runs outside the try block, so data-access errors
            // reach the caller without the message mapping below.
            var dtDS = new dalLDClassLibrary(this.CurrUserObj).LD_DataTable($"Select Value_data from UserSetting where Type='{this.CurrUserObj.UserName?.Replace("'", "''")}' and Sub_Sub_Type='{Option?.Replace("'", "''")}'", true);
            // Stays null when no row is found. Otherwise it holds the raw blob, which later
            // branches may replace with a reserialized object.
            byte[] outR = null;
            // Accumulates the rebased date list as "date|date|...|", always ending with a pipe. If
            // no date list is parsed it stays empty, and the write-back branches then store this
            // empty string.
            var dtI = string.Empty;
            try {
                // Only the first row's first column is used; any further matching rows are
                // ignored.
                if (dtDS != null && dtDS.Rows.Count > 0) {
                    // Computed once per call. Its result is copied into the DisableCtrl flag, or
                    // into the disable-control dictionary entry, of the settings types that carry
                    // one.
                    var isDisableControl = DisableControl(Option);
                    // The "as" cast yields null if the column does not hold a byte array.
                    outR = dtDS.Rows[0][0] as byte[];
                    // Only options in this list go through deserialization and date rebasing. An
                    // option checked in an inner branch but missing from this list never reaches
                    // that branch.
                    if ((Option == StringTable.Get(29874))
                        || (Option == InterfaceNames.AddBenBroLinkSetting)
                        || (Option == InterfaceNames.MODSECFIRMPOAPAYINSETTING)
                        || (Option == InterfaceNames.MODNBFCPOAPARAMSETTING)
                        || (Option == InterfaceNames.MODPOATOBENPARAM)
                        || (Option == StringTable.Get(29947))
                        || (Option == StringTable.Get(29979))
                        || (Option == InterfaceNames.GLMarDefSet)
                        || (Option == InterfaceNames.MODSEBIMTFPOSTRANSFER)
                        || (Option == StringTable.Get(240672))
                        || (Option == InterfaceNames.RiskFactorsSetting)
                        || (Option == InterfaceNames.NORMAL_AGEING_REPORT_GENERATE)
                        || (Option == InterfaceNames.RiskFactorsExportSetting)
                        || (Option == InterfaceNames.NORMAL_AGEING_REPORT_CALCULATE)
                        || (Option == StringTable.Get(240786))
                        || (Option == StringTable.Get(30100))
                        || (Option == StringTable.Get(30121))
                        || (Option == StringTable.Get(240819))
                        || (Option == StringTable.Get(240848))
                        || (Option == StringTable.Get(240877))
                        || (Option == StringTable.Get(240924))
                        || (Option == StringTable.Get(240945))
                        || (Option == StringTable.Get(240974))
                        || (Option == StringTable.Get(241003))
                        || (Option == StringTable.Get(241032))
                        || (Option == StringTable.Get(241061))
                        || (Option == StringTable.Get(241084))
                        || (Option == StringTable.Get(30050))
                        || (Option == StringTable.Get(175415))
                        || (Option == StringTable.Get(30079))
                        || (Option == StringTable.Get(241107))
                        || (Option == StringTable.Get(241136))
                        || (Option == StringTable.Get(241165))
                        || (Option == StringTable.Get(241194))
                        || (Option == StringTable.Get(241219))
                        || (Option == StringTable.Get(221485))
                        || (Option == StringTable.Get(241248))
                        || (Option == StringTable.Get(241277))
                        || (Option == InterfaceNames.AgeingReportSetting)
                        || (Option == StringTable.Get(241219))
                        || (Option == StringTable.Get(241333))
                        || (Option == StringTable.Get(241360))
                        || (Option == StringTable.Get(241391))
                        || (Option == StringTable.Get(241416))
                        || (Option == StringTable.Get(241443))
                        || (Option == StringTable.Get(241472))
                        || (Option == StringTable.Get(241493))
                        || (Option == StringTable.Get(241518))
                        || (Option == StringTable.Get(241543))
                        || (Option == StringTable.Get(241588))
                        || (Option == InterfaceNames.NRIFileExportOption)
                        || (Option == StringTable.Get(241658))
                        || (Option == StringTable.Get(241685))
                        || (Option == StringTable.Get(241714))
                        || (Option == StringTable.Get(241741))
                        || (Option == StringTable.Get(241768))
                    ) {
                        // One holder per settings type. Only the holder that matches Option is
                        // filled, and the same option test picks it again in the write-back
                        // section further down.
                        NRIFileExportSaveSettingSC nriSetting = null;
                        benoperation benOpr = null;
                        GetBeneficiaryToPool benToPool = null;
                        GetSaveSecFirmPOAPayIn secFirmPayIn = null;
                        modNBFCtoPOAparam nbfcToPoa = null;
                        POAtoBenEntity poaToBen = null;
                        GlMarDefSet glMarDef = null;
                        GetSaveSEBI_MTFPosTransfer mtfPosTransfer = null;
                        riskfactorsSetting riskFactors = null;
                        normalageingsetting ageingSetting = null;
                        BankRecoSummarysetting bankReco = null;
                        string[] dtParts = null;
                        // Starts as an empty dictionary so that key lookups in the write-back
                        // section do not meet null when no dictionary branch assigned it.
                        IDictionary<string, string> settingDict = new Dictionary<string, string>();

                        // These options store a benoperation object.
                        if (Option == StringTable.Get(29874)
                            || Option == StringTable.Get(29947)
                            || Option == StringTable.Get(29979)
                            || Option == StringTable.Get(30100)
                            || Option == StringTable.Get(30121)
                            || Option == StringTable.Get(240924)
                            || Option == StringTable.Get(240945)
                            || Option == StringTable.Get(240974)
                            || Option == StringTable.Get(241003)
                            || Option == StringTable.Get(241032)
                            || Option == StringTable.Get(241061)
                            || Option == StringTable.Get(241084)
                            || Option == StringTable.Get(175415)
                            || Option == StringTable.Get(240877)
                            || Option == StringTable.Get(241248)
                            || Option == StringTable.Get(241277)
                            || Option == StringTable.Get(241360)
                            || Option == StringTable.Get(241795)
                            || Option == StringTable.Get(241824))
                        {
                            // The "as" cast gives null when the blob is not a benoperation, and
                            // the null checks below skip the export and the date split in that
                            // case.
                            benOpr = Serialization.Server.Deserialize(outR) as benoperation;
                            if (benOpr != null)
                            {
                                // Writes the loaded object, wrapped in a one-element list, to an
                                // XML file. The file's path is a string-table prefix followed by
                                // the name from bllBase.getFileName().
                                string fileName = bllBase.getFileName();
                                var xmldata = StringTable.Get(241845) + fileName;
                                List<benoperation> obj = new List<benoperation>();
                                obj.Add(benOpr);
                                XmlFileWriter.ListToXml(obj, xmldata);
                            }

                            // A date list is taken only when it contains a pipe. A single value
                            // without a separator leaves dtParts null and the dates are not
                            // rebased.
                            if (benOpr != null && !string.IsNullOrWhiteSpace(benOpr.DateSetting) && benOpr.DateSetting.Contains("|"))
                                dtParts = benOpr.DateSetting.Split('|');
                        }

                        // Each typed branch below follows the same pattern: deserialize, copy the
                        // disable flag where the type has one, and split DateSetting on '|'.
                        if (Option == InterfaceNames.AddBenBroLinkSetting)
                        {
                            benToPool = Serialization.Server.Deserialize(outR) as GetBeneficiaryToPool;
                            // The flag is set here, before rebasing, and survives into the
                            // serialized result because the same object is written back later.
                            benToPool.DisableCtrl = isDisableControl;
                            if (!string.IsNullOrWhiteSpace(benToPool.DateSetting) && benToPool.DateSetting.Contains("|"))
                                dtParts = benToPool.DateSetting.Split('|');
                        }

                        if (Option == InterfaceNames.MODSECFIRMPOAPAYINSETTING)
                        {
                            secFirmPayIn = Serialization.Server.Deserialize(outR) as GetSaveSecFirmPOAPayIn;
                            secFirmPayIn.DisableCtrl = isDisableControl;
                            if (!string.IsNullOrWhiteSpace(secFirmPayIn.DateSetting) && secFirmPayIn.DateSetting.Contains("|"))
                                dtParts = secFirmPayIn.DateSetting.Split('|');
                        }

                        if (Option == InterfaceNames.MODNBFCPOAPARAMSETTING)
                        {
                            nbfcToPoa = Serialization.Server.Deserialize(outR) as modNBFCtoPOAparam;
                            nbfcToPoa.DisableCtrl = isDisableControl;
                            if (!string.IsNullOrWhiteSpace(nbfcToPoa.DateSetting) && nbfcToPoa.DateSetting.Contains("|"))
                                dtParts = nbfcToPoa.DateSetting.Split('|');
                        }

                        if (Option == InterfaceNames.MODPOATOBENPARAM)
                        {
                            poaToBen = Serialization.Server.Deserialize(outR) as POAtoBenEntity;
                            poaToBen.DisableCtrl = isDisableControl;
                            if (!string.IsNullOrWhiteSpace(poaToBen.DateSetting) && poaToBen.DateSetting.Contains("|"))
                                dtParts = poaToBen.DateSetting.Split('|');
                        }

                        // GlMarDefSet and the MTF transfer type get no disable flag; only their
                        // dates are rebased.
                        if (Option == InterfaceNames.GLMarDefSet)
                        {
                            glMarDef = Serialization.Server.Deserialize(outR) as GlMarDefSet;
                            if (!string.IsNullOrWhiteSpace(glMarDef.DateSetting) && glMarDef.DateSetting.Contains("|"))
                                dtParts = glMarDef.DateSetting.Split('|');
                        }

                        if (Option == InterfaceNames.MODSEBIMTFPOSTRANSFER)
                        {
                            mtfPosTransfer = Serialization.Server.Deserialize(outR) as GetSaveSEBI_MTFPosTransfer;
                            if (!string.IsNullOrWhiteSpace(mtfPosTransfer.DateSetting) && mtfPosTransfer.DateSetting.Contains("|"))
                                dtParts = mtfPosTransfer.DateSetting.Split('|');
                        }

                        // Both risk-factor options use the same type. The disable flag is applied
                        // later, and only for RiskFactorsSetting.
                        if (Option == InterfaceNames.RiskFactorsSetting || Option == InterfaceNames.RiskFactorsExportSetting)
                        {
                            riskFactors = Serialization.Server.Deserialize(outR) as riskfactorsSetting;
                            if (!string.IsNullOrWhiteSpace(riskFactors.DateSetting) && riskFactors.DateSetting.Contains("|"))
                                dtParts = riskFactors.DateSetting.Split('|');
                        }

                        // These options store a plain string dictionary, and their dates sit under
                        // the NIRADHARPARTY_DATES key as one pipe-separated value.
                        if (Option == StringTable.Get(240672)
                            || Option == StringTable.Get(240786)
                            || Option == StringTable.Get(241685))
                        {
                            // The dictionary replaces the empty default. A missing dates key
                            // leaves dtParts null.
                            settingDict = Serialization.Server.Deserialize(outR) as Dictionary<string, string>;
                            if (settingDict.ContainsKey(ServerConstants.NIRADHARPARTY_DATES) &&
                                settingDict[ServerConstants.NIRADHARPARTY_DATES].Contains("|"))
                                dtParts = settingDict[ServerConstants.NIRADHARPARTY_DATES].Split('|');
                        }

                        // The generate and calculate ageing options share one settings type.
                        if (Option == InterfaceNames.NORMAL_AGEING_REPORT_GENERATE ||
                            Option == InterfaceNames.NORMAL_AGEING_REPORT_CALCULATE)
                        {
                            ageingSetting = Serialization.Server.Deserialize(outR) as normalageingsetting;
                            if (!string.IsNullOrWhiteSpace(ageingSetting.DateSetting) && ageingSetting.DateSetting.Contains("|"))
                                dtParts = ageingSetting.DateSetting.Split('|');
                        }

                        // Another group of dictionary-backed options, parsed the same way as the
                        // group above.
                        if (Option == StringTable.Get(240819)
                            || Option == StringTable.Get(30079)
                            || Option == StringTable.Get(221485)
                            || Option == StringTable.Get(241107)
                            || Option == StringTable.Get(241136)
                            || Option == StringTable.Get(241472)
                            || Option == StringTable.Get(241493)
                            || Option == StringTable.Get(241518)
                            || Option == StringTable.Get(241543)
                            || Option == StringTable.Get(241588)
                            || Option == StringTable.Get(241658)
                            || Option == StringTable.Get(241714)
                            || Option == StringTable.Get(241741)
                            || Option == StringTable.Get(241768))
                        {
                            settingDict = Serialization.Server.Deserialize(outR) as Dictionary<string, string>;
                            if (settingDict.ContainsKey(ServerConstants.NIRADHARPARTY_DATES) &&
                                settingDict[ServerConstants.NIRADHARPARTY_DATES].Contains("|"))
                                dtParts = settingDict[ServerConstants.NIRADHARPARTY_DATES].Split('|');
                        }

                        if (Option == StringTable.Get(241795))
                        {
                            settingDict = Serialization.Server.Deserialize(outR) as Dictionary<string, string>;
                            if (settingDict.ContainsKey(ServerConstants.NIRADHARPARTY_DATES) &&
                                settingDict[ServerConstants.NIRADHARPARTY_DATES].Contains("|"))
                                dtParts = settingDict[ServerConstants.NIRADHARPARTY_DATES].Split('|');
                        }

                        // These options store BankRecoSummarysetting. All four are deserialized
                        // here, but only the three in the inner check supply a date list.
                        if (Option == StringTable.Get(240848)
                            || Option == StringTable.Get(30050)
                            || Option == InterfaceNames.AgeingReportSetting
                            || Option == StringTable.Get(241443))
                        {
                            bankReco = Serialization.Server.Deserialize(outR) as BankRecoSummarysetting;
                            // For the remaining option in this group only the disable flag is
                            // updated later; its dates are left alone.
                            if (Option == StringTable.Get(30050)
                                || Option == InterfaceNames.AgeingReportSetting
                                || Option == StringTable.Get(241443))
                            {
                                if (!string.IsNullOrWhiteSpace(bankReco.DateSetting) && bankReco.DateSetting.Contains("|"))
                                    dtParts = bankReco.DateSetting.Split('|');
                            }
                        }

                        // Rebases the parsed date list onto ldTranDate. Element 0 is the reference
                        // date, and each later element is turned into a traded-day distance from
                        // it.
                        if (dtParts != null && dtParts.Length > 0)
                        {
                            // The length of the first element alone decides the format of the
                            // whole list. A value shorter than 8 characters means every element is
                            // a day offset from today rather than a yyyyMMdd date.
                            if (dtParts[0].ToString().Length < 8)
                                for (int i = 0; i < dtParts.Length; i++)
                                {
                                    var now = DateTime.Now;
                                    // Converts an offset into a calendar date. For example,
                                    // "0|-3|2" becomes today, today minus 3 days and today plus 2
                                    // days, each as yyyyMMdd. A non-numeric offset throws a
                                    // FormatException, which the catch below turns into a user
                                    // message.
                                    var nw = now.AddDays(Convert.ToInt32(dtParts[i]));
                                    dtParts[i] = nw.ToString("yyyyMMdd");
                                }

                            // The first output entry is always ldTranDate itself, whatever element
                            // 0 held.
                            dtI = $"{ldTranDate.ToString("yyyyMMdd")}|";
                            // Starts at 1 because element 0 is the reference date for every later
                            // entry.
                            for (var i = 1; i < dtParts.Count(); i++) {
                                // For the ageing report, each later entry is a copy of element 0
                                // reformatted, not a rebased date. With three parts the result is
                                // "ldTranDate|part0|part0|".
                                if (Option == InterfaceNames.AgeingReportSetting) {
                                    var frmtDS = $"{dtI}{DateTime.ParseExact(dtParts[0], "yyyyMMdd", new CultureInfo("en-US")).Date.ToString("yyyyMMdd")}|";
                                    dtI = frmtDS;
                                } else {
                                    // Parsed with a fixed culture and format, so a stored date
                                    // that is not exactly yyyyMMdd throws a FormatException. Its
                                    // message differs from the one mapped in the catch, so it
                                    // passes through unchanged.
                                    var fromDate = DateTime.ParseExact(dtParts[0], "yyyyMMdd", new CultureInfo("en-US")).Date;
                                    var toDate = DateTime.ParseExact(dtParts[i], "yyyyMMdd", new CultureInfo("en-US")).Date;

                                    // Both dates are midnight values, so the difference is a whole
                                    // number of days. It is positive when the entry lies before
                                    // the reference date.
                                    var optDays = Convert.ToInt32((fromDate - toDate).TotalDays);
                                    // A later entry maps to the traded date that many days after
                                    // ldTranDate, an earlier entry to the traded date that many
                                    // days before it, and an equal entry to ldTranDate. For
                                    // example, offsets "0|-3|2" give days of 3 and -2, so the
                                    // result is "ldTranDate|LastTradedDate(3)|NextTradedDate(2)|".
                                    if (optDays < 0)
                                        dtI = $"{dtI}{new dalLDClassLibrary(this.CurrUserObj).NextTradedDate(ldTranDate, (optDays * -1))}|";

                                    else if (optDays > 0)
                                        dtI = $"{dtI}{new dalLDClassLibrary(this.CurrUserObj).LastTradedDate(ldTranDate, (optDays))}|";
                                    else
                                        dtI = $"{dtI}{ldTranDate.ToString("yyyyMMdd")}|";
                                }
                            }
                        }

                        // Writes benoperation results back. Options deserialized as benoperation
                        // above but missing from this list keep the original stored bytes in outR.
                        if (Option == StringTable.Get(29874)
                            || Option == StringTable.Get(29947)
                            || Option == StringTable.Get(29979)
                            || Option == StringTable.Get(30100)
                            || Option == StringTable.Get(30121)
                            || Option == StringTable.Get(240924)
                            || Option == StringTable.Get(240945)
                            || Option == StringTable.Get(240974)
                            || Option == StringTable.Get(241003)
                            || Option == StringTable.Get(241032)
                            || Option == StringTable.Get(241061)
                            || Option == StringTable.Get(241084)
                            || Option == StringTable.Get(175415)
                            || Option == StringTable.Get(240877)
                            || Option == StringTable.Get(241360)
                            || Option == StringTable.Get(241824))
                        {
                            // This option is reserialized without new dates or disable flag. Only
                            // the serialization format of the returned bytes changes.
                            if (Option != StringTable.Get(241360))
                            {
                                benOpr.DateSetting = dtI;
                                benOpr.DisableCtrl = isDisableControl;
                            }
                            // Write-back uses the client serializer, while the stored blob was
                            // read with the server serializer.
                            outR = Serialization.Client.Serialize(benOpr);
                        }

                        // Each typed write-back stores dtI in DateSetting and replaces outR with
                        // the newly serialized object.
                        if (Option == InterfaceNames.AddBenBroLinkSetting)
                        {
                            benToPool.DateSetting = dtI;
                            outR = Serialization.Client.Serialize(benToPool);
                        }

                        if (Option == InterfaceNames.MODSECFIRMPOAPAYINSETTING)
                        {
                            secFirmPayIn.DateSetting = dtI;
                            outR = Serialization.Client.Serialize(secFirmPayIn);
                        }

                        if (Option == InterfaceNames.MODNBFCPOAPARAMSETTING)
                        {
                            nbfcToPoa.DateSetting = dtI;
                            outR = Serialization.Client.Serialize(nbfcToPoa);
                        }

                        if (Option == InterfaceNames.MODPOATOBENPARAM)
                        {
                            poaToBen.DateSetting = dtI;
                            outR = Serialization.Client.Serialize(poaToBen);
                        }

                        if (Option == InterfaceNames.GLMarDefSet)
                        {
                            glMarDef.DateSetting = dtI;
                            outR = Serialization.Client.Serialize(glMarDef);
                        }

                        if (Option == InterfaceNames.MODSEBIMTFPOSTRANSFER)
                        {
                            mtfPosTransfer.DateSetting = dtI;
                            outR = Serialization.Client.Serialize(mtfPosTransfer);
                        }

                        // The shared risk-factor type gets the disable flag only for the
                        // non-export option; both options get the rebased dates.
                        if (Option == InterfaceNames.RiskFactorsSetting || Option == InterfaceNames.RiskFactorsExportSetting)
                        {
                            if (Option == InterfaceNames.RiskFactorsSetting)
                                riskFactors.DisableCtrl = isDisableControl;
                            riskFactors.DateSetting = dtI;
                            outR = Serialization.Client.Serialize(riskFactors);
                        }

                        // The write-back happens only when the dates key exists, so a dictionary
                        // without dates is returned as originally stored.
                        if ((Option == StringTable.Get(240672)
                            || Option == StringTable.Get(240786)
                            || Option == StringTable.Get(241685))
                            && settingDict.ContainsKey(ServerConstants.NIRADHARPARTY_DATES))
                        {
                            // Within this group, only this option also records the disable flag,
                            // stored as the string form of the bool.
                            if (Option == StringTable.Get(240786))
                                settingDict[ServerConstants.NIRADHARPARTY_DISABLE_CONTROL] = Convert.ToString(isDisableControl);
                            settingDict[ServerConstants.NIRADHARPARTY_DATES] = dtI;
                            outR = Serialization.Client.Serialize(settingDict);
                        }

                        if (Option == InterfaceNames.NORMAL_AGEING_REPORT_GENERATE ||
                            Option == InterfaceNames.NORMAL_AGEING_REPORT_CALCULATE)
                        {
                            ageingSetting.DateSetting = dtI;
                            ageingSetting.DisableCtrl = isDisableControl;
                            outR = Serialization.Client.Serialize(ageingSetting);
                        }

                        // Dictionary write-back. Its option list differs from the deserialization
                        // list above, so some options are first deserialized here rather than
                        // above.
                        if (Option == StringTable.Get(240819)
                            || Option == StringTable.Get(30079)
                            || Option == StringTable.Get(241107)
                            || Option == StringTable.Get(241136)
                            || Option == StringTable.Get(241165)
                            || Option == StringTable.Get(241194)
                            || Option == StringTable.Get(241219)
                            || Option == StringTable.Get(221485)
                            || Option == StringTable.Get(241333)
                            || Option == StringTable.Get(241902)
                            || Option == StringTable.Get(241391)
                            || Option == StringTable.Get(241416)
                            || Option == StringTable.Get(241658))
                        {
                            // Only these four options get rebased dates written into the
                            // dictionary parsed earlier.
                            if (Option == StringTable.Get(30079)
                                || Option == StringTable.Get(241107)
                                || Option == StringTable.Get(241136)
                                || Option == StringTable.Get(241658))
                                settingDict[ServerConstants.NIRADHARPARTY_DATES] = dtI;

                            // Options other than these five reload the dictionary from outR here.
                            // This discards any earlier dictionary, so those options keep their
                            // stored dates.
                            if (Option != StringTable.Get(240819)
                                && Option != StringTable.Get(30079)
                                && Option != StringTable.Get(241107)
                                && Option != StringTable.Get(241136)
                                && Option != StringTable.Get(241658))
                                settingDict = Serialization.Server.Deserialize(outR) as Dictionary<string, string>;

                            // Every option in this group except these two also records the disable
                            // flag.
                            if (Option != StringTable.Get(241391) && Option != StringTable.Get(241416))
                                settingDict[ServerConstants.NIRADHARPARTY_DISABLE_CONTROL] = Convert.ToString(isDisableControl);
                            outR = Serialization.Client.Serialize(settingDict);
                        }

                        // The bank reconciliation type always gets the disable flag, and dates
                        // only for the options that parsed them above.
                        if (Option == StringTable.Get(240848)
                            || Option == StringTable.Get(30050)
                            || Option == InterfaceNames.AgeingReportSetting
                            || Option == StringTable.Get(241443))
                        {
                            if (Option == StringTable.Get(30050) || Option == InterfaceNames.AgeingReportSetting
                                || Option == StringTable.Get(241443))
                                bankReco.DateSetting = dtI;
                            bankReco.DisableCtrl = isDisableControl;
                            outR = Serialization.Client.Serialize(bankReco);
                        }

                        // The object is deserialized but not written back, so this option returns
                        // the stored bytes.
                        if (Option == InterfaceNames.NRIFileExportOption)
                        {
                            nriSetting = Serialization.Server.Deserialize(outR) as NRIFileExportSaveSettingSC;
                        }
                    }
                }

            } catch (Exception ex) {
                // The matched text is the standard .NET FormatException message from integer
                // parsing, such as a bad day offset. It is replaced with a message pointing the
                // user at the traded-date setup. Other exceptions are rethrown to the caller.
                if (ex.Message.Contains("Input string was not in a correct format"))
                    throw new Exception("Please verify the last traded dates in Export/Import Broadcast Calculations");
                throw ex;
            }

            // Null when no row exists. Otherwise the stored or reserialized bytes for the option.
            return outR;
        }
    }
}
