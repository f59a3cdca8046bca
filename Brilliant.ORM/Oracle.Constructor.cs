/*
 * Oracle data provider over DataProviderBase that hands its connection string to the base
 * constructor.
 */
namespace Brilliant.ORM
{
    public partial class Oracle : DataProviderBase
    {
        public Oracle(string connectionString)
            : base(connectionString)
        {
        }
        public PagedType DataPagedType
        {
            // Fixed value with no setter, so paging cannot be switched per instance.
            get { return PagedType.RowNumber; }
        }
    }
}
