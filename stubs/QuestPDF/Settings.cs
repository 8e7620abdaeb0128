// Stand-in for the QuestPDF package: the process-wide settings the callers set. Neither changes the output here:
// no licence is checked and no glyph check is made (missing glyphs draw as the font's blank box).
using QuestPDF.Infrastructure;

namespace QuestPDF;

public static class Settings
{
    public static LicenseType? License { get; set; }
    public static bool CheckIfAllTextGlyphsAreAvailable { get; set; } = true;
}
