/*
 * Maps DynamicsGPException status codes 1 through 6 to localized connection-error messages.
 * GPConnectionProvider builds a new instance for each failure and looks up the exception's code.
 */
namespace Melvivex.Shadow.Dynamics.Repositories
{
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using Core.Services;
    using Adapter.DynamicsGP.Properties;
    using Extensions;
    using log4net;

    internal class GPExceptionMessageDictionary : Dictionary<int, string>
    {
        public GPExceptionMessageDictionary()
        {
            // Code 1 uses the same message that the SqlException path shows for a wrong id or
            // password.
            this.Add(1, Resources.TestDatabaseConnectionWrongIdPassword);
            this.Add(2, Resources.TestDatabaseConnectionOtherException);
            this.Add(3, Resources.TestDatabaseConnectionKeyPairWrong);
            this.Add(4, Resources.TestDatabaseConnectionWrongDsn);
            this.Add(5, Resources.TestDatabaseConnectionWrongSystemDbName);
            this.Add(6, Resources.TestDatabaseConnectionWrongCredential);
        }
    }
}
