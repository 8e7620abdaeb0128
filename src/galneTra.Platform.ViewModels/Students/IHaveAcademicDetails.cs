/*
 * Marks a model that carries academic details through a settable Academics property.
 */
namespace galneTra.Platform.ViewModels.Students;

public interface IHaveAcademicDetails
{
    AcademicDetails Academics { get; set; }
}
