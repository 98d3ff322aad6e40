/*
 * Writes each log entry to a database as one XML string passed to a stored procedure. The
 * constructor resolves the configured connection string name and its provider factory and opens
 * one test connection, so bad configuration fails at construction. Write opens a fresh connection
 * per entry, picks the SQL Server or Oracle procedure by the command's type name, and runs it.
 */
namespace Lorbenia.Logging.Writers
{
    using System;
    using System.Data;
    using System.Data.Common;
    using System.Configuration;
    using Lorbenia.Logging.Configuration;
    using ConfigurationException = Lorbenia.Logging.Configuration.ConfigurationException;

    public class SimpleDbWriter : ILogWriter
    {
        private readonly SimpleDbWriterLoggingSection _config;
        private readonly ConnectionStringSettings _connectionStringSettings;
        private readonly DbProviderFactory _dbProviderFactory;

        public SimpleDbWriter(Lorbenia.Logging.Configuration.LoggingSection section)
        {
            // The section must be a SimpleDbWriterLoggingSection; any other type makes this cast
            // throw InvalidCastException.
            _config = (SimpleDbWriterLoggingSection)section;
            // The setting holds the name of an entry in the connectionStrings section, not the
            // connection string itself.
            _connectionStringSettings = ConfigurationManager.ConnectionStrings[_config.ConnectionString];
            if (_connectionStringSettings == null)
            {
                throw ConfigurationException.GetConfigurationException(
                    string.Format("Connection string '{0}' not found in active application config file.", _config.ConnectionString));
            }

            _dbProviderFactory = DbProviderFactories.GetFactory(_connectionStringSettings.ProviderName);
            if (_dbProviderFactory == null)
            {
                throw ConfigurationException.GetConfigurationException(
                    string.Format("Connection string '{0}' specifies unknown DB provider type '{1}'.", _config.ConnectionString, _connectionStringSettings.ProviderName));
            }

            // Opening and at once disposing a connection checks that the string and server work
            // before the writer is used.
            using (this.OpenConnection())
            {
            }
        }

        /// <summary>
        /// Any failure while creating or opening the connection, an unreachable server included, is
        /// rethrown as a configuration exception carrying the original message. The caller owns the
        /// open connection and must dispose it.
        /// </summary>
        private IDbConnection OpenConnection()
        {
            try
            {
                var result = _dbProviderFactory.CreateConnection();
                if (result == null) throw new InvalidOperationException("Could not create database connection.");
                result.ConnectionString = _connectionStringSettings.ConnectionString;
                result.Open();
                return result;
            }
            catch(Exception ex)
            {
                throw ConfigurationException.GetConfigurationException(
                    string.Format("Connection string '{0}' has invalid syntax. {1}", _connectionStringSettings.Name, ex.Message));
            }
        }

        public void Write(LogEntry logEntry)
        {
            using (var connection = this.OpenConnection())
            {
                using (var command = connection.CreateCommand())
                {
                    // Matching on the type's full name needs no reference to provider assemblies.
                    // SQL Server and both Oracle providers are recognized; any other provider
                    // throws after the connection is already open.
                    switch (command.GetType().FullName)
                    {
                        case "System.Data.SqlClient.SqlCommand":
                            this.PrepareMsSqlCommand(command, logEntry);
                            break;
                        case "Oracle.ManagedDataAccess.Client.OracleCommand":
                        case "Oracle.DataAccess.Client.OracleCommand":
                            this.PrepareOracleCommand(command, logEntry);
                            break;
                        default:
                            throw new InvalidOperationException(string.Format("Factory {0} created unsupported IDbCommand implementation {1}.", _dbProviderFactory.GetType().FullName, command.GetType().FullName));
                    }

                    // The procedure's row count is discarded; nothing is read back.
                    command.ExecuteNonQuery();
                }
            }
        }

        protected void PrepareMsSqlCommand(IDbCommand command, LogEntry logEntry)
        {
            command.CommandText = "[dbo].[LogEntry_Insert]";
            command.CommandType = CommandType.StoredProcedure;

            var parameter = command.CreateParameter();
            parameter.DbType = DbType.String;
            parameter.Direction = ParameterDirection.Input;
            parameter.ParameterName = "@message";
            parameter.Value = Serializer.Instance.GetString(logEntry);
            command.Parameters.Add(parameter);
        }

        /// <summary>
        /// Oracle counterpart: the same XML text is passed as p_xml_clob to the package procedure,
        /// with no prefix on the parameter name.
        /// </summary>
        protected void PrepareOracleCommand(IDbCommand command, LogEntry logEntry)
        {
            command.CommandText = "LOG_PCK.INSXMLCLOB";
            command.CommandType = CommandType.StoredProcedure;

            var parameter = command.CreateParameter();
            parameter.DbType = DbType.String;
            parameter.Direction = ParameterDirection.Input;
            parameter.ParameterName = "p_xml_clob";
            parameter.Value = Serializer.Instance.GetString(logEntry);
            command.Parameters.Add(parameter);
        }
    }
}
