/*
 * Converts connection parameters into a connection-string key and caches one connection manager
 * per key in a static dictionary. From that manager it opens either a direct or an SBO connection.
 * The Invoke methods open a connection, pass it to the caller's delegate and dispose it. The
 * transactional variants also wrap this in a transaction scope and call Complete only after the
 * delegate returns without throwing. Every Invoke method logs any exception through the class
 * logger and rethrows it, and the dictionary is shared by all callers for the life of the process.
 */
using Fensanix.Foundation;
using Fensanix.Foundation.Collections;
using Fensanix.Foundation.Data;
using Fensanix.Foundation.Data.Sbo;
using Fensanix.Foundation.Data.Sbo.Common;
using Fensanix.Foundation.Diagnostics;
using Fensanix.Sbo.Logex.Data;
using Fensanix.Sbo.Logex.Data.Common;
using System;
using System.Reflection;

namespace Fensanix.Sbo.Logex.Shared.Implementation.Helpers
{
    /// <summary>
    /// Callback that receives the opened connection and returns nothing; the non-generic Invoke
    /// methods run it and dispose the connection afterwards.
    /// </summary>
    public delegate void DelegateWithTordeniaDbConnection(TordeniaDbConnection conn);
    /// <summary>
    /// Callback that receives the opened connection and returns a value, which the generic Invoke
    /// methods pass back to their caller.
    /// </summary>
    public delegate T DelegateWithTordeniaDbConnection<T>(TordeniaDbConnection conn);
    internal static class ConnectionHelper
    {
        /// <summary>
        /// Logger for this class; every Invoke method's catch block writes the exception here
        /// before rethrowing.
        /// </summary>
        private static readonly ILog s_log = LogProvider.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Cache from converted connection string to its manager; the code here only ever adds
        /// entries, and both connection getters read and fill it.
        /// </summary>
        private static readonly TordeniaDictionary<SboConnectionString, TordeniaDbConnectionMgr> s_dbConnectionManagersByConnectionStrings =
            new TordeniaDictionary<SboConnectionString, TordeniaDbConnectionMgr>();

        /// <summary>
        /// Copies each field one-to-one except the server type, which goes through the enum mapping
        /// below. A fresh instance is built on every call, so a cached manager is found again only
        /// when the key type compares these values rather than references.
        /// </summary>
        public static SboConnectionString ConvertToSboConnectionString(Fensanix.Sbo.Logex.Shared.DataObjects.ConnectionParams connectionParams)
        {
            return new SboConnectionString()
            {
                Server = connectionParams.Server,
                CompanyDB = connectionParams.CompanyDB,
                DbUserName = connectionParams.DbUserName,
                DbPassword = connectionParams.DbPassword,
                UserName = connectionParams.UserName,
                Password = connectionParams.Password,
                UseTrusted = connectionParams.UseTrusted,
                MinPoolSize = connectionParams.MinPoolSize,
                MaxPoolSize = connectionParams.MaxPoolSize,
                Pooling = connectionParams.Pooling,
                ServerType = ConvertDataServerTypeToSboServerType(connectionParams.ServerType)
            };
        }

        private static SboServerType ConvertDataServerTypeToSboServerType(Fensanix.Sbo.Logex.Shared.Enums.DataServerTypes dataServerType)
        {
            // Each SQL Server version maps to the matching SboServerType. HANADB and any value not
            // listed both fall to Hana: MSSQL2016 gives Ds2016, while an integer cast to the enum
            // outside its listed members gives Hana.
            switch (dataServerType)
            {
                case Fensanix.Sbo.Logex.Shared.Enums.DataServerTypes.MSSQL2005:
                    return SboServerType.Ds2005;
                case Fensanix.Sbo.Logex.Shared.Enums.DataServerTypes.MSSQL2008:
                    return SboServerType.Ds2008;
                case Fensanix.Sbo.Logex.Shared.Enums.DataServerTypes.MSSQL2012:
                    return SboServerType.Ds2012;
                case Fensanix.Sbo.Logex.Shared.Enums.DataServerTypes.MSSQL2014:
                    return SboServerType.Ds2014;
                case Fensanix.Sbo.Logex.Shared.Enums.DataServerTypes.MSSQL2016:
                    return SboServerType.Ds2016;
                case Fensanix.Sbo.Logex.Shared.Enums.DataServerTypes.MSSQL2017:
                    return SboServerType.Ds2017;
                case Fensanix.Sbo.Logex.Shared.Enums.DataServerTypes.MSSQL2019:
                    return SboServerType.Ds2019;
                case Fensanix.Sbo.Logex.Shared.Enums.DataServerTypes.MSSQL2022:
                    return SboServerType.Ds2022;
                case Fensanix.Sbo.Logex.Shared.Enums.DataServerTypes.HANADB:
                    return SboServerType.Hana;
                default:
                    return SboServerType.Hana;
            }
        }

