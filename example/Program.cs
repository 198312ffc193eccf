/*
 * Drives the library end to end: starts StandIn on a temporary database file with Schema.sql,
 * submits a three-level organisation chain, prints the company's resolved codes and names, adds a
 * user under that company, checks its log-in and makes that user the current operator.
 */
using System;
using System.IO;
using Right.Application.RightManage;
using Right.Code;
using Right.Domain.Entity.RightManage;
using SqlServerStandIn;

// Starts the SQL Server stand-in, builds an organisation tree, adds a user and signs in.
StandIn.Start(Path.Combine(Path.GetTempPath(), "right-example.db"), Path.Combine(AppContext.BaseDirectory, "Schema.sql"));

var orgApp = new BASE_ORGANIZATIONApp();
var group = new BASE_ORGANIZATIONEntity { F_ORGANIZATIONNO = "G01", F_ORGANIZATIONNAME = "Group", F_Layers = 1, F_ParentId = "0" };
orgApp.SubmitForm(group, "");
// Each child reads its parent's F_Id after SubmitForm, so the parent links rely on SubmitForm
// having assigned that key.
var hold = new BASE_ORGANIZATIONEntity { F_ORGANIZATIONNO = "S01", F_ORGANIZATIONNAME = "North", F_Layers = 2, F_ParentId = group.F_Id };
orgApp.SubmitForm(hold, "");
var company = new BASE_ORGANIZATIONEntity { F_ORGANIZATIONNO = "C01", F_ORGANIZATIONNAME = "Acme", F_Layers = 3, F_ParentId = hold.F_Id };
orgApp.SubmitForm(company, "");

var info = orgApp.GetCompanyInfoById(company.F_Id);
Console.WriteLine($"Company: {info.CompanyCode} {info.CompanyName}");
Console.WriteLine($"Stronghold: {info.StrongHoldCode} {info.StrongHoldName}");
Console.WriteLine($"Organisation: {info.OrganizationCode} {info.OrganizationName}");

var userApp = new Base_UserApp();
userApp.SubmitForm(new Base_UserEntity { F_UserId = "alice", F_UserName = "Alice", F_PassWord = "secret", F_Status = 0 }, company.F_Id, "");

// A log-in page sends the 32-digit MD5 of what the person typed.
var user = userApp.CheckLogin("alice", Md5.md5("secret", 32).ToLower());
// Everything above was submitted while no operator was current; from here on, the same call flow
// sees this user.
OperatorProvider.Provider.AddCurrent(new OperatorModel { UserId = user.F_Id, UserCode = user.F_UserId });
Console.WriteLine($"Signed in: {user.F_UserId} {user.F_UserName} of {orgApp.GetForm(user.F_CompanyId).F_ORGANIZATIONNAME}");
