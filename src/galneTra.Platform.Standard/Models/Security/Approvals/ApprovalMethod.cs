/*
 * Lists approval methods: the first five count from 0 to 4 and the rest are single bits from 8 to
 * 256, so Left | Delete gives 10.
 */
using galneTra.Platform.Standard.Models.Security.Authz.Definitions;
using galneTra.Platform.Standard.Models.Security.Definition;

namespace galneTra.Platform.Standard.Models.Security.Approvals
{
    [Flags]
    public enum ApprovalMethod { Both, Any, Left, Right, Auto, Delete = 8, Undelete = 16, Enable = 32, Disable = 64, Update = 128, OnCreateUpdateDelete = 256 }
}
