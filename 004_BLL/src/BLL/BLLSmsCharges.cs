/*
 * Business-layer service for SMS charges that turns data-access results into compressed model
 * lists. Each public method builds a data-access object with the stored user, reads a DataTable,
 * maps its rows to model objects and hands them to Compressor.Execute, which returns a clsZipFile.
 * getMasterDtls packs two lists as separate byte blocks inside one container before compressing.
 * Column names and some call arguments are decrypted at run time.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using MANA = Anamat;
using Model;
using DAL;

namespace BLL
{
    public class bllSmsCharges : BllDisposable
    {
        /// <summary>
        /// User context handed to every data-access object below; the constructor replaces this
        /// initial instance.
        /// </summary>
        Model.modUser Usr = new Model.modUser();

        public bllSmsCharges(Model.modUser usr)
        {
            Usr = usr;
        }

        public Model.clsZipFile getMasterDtls()
        {

            List<Model.ListContainer> lstZip = new List<Model.ListContainer>();
            DataTable dt = new DataTable();
            // Decrypted once and passed as the last argument to both lookups, so both use the same
            // value.
            string tcSPName = MANA.Crypto.DecryptCipherV25(global::AldeRia.exeAssistant.SAPVAO(null));

            dt = new dalLDClassLibrary(Usr).getSeriesmaster(1,0, string.Empty, 
                MANA.Crypto.DecryptCipherV25("E+YKnf2FgVcEsPbEG4T2bcEy8/ihIZKSpik0ofNKptkqQfXr75vgGW4zGWMlNu47j8QEEN6hf14ugCpDGjvMgQ=="),
                string.Empty,tcSPName);
            List<Model.getSeriesmaster> Lst = bllCommon.FillgetSeriesmasterSC(dt);
      
            dt = new dalLDClassLibrary(Usr).GetNarrationDetails(1, 0, "", "", "", tcSPName);
            // Each row becomes one narration record, with its code and four narration lines read
            // as strings through bllBase.String.
            List<Model.getNarrationmaster> lstBank = dt.AsEnumerable().Select(n => new Model.getNarrationmaster
            {
                CODE = bllBase.String(n[MANA.Crypto.DecryptCipherV25("BB7zeYqW4Qk=")], true),
                NARRATION1 = bllBase.String(n[MANA.Crypto.DecryptCipherV25("KnNsxBF+wks=")], true),
                NARRATION2 = bllBase.String(n[MANA.Crypto.DecryptCipherV25("KnNsxBF+wkw=")], true),
                NARRATION3 = bllBase.String(n[MANA.Crypto.DecryptCipherV25("KnNsxBF+wk0=")], true),
                NARRATION4 = bllBase.String(n[MANA.Crypto.DecryptCipherV25("KnNsxBF+wk4=")], true)
            }).ToList();

            // Each list is serialized to its own byte array; the array order puts the series block
            // first and the narration block second in the container.
            lstZip = Compressor.AddCollection(new byte[][]
            {
                Compressor.ExeByte<List<Model.getSeriesmaster>>(Lst, ""),
                Compressor.ExeByte<List<Model.getNarrationmaster>>(lstBank, "")
            });

           // The container list itself is compressed into the returned clsZipFile.
           return Compressor.Execute<List<Model.ListContainer>>(lstZip, true, false, "");
        }
        public Model.clsZipFile getSmsClientDtls(string tcMainString)
        {

            DataTable dt = new DataTable();

            // The filter text tcMainString is passed through unchanged to the client list lookup.
            dt = new dalLDClassLibrary(Usr).getClientlisttable(6, 0, MANA.Crypto.DecryptCipherV25("6UrDjgUI+Zo="),
                MANA.Crypto.DecryptCipherV25("HdEXNUWNGjA="), tcMainString, "", MANA.Crypto.DecryptCipherV25(global::AldeRia.exeAssistant.SAPVAO(null)), "");

            List<Model.getClientlisttable> Lstcl = bllCommon.FillgetClientListTableSC(dt);

            return Compressor.Execute<List<Model.getClientlisttable>>(Lstcl, true, false, "");
        }

        public Model.clsZipFile GenerateSmsCharges(DateTime tdJournaldate, string tcSpecialjv, string tcSeriescode, string tcExchangecode, string tcBooktypecode, int tnSettlement, string tcCreditAccount, string tcNarrationline1, string tcNarrationline2, string tcNarrationline3, string tcNarrationline4, int tnFilegeneration)
        {
            DataTable dt = new DataTable();

            // All journal, series, settlement, account, narration and file-generation arguments go
            // straight to the data layer, which returns the generated voucher rows.
            dt = new dalSmsCharges(Usr).GenerateSmsCharges(tdJournaldate, tcSpecialjv, tcSeriescode, tcExchangecode, tcBooktypecode, tnSettlement, tcCreditAccount, tcNarrationline1, tcNarrationline2, tcNarrationline3, tcNarrationline4, tnFilegeneration);
            // Every returned row maps to one record of voucher number, description and value, all
            // kept as strings with no filtering.
            List<Model.SMSChargesDtlsSC> lstCharges = dt.AsEnumerable().Select(n => new Model.SMSChargesDtlsSC
            {
                CVOUCHERNUMBER = bllBase.String(n[MANA.Crypto.DecryptCipherV25("FSKMu3rZJzM=")], true),
                CDESCRIPTION = bllBase.String(n[MANA.Crypto.DecryptCipherV25("Z1AL2Tjqcyo=")], true),
                CVOUCHERVALUE = bllBase.String(n[MANA.Crypto.DecryptCipherV25("9HMZCjcDPVY=")], true)
            }).ToList();
            return Compressor.Execute<List<Model.SMSChargesDtlsSC>>(lstCharges, true, false, "");
        }
    }
}
