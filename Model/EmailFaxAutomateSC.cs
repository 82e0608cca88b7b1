/*
 * Holds one report mailing row: firm, client, e-mail, report code and name, a start date, a next
 * due date and an interval in days. Nothing here keeps the due date in step with the interval.
 */
using System;

namespace Model
{
    public class EmailFaxAutomateSC
    {
        public string CFIRMNUMBER { get; set; }
        public string CCLIENTCODE { get; set; }
        public string CEMAIL { get; set; }
        public string CREPORTCODE { get; set; }
        public string CREPORTNAME { get; set; }
        public DateTime DSTARTDATE { get; set; }
        public DateTime DNEXTDUE { get; set; }
        public int NINTERVALDAYS { get; set; }
        public string FIBSACCT { get; set; }
    }
}
