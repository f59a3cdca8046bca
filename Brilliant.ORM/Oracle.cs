/*
 * Implements the data provider against an Oracle database, optionally holding one open transaction
 * in the dbTrans field. Query methods (ExecDataSet, ExecDataReader, ExecScalar) always open their
 * own connection through PrepareCommand, so they never see a pending transaction's uncommitted
 * work. ExecNonQuerry checks Transaction and either reuses the shared transactional command or
 * opens its own connection. A transaction must be started with BeginTransaction and finished with
 * Commit or Rollback; ExecTrans runs that sequence around a list of statements.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using Oracle.ManagedDataAccess.Client;

namespace Brilliant.ORM
{
    /// <summary>
    /// Oracle类，IDataProvider接口的实现
    /// Date:     2021/12/16
    /// </summary>
    public partial class Oracle : IDataProvider
    {
        /// <summary>
        /// Non-null only between BeginTransaction and Commit or Rollback, and its command is shared
        /// by every ExecNonQuerry call made in that span.
        /// </summary>
        private DBTrans dbTrans;

        /// <summary>
        /// 当前数据操作是否处于事务
        /// </summary>
        public bool Transaction
        {
            get { return dbTrans != null; }
        }

        /// <summary>
        /// 开启事务
        /// </summary>
        public void BeginTransaction()
        {
            dbTrans = new DBTrans();
            dbTrans.Conn = new OracleConnection(ConnectionString);
            dbTrans.Conn.Open();
            dbTrans.Cmd = new OracleCommand();
            dbTrans.Cmd.Connection = dbTrans.Conn;
            // The connection must already be open here, and the command is bound to this
            // transaction so statements run through it are part of it.
            dbTrans.Trans = dbTrans.Conn.BeginTransaction();
            dbTrans.Cmd.Transaction = dbTrans.Trans;
        }

        /// <summary>
        /// 事务提交
        /// </summary>
        public void Commit()
        {
            // Requires an active transaction; with dbTrans null this throws
            // NullReferenceException.
            dbTrans.Commit();

            dbTrans.Close();
            // Clearing the field makes Transaction false, so later ExecNonQuerry calls go back to
            // opening their own connections.
            dbTrans = null;
        }
        

        /// <summary>
        /// 事务回滚
        /// </summary>
        public void Rollback()
        {
            // Same precondition as Commit: a transaction must have been started.
            dbTrans.Rollback();

            dbTrans.Close();
            dbTrans = null;
        }
        

        /// <summary>
        /// 为ExecuteCommand()方法进行通用参数准备，
        /// </summary>
        /// <param name="conn">数据库访问连接</param>
        /// <param name="cmdText">命令文本</param>
        /// <param name="cmdType">命令类型</param>
        /// <param name="parameters">命令参数列表</param>
        /// <returns></returns>
        private OracleCommand PrepareCommand(OracleConnection conn, string cmdText, CommandType cmdType, IDataParameter[] parameters)
        {
            // Opens the connection only when it isn't already open.
            if (conn.State != ConnectionState.Open)
            {
                conn.Open();
            }
            OracleCommand cmd = new OracleCommand(cmdText, conn);
            cmd.CommandType = cmdType;
            
            // A null parameter array leaves the command with no parameters.
            if (parameters != null)
            {
                cmd.Parameters.Clear();
                cmd.Parameters.AddRange(parameters);
            }

            return cmd;
        }
        

        /// <summary>
        /// 返回 DataSet, 用于非事务中的查询
        /// </summary>
        /// <param name="sql"></param>
        /// <returns></returns>
        public DataSet ExecDataSet(SQL sql)
        {
            using (OracleConnection conn = new OracleConnection(ConnectionString))
            {
                OracleCommand cmd = PrepareCommand(conn, sql.CmdText, sql.CmdType, sql.Parameters);
                OracleDataAdapter adapter = new OracleDataAdapter(cmd);
                DataSet ds = new DataSet();
                // Fill runs while the connection is open; the DataSet stays usable after the using
                // block disposes the connection.
                adapter.Fill(ds);
                return ds;
            }
        }
        
        /// <summary>
        /// 返回 IDataReader  用于非事务中的查询
        /// </summary>
        /// <param name="sql"></param>
        /// <returns></returns>
        public IDataReader ExecDataReader(SQL sql)
        {
            OracleConnection conn = new OracleConnection(ConnectionString);
            try
            {
                OracleCommand cmd = PrepareCommand(conn, sql.CmdText, sql.CmdType, sql.Parameters);
                // CloseConnection ties the connection's lifetime to the reader, so the caller must
                // close or dispose the reader to release it.
                return cmd.ExecuteReader(CommandBehavior.CloseConnection);
            }
            catch
            {
                // With no reader to close it, the connection is disposed here.
                conn.Dispose();
                throw;
            }
        }


		/// <summary>
        /// 返回 首行首列，用于非事务中执行聚集
        /// </summary>
        /// <param name="sql"></param>
        /// <returns>Object.可使用Convert.ToInt32()转换为所需的int类型</returns>
        public object ExecScalar(SQL sql)
        {
            using (OracleConnection conn = new OracleConnection(ConnectionString))
            {
                OracleCommand cmd = PrepareCommand(conn, sql.CmdText, sql.CmdType, sql.Parameters);
                // Returns the first column of the first row; ADO.NET gives null when the result
                // has no rows.
                return cmd.ExecuteScalar();
            }
        }

        /// <summary>
        /// 增删改 非事务和事务兼用方法
        /// </summary>
        /// <param name="sql"></param>
        /// <returns></returns>
        public int ExecNonQuerry(SQL sql)
        {
            // Only this method joins an active transaction; the query methods ignore it.
            if (Transaction)
            {
                dbTrans.Cmd.CommandText = sql.CmdText;
                dbTrans.Cmd.CommandType = sql.CmdType;
                // The previous statement's parameters are cleared even when Parameters is null.
                dbTrans.Cmd.Parameters.Clear();
                if (sql.Parameters != null)
                {
                    dbTrans.Cmd.Parameters.AddRange(sql.Parameters);
                }
                // The shared command keeps its connection and transaction, and only its text, type
                // and parameters change per call.
                return dbTrans.Cmd.ExecuteNonQuery();
            }
            else
            {
                using (OracleConnection conn = new OracleConnection(ConnectionString))
                {
                    OracleCommand cmd = PrepareCommand(conn, sql.CmdText, sql.CmdType, sql.Parameters);
                    return cmd.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// 在事务中执行插入
        /// </summary>
        /// <param name="sqlList"></param>
        /// <returns></returns>
        public int ExecTrans(List<SQL> sqlList)
        {
            int RowCount = 0;
            try
            {
                BeginTransaction();

                foreach (SQL sql in sqlList)
                {
                    // The row counts are summed, e.g. statements affecting 2, 1 and 0 rows give 3.
                    RowCount += ExecNonQuerry(sql);
                }

                Commit();
            }
            catch
            {
                // Any failure rolls back every statement in the list, and the exception is not
                // rethrown.
                Rollback();
                // The caller learns of the failure only through the 0 result, which also matches a
                // successful batch that changed no rows.
                RowCount = 0;
            }
            return RowCount;
        }


        /// <summary>
        /// 返回该ADO.Net提供者的参数对象
        /// </summary>
        /// <param name="parameterName">参数名称</param>
        /// <param name="value">参数的值</param>
        /// <returns></returns>
        public IDataParameter GetParameter(string parameterName, object value)
        {
            OracleParameter parameter = new OracleParameter();
            parameter.ParameterName = parameterName;
            // The value passes through TypeMap.FilterNull before being assigned, rather than being
            // stored unchanged.
            parameter.Value = TypeMap.FilterNull(value);
            return parameter;
        }

    }
}
