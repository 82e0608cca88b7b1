using System;

namespace Model
{
    /// <summary>A generic row of labelled strings (Str1..Str16) that screens fill from a table's columns.</summary>
    public class ChargeLabelPair
    {
        public string Str1 { get; set; }
        public string Str2 { get; set; }
        public string Str3 { get; set; }
        public string Str4 { get; set; }
        public string Str5 { get; set; }
        public string Str6 { get; set; }
        public string Str7 { get; set; }
        public string Str8 { get; set; }
        public string Str9 { get; set; }
        public string Str10 { get; set; }
        public string Str11 { get; set; }
        public string Str12 { get; set; }
        public string Str13 { get; set; }
        public string Str14 { get; set; }
        public string Str15 { get; set; }
        public string Str16 { get; set; }
        public int NINT16 { get; set; }
        public int NINT17 { get; set; }
        public DateTime Dt { get; set; }
        public DateTime Date { get; set; }
        public string ADDRESS { get; set; }
        public string EMAIL { get; set; }
        public string ErrMsg { get; set; }
        public string FIRMNAME { get; set; }
        public string PHONE1 { get; set; }
        public string PHONE2 { get; set; }
        public string PHONE3 { get; set; }
        public string PHONE4 { get; set; }
        public string PHONE5 { get; set; }
        public string PHONE6 { get; set; }
        public string WEBSITE { get; set; }
    }
}
