/*
 * Declares an identity card builder that takes a watermark text and student records with their
 * photos.
 */
using System.Collections.Generic;
using galneTra.Academics.Reporting.Shared.Components;
using galneTra.Academics.ViewModels.Students;

namespace galneTra.Academics.Reporting.Reports.IdentityCards;

public interface IIdentityCardBuilder : IPdfBuilder
{
    IIdentityCardBuilder WithWatermark(string watermark);
    /// <summary>
    /// Students and their photos arrive as two separate lists, the photos as raw bytes.
    /// </summary>
    IIdentityCardBuilder WithStudents(List<StudentModel> students, List<byte[]> photos);
}