        /// <summary>
        /// Finds or creates the manager for these parameters and asks it for an open direct
        /// connection; useSecondarySboConnection is passed through unchanged.
        /// </summary>
        internal static TordeniaDbConnection GetDirectConnection(Fensanix.Sbo.Logex.Shared.DataObjects.ConnectionParams connectionParams, bool useSecondarySboConnection = false)
        {
            SboConnectionString sboConnectionString = ConvertToSboConnectionString(connectionParams);
            TordeniaDbConnectionMgr tordeniaDbConnectionMgr;
            // On the first call for a key, the manager gets its connection source before it is
            // stored, so every cached manager already has one set.
            if (!s_dbConnectionManagersByConnectionStrings.TryGetValue(sboConnectionString, out tordeniaDbConnectionMgr))
            {
                tordeniaDbConnectionMgr = new TordeniaDbConnectionMgr();
                tordeniaDbConnectionMgr.SetConnectionSource(sboConnectionString);
                s_dbConnectionManagersByConnectionStrings.Add(sboConnectionString, tordeniaDbConnectionMgr);
            }
            // The caller owns the returned connection; the Invoke methods dispose it through a
            // using block.
            return tordeniaDbConnectionMgr.GetOpenDirectConnection(useSecondarySboConnection);
        }

        /// <summary>
        /// Same lookup as GetDirectConnection, so direct and SBO connections for equal parameters
        /// come from the same cached manager; only the final call differs.
        /// </summary>
        internal static TordeniaDbConnection GetSboConnection(Fensanix.Sbo.Logex.Shared.DataObjects.ConnectionParams connectionParams)
        {
            SboConnectionString sboConnectionString = ConvertToSboConnectionString(connectionParams);
            TordeniaDbConnectionMgr tordeniaDbConnectionMgr;
            if (!s_dbConnectionManagersByConnectionStrings.TryGetValue(sboConnectionString, out tordeniaDbConnectionMgr))
            {
                tordeniaDbConnectionMgr = new TordeniaDbConnectionMgr();
                tordeniaDbConnectionMgr.SetConnectionSource(sboConnectionString);
                s_dbConnectionManagersByConnectionStrings.Add(sboConnectionString, tordeniaDbConnectionMgr);
            }
            return tordeniaDbConnectionMgr.GetOpenSboConnection();
        }

        internal static T InvokeMethodWithSboConnection<T>(Fensanix.Sbo.Logex.Shared.DataObjects.ConnectionParams connectionParams, DelegateWithTordeniaDbConnection<T> methodDelegate)
        {
            try
            {
                // The scope is created before the connection and disposed after it. If the
                // delegate throws, Complete is skipped and the scope is disposed without it.
                using (var trans = TordeniaDbConnection.GetNewTransactionScope())
                {
                    T toReturn;
                    using (var sboConn = GetSboConnection(connectionParams))
                    {
                        toReturn = methodDelegate(sboConn);
                    }
                    // Reached only after the delegate has returned and its connection has been
                    // disposed by the inner using block.
                    trans.Complete();
                    return toReturn;
                }
            }
            catch (Exception ex)
            {
                // The exception is logged, and a bare throw rethrows it with its original stack
                // trace, so callers still see the failure.
                s_log.Error(ex);
                throw;
            }
        }

        /// <summary>
        /// Same flow as the generic overload, for delegates that return nothing.
        /// </summary>
        internal static void InvokeMethodWithSboConnection(Fensanix.Sbo.Logex.Shared.DataObjects.ConnectionParams connectionParams, DelegateWithTordeniaDbConnection methodDelegate)
        {
            try
            {
                using (var trans = TordeniaDbConnection.GetNewTransactionScope())
                {
                    using (var sboConn = GetSboConnection(connectionParams))
                    {
                        methodDelegate(sboConn);
                    }
                    trans.Complete();
                }
            }
            catch (Exception ex)
            {
                s_log.Error(ex);
                throw;
            }
        }

