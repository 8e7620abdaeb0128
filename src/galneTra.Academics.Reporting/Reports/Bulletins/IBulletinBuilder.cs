/*
 * Declares a bulletin builder on top of the shared PDF builder that takes bulletin contexts, a
 * grading system, and activity and discipline identifiers.
 */
using galneTra.Academics.Reporting.Shared.Components;
using galneTra.Academics.ViewModels.Reports;
using galneTra.Academics.ViewModels.Branches.GradingSystems;
using galneTra.Platform.Standard.Models.Identifier;

namespace galneTra.Academics.Reporting.Reports.Bulletins;

public interface IBulletinBuilder : IPdfBuilder
{
    IBulletinBuilder Add(BulletinContext context);
    IBulletinBuilder With(GradingSystemModel gradingSystem);
    /// <summary>
    /// Takes activity and discipline identifiers together in a single call.
    /// </summary>
    IBulletinBuilder With(Id[] activities, Id[] disciplines);
}
