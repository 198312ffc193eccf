/*
 * Manages function-detail records (menu groups, menus, buttons and business entries) and the
 * function-number records linked to them. The read methods build a predicate with ExtLinq and pass
 * it to the shared repository, sorting by F_SortCode or paging through a Pagination object. The
 * two import methods and the batch delete each open their own RepositoryBase transaction. Inside
 * it they read project, module, menu and function-number rows and write new records, committing
 * only once every row has been handled. Imported buttons are written at layer 3, so the button
 * queries here (layer > 2) return them and the menu query (layer ≤ 2) excludes them.
 */
using Right.Code;
using Right.Data;
using Right.Domain.Entity.RightManage;
using Right.Domain.IRepository.RightManage;
using Right.Repository.RightManage;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Right.Application.RightManage
{
    /// <summary>
    /// 描 述：菜单管理
    /// </summary>
    public class BaseMenuApp
    {
        /// <summary>
        /// Repository used by the query, form and single-delete methods; it is created with each
        /// BaseMenuApp instance. The import and batch-delete methods do not use it and open their
        /// own transactional RepositoryBase.
        /// </summary>
        private IBase_FunctionDetailsRepository service = new Base_FunctionDetailsRepository();

        /// <summary>
        /// 获取列表
        /// </summary>
        /// <returns></returns>
        public List<Base_FunctionDetailsEntity> GetList(string keyword = "")
        {
            // Starts from ExtLinq.True and adds a name filter only for a non-empty keyword, so ""
            // or null returns every row ordered by F_SortCode.
            var expression = ExtLinq.True<Base_FunctionDetailsEntity>();
            if (!string.IsNullOrEmpty(keyword))
            {
                expression = expression.And(t => t.F_Name.Contains(keyword));
            }
            return service.IQueryable(expression).OrderBy(t => t.F_SortCode).ToList();
        }
        /// <summary>
        /// 获取菜单列表
        /// </summary>
        /// <param name="projectId">项目Id</param>
        /// <returns></returns>
        public List<Base_FunctionDetailsEntity> GetMenuList(string projectId)
        {
            // Restricts to one project, layers 1 and 2, and the types "menugroup" or "menu";
            // layer-3 buttons written by the import methods never appear here.
            var expression = ExtLinq.True<Base_FunctionDetailsEntity>();
            expression = expression.And(t => t.F_ProjectId == projectId);
            expression = expression.And(t => t.F_Layers <= 2);
            expression = expression.And(t => t.F_Type == "menugroup" || t.F_Type == "menu");
            return service.IQueryable(expression).OrderBy(t => t.F_SortCode).ToList();
        }
        /// <summary>
        /// 获取菜单大类列表
        /// </summary>
        /// <param name="ProjecId">项目Id</param>
        /// <returns></returns>
        public List<Base_FunctionDetailsEntity> GetMenuGroupList(string ProjecId)
        {
            // Only enabled top-level entries (F_Layers 1, F_Status 1) are returned.
            var expression = ExtLinq.True<Base_FunctionDetailsEntity>();
            expression = expression.And(t => t.F_Layers == 1);
            expression = expression.And(t => t.F_Status == 1);
            // With an empty or null ProjecId the project filter is skipped, so top-level groups
            // from all projects are returned.
            if (!string.IsNullOrEmpty(ProjecId))
            {
                expression = expression.And(t => t.F_ProjectId == ProjecId);

            }

            return service.IQueryable(expression).OrderBy(t => t.F_SortCode).ToList();
        }
        /// <summary>
        /// 获取按钮列表
        /// </summary>
        /// <param name="menuId">菜单Id</param>
        /// <returns></returns>
        public List<Base_FunctionDetailsEntity> GetButtonList(Pagination pagination, string projectId, string menuId, string keyword = "")
        {
            // Lists the buttons under one menu: entries whose F_ParentId is menuId and whose layer
            // is above 2, filtered to the project and paged by the repository's FindList.
            var expression = ExtLinq.True<Base_FunctionDetailsEntity>();
            if (!string.IsNullOrEmpty(keyword))
            {
                expression = expression.And(t => t.F_Code.Contains(keyword));
                expression = expression.Or(t => t.F_Name.Contains(keyword));

            }

            // The project, parent and layer conditions are appended after the optional keyword
            // conditions.
            expression = expression.And(t => t.F_ProjectId == projectId);
            expression = expression.And(t => t.F_ParentId == menuId);
            // SaveButtonExport and SaveSingleButtonExport write buttons with F_Layers = 3, which
            // this condition matches.
            expression = expression.And(t => t.F_Layers > 2);
            return service.FindList(expression, pagination);
        }
        /// <summary>
        /// 获取业务按钮列表
        /// </summary>
        /// <param name="projectId">项目Id</param>
        /// <returns></returns>
        public List<Base_FunctionDetailsEntity> GetBussinessGridJson(Pagination pagination, string projectId, string keyword = "")
        {
            // Lists entries of type "bussiness" for a project, optionally matched on name or
            // function code, paged through FindList.
            var expression = ExtLinq.True<Base_FunctionDetailsEntity>();
            if (!string.IsNullOrEmpty(keyword))
            {
                expression = expression.And(t => t.F_Name.Contains(keyword));
                expression = expression.Or(t => t.F_FunctionCode.Contains(keyword));

            }
            expression = expression.And(t => t.F_ProjectId == projectId);
            expression = expression.And(t => t.F_Type == "bussiness");
            return service.FindList(expression, pagination);
        }
        /// <summary>
        /// 获取列表
        /// </summary>
        /// <returns></returns>
        public List<Base_FunctionDetailsEntity> GetList()
        {
            // Returns every function-detail row with no filter or ordering.
            return service.IQueryable().ToList();
        }
        /// <summary>
        /// 获取实体
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <returns></returns>
        public Base_FunctionDetailsEntity GetForm(string keyValue)
        {
            return service.FindEntity(keyValue);
        }
        /// <summary>
        /// 删除实体
        /// </summary>
        /// <param name="keyValue">主键</param>
        public void DeleteForm(string keyValue)
        {
            // Refuses to delete any entry that is still the F_ParentId of another row, e.g. a menu
            // that has buttons, so children must be deleted first.
            if (service.IQueryable().Count(t => t.F_ParentId.Equals(keyValue)) > 0)
            {
                throw new Exception("删除失败！操作的对象包含了下级数据。");
            }
            // Deletes by primary key; a key with no matching row reaches this call after passing
            // the child check above.
            service.Delete(t => t.F_Id == keyValue);
        }
        /// <summary>
        /// 保存表单（新增、修改）
        /// </summary>
        /// <param name="itemsEntity">实体</param>
        /// <param name="keyValue">主键</param>
        public void SubmitForm(Base_FunctionDetailsEntity itemsEntity, string keyValue)
        {
            // A non-empty keyValue means edit: the entity is stamped through Modify with that key
            // and updated. Otherwise Create stamps it as new and it is inserted.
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
        /// <summary>
        /// 菜单导入按钮
        /// </summary>
        /// <param name="data">设置当前模块按钮信息导入数据</param>
        /// <param name="menuid">当前菜单ID</param>
        /// <param name="projectid">当前项目ID</param>
        /// <param name="msg">反馈消息</param>
        /// <returns></returns>
        public bool SaveButtonExport(DataTable data, string menuid, string projectid, out string msg)
        {
            // msg stays empty on success; every failure path sets it and returns false.
            msg = string.Empty;
            // Every read and insert for the import goes through this one transaction. Any return
            // false below exits before Commit is reached.
            using (var dataBase = new RepositoryBase().BeginTrans())
            {

                try
                {
                    // The project is loaded once. Its F_Id, F_OrganizationId, F_StrongHoldId and
                    // F_CompanyId are copied onto every record this import inserts.
                    var modProject = dataBase.IQueryable<Base_ProjectEntity>().Where(x => x.F_Id == projectid).FirstOrDefault();
                    if (modProject == null)
                    {
                        msg = "获取项目信息异常!";
                        return false;
                    }
                    // The current operator's UserId is stamped as F_CreatorUserId on both inserted
                    // records of each row.
                    var op = OperatorProvider.Provider.GetCurrent();
                    var userId = op.UserId;
                    // In-memory cache per module number, so the module and its highest existing
                    // code are read from the database only for the first row of each module. Later
                    // rows increment the cached counter.
                    List<Tuple<string, string, int, int>> listFunctionNo = new List<Tuple<string, string, int, int>>();//<模块编号，模块ID，当前编号，至大编号>
                    // 1-based row position used in the error messages. It is also incremented for
                    // rows skipped as duplicates, so messages keep pointing at the spreadsheet
                    // row.
                    int j = 1;//验证循环次数
                    foreach (DataRow item in data.Rows)
                    {
                        // The DataRow indexer throws if a named column is absent from the
                        // DataTable. That exception is caught below and returned in msg, so all
                        // six columns must exist even when empty.
                        var buttonNo = item["按钮编号"].ToString();
                        var buttonName = item["按钮名称"].ToString();
                        var funcPointName = item["功能点名称"].ToString();
                        var usePage = item["作用页面"].ToString();
                        var modelNo = item["模块编号"].ToString();
                        var enabledmark = item["备注"].ToString();

                        #region 判断导入数据
                        // Validation stops the whole import at the first bad row. Nothing from
                        // earlier rows is committed, because the method returns before Commit.
                        if (string.IsNullOrEmpty(buttonNo))
                        {
                            msg = "第" + j + "条数据，按钮编号不能为空！";
                            return false;
                        }
                        if (string.IsNullOrEmpty(buttonName))
                        {
                            msg = "第" + j + "条数据，按钮名称不能为空！";
                            return false;
                        }
                        if (string.IsNullOrEmpty(modelNo))
                        {
                            msg = "第" + j + "条数据，模块编号不能为空！";
                            return false;
                        }

                        #endregion

                        #region 查找模块对应功能编号
                        //功能编号
                        var funcNo = string.Empty;
                        // The cache is matched case-insensitively through ToUpper, so "ab01" and
                        // "AB01" share one counter.
                        var tuple = listFunctionNo.Where(x => x.Item1.ToUpper().Equals(modelNo.ToUpper())).FirstOrDefault();
                        if (tuple == null)
                        {
                            // The first row for a module looks it up within the project, also
                            // comparing the module code case-insensitively.
                            var modModel = dataBase.IQueryable<Base_ModelEntity>().Where(x => x.F_ProjectId == projectid && x.F_ModelCode.ToUpper().Equals(modelNo.ToUpper())).FirstOrDefault();
                            if (modModel == null)
                            {
                                msg = "第" + j + "条数据，模块编号不存在！";
                                return false;
                            }
                            // Defaults to the module's F_FunctionNoFrom. If that value is null,
                            // .Value throws; the catch turns it into a failure message.
                            funcNo = modModel.F_FunctionNoFrom.Value.ToString();
                            // Sorting by code length first and then by the string gives the
                            // numeric maximum for plain digit codes. For example, "100" outranks
                            // "99" because it is longer, so the next number is 101 rather than
                            // 100.
                            var functmps = dataBase.IQueryable<Base_FunctionNOEntity>().Where(x => x.F_ModelId == modModel.F_Id).OrderByDescending(x => x.F_FunctionCode.Length).ThenByDescending(x => x.F_FunctionCode).FirstOrDefault();
                            if (functmps != null)
                            {
                                // When the module already has function numbers, numbering
                                // continues one past the highest. Example: from 1000, highest
                                // existing 1005, so funcNo becomes 1006.
                                funcNo = (Convert.ToInt32(functmps.F_FunctionCode) + 1).ToString();
                            }
                            // Fails when the next number passes F_FunctionNoTo. Example: To = 1005
                            // with 1005 already used gives 1006 > 1005 and stops the import. With
                            // no upper bound (null) there is no limit.
                            if (Convert.ToInt32(funcNo) > modModel.F_FunctionNoTo && modModel.F_FunctionNoTo != null)
                            {
                                msg = "模块编号" + modelNo + "下已达到最大编号！";
                                return false;
                            }
                            // Caches module number, module id, the number just assigned, and the
                            // ceiling. A null ceiling is stored as int.MaxValue, so the check in
                            // the else branch never triggers for unbounded modules.
                            tuple = new Tuple<string, string, int, int>(modelNo, modModel.F_Id, Convert.ToInt32(funcNo), modModel.F_FunctionNoTo ?? int.MaxValue);
                            listFunctionNo.Add(tuple);
                        }
                        else
                        {
                            // For later rows of the same module, the next number is the cached
                            // last number + 1, checked against the cached ceiling without another
                            // database read.
                            funcNo = (tuple.Item3 + 1).ToString();
                            if (Convert.ToInt32(funcNo) > tuple.Item4)
                            {
                                msg = "模块编号" + modelNo + "下已达到最大编号！";
                                return false;
                            }
                            // Tuple is immutable, so the cache entry is replaced by removing the
                            // old tuple and adding one carrying the new current number.
                            var tupleNew = new Tuple<string, string, int, int>(tuple.Item1, tuple.Item2, Convert.ToInt32(funcNo), tuple.Item4);
                            listFunctionNo.Remove(tuple);
                            tuple = tupleNew;
                            listFunctionNo.Add(tuple);
                        }
                        #endregion

                        #region 图标导入数据去重
                        // A row is skipped when a stored entry in the same project already has the
                        // same code, name and page (F_Code, F_Name, F_Data). The skip happens
                        // after the number has been taken from the cache.
                        if (dataBase.IQueryable<Base_FunctionDetailsEntity>().Any(x => x.F_Code == buttonNo && x.F_Name == buttonName && x.F_Data == usePage && x.F_ProjectId == modProject.F_Id))
                        {
                            j = j + 1;
                            continue;
                        }
                        #endregion

                        #region 保存功能点信息
                        // funcId becomes both the primary key of the function-number record and
                        // the F_FunctionId of the button record, linking the two.
                        // DeleteSingleButtons follows this link.
                        var funcId = Guid.NewGuid().ToString();
                        Base_FunctionNOEntity moduleFuncModel = new Base_FunctionNOEntity();
                        moduleFuncModel.F_Id = funcId;
                        moduleFuncModel.F_FunctionCode = funcNo;
                        // The function point name falls back to the button name when its column is
                        // empty.
                        moduleFuncModel.F_FunctionName = !string.IsNullOrEmpty(funcPointName) ? funcPointName : buttonName;
                        moduleFuncModel.F_ModelId = tuple.Item2;
                        moduleFuncModel.F_ProjectId = modProject.F_Id;
                        moduleFuncModel.F_OrganizationId = modProject.F_OrganizationId;
                        moduleFuncModel.F_StrongHoldId = modProject.F_StrongHoldId;
                        moduleFuncModel.F_CompanyId = modProject.F_CompanyId;
                        moduleFuncModel.F_Type = "button";
                        moduleFuncModel.F_Status = 1;
                        moduleFuncModel.F_CreatorUserId = userId;
                        moduleFuncModel.F_CreatorTime = DateTime.Now;
                        // Inserted into the transaction; it is only persisted by Commit after the
                        // loop.
                        dataBase.Insert(moduleFuncModel);
                        #endregion

                        #region 保存按钮信息到平台
                        Base_FunctionDetailsEntity FunDetailEntity = new Base_FunctionDetailsEntity();
                        FunDetailEntity.F_Id = Guid.NewGuid().ToString();
                        FunDetailEntity.F_Type = "button";
                        // Layer 3 marks the entry as a button under a menu, which is what
                        // GetButtonList's F_Layers > 2 condition selects.
                        FunDetailEntity.F_Layers = 3;
                        FunDetailEntity.F_Code = buttonNo;
                        FunDetailEntity.F_Name = buttonName;
                        FunDetailEntity.F_Data = usePage;
                        FunDetailEntity.F_Status = 1;
                        // Every imported row is attached to the single menu passed in as menuid.
                        // SaveSingleButtonExport instead resolves the parent per row from a menu
                        // name.
                        FunDetailEntity.F_ParentId = menuid;
                        FunDetailEntity.F_FunctionCode = funcNo;
                        FunDetailEntity.F_FunctionId = funcId;
                        FunDetailEntity.F_ProjectId = modProject.F_Id;
                        FunDetailEntity.F_OrganizationId = modProject.F_OrganizationId;
                        FunDetailEntity.F_StrongHoldId = modProject.F_StrongHoldId;
                        FunDetailEntity.F_CompanyId = modProject.F_CompanyId;
                        FunDetailEntity.F_CreatorUserId = userId;
                        FunDetailEntity.F_CreatorTime = DateTime.Now;
                        dataBase.Insert(FunDetailEntity);
                        #endregion

                        j = j + 1;
                    }
                    // Commit runs only after every row has been validated, numbered and inserted
                    // or skipped, so an import is saved whole or not at all.
                    dataBase.Commit();
                    return true;
                }
                catch (Exception ex)
                {
                    // ex.ToString() includes the exception type and stack trace, and that text is
                    // returned to the caller in msg.
                    msg = "保存发生异常：" + ex.ToString();
                    return false;
                }
            }
        }
        /// <summary>
        /// 获取单行按钮列表
        /// </summary>
        /// <returns></returns>
        public List<V_SingleButtonListEntity> GetSingleButtonList(Pagination pagination, string projectId, string keyword = "")
        {
            // An empty or null projectId returns an empty list without querying.
            if (string.IsNullOrEmpty(projectId))
                return new List<V_SingleButtonListEntity>();
            // Keyword conditions cover button code, button name, parent name and function code on
            // the V_SingleButtonListEntity view, followed by the project condition.
            var expression = ExtLinq.True<V_SingleButtonListEntity>();
            if (!string.IsNullOrEmpty(keyword))
            {
                expression = expression.And(t => t.F_Code.Contains(keyword));
                expression = expression.Or(t => t.F_Name.Contains(keyword));
                expression = expression.Or(t => t.F_ParentName.Contains(keyword));
                expression = expression.Or(t => t.F_FunctionCode.Contains(keyword));
            }
            expression = expression.And(t => t.F_ProjectId == projectId);
            // Uses a separate repository for the view instead of the shared field.
            var service = new V_SingleButtonListRepository();
            return service.FindList(expression, pagination);
        }

        /// <summary>
        /// 删除单行按钮列表
        /// <param name="btnIds">批量删除的ID集合</param>
        /// </summary>
        /// <returns></returns>
        public bool DeleteSingleButtons(string btnIds, out string msg)
        {
            // Deletes a comma-separated batch of button ids inside one transaction, committing
            // only after all are processed.
            msg = string.Empty;
            using (var dataBase = new RepositoryBase().BeginTrans())
            {
                try
                {
                    // Split(',') keeps empty pieces: "a,,b" yields an empty id that simply matches
                    // no row. A null btnIds throws, and the exception is reported through msg.
                    var ids = btnIds.Split(',');
                    for (int i = 0; i < ids.Length; i++)
                    {
                        var buttonId = ids[i];
                        var modButton = dataBase.IQueryable<Base_FunctionDetailsEntity>().Where(x => x.F_Id == buttonId).FirstOrDefault();
                        // Ids with no matching button are skipped silently, so the result is still
                        // true.
                        if (modButton != null)
                        {
                            // Follows the button's F_FunctionId to the function-number record
                            // created alongside it at import.
                            var modFuc = dataBase.IQueryable<Base_FunctionNOEntity>().Where(x => x.F_Id == modButton.F_FunctionId).FirstOrDefault();
                            if (modFuc != null)
                            {
                                dataBase.Delete(modFuc);
                                // Role-function rows pointing at that function number are removed
                                // as well. If the function-number record is missing, this cleanup
                                // is skipped and only the button is deleted.
                                var listRoleFunc = dataBase.IQueryable<Base_RoleFunctionNOEntity>().Where(x => x.F_FunctionId == modFuc.F_Id).ToList();
                                foreach (var modRoleFunc in listRoleFunc)
                                    dataBase.Delete(modRoleFunc);
                            }
                            // The button itself is deleted after its linked records.
                            dataBase.Delete(modButton);
                        }
                    }
                    dataBase.Commit();
                    return true;
                }
                catch (Exception ex)
                {
                    msg = "保存发生异常：" + ex.ToString();
                    return false;
                }
            }
        }

        /// <summary>
        /// 菜单导入按钮
        /// </summary>
        /// <param name="data">设置当前单行按钮信息导入数据</param>
        /// <param name="projectid">当前项目ID</param>
        /// <param name="msg">反馈消息</param>
        /// <returns></returns>
        public bool SaveSingleButtonExport(DataTable data, string projectid, out string msg)
        {
            // Same import flow as SaveButtonExport, but each row names its parent menu in the 归属菜单
            // column instead of taking one menu id for the whole batch.
            msg = string.Empty;
            using (var dataBase = new RepositoryBase().BeginTrans())
            {

                try
                {
                    var modProject = dataBase.IQueryable<Base_ProjectEntity>().Where(x => x.F_Id == projectid).FirstOrDefault();
                    if (modProject == null)
                    {
                        msg = "获取项目信息异常!";
                        return false;
                    }
                    var op = OperatorProvider.Provider.GetCurrent();
                    var userId = op.UserId;
                    List<Tuple<string, string, int, int>> listFunctionNo = new List<Tuple<string, string, int, int>>();//<模块编号，模块ID，当前编号，至大编号>
                    // Cache of menu name to menu id, so each distinct menu name is looked up in
                    // the database once per import.
                    List<Tuple<string, string>> listMenuId = new List<Tuple<string, string>>();//<菜单名称，菜单Id>      

                    int j = 1;//验证循环次数
                    foreach (DataRow item in data.Rows)
                    {
                        var buttonNo = item["按钮编号"].ToString();
                        var buttonName = item["按钮名称"].ToString();
                        var funcPointName = item["功能点名称"].ToString();
                        var usePage = item["作用页面"].ToString();
                        var menuName = item["归属菜单"].ToString();
                        var modelNo = item["模块编号"].ToString();
                        var enabledmark = item["备注"].ToString();

                        #region 判断导入数据
                        if (string.IsNullOrEmpty(buttonNo))
                        {
                            msg = "第" + j + "条数据，按钮编号不能为空！";
                            return false;
                        }
                        if (string.IsNullOrEmpty(buttonName))
                        {
                            msg = "第" + j + "条数据，按钮名称不能为空！";
                            return false;
                        }
                        // The menu-name column is required here in addition to the button number,
                        // button name and module number.
                        if (string.IsNullOrEmpty(menuName))
                        {
                            msg = "第" + j + "条数据，归属菜单不能为空！";
                            return false;
                        }
                        if (string.IsNullOrEmpty(modelNo))
                        {
                            msg = "第" + j + "条数据，模块编号不能为空！";
                            return false;
                        }

                        #endregion

                        #region 查找模块对应功能编号
                        //功能编号
                        var funcNo = string.Empty;
                        // Function numbers are allocated exactly as in SaveButtonExport: a
                        // per-module counter starting above the highest stored code or at
                        // F_FunctionNoFrom, bounded by F_FunctionNoTo.
                        var tuple = listFunctionNo.Where(x => x.Item1.ToUpper().Equals(modelNo.ToUpper())).FirstOrDefault();
                        if (tuple == null)
                        {
                            var modModel = dataBase.IQueryable<Base_ModelEntity>().Where(x => x.F_ProjectId == projectid && x.F_ModelCode.ToUpper().Equals(modelNo.ToUpper())).FirstOrDefault();
                            if (modModel == null)
                            {
                                msg = "第" + j + "条数据，模块编号不存在！";
                                return false;
                            }
                            funcNo = modModel.F_FunctionNoFrom.Value.ToString();
                            var functmps = dataBase.IQueryable<Base_FunctionNOEntity>().Where(x => x.F_ModelId == modModel.F_Id).OrderByDescending(x => x.F_FunctionCode.Length).ThenByDescending(x => x.F_FunctionCode).FirstOrDefault();
                            if (functmps != null)
                            {
                                funcNo = (Convert.ToInt32(functmps.F_FunctionCode) + 1).ToString();
                            }
                            if (Convert.ToInt32(funcNo) > modModel.F_FunctionNoTo && modModel.F_FunctionNoTo != null)
                            {
                                msg = "模块编号" + modelNo + "下已达到最大编号！";
                                return false;
                            }
                            tuple = new Tuple<string, string, int, int>(modelNo, modModel.F_Id, Convert.ToInt32(funcNo), modModel.F_FunctionNoTo ?? int.MaxValue);
                            listFunctionNo.Add(tuple);
                        }
                        else
                        {
                            funcNo = (tuple.Item3 + 1).ToString();
                            if (Convert.ToInt32(funcNo) > tuple.Item4)
                            {
                                msg = "模块编号" + modelNo + "下已达到最大编号！";
                                return false;
                            }
                            var tupleNew = new Tuple<string, string, int, int>(tuple.Item1, tuple.Item2, Convert.ToInt32(funcNo), tuple.Item4);
                            listFunctionNo.Remove(tuple);
                            tuple = tupleNew;
                            listFunctionNo.Add(tuple);
                        }
                        #endregion
                        // Holds the resolved parent menu id; it stays empty only on paths that
                        // have already returned.
                        string parentnoid = string.Empty;//菜单ID

                        #region 查找菜单对应ID
                        //菜单ID
                        var tupleMenu = listMenuId.Where(x => x.Item1.Equals(menuName)).FirstOrDefault();
                        // The in-memory cache compares menu names with an exact, case-sensitive
                        // string match.
                        if (tupleMenu == null)
                        {
                            // Only entries of type "menu" in the same project qualify as a parent,
                            // so a menu group's name is rejected. When several menus share a name,
                            // the first returned is used.
                            var modMenu = dataBase.IQueryable<Base_FunctionDetailsEntity>().Where(x => x.F_ProjectId == projectid && x.F_Name.Equals(menuName) && x.F_Type == "menu").FirstOrDefault();
                            if (modMenu == null)
                            {
                                // An unknown menu name fails the import at that row, before
                                // anything is committed.
                                msg = "第" + j + "条数据，归属菜单不存在！";
                                return false;
                            }
                            parentnoid = modMenu.F_Id;
                            tupleMenu = new Tuple<string, string>(menuName, modMenu.F_Id);
                            listMenuId.Add(tupleMenu);

                        }
                        else
                        {
                            parentnoid = tupleMenu.Item2;
                        }
                        #endregion

                        #region 图标导入数据去重
                        // Duplicate check as in SaveButtonExport: same code, name and page in the
                        // project means the row is skipped and only the row counter advances.
                        if (dataBase.IQueryable<Base_FunctionDetailsEntity>().Any(x => x.F_Code == buttonNo && x.F_Name == buttonName && x.F_Data == usePage && x.F_ProjectId == modProject.F_Id))
                        {
                            j = j + 1;
                            continue;
                        }
                        #endregion

                        #region 保存功能点信息
                        var funcId = Guid.NewGuid().ToString();
                        Base_FunctionNOEntity moduleFuncModel = new Base_FunctionNOEntity();
                        moduleFuncModel.F_Id = funcId;
                        moduleFuncModel.F_FunctionCode = funcNo;
                        moduleFuncModel.F_FunctionName = !string.IsNullOrEmpty(funcPointName) ? funcPointName : buttonName;
                        moduleFuncModel.F_ModelId = tuple.Item2;
                        moduleFuncModel.F_ProjectId = modProject.F_Id;
                        moduleFuncModel.F_OrganizationId = modProject.F_OrganizationId;
                        moduleFuncModel.F_StrongHoldId = modProject.F_StrongHoldId;
                        moduleFuncModel.F_CompanyId = modProject.F_CompanyId;
                        moduleFuncModel.F_Type = "button";
                        moduleFuncModel.F_Status = 1;
                        moduleFuncModel.F_CreatorUserId = userId;
                        moduleFuncModel.F_CreatorTime = DateTime.Now;
                        dataBase.Insert(moduleFuncModel);
                        #endregion

                        #region 保存按钮信息到平台
                        Base_FunctionDetailsEntity FunDetailEntity = new Base_FunctionDetailsEntity();
                        FunDetailEntity.F_Id = Guid.NewGuid().ToString();
                        FunDetailEntity.F_Type = "button";
                        FunDetailEntity.F_Layers = 3;
                        FunDetailEntity.F_Code = buttonNo;
                        FunDetailEntity.F_Name = buttonName;
                        FunDetailEntity.F_Data = usePage;
                        FunDetailEntity.F_Status = 1;
                        // The parent comes from the per-row menu lookup, so one import can attach
                        // buttons to several menus.
                        FunDetailEntity.F_ParentId = parentnoid;
                        FunDetailEntity.F_FunctionCode = funcNo;
                        FunDetailEntity.F_FunctionId = funcId;
                        FunDetailEntity.F_ProjectId = modProject.F_Id;
                        FunDetailEntity.F_OrganizationId = modProject.F_OrganizationId;
                        FunDetailEntity.F_StrongHoldId = modProject.F_StrongHoldId;
                        FunDetailEntity.F_CompanyId = modProject.F_CompanyId;
                        FunDetailEntity.F_CreatorUserId = userId;
                        FunDetailEntity.F_CreatorTime = DateTime.Now;
                        dataBase.Insert(FunDetailEntity);
                        #endregion

                        j = j + 1;
                    }
                    // As in SaveButtonExport, all inserts are committed together only after every
                    // row has been processed.
                    dataBase.Commit();
                    return true;
                }
                catch (Exception ex)
                {
                    msg = "保存发生异常：" + ex.ToString();
                    return false;
                }
            }
        }
    }
}