        internal static T InvokeMethodWithDirectConnection<T>(Fensanix.Sbo.Logex.Shared.DataObjects.ConnectionParams connectionParams, DelegateWithTordeniaDbConnection<T> methodDelegate, bool useSecondarySboConnection = false, bool commitAtTheEnd = true)
        {
            // With commitAtTheEnd false, the call skips the transaction scope and runs the
            // non-transactional variant. It returns before this try block, so an error is logged
            // once, inside that variant.
            if (!commitAtTheEnd)
                return InvokeMethodWithDirectConnectionWithoutTransaction(connectionParams, methodDelegate, useSecondarySboConnection);
            try
            {
                // Scope, connection and Complete run in the same order as the SBO variant; the
                // connection comes from GetDirectConnection, which can use the secondary
                // connection.
                using (var trans = TordeniaDbConnection.GetNewTransactionScope())
                {
                    T toReturn;
                    using (var sboConn = GetDirectConnection(connectionParams, useSecondarySboConnection))
                    {
                        toReturn = methodDelegate(sboConn);
                    }
                    trans.Complete();
                    return toReturn;
                }
            }
            catch (Exception ex)
            {
                s_log.Error(ex);
                throw;
            }
        }

        internal static void InvokeMethodWithDirectConnection(Fensanix.Sbo.Logex.Shared.DataObjects.ConnectionParams connectionParams, DelegateWithTordeniaDbConnection methodDelegate, bool useSecondarySboConnection = false, bool commitAtTheEnd = true)
        {
            // Same early branch as the generic overload: without a commit, the delegate runs on a
            // direct connection with no transaction scope.
            if (!commitAtTheEnd)
            {
                InvokeMethodWithDirectConnectionWithoutTransaction(connectionParams, methodDelegate, useSecondarySboConnection);
                return;
            }
            try
            {
                using (var trans = TordeniaDbConnection.GetNewTransactionScope())
                {
                    using (var sboConn = GetDirectConnection(connectionParams, useSecondarySboConnection))
                    {
                        // The connection is disposed before Complete runs, whether the delegate
                        // succeeds or not.
                        methodDelegate(sboConn);
                    }
                    trans.Complete();
                }
            }
            catch (Exception ex)
            {
                s_log.Error(ex);
                throw;
            }
        }

        /// <summary>
        /// No transaction scope is created here, so whatever the delegate does runs without a scope
        /// opened by this method. Only the connection's lifetime and error logging are handled.
        /// </summary>
        internal static void InvokeMethodWithDirectConnectionWithoutTransaction(Fensanix.Sbo.Logex.Shared.DataObjects.ConnectionParams connectionParams, DelegateWithTordeniaDbConnection methodDelegate, bool useSecondarySboConnection = false)
        {
            try
            {
                using (var sboConn = GetDirectConnection(connectionParams, useSecondarySboConnection))
                {
                    // The using block disposes the connection even when the delegate throws,
                    // before the catch below logs the error.
                    methodDelegate(sboConn);
                }
            }
            catch (Exception ex)
            {
                s_log.Error(ex);
                throw;
            }
        }

        /// <summary>
        /// Returns the delegate's result from inside the using block; the connection is still
        /// disposed before the value reaches the caller.
        /// </summary>
        internal static T InvokeMethodWithSboConnectionWithoutTransaction<T>(Fensanix.Sbo.Logex.Shared.DataObjects.ConnectionParams connectionParams, DelegateWithTordeniaDbConnection<T> methodDelegate)
        {
            try
            {
                using (var sboConn = GetSboConnection(connectionParams))
                {
                    T toReturn = methodDelegate(sboConn);
                    return toReturn;
                }
            }
            catch (Exception ex)
            {
                s_log.Error(ex);
                throw;
            }
        }

        /// <summary>
        /// Void form of the SBO call without a transaction: it opens, runs, disposes, and logs then
        /// rethrows on failure.
        /// </summary>
        internal static void InvokeMethodWithSboConnectionWithoutTransaction(Fensanix.Sbo.Logex.Shared.DataObjects.ConnectionParams connectionParams, DelegateWithTordeniaDbConnection methodDelegate)
        {
            try
            {
                using (var sboConn = GetSboConnection(connectionParams))
                {
                    methodDelegate(sboConn);
                }
            }
            catch (Exception ex)
            {
                s_log.Error(ex);
                throw;
            }
        }

        /// <summary>
        /// Generic counterpart used when commitAtTheEnd is false. It returns the delegate's value
        /// on a direct connection with no transaction scope.
        /// </summary>
        internal static T InvokeMethodWithDirectConnectionWithoutTransaction<T>(Fensanix.Sbo.Logex.Shared.DataObjects.ConnectionParams connectionParams, DelegateWithTordeniaDbConnection<T> methodDelegate, bool useSecondarySboConnection = false)
        {
            try
            {
                using (var sboConn = GetDirectConnection(connectionParams, useSecondarySboConnection))
                {
                    T toReturn = methodDelegate(sboConn);
                    return toReturn;
                }
            }
            catch (Exception ex)
            {
                s_log.Error(ex);
                throw;
            }
        }
    }
}
