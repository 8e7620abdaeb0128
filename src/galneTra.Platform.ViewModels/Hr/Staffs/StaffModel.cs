/*
 * Represents a stored staff member on top of the create form. It adds approval status, an activity
 * flag, optional identifiers, and model-typed job position and account properties that hide the
 * form versions.
 */
using System.Linq.Expressions;
using galneTra.Platform.Standard.Definitions;
using galneTra.Platform.Standard.Models.Definition;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Entities;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.Standard.Models.Shared;
using galneTra.Platform.ViewModels.Hr.Jobs;
using galneTra.Platform.ViewModels.Security.Accounts;
using galneTra.Platform.ViewModels.Shared.Definitions;

namespace galneTra.Platform.ViewModels.Hr.Staffs;

public record StaffModel
    : StaffCreateForm, IHaveEntityModel, IHaveAccountModel, IHaveAccountModel<AccountModel>
{
    public Id? AccountBookId { get; set; }
    public Id? ApprovalId { get; set; }
    public ApprovalStatus Status { get; set; }
    public bool IsActive { get; set; }
    public new JobPositionModel JobPosition { get; set; } = new();
    public new AccountModel? Account
    {
        get => Get<AccountModel?>();
        set => Set(value);
    }
    /// <summary>
    /// Rebuilt on each read; Title and IconId fall back to null and default when Account or
    /// Biometric is absent.
    /// </summary>
    public SearchModel SearchModel => new()
    {
        Id = Id,
        Entity = (EntityKind)"Staff",
        Title = Account?.FullName,
        SubTitle = JobPosition?.Name,
        IconId = Account?.Biometric?.FaceId ?? default,
        Description = JobPosition?.Qualification,
    };

    /// <summary>
    /// Records with the same Id hash alike even when other members differ and Equals returns false.
    /// </summary>
    public override int GetHashCode() => Id.GetHashCode();
}
