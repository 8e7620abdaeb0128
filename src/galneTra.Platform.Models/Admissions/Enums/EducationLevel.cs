/*
 * Names three ordered levels; as integers, Beginner is 0 and Advanced is 2.
 */
namespace galneTra.Platform.Models.Admissions.Enums;

public enum EducationLevel
{
    Beginner,
    Intermediate,
    Advanced
}
