/*
 * Drives two settings screens, bllSoftwareBehaviour and bllReciptExsiting, against tables loaded
 * into OracleStandIn, and checks the typed rows they return once unpacked. The behaviour test
 * builds a single row holding every column the behaviour query selects and fills each with a
 * neutral value. It then overrides four settings to see each one land in its property, including
 * text turned into numbers and a date column. The receipt test loads one misrcpt row and checks
 * code, description and both reprocess flags.
 */
using System;
using System.Collections.Generic;
using System.Data;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The firm's software behaviour settings and its receipt types, through their screens over the Oracle stand-in.</summary>
    [Collection("OracleStandIn")]
    public class FirmSettingsScreenTests
    {
        // The behaviour list maps each setting from the column MyFirmSoftwareBehaviour holds it in.
        [Fact]
        public void SoftwareBehaviourMapsTheFirmsSettings()
        {
            Given.Prepare();
            DataTable settings = new DataTable();
            // Every column is text except DCLIENTVALIDCUTOFFDATE, which is typed DateTime so that
            // the mapped date can be compared exactly.
            foreach (string column in Columns())
                settings.Columns.Add(column, column == "DCLIENTVALIDCUTOFFDATE" ? typeof(DateTime) : typeof(string));
            DataRow row = settings.NewRow();
            foreach (DataColumn column in settings.Columns)
                row[column] = column.DataType == typeof(DateTime) ? (object)new DateTime(2026, 4, 1) : "0";
            // These four values differ from the "0" default, so a wrong column mapping shows up.
            // Text such as "7" must arrive as the integer 7. Jvsegment must reach nJvsegment, and
            // nTplus2AGEING must reach nTplus2ageing despite the different names and casing.
            row["DaysBeforeValidity"] = "7";
            row["SMTPLoginName"] = "mailer";
            row["Jvsegment"] = "2";
            row["nTplus2AGEING"] = "3";
            settings.Rows.Add(row);
            OracleStandIn.Load("from MyFirmSoftwareBehaviour", settings);
            int count;

            // The screen hands back a zip that Given.Unpack turns into rows, and Assert.Single
            // requires exactly one. The count out value is not checked.
            GetSoftwareBehaviour behaviour = Assert.Single(Given.Unpack<GetSoftwareBehaviour>(new bllSoftwareBehaviour(Given.User()).GetSotwareBehaviour(null, true, out count)));

            Assert.Equal(7, behaviour.DaysBeforeValidity);
            Assert.Equal("mailer", behaviour.SMTPLoginName);
            Assert.Equal(2, behaviour.nJvsegment);
            Assert.Equal(3, behaviour.nTplus2ageing);
            Assert.Equal(new DateTime(2026, 4, 1), behaviour.dClientValidCutoffdate);
        }

        // The receipt types list maps the firm's misrcpt rows: code, description and the two
        // reprocess flags.
        [Fact]
        public void ReceiptTypesListMapsTheFirmsReceiptCodes()
        {
            Given.Prepare();
            // tnreprocess and tnhoreprocess arrive as doubles, 1 and 0, and are expected back as
            // the integers 1 and 0.
            OracleStandIn.Load("misrcpt a", Given.Table(new[] { "tccode", "tcdesc", "tnreprocess", "tnhoreprocess" }, new object[] { "RD01", "CHQ RETURN", 1d, 0d }));
            string[] roles;

            ReciptExsitingSC type = Assert.Single(Given.Unpack<ReciptExsitingSC>(new bllReciptExsiting(Given.User()).getReciptExsitingDetails(out roles), 0));

            Assert.Equal("RD01", type.CDESCCODE);
            Assert.Equal("CHQ RETURN", type.CDESCRIPTION);
            Assert.Equal(1, type.NREPROCESS);
            Assert.Equal(0, type.NHOREPROCESS);
        }

        // The columns the behaviour query selects.
        private static IEnumerable<string> Columns()
        {
            return "PanCompulsory,ThirdPartyCheque,CheckDuplicateReceiptCheque,CurrencyMinimum,DerivativesMinimum,IncDecMarketRate,IncDecBrokerage,IncDecNetrate,HtmlPassword,TurnBrokMinimum,UsePanAsPassword,InstitutionRateUpdate,DisAllowCashInstrate,DisAllowFoInstrate,FlashZeroBrokerage,BseAutoCustodian,RunTurnForInstitution,ClientExternalInterface,RestrictAcctAccess,ChkMakerReceiptAtho,ChkMakerPaymentAtho,StateStampCharges,GraceOnRunning,MaxBrokAllowed,CheckerAllowDelete,DratLeastAvg,ProMarkUp,IncludeBF,PanConfirmation,InclGlobBrok,FoAllowNegative,GenerateClientCode,FinanceDrColorIndicator,FinanceCrColorIndicator,PanCategoryWise,PrintReceiptVoucher,PrintPaymentVoucher,PrintJournalVoucher,ChkMakerJournalAtho,ExchangeLogoOptional,GenerateFamilyCode,HostName,LoginUser,LoginPassword,PortNumber,SplitSpanMVM,IgnorePostingOfCharges,IgnoreFirmName,KycNumberOfDays,CCMCheckerMaker,DaysBeforeValidity,RunSepForMut,SMTPServer,SMTPLoginName,SMTPLoginPassword,SMTPPortNumber,UnrealizedCredit,ContractAutoSequenceNumber,UseInLDFTPTransfer,GlobalBenToPoolChg,OFFMarketChg,IntSettleChg,PANVerifAddr,Globalproductcharge,Jvsegment,nAllowOtherIncomeinmis,HostName1,LoginUser1,LoginPassword1,PortNumber1,nTplus2AGEING,nTDSPercentage,DCLIENTVALIDCUTOFFDATE,NCCLPOSTING,NSPLCLICUSTODIAN,CQRCODEPROVIDER,NMULTIDPOTP,NMFSTTDISPLAY,NGLOBALSUBPOSTING,NRUNLOTFORINSTITUTION,ncoomclrcccashfo,nsameonlineintrabrok,NPROFEEONSUBBROK,NPRODUCTMTFPLEDGE,NDAYDUPLICATEUTRNO,NINTERESTSUBBROK,NONETOONEJV,NINSTSHORTCODEFIELD,NFASTPAYMENTIMPORT,NIGNOREBROKONZERORATE,NBILLTRIGGERDISABLE,NPROCFEEACROSS,NIGNOREZEROFINPOSTING,NORDERBROKACROSSTRAN,nDPCASPERCCVALUATION,NONESIDETIMEWISE,NBYPASSPANAPI,NVALIDATEAADHAAR".Split(',');
        }
    }
}
