using System.Data.Common;
using MySql.Data.MySqlClient;

namespace Brilliant.ORM
{
    /// <summary>
    /// MySQL 数据库提供者
    /// </summary>
    public partial class MySql : DataProviderBase
    {
        /// <summary>
        /// 数据分页类型
        /// </summary>
        public PagedType DataPagedType
        {
            // MySQL pages results with a LIMIT clause, so this provider always reports Limit and
            // the mapping layer builds its paged queries that way.
            get { return PagedType.Limit; }
        }

        /// <summary>
        /// 创建实例
        /// </summary>
        /// <param name="connectionString">连接字符串</param>
        public MySql(string connectionString) : base(connectionString) { }
    }
}
