/*
 * Groups a school's name, description and logo id with its spaces and privileges in one model; the
 * observable collections raise change events when items are added or removed.
 */
using System.Collections.ObjectModel;

using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.ViewModels.Security.Accounts;
using galneTra.Platform.ViewModels.Security.Privileges;

namespace galneTra.Platform.ViewModels.Security
{
    public record SchoolSpace : Model, IHaveName, IHaveDescription
    {
        public Id? LogoId { get; set; }

        public string? Name { get; set; }

        public string? Description { get; set; }

        public ObservableCollection<SpaceModel>? Spaces { get; set; }

        public ObservableCollection<PrivilegeModel>? Privileges { get; set; }
    }
}
