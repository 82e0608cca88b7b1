/*
 * Gathers the column keys of the audit rows into one static class of string constants, each equal
 * to its member name. It holds no state and runs no code, so a key's spelling is the whole
 * contract with the code that reads rows by these names.
 */
namespace BLL
{
    /// <summary>
    /// Column names of the transaction audit rows (bllAuditBranchMaster), a table that comes from
    /// the database: each holds its own member name (the build's rule for names whose values no
    /// file shows).
    /// </summary>
    public static class AuditTransationKeys
    {
        /// <summary>
        /// Keys with neither Old nor New in the name, such as the book, client, exchange, module,
        /// order and trade keys, have no twin here. Each names one column of its own.
        /// </summary>
        public const string Clmn_Book_Code = "Clmn_Book_Code";
        public const string Clmn_Book_Desc = "Clmn_Book_Desc";
        public const string Clmn_Client_Code = "Clmn_Client_Code";
        /// <summary>
        /// Values are matched as exact strings, so a key such as Clmn_Excheng_Code must be used
        /// with this spelling. Being const, each value is also compiled into the callers that use
        /// it.
        /// </summary>
        public const string Clmn_Excheng_Code = "Clmn_Excheng_Code";
        public const string Clmn_Internalaction = "Clmn_Internalaction";
        public const string Clmn_Lastmodifiedby = "Clmn_Lastmodifiedby";
        public const string Clmn_Machineip = "Clmn_Machineip";
        public const string Clmn_Moddate = "Clmn_Moddate";
        public const string Clmn_Module = "Clmn_Module";
        /// <summary>
        /// Most Clmn_New_ keys have a Clmn_Old_ key with the same suffix in the block that starts
        /// at Clmn_Old_Block_Ind. Pair them by suffix and not by position, because both blocks are
        /// sorted by name and do not line up one for one.
        /// </summary>
        public const string Clmn_New_Block_Ind = "Clmn_New_Block_Ind";
        public const string Clmn_New_Branch_Code = "Clmn_New_Branch_Code";
        public const string Clmn_New_Bro_Per_Cont = "Clmn_New_Bro_Per_Cont";
        public const string Clmn_New_Clear_BookType_Code = "Clmn_New_Clear_BookType_Code";
        public const string Clmn_New_Clear_Val = "Clmn_New_Clear_Val";
        public const string Clmn_New_Cler_Exchg_Code = "Clmn_New_Cler_Exchg_Code";
        public const string Clmn_New_Client_Code = "Clmn_New_Client_Code";
        public const string Clmn_New_Client_Name = "Clmn_New_Client_Name";
        public const string Clmn_New_Decremate = "Clmn_New_Decremate";
        public const string Clmn_New_Del_Qty = "Clmn_New_Del_Qty";
        public const string Clmn_New_Hvl_Rte = "Clmn_New_Hvl_Rte";
        public const string Clmn_New_Ignor_Sauda = "Clmn_New_Ignor_Sauda";
        public const string Clmn_New_Instution_Mark = "Clmn_New_Instution_Mark";
        public const string Clmn_New_Markt_Rte = "Clmn_New_Markt_Rte";
        public const string Clmn_New_Net_Rte = "Clmn_New_Net_Rte";
        /// <summary>
        /// Clmn_New_Old_Rte and Clmn_Old_Old_Rte both contain the word Old. Telling new keys from
        /// old ones by searching for Old anywhere in the name puts this key on the wrong side, so
        /// check the prefix instead.
        /// </summary>
        public const string Clmn_New_Old_Rte = "Clmn_New_Old_Rte";
        public const string Clmn_New_Originnal_No = "Clmn_New_Originnal_No";
        public const string Clmn_New_Perent_Broker = "Clmn_New_Perent_Broker";
        public const string Clmn_New_Product_Code = "Clmn_New_Product_Code";
        public const string Clmn_New_Qty = "Clmn_New_Qty";
        public const string Clmn_New_Sebi_Opn_Amt = "Clmn_New_Sebi_Opn_Amt";
        public const string Clmn_New_Slbm_Expry_Date = "Clmn_New_Slbm_Expry_Date";
        public const string Clmn_New_Slbm_Roll_Over = "Clmn_New_Slbm_Roll_Over";
        public const string Clmn_New_Squaroff_Excng = "Clmn_New_Squaroff_Excng";
        public const string Clmn_New_Sub_Brok = "Clmn_New_Sub_Brok";
        /// <summary>
        /// Sub_Brok sits beside Sub_Brok1 to Sub_Brok3 on both the New and the Old side. That gives
        /// four such keys per side, counting the unnumbered one.
        /// </summary>
        public const string Clmn_New_Sub_Brok1 = "Clmn_New_Sub_Brok1";
        public const string Clmn_New_Sub_Brok2 = "Clmn_New_Sub_Brok2";
        public const string Clmn_New_Sub_Brok3 = "Clmn_New_Sub_Brok3";
        public const string Clmn_New_Sub_Product_Code = "Clmn_New_Sub_Product_Code";
        public const string Clmn_New_Terminal = "Clmn_New_Terminal";
        public const string Clmn_Old_Block_Ind = "Clmn_Old_Block_Ind";
        public const string Clmn_Old_Branch_Code = "Clmn_Old_Branch_Code";
        public const string Clmn_Old_Bro_Per_Cont = "Clmn_Old_Bro_Per_Cont";
        public const string Clmn_Old_Clear_BookType_Code = "Clmn_Old_Clear_BookType_Code";
        public const string Clmn_Old_Cler_Exchg_Code = "Clmn_Old_Cler_Exchg_Code";
        public const string Clmn_Old_Cler_Val = "Clmn_Old_Cler_Val";
        public const string Clmn_Old_Client_Code = "Clmn_Old_Client_Code";
        public const string Clmn_Old_Client_Name = "Clmn_Old_Client_Name";
        public const string Clmn_Old_Decremate = "Clmn_Old_Decremate";
        public const string Clmn_Old_Del_Qty = "Clmn_Old_Del_Qty";
        public const string Clmn_Old_Hvl_Rte = "Clmn_Old_Hvl_Rte";
        public const string Clmn_Old_Ignor_Sauda = "Clmn_Old_Ignor_Sauda";
        public const string Clmn_Old_Instution_Mark = "Clmn_Old_Instution_Mark";
        public const string Clmn_Old_Markt_Rte = "Clmn_Old_Markt_Rte";
        public const string Clmn_Old_Net_Rte = "Clmn_Old_Net_Rte";
        public const string Clmn_Old_Old_Rte = "Clmn_Old_Old_Rte";
        public const string Clmn_Old_Originnal_No = "Clmn_Old_Originnal_No";
        public const string Clmn_Old_Perent_Broker = "Clmn_Old_Perent_Broker";
        public const string Clmn_Old_Product_Code = "Clmn_Old_Product_Code";
        public const string Clmn_Old_Qty = "Clmn_Old_Qty";
        public const string Clmn_Old_Sebi_Opn_Amt = "Clmn_Old_Sebi_Opn_Amt";
        public const string Clmn_Old_Slbm_Expry_Date = "Clmn_Old_Slbm_Expry_Date";
        public const string Clmn_Old_Slbm_Roll_Over = "Clmn_Old_Slbm_Roll_Over";
        public const string Clmn_Old_Squaroff_Excng = "Clmn_Old_Squaroff_Excng";
        public const string Clmn_Old_Sub_Brok = "Clmn_Old_Sub_Brok";
        public const string Clmn_Old_Sub_Brok1 = "Clmn_Old_Sub_Brok1";
        public const string Clmn_Old_Sub_Brok2 = "Clmn_Old_Sub_Brok2";
        public const string Clmn_Old_Sub_Brok3 = "Clmn_Old_Sub_Brok3";
        public const string Clmn_Old_Sub_Product_Code = "Clmn_Old_Sub_Product_Code";
        public const string Clmn_Old_Terminal = "Clmn_Old_Terminal";
        /// <summary>
        /// These single keys come after the Old block only because members are sorted by name, not
        /// by how they relate to one another.
        /// </summary>
        public const string Clmn_Option_Type = "Clmn_Option_Type";
        public const string Clmn_Order_No = "Clmn_Order_No";
        public const string Clmn_Order_Time = "Clmn_Order_Time";
        public const string Clmn_Sript_Code = "Clmn_Sript_Code";
        public const string Clmn_Strick_Prc = "Clmn_Strick_Prc";
        public const string Clmn_Trade_No = "Clmn_Trade_No";
        public const string Clmn_Trade_Time = "Clmn_Trade_Time";
        public const string Clmn_Trans_Date = "Clmn_Trans_Date";
        /// <summary>
        /// These four keys and Script_Desc have no Clmn_ prefix. Code that picks out audit columns
        /// by that prefix skips them, and code that pairs old with new values must treat New_ and
        /// Old_ at the start of the name as it treats Clmn_New_ and Clmn_Old_.
        /// </summary>
        public const string New_Sauda_Type = "New_Sauda_Type";
        public const string New_Special_Ind = "New_Special_Ind";
        public const string Old_Sauda_Type = "Old_Sauda_Type";
        public const string Old_Special_Ind = "Old_Special_Ind";
        public const string Script_Desc = "Script_Desc";
    }
}
