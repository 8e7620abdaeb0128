/*
 * Exposes template strings keyed by EmailTemplate; with no setter, entries change only through the
 * dictionary itself.
 */
using System.Collections.Generic;
using galneTra.Platform.Standard.Models.Shared.Enums;

namespace galneTra.Platform.Standard.Models.Settings
{
    public interface IHaveEmailTemplates
    {
        public Dictionary<EmailTemplate, string> Templates { get; }
    }
}
