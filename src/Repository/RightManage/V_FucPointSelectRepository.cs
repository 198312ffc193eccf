/*
 * Generic repository over the function point view, with no domain interface.
 */
using Right.Data;
using Right.Domain.Entity.RightManage;

namespace Right.Repository.RightManage
{
    public class V_FucPointSelectRepository : RepositoryBase<V_FucPointSelectEntity>
    {
    }
}
