/*
 * Holds four left and four right text lines for a document header. Each line is nullable, and
 * default! leaves it null until it is assigned.
 */
using galneTra.Platform.Standard.Models;

namespace galneTra.Platform.ViewModels.Organizations.Settings.Forms;

public record DocumentHeaderUpdateForm : Model
{
    public string? LeftLine1 { get; set; } = default!;
    public string? LeftLine2 { get; set; } = default!;
    public string? LeftLine3 { get; set; } = default!;
    public string? LeftLine4 { get; set; } = default!;
    public string? RightLine1 { get; set; } = default!;
    public string? RightLine2 { get; set; } = default!;
    public string? RightLine3 { get; set; } = default!;
    public string? RightLine4 { get; set; } = default!;
}
