/*
 * Lists educational levels and kinds of institution, from kindergarten and numbered cycles up to
 * university degrees and public or private schools. Every label is a Display Description key on
 * Lang, so the shown text comes from that resource and not from the member name. The list mixes
 * levels, such as CycleOne, with kinds of establishment, such as PublicSchool, and Mixed comes
 * last.
 */
namespace galneTra.Platform.Models.Schools.Enums;

/// <summary>
/// Members are numbered implicitly from CycleOne at 0 to Mixed at 25. Any value kept or sent as a
/// number keeps its meaning only while this order stays the same, so new members go after Mixed.
/// </summary>
public enum EducationLevel
{
    /// <summary>
    /// The three cycles come first, so CycleOne is the default value of the type. The order does
    /// not follow age, since Kindergarten comes after CycleThree.
    /// </summary>
    [System.ComponentModel.DataAnnotations.Display(Description = "Cycle_I", ResourceType = typeof(galneTra.Platform.Geo.Standard.Lang))]
    CycleOne,
    [System.ComponentModel.DataAnnotations.Display(Description = "Cycle_II", ResourceType = typeof(galneTra.Platform.Geo.Standard.Lang))]
    CycleTwo,
    [System.ComponentModel.DataAnnotations.Display(Description = "Cycle_III", ResourceType = typeof(galneTra.Platform.Geo.Standard.Lang))]
    CycleThree,
    [System.ComponentModel.DataAnnotations.Display(Description = "Kindergarten", ResourceType = typeof(galneTra.Platform.Geo.Standard.Lang))]
    Kindergarten,
    [System.ComponentModel.DataAnnotations.Display(Description = "Secondary_School", ResourceType = typeof(galneTra.Platform.Geo.Standard.Lang))]
    SecondarySchool,
    [System.ComponentModel.DataAnnotations.Display(Description = "Elementary", ResourceType = typeof(galneTra.Platform.Geo.Standard.Lang))]
    Elementary,
    /// <summary>
    /// The member name Primary differs from its key Primary_School, and the label is found through
    /// the key.
    /// </summary>
    [System.ComponentModel.DataAnnotations.Display(Description = "Primary_School", ResourceType = typeof(galneTra.Platform.Geo.Standard.Lang))]
    Primary,
    [System.ComponentModel.DataAnnotations.Display(Description = "Fundamental_School", ResourceType = typeof(galneTra.Platform.Geo.Standard.Lang))]
    Fundamental,
    [System.ComponentModel.DataAnnotations.Display(Description = "College", ResourceType = typeof(galneTra.Platform.Geo.Standard.Lang))]
    College,
    [System.ComponentModel.DataAnnotations.Display(Description = "High_School", ResourceType = typeof(galneTra.Platform.Geo.Standard.Lang))]
    HighSchool,
    [System.ComponentModel.DataAnnotations.Display(Description = "Training", ResourceType = typeof(galneTra.Platform.Geo.Standard.Lang))]
    Training,
    [System.ComponentModel.DataAnnotations.Display(Description = "Institute", ResourceType = typeof(galneTra.Platform.Geo.Standard.Lang))]
    Institute,
    [System.ComponentModel.DataAnnotations.Display(Description = "Academy", ResourceType = typeof(galneTra.Platform.Geo.Standard.Lang))]
    Academy,
    [System.ComponentModel.DataAnnotations.Display(Description = "Boarding_School", ResourceType = typeof(galneTra.Platform.Geo.Standard.Lang))]
    BoardingSchool,
    [System.ComponentModel.DataAnnotations.Display(Description = "University", ResourceType = typeof(galneTra.Platform.Geo.Standard.Lang))]
    University,
    [System.ComponentModel.DataAnnotations.Display(Description = "Graduate", ResourceType = typeof(galneTra.Platform.Geo.Standard.Lang))]
    Graduate,
    /// <summary>
    /// Ts and Deug look up the keys TS and DEUG on Lang, which differ from the member names only in
    /// case.
    /// </summary>
    [System.ComponentModel.DataAnnotations.Display(Description = "TS", ResourceType = typeof(galneTra.Platform.Geo.Standard.Lang))]
    Ts,
    [System.ComponentModel.DataAnnotations.Display(Description = "DEUG", ResourceType = typeof(galneTra.Platform.Geo.Standard.Lang))]
    Deug,
    [System.ComponentModel.DataAnnotations.Display(Description = "Master", ResourceType = typeof(galneTra.Platform.Geo.Standard.Lang))]
    Master,
    [System.ComponentModel.DataAnnotations.Display(Description = "Engineering", ResourceType = typeof(galneTra.Platform.Geo.Standard.Lang))]
    Engineering,
    [System.ComponentModel.DataAnnotations.Display(Description = "PhD", ResourceType = typeof(galneTra.Platform.Geo.Standard.Lang))]
    PhD,
    [System.ComponentModel.DataAnnotations.Display(Description = "Faculty", ResourceType = typeof(galneTra.Platform.Geo.Standard.Lang))]
    Faculty,
    /// <summary>
    /// The member is spelled PrivateSkool while its key is Private_School, so parsing a member name
    /// must use the spelling PrivateSkool.
    /// </summary>
    [System.ComponentModel.DataAnnotations.Display(Description = "Private_School", ResourceType = typeof(galneTra.Platform.Geo.Standard.Lang))]
    PrivateSkool,
    [System.ComponentModel.DataAnnotations.Display(Description = "Public_School", ResourceType = typeof(galneTra.Platform.Geo.Standard.Lang))]
    PublicSchool,
    [System.ComponentModel.DataAnnotations.Display(Description = "Training_Center", ResourceType = typeof(galneTra.Platform.Geo.Standard.Lang))]
    TrainingCenter,
    [System.ComponentModel.DataAnnotations.Display(Description = "Mixed", ResourceType = typeof(galneTra.Platform.Geo.Standard.Lang))]
    Mixed
}
#pragma warning restore S1192 // String literals should not be duplicated
