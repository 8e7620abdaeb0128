/*
 * Records where an enrollment stands, from a pending request through acceptance to the ways it can
 * end. Each label is a Display Description key on Lang, so the shown text comes from that
 * resource.
 */
namespace galneTra.Platform.Models.Groups.Enums;

/// <summary>
/// Waiting is 0 and is therefore the value of an unset field. The other members follow in
/// declaration order up to Dropped at 9. Only that order fixes their numbers, so new statuses
/// belong after Dropped.
/// </summary>
public enum EnrollmentStatus
{
    [System.ComponentModel.DataAnnotations.Display(Description = "Waiting", ResourceType = typeof(galneTra.Platform.Geo.Standard.Lang))]
    Waiting,
    [System.ComponentModel.DataAnnotations.Display(Description = "Accepted", ResourceType = typeof(galneTra.Platform.Geo.Standard.Lang))]
    Accepted,
    [System.ComponentModel.DataAnnotations.Display(Description = "Failed", ResourceType = typeof(galneTra.Platform.Geo.Standard.Lang))]
    Failed,
    [System.ComponentModel.DataAnnotations.Display(Description = "Rejected", ResourceType = typeof(galneTra.Platform.Geo.Standard.Lang))]
    Rejected,
    [System.ComponentModel.DataAnnotations.Display(Description = "Withdrawn", ResourceType = typeof(galneTra.Platform.Geo.Standard.Lang))]
    Withdrawn,
    [System.ComponentModel.DataAnnotations.Display(Description = "Suspended", ResourceType = typeof(galneTra.Platform.Geo.Standard.Lang))]
    Suspended,
    [System.ComponentModel.DataAnnotations.Display(Description = "Expelled", ResourceType = typeof(galneTra.Platform.Geo.Standard.Lang))]
    Expelled,
    [System.ComponentModel.DataAnnotations.Display(Description = "Graduated", ResourceType = typeof(galneTra.Platform.Geo.Standard.Lang))]
    Graduated,
    [System.ComponentModel.DataAnnotations.Display(Description = "Transferred", ResourceType = typeof(galneTra.Platform.Geo.Standard.Lang))]
    Transferred,
    [System.ComponentModel.DataAnnotations.Display(Description = "Dropped", ResourceType = typeof(galneTra.Platform.Geo.Standard.Lang))]
    Dropped
}
