/*
 * Registers AutoMapper mappings between platform domain models and their view models and
 * create/update forms, all through the ModelMap base's Map helpers. Most pairs use the default
 * configuration. The Permission mapping fills display names and access texts after member mapping,
 * based on the entity kind the permission targets. Quantity and AreaSize mappings build a
 * human-readable FormattedValue from the value and its metric unit.
 */
using AutoMapper;
using Humanizer;
using galneTra.Platform.Models.Hr;
using galneTra.Platform.Models.Security.Approvals;
using galneTra.Platform.Models.Security.Authorization;
using galneTra.Platform.Models.Security.Identity;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Entities;
using galneTra.Platform.Standard.Models.Shared;
using galneTra.Platform.ViewModels.Hr.Staffs;
using galneTra.Platform.ViewModels.Security.Approvals;
using galneTra.Platform.ViewModels.Security.Memberships;
using galneTra.Platform.ViewModels.Security.Memberships.Forms;
using galneTra.Platform.ViewModels.Security.Privileges;
using galneTra.Platform.ViewModels.Security.Privileges.Forms;
using galneTra.Platform.ViewModels.Shared;

namespace galneTra.Platform.Models;

public partial class ModelMapper : ModelMap
{
    public ModelMapper()
    {
        // The form mappings and the Permission-to-PermissionModel mapping are chained onto one
        // registration.
        Map<Permission, PermissionCreateForm, PermissionUpdateForm>()
            .Map<Permission, PermissionModel>(map =>
            {
                // Membership is skipped here and filled in AfterMap with only its Id.
                map.ForMember(v => v.Membership, v => v.Ignore());
                map.AfterMap((privilege, model) =>
                {
                    try
                    {
                        // A module kind (a right on one of the app modules) has no entity definition.
                        var e = EntityKind.Get(privilege.Entity);
                        // With no entity kind, the default tuple leaves both the display name and
                        // description null.
                        var (n, d) = e?.Type.GetDisplay() ?? default;
                        // The name falls back from display name to kind name to kind description,
                        // then is pluralized; if all are missing, Name stays null.
                        model.Name = (n ?? e?.Name ?? e?.Description)?.Pluralize();
                        model.Description = d ?? e?.Description;

                        // The name is already plural, so both display texts use its lower-cased form.
                        model.WriteDisplay = string.Format(Lang.Allowed_to_view__add__edit_or_delete__0_, model.Name?.ToLower());
                        model.ReadDisplay = string.Format(Lang.Allowed_to_view__0_, model.Name?.ToLower());

                        if (model.ReadDisplay.IsEmpty())
                            model.ReadDisplay = string.Format(Lang.Allowed_to_view__0_, model.Name?.ToLower());

                        if (model.WriteDisplay.IsEmpty())
                            model.WriteDisplay = string.Format(Lang.Allowed_to_view__add__edit_or_delete__0_, model.Name?.ToLower());

                        if (privilege.Membership is not null)
                        {
                            // An existing Membership object on the model is reused; only its Id is
                            // overwritten.
                            model.Membership ??= new();
                            model.Membership.Id = privilege.Membership!.Id;
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any failure is logged, breaks into an attached debugger, and is rethrown
                        // so the mapping still fails.
                        Console.WriteLine(ex);
                        if (System.Diagnostics.Debugger.IsAttached)
                            System.Diagnostics.Debugger.Break();
                        throw;
                    }
                });
            });


        Map<Membership, MembershipModel, MembershipCreateForm, MembershipUpdateForm>();

        // CreatedBy is left untouched when a search filter is mapped onto a membership.
        Map<SearchFilter, Membership>(e =>
       {
           e.ForMember(v => v.CreatedBy, v => v.Ignore());
       });

        Map<Standard.Models.Identifier.Id, Membership>(e =>
       {
           // The whole Identifier.Id source object supplies the membership's Id.
           e.ForMember(v => v.Id, v => v.MapFrom(s => s));
       });

        Map<Team, TeamModel, TeamCreateForm, TeamUpdateForm>();
        Map<Approval, ApprovalModel, ApprovalCreateForm, ApprovalUpdateForm>();
        Map<Owner, OwnerModel, OwnerCreateForm, OwnerUpdateForm>();

        Map<Quantity, QuantityModel>(e =>
        {
            e.ForMember(v => v.FormattedValue, FormatQuantity);
        });

        // The reverse mapping is registered with no member configuration.
        Map<QuantityModel, Quantity>(null);

        Map<AreaSize, AreaSizeModel>(e =>
        {
            e.ForMember(v => v.FormattedValue, FormatArea);
        });

        Map<AreaSizeModel, AreaSize>(null);
    }

    // "3 Kilograms"; the bare number when no unit is set.
    static string Format(long value, MetricUnit? unit)
        => unit is null or MetricUnit.Default ? value.ToString() : unit.Value.GetName().ToQuantity(value);

    /// <summary>
    /// FormattedValue is computed from the source's Value and Unit, e.g. 3 with Kilogram gives "3
    /// Kilograms", and a null or Default unit gives "3".
    /// </summary>
    static void FormatQuantity(IMemberConfigurationExpression<Quantity, QuantityModel, string> member)
        => member.MapFrom((s, _) => Format(s.Value, s.Unit));

    /// <summary>
    /// Area sizes use the same formatting as quantities, with their own unit.
    /// </summary>
    static void FormatArea(IMemberConfigurationExpression<AreaSize, AreaSizeModel, string> member)
        => member.MapFrom((s, _) => Format(s.Value, s.Unit));
}
