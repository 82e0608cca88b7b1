/*
 * Wraps a list of upload rows in one object.
 */
using System.Collections.Generic;

namespace Model
{
    public class Benlistcont
    {
        /// <summary>
        /// There is no initializer, so this stays null until a list is assigned.
        /// </summary>
        public List<Beneficiaryupload> _Listben { get; set; }
    }
}
