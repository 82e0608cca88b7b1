
using System;
using System.Data;
using System.Runtime.Remoting.Messaging;

namespace DAL
{
    /// <summary>
    /// Every public method calls DBConnection.Kill in its finally block, so a second call on the
    /// same instance runs after that Kill on the objldclasslibrary the constructor set up.
    /// </summary>
    public partial class DALGetBrokerage : DalDispose
    {
        private string gcErrormessage;


        

    }
}
