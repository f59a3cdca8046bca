using System.Collections.Generic;
using System.Data;

namespace Brilliant.ORM
{
	/// <summary>
	/// 数据访问提供者：MySql、Oracle 与 SQLite 共有的操作
	/// </summary>
	public interface IDataProvider
	{
		string ConnectionString { get; set; }

		/// <summary>
		/// True between BeginTransaction and Commit or Rollback.
		/// </summary>
		bool Transaction { get; }

		PagedType DataPagedType { get; }

		void BeginTransaction();

		void Commit();

		void Rollback();

		DataSet ExecDataSet(SQL sql);

		/// <summary>
		/// The caller must dispose the reader, which closes its connection.
		/// </summary>
		IDataReader ExecDataReader(SQL sql);

		object ExecScalar(SQL sql);

		/// <summary>
		/// Returns the rows affected; inside a transaction it runs on the transaction's connection.
		/// </summary>
		int ExecNonQuerry(SQL sql);

		/// <summary>
		/// Runs the batch in one transaction: the summed rows affected, or 0 when a statement fails.
		/// </summary>
		int ExecTrans(List<SQL> sqlList);

		IDataParameter GetParameter(string parameterName, object value);
	}
}
