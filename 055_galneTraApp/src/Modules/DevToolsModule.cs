/*
 * Exposes the developer tools base for SchoolDb, passing the business and sales settings straight
 * through.
 */
using galneTra.Data.Standard.Contexts;

using galneTra.Platform.API.Modules;
using galneTra.Platform.Models.Settings;

namespace galneTra.App.Modules;

public class DevToolsModule(BusinessSetting businessSetting, SalesSetting salesSetting)
     : DevToolsModuleBase<SchoolDb>(businessSetting, salesSetting)
{}
