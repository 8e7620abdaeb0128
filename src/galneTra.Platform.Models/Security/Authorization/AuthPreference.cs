/*
 * Entity with optional Facebook and Google identifiers plus thumbnail and picture strings, adding
 * no mapping configuration of its own.
 */
using galneTra.Platform.Standard.Models;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace galneTra.Platform.Models.Security.Identity
{
    public class AuthPreference : RootEntity<AuthPreference>
    {
        public string? FacebookId { get; set; }
        public string? GoogleId { get; set; }
        public string? Thumbnail { get; set; }
        public string? Picture { get; set; }
    }
}
