/*
 * Keeps the signed-in operator for the current async flow, and EntityBase.Create reads it to stamp
 * creator ids.
 */
using System.Threading;

namespace Right.Code
{
    /// <summary>
    /// 当前登录的操作员
    /// </summary>
    public class OperatorModel
    {
        public string UserId { get; set; }
        public string UserCode { get; set; }
    }

    /// <summary>
    /// 保存当前调用流程中的操作员：前端在 Base_UserApp.CheckLogin 成功后用 AddCurrent 放入
    /// </summary>
    public class OperatorProvider
    {
        public static OperatorProvider Provider { get; } = new OperatorProvider();

        /// <summary>
        /// Static and async-local: a value flows into later awaits and started tasks, but not back
        /// out of an async method that set it.
        /// </summary>
        private static readonly AsyncLocal<OperatorModel> current = new AsyncLocal<OperatorModel>();

        /// <summary>
        /// 未登录时返回 null
        /// </summary>
        public OperatorModel GetCurrent()
        {
            return current.Value;
        }

        public void AddCurrent(OperatorModel operatorModel)
        {
            current.Value = operatorModel;
        }
    }
}
