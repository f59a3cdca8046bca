using System.Data.SQLite;

namespace Brilliant.ORM
{
	/// <summary>
	/// SQLite数据访问处理提供者，用于定义和封装与数据库的访问操作的实例
	/// </summary>
	public partial class SQLite : DataProviderBase
	{
		/// <summary>
		/// 获取 数据库的分页方式。
		/// </summary>
		public PagedType DataPagedType
		{
			// SQLite pages query results with LIMIT/OFFSET clauses, so this is fixed to Limit.
			get { return PagedType.Limit; }
		}

		public SQLite(string connectionString)
			: base(connectionString)
		{
		}
	}
}
