/*
 * Gives each stored entity an F_Id, plus the Create and Modify steps that set it before saving.
 */
using System;
using Right.Code;

namespace Right.Domain
{
    /// <summary>
    /// 实体的公共行为：新增时生成主键并记录创建人、创建时间，修改时指定主键
    /// </summary>
    public abstract class EntityBase
    {
        public string F_Id { get; set; }

        /// <summary>
        /// 新增：生成主键；实体有 F_CreatorUserId、F_CreatorTime 时填入当前操作员和时间
        /// </summary>
        public void Create()
        {
            F_Id = Guid.NewGuid().ToString();
            OperatorModel op = OperatorProvider.Provider.GetCurrent();
            if (op != null)
            {
                // Found by name on the runtime type, so subclasses lacking the property are
                // skipped; the creator id needs a current operator, but the time does not.
                GetType().GetProperty("F_CreatorUserId")?.SetValue(this, op.UserId);
            }
            GetType().GetProperty("F_CreatorTime")?.SetValue(this, DateTime.Now);
        }

        /// <summary>
        /// 修改：指定主键
        /// </summary>
        public void Modify(string keyValue)
        {
            F_Id = keyValue;
        }
    }
}
