/*
 * Manages staff permissions. Each permission is identified by a staff id, an entity kind and an
 * entity action, and can be added, updated or deleted. The client also lists modules and the
 * permissions within a module.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using galneTra.Academics.ViewModels;
using galneTra.Platform.Standard.Http;
using galneTra.Platform.Standard.Models.Entities;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.Standard.Models.Processing;
using galneTra.Platform.ViewModels.Security.Accounts;
using galneTra.Platform.ViewModels.Security.Privileges;
using galneTra.Platform.ViewModels.Security.Privileges.Forms;

namespace galneTra.App.Sdk.Security;

public class PermissionClient(ResilientHttpClient httpClient, System.Text.Json.JsonSerializerOptions jsonSerializerOptions)
 : ResilientHttpClient<PermissionModel, PermissionCreateForm, PermissionUpdateForm>(httpClient, jsonSerializerOptions)
{
 /// <summary>
 /// The staff id is placed with To, and the kind and action are attached afterwards with With.
 /// </summary>
 public Task Add(Id staffId, EntityKind entity, EntityAction entityAction)
=> Http.To(staffId).With(entity).With(entityAction).PostAsync("Add");
 /// <summary>
 /// Unlike Add and Delete, the staff id here is nullable and attached with With rather than To. The
 /// updated permission is returned.
 /// </summary>
 public Task<PermissionModel> Update(Id? staffId, EntityKind entity, EntityAction action) => Http.With(staffId).With(entity).With(action).PatchAsync<PermissionModel>("Update");
 // delete permission
 public Task Delete(Id staffId, EntityKind entity, EntityAction entityAction)
 => Http.To(staffId).With(entity).With(entityAction).DeleteAsync("Delete");

 /// <summary>
 /// Lists module spaces, with every filter callback applied before streaming.
 /// </summary>
 public IAsyncEnumerable<ModuleSpace> Modules(params Action<QueryFilter>[] queryFilterFuncs) => Http.With(queryFilterFuncs).EnumerateAsync<ModuleSpace>();

 /// <summary>
 /// The module name is attached before the filters, so the listing is scoped to that module.
 /// </summary>
 public IAsyncEnumerable<PermissionModel> All(string module, params Action<QueryFilter>[] queryFilterFuncs)
 => Http.With(module).With(queryFilterFuncs).EnumerateAsync<PermissionModel>();
}
