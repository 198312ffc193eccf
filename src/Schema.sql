-- Right.Application 的数据库结构：每个实体一张表，另有四个视图。
-- SQL Server（sqlcmd）与 SQLite 都接受这些语句；GO 分隔批次。

CREATE TABLE BASE_ORGANIZATION (
    F_Id NVARCHAR(50) NOT NULL PRIMARY KEY,
    F_ORGANIZATIONNO NVARCHAR(50) NULL,
    F_ORGANIZATIONNAME NVARCHAR(200) NULL,
    F_ParentId NVARCHAR(50) NULL,
    F_SortCode INT NULL,
    F_Layers INT NULL
);

CREATE TABLE Base_Project (
    F_Id NVARCHAR(50) NOT NULL PRIMARY KEY,
    F_ProjectCode NVARCHAR(50) NULL,
    F_ProjectName NVARCHAR(200) NULL,
    F_CompanyId NVARCHAR(50) NULL,
    F_OrganizationId NVARCHAR(50) NULL,
    F_StrongHoldId NVARCHAR(50) NULL
);

CREATE TABLE Base_Model (
    F_Id NVARCHAR(50) NOT NULL PRIMARY KEY,
    F_ModelCode NVARCHAR(50) NULL,
    F_ModelName NVARCHAR(200) NULL,
    F_ParentId NVARCHAR(50) NULL,
    F_SortCode INT NULL,
    F_ProjectId NVARCHAR(50) NULL,
    F_CompanyId NVARCHAR(50) NULL,
    F_OrganizationId NVARCHAR(50) NULL,
    F_StrongHoldId NVARCHAR(50) NULL,
    F_FunctionNoFrom INT NULL,
    F_FunctionNoTo INT NULL
);

CREATE TABLE Base_FunctionNO (
    F_Id NVARCHAR(50) NOT NULL PRIMARY KEY,
    F_FunctionCode NVARCHAR(50) NULL,
    F_FunctionName NVARCHAR(200) NULL,
    F_ProjectId NVARCHAR(50) NULL,
    F_ModelId NVARCHAR(50) NULL,
    F_Type NVARCHAR(50) NULL,
    F_Status INT NULL,
    F_CompanyId NVARCHAR(50) NULL,
    F_OrganizationId NVARCHAR(50) NULL,
    F_StrongHoldId NVARCHAR(50) NULL,
    F_CreatorUserId NVARCHAR(50) NULL,
    F_CreatorTime DATETIME NULL
);

CREATE TABLE Base_FunctionDetails (
    F_Id NVARCHAR(50) NOT NULL PRIMARY KEY,
    F_Code NVARCHAR(50) NULL,
    F_Name NVARCHAR(200) NULL,
    F_Type NVARCHAR(50) NULL,
    F_Layers INT NULL,
    F_Status INT NULL,
    F_SortCode INT NULL,
    F_ParentId NVARCHAR(50) NULL,
    F_FunctionCode NVARCHAR(50) NULL,
    F_FunctionId NVARCHAR(50) NULL,
    F_Data NVARCHAR(500) NULL,
    F_ProjectId NVARCHAR(50) NULL,
    F_CompanyId NVARCHAR(50) NULL,
    F_OrganizationId NVARCHAR(50) NULL,
    F_StrongHoldId NVARCHAR(50) NULL,
    F_CreatorUserId NVARCHAR(50) NULL,
    F_CreatorTime DATETIME NULL
);

CREATE TABLE Base_AuditLog (
    F_Id NVARCHAR(50) NOT NULL PRIMARY KEY,
    F_ModelName NVARCHAR(200) NULL,
    F_PageName NVARCHAR(200) NULL,
    F_CreateorNO NVARCHAR(50) NULL,
    F_CreatorTime DATETIME NULL,
    F_CompanyId NVARCHAR(50) NULL
);

