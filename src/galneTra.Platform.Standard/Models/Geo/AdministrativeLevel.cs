/*
 * Numbers the administrative levels of a place, with Default set to 0. Display labels come from
 * the Lang resources under the Level_N keys.
 */
using System.ComponentModel.DataAnnotations;

namespace galneTra.Platform.Standard.Models.Geo;

/// <summary>
/// Represents an administrative level where a value is minimum 0 and maximum 12.
/// </summary>
public enum AdministrativeLevel
{
    [Display( Name = nameof( Lang.Default ), Description = nameof( Lang.Default ), ResourceType = typeof( Lang ) )]
    Default = 0,

    /// <summary>
    /// Because Default takes 0, each level's value is one more than its number. For example, Level0
    /// is 1, Level5 is 6 and Level12 is 13.
    /// </summary>
    [Display( Name = nameof( Lang.Level_0 ), Description = "Country", ResourceType = typeof( Lang ) )]
    Level0 = 1, // country

    [Display( Name = nameof( Lang.Level_1 ), Description = "Region", ResourceType = typeof( Lang ) )]
    Level1 = 2, //? State / Region

    [Display( Name = nameof( Lang.Level_2 ), Description = "City", ResourceType = typeof( Lang ) )]
    Level2 = 3, //? City

    [Display( Name = nameof( Lang.Level_3 ), Description = "District", ResourceType = typeof( Lang ) )]
    Level3 = 4, //? District

    [Display( Name = nameof( Lang.Level_4 ), Description = "SubDistrict", ResourceType = typeof( Lang ) )]
    Level4 = 5, //? SubDistrict

    [Display( Name = nameof( Lang.Level_5 ), Description = "Neighborhood", ResourceType = typeof( Lang ) )]
    Level5 = 6,
    /// <summary>
    /// Members from Level6 on carry no Display attribute, so only Default through Level5 have
    /// display metadata.
    /// </summary>
    Level6 = 7,
    Level7 = 8,
    Level8 = 9,
    Level9 = 10,
    Level10 = 11,
    Level11 = 12,
    Level12 = 13
}
