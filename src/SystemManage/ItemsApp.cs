/*
 * Manages item records that form a parent-child tree through F_ParentId, offering list, read,
 * delete and insert-or-update operations through a repository.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Right.Domain.Entity.SystemManage;
using Right.Domain.IRepository.SystemManage;
using Right.Repository.SystemManage;
using Right.Code;

namespace Right.Application.SystemManage
{
    public class ItemsApp
    {
        private IItemsRepository service = new ItemsRepository();

        public List<ItemsEntity> GetList()
        {
            return service.IQueryable().ToList();
        }
        public ItemsEntity GetForm(string keyValue)
        {
            return service.FindEntity(keyValue);
        }

        public void DeleteForm(string keyValue)
        {
            // Deletion throws while any row names this key as its parent, so children must be
            // removed first and no row is left pointing at a deleted parent.
            if (service.IQueryable().Count(t => t.F_ParentId.Equals(keyValue)) > 0)
            {
                throw new Exception("删除失败！操作的对象包含了下级数据。");
            }
            service.Delete(t => t.F_Id == keyValue);
        }
        public void SubmitForm(ItemsEntity itemsEntity, string keyValue)
        {
            // A non-empty key updates the existing record after Modify applies the key. An empty
            // key runs Create and inserts a new record.
            if (!string.IsNullOrEmpty(keyValue))
            {
                itemsEntity.Modify(keyValue);
                service.Update(itemsEntity);
            }
            else
            {
                itemsEntity.Create();
                service.Insert(itemsEntity);
            }
        }
    }
}
