/*
 * Gives NHibernate its GP database connections. The configured connection string is read as XML
 * into a GpConnectionContext, and its four values are handed to SqlConnectionWorker, which opens
 * the SQL connection. If that fails, the error is logged, turned into a message for the user and
 * shown through NotificationManager, and null is returned in place of a connection. Only
 * FluentConfigurationException is rethrown.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using Melvivex.Shadow.Core.Services;
using Melvivex.Shadow.Adapter.DynamicsGP.Properties;
using Melvivex.Shadow.Dynamics.Repositories;
using FluentNHibernate.Cfg;
using log4net;
using NHibernate.Connection;

namespace Melvivex.Shadow.Dynamics.Repositories
{
	public class GPConnectionProvider : DriverConnectionProvider
	{
        private readonly ILog _log;

        public GPConnectionProvider()
        {
            _log = LogManager.GetLogger(GetType());
        }

        public override System.Data.Common.DbConnection GetConnection()
        {
            var success = true;
            string errorMessage;

            try
            {
                var serializer = new XmlSerializer(typeof(GpConnectionContext));
                GpConnectionContext conContext;
                // With DTD processing prohibited and no resolver set, the XML cannot pull in
                // external entities or other documents.
                var readerSettings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };

                using(XmlReader reader = XmlReader.Create(new StringReader(ConnectionString), readerSettings))
                {
                    conContext = (GpConnectionContext)serializer.Deserialize(reader);
                }
                return SqlConnectionWorker.GetGpSqlConnection(conContext.SystemSqlDsn, conContext.UserId, conContext.Password, conContext.ConnectionString);
            }
	        catch (DynamicsGPException ex)
	        {
                _log.Error(ex);
                // The GP status code chooses the message from GPExceptionMessageDictionary, which
                // defines codes 1 to 6.
                errorMessage = new GPExceptionMessageDictionary()[ex.StatusCode];
                success = false;
	        }
	        catch (SqlException ex)
	        {
                _log.Error(ex);
                // A SqlException with no server name is reported as a wrong DSN. Otherwise it is
                // reported as a wrong user id or password.
                errorMessage = String.IsNullOrEmpty(ex.Server)
                                      ? Resources.TestDatabaseConnectionWrongDsn
                                      : Resources.TestDatabaseConnectionWrongIdPassword;         
                
                success = false;
	        }
	        catch(Exception ex)
	        {
                // Configuration errors go to the caller without being logged. Every other
                // exception is logged, and its own message is shown to the user.
                if (ex is FluentConfigurationException)
                {
                    throw;
                }
                _log.Error(ex);
	            errorMessage = ex.Message;
                success = false;
	        }

	        if (!success)
	        {
	            NotificationManager.Alert(errorMessage, "OK");
	        }
	        // This line is reached only after a caught failure, so the caller gets null instead of
	        // an exception.
	        return null;
	    }
	}
}
