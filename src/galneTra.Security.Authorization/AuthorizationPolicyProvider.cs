/*
 * Supplies authorization policies by name, returning a registered policy first and otherwise
 * building one that requires the Permission whose enum name matches the policy name.
 */
using System;
using System.Threading.Tasks;
using galneTra.Platform.Models.Security.Authorization.Enums;
using Microsoft.AspNetCore.Authorization;
using Microsoft.Extensions.Options;

namespace galneTra.Security.Authorization;

public class AuthorizationPolicyProvider : DefaultAuthorizationPolicyProvider
{
    private readonly AuthorizationOptions _options;

    public AuthorizationPolicyProvider(IOptions<AuthorizationOptions> o) : base(o) => _options = o.Value;

    public override async Task<AuthorizationPolicy?> GetPolicyAsync(string policyName) =>
        await base.GetPolicyAsync(policyName) ??
        new AuthorizationPolicyBuilder(Array.Empty<string>()).AddRequirements(new PermissionRequirement(Enum.Parse<Permission>(policyName))).Build();
}
