/*
 * Exposes RepositoryBase's generic data access for ItemsEntity through IItemsRepository, adding
 * nothing.
 */
using Right.Data;
using Right.Domain.Entity.SystemManage;
using Right.Domain.IRepository.SystemManage;

namespace Right.Repository.SystemManage
{
    public class ItemsRepository : RepositoryBase<ItemsEntity>, IItemsRepository
    {
    }
}