CREATE TABLE Base_Role (
    F_Id NVARCHAR(50) NOT NULL PRIMARY KEY,
    F_RoleCode NVARCHAR(50) NULL,
    F_RoleName NVARCHAR(200) NULL,
    F_CompanyId NVARCHAR(50) NULL,
    F_Status INT NULL
);

CREATE TABLE Base_RoleFunctionNO (
    F_Id NVARCHAR(50) NOT NULL PRIMARY KEY,
    F_RoleId NVARCHAR(50) NULL,
    F_FunctionId NVARCHAR(50) NULL
);

CREATE TABLE Base_UserRole (
    F_Id NVARCHAR(50) NOT NULL PRIMARY KEY,
    F_UId NVARCHAR(50) NULL,
    F_RId NVARCHAR(50) NULL
);

CREATE TABLE Base_User (
    F_Id NVARCHAR(50) NOT NULL PRIMARY KEY,
    F_UserId NVARCHAR(50) NULL,
    F_UserName NVARCHAR(200) NULL,
    F_PassWord NVARCHAR(200) NULL,
    F_Status INT NULL,
    F_SortCode INT NULL,
    F_DepartmentId NVARCHAR(50) NULL,
    F_CompanyId NVARCHAR(50) NULL,
    F_OrganizationId NVARCHAR(50) NULL,
    F_StrongHoldId NVARCHAR(50) NULL
);

CREATE TABLE UserLogOn (
    F_Id NVARCHAR(50) NOT NULL PRIMARY KEY,
    F_UserId NVARCHAR(50) NULL,
    F_Question NVARCHAR(200) NULL,
    F_AnswerQuestion NVARCHAR(200) NULL,
    F_UserPassword NVARCHAR(200) NULL,
    F_UserSecretkey NVARCHAR(200) NULL,
    F_LogOnCount INT NULL,
    F_LastVisitTime DATETIME NULL,
    F_PreviousVisitTime DATETIME NULL
);

CREATE TABLE Base_SysCodeName (
    F_Id NVARCHAR(50) NOT NULL PRIMARY KEY,
    F_SysGroupCode NVARCHAR(50) NULL,
    F_SysCode NVARCHAR(50) NULL,
    F_SysName NVARCHAR(200) NULL,
    F_LuanguageId NVARCHAR(50) NULL,
    F_SortCode INT NULL
);

CREATE TABLE BASE_BUTTON (
    F_Id NVARCHAR(50) NOT NULL PRIMARY KEY,
    BUTTONID NVARCHAR(50) NULL,
    BUTTONNAME NVARCHAR(200) NULL
);

CREATE TABLE Items (
    F_Id NVARCHAR(50) NOT NULL PRIMARY KEY,
    F_ParentId NVARCHAR(50) NULL
);
GO

-- 用户及其公司编号
CREATE VIEW V_UserLogin AS
SELECT u.F_Id, u.F_UserId, l.F_UserPassword AS F_PassWord, o.F_ORGANIZATIONNO
FROM Base_User u LEFT JOIN UserLogOn l ON l.F_UserId = u.F_Id
LEFT JOIN BASE_ORGANIZATION o ON o.F_Id = u.F_CompanyId;
GO

-- 系统字典
CREATE VIEW V_SysCodeInfo AS
SELECT F_Id, F_SysGroupCode, F_SysCode, F_SysName, F_LuanguageId, F_SortCode
FROM Base_SysCodeName;
GO

-- 功能点
CREATE VIEW V_FucPointSelect AS
SELECT F_Id, F_FunctionCode, F_FunctionName, F_ProjectId, F_ModelId, F_Type
FROM Base_FunctionNO;
GO

-- 按钮及其上级菜单名称
CREATE VIEW V_SingleButtonList AS
SELECT b.F_Id, b.F_Code, b.F_Name, b.F_FunctionCode, b.F_ProjectId, m.F_Name AS F_ParentName
FROM Base_FunctionDetails b INNER JOIN Base_FunctionDetails m ON m.F_Id = b.F_ParentId
WHERE b.F_Type = 'button';
GO
