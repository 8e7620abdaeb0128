/*
 * Extends the team create form with membership, organization, count and permission data.
 */
using System.Collections.ObjectModel;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.ViewModels.Security.Privileges;

namespace galneTra.Platform.ViewModels.Hr.Staffs;

public record TeamModel :  TeamCreateForm
{
    public bool IsMember
    {
        // Passes the name and a false default explicitly, so an unset value reads as false.
        get => Get(propertyName: "IsMember", defaultValue : false );
        set => Set( value );
    }
    
    public Id OrganizationId
    {
        get;
        set;
    }
    
    public Id? MembershipId
    {
        get;
        set;
    }
    
    public int? Count
    {
        get;
        set;
    }
    
    public ObservableCollection<PermissionModel> Permissions
    {
        get;
        set;
    }

    /// <summary>
    /// Starts Permissions empty rather than null.
    /// </summary>
    public TeamModel() => Permissions = [];
}
