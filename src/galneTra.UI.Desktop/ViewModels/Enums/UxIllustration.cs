/*
 * Lists illustration kinds for empty, error, no-student, not-found and empty-schedule views.
 */
namespace galneTra.UI.Desktop.ViewModels.Enums;

public enum UxIllustration
{
    EmptyState,
    ErrorState,
    NoStudentState,
    NotFoundState,
    EmptySchedule
}
