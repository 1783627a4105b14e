// Stand-in for Microsoft Dynamics GP's connection library (GPConnNet.dll, Microsoft.Dexterity.GPConnection),
// which ships with the GP host program and is not served as a package. It holds only the members
// the GP adapter's SqlConnectionWorker calls. GP's own library turns a GP user's password into the SQL login's;
// this stand-in logs in with the password as given.
namespace Microsoft.Dexterity
{
    using System.Data.SqlClient;

    public class GPConnection
    {
        /// <summary>Return code of a successful Connect.</summary>
        private const int Connected = 1;

        /// <summary>Return code GP gives when the login is refused.</summary>
        private const int LoginRefused = 131074;

        private bool _initialized;

        /// <summary>
        /// The result of the last Connect: 1 when connected, 131074 when the login was refused.
        /// </summary>
        public int ReturnCode { get; private set; }

        /// <summary>
        /// Registers the calling application; 0 when both the name and the key are given.
        /// </summary>
        public int Init(string applicationName, string key)
        {
            _initialized = !string.IsNullOrEmpty(applicationName) && !string.IsNullOrEmpty(key);
            return _initialized ? 0 : 1;
        }

        /// <summary>
        /// Opens the connection as the GP user on the server the connection string names.
        /// </summary>
        public void Connect(SqlConnection connection, string dataSourceName, string userId, string password)
        {
            var builder = new SqlConnectionStringBuilder(connection.ConnectionString)
            {
                UserID = userId,
                Password = password,
                IntegratedSecurity = false
            };
            connection.ConnectionString = builder.ConnectionString;
            try
            {
                connection.Open();
                ReturnCode = Connected;
            }
            catch (SqlException e) when (e.Number == 18456)
            {
                ReturnCode = LoginRefused;
            }
        }
    }
}
