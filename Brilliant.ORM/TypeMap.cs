using System;

namespace Brilliant.ORM
{
	/// <summary>
	/// 参数值与数据库值之间的映射
	/// </summary>
	public static class TypeMap
	{
		/// <summary>
		/// Null becomes DBNull.Value, so it is stored as SQL NULL; any other value comes back unchanged.
		/// </summary>
		public static object FilterNull(object value)
		{
			return value ?? DBNull.Value;
		}
	}
}
