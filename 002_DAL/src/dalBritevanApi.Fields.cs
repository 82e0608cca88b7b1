/*
 * Holds the error message field of the API data access class; the regions declared here contain no
 * members.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using Model;
using Ldcommon;
namespace DAL
{
    public partial class dalBritevanApi : DalDispose

    {

        /// <summary>
        /// Starts as null, so code that reads it before setting it gets null rather than empty
        /// text.
        /// </summary>
        private string _gcErrormessage = null;


        #region AB Financial Information

        #region Client Financial statement


        #endregion

        #region Global Cash fosheet


        #endregion

        #region Digital Contract

        #endregion
        #endregion

    }
}
