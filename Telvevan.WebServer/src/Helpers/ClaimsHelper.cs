/*
 * Builds claims principals whose first claim is a "sub" subject, replaces single claims on the
 * principal's main identity, and reads claims back as nullable integers. Writers store strings,
 * with booleans as "1" or "0" and integers in invariant culture, so a flag written with the bool
 * overload is what GetApiKeyIncludePersonalData later tests for 1.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Security.Claims;
using System.Security.Principal;

namespace Telvevan.WebServer.Helpers;

public static class ClaimsHelper
{
    /// <summary>
    /// The name and role claim types given here decide which claims Identity.Name and IsInRole
    /// read. The subject claim is added before any extra claims, so if the list also holds a "sub",
    /// GetSubject still finds the argument value first.
    /// </summary>
    public static ClaimsPrincipal CreateClaimsPrincipal(string subject,
        string authenticationType,
        string claimNameType = "name",
        string roleClaimType = "role",
        List<Claim> claims = null)
    {
        var claimsIdentity = new ClaimsIdentity(authenticationType,
            claimNameType,
            roleClaimType);

        claimsIdentity.AddClaim(new Claim("sub", subject, ClaimValueTypes.String));

        if (claims != null)
        {
            claimsIdentity.AddClaims(claims);
        }

        ClaimsPrincipal claimsPrincipal = new ClaimsPrincipal(claimsIdentity);

        return claimsPrincipal;
    }

    public static void AddOrUpdateClaimValue(ClaimsPrincipal claimsPrincipal, string claimType, bool newValue)
    {
        AddOrUpdateClaimValue(claimsPrincipal, claimType, newValue ? 1 : 0);
    }

    public static void AddOrUpdateClaimValue(ClaimsPrincipal claimsPrincipal, string claimType, int newValue)
    {
        AddOrUpdateClaimValue(claimsPrincipal, claimType, newValue.ToString(CultureInfo.InvariantCulture));
    }

    public static void AddOrUpdateClaimValue(ClaimsPrincipal claimsPrincipal, string claimType, string newValue)
    {
        // Only a principal whose Identity is a ClaimsIdentity can be changed; a null identity and
        // any other identity type each throw.
        if ((claimsPrincipal.Identity ?? throw new InvalidOperationException("Claims cannot be updated if the provided claims principal doesn't have main claims identity set.")) is not ClaimsIdentity claimsIdentity)
        {
            throw new InvalidOperationException("Claims can be updated only to the main claims identity of a claims principal which is a type of ClaimsIdentity.");
        }

        // Matching ignores case and takes only the first claim of the type; if several share it,
        // the others stay beside the new value.
        var claim = claimsIdentity.FindFirst(claim => claim.Type.Equals(claimType, StringComparison.OrdinalIgnoreCase));

        if (claim != null)
        {
            claimsIdentity.RemoveClaim(claim);
        }

        claimsIdentity.AddClaim(new Claim(claimType, newValue));
    }

    public static int? GetClaimValueInt(ClaimsPrincipal claimsPrincipal, string claimType)
    {
        var claim = claimsPrincipal.FindFirst(claimType);

        if (claim == null)
        {
            return null;
        }

        // A missing claim and a value that is not a whole number, such as "abc" or "1.5", both
        // give null.
        if (!int.TryParse(claim.Value, out int value))
        {
            return null;
        }

        return value;
    }

    public static int? GetSubject(ClaimsPrincipal claimsPrincipal)
    {
        return GetClaimValueInt(claimsPrincipal, "sub");
    }

    public static int? GetOperatorId(ClaimsPrincipal claimsPrincipal)
    {
        return GetClaimValueInt(claimsPrincipal, "operator");
    }

    public static int? GetCompanyId(ClaimsPrincipal claimsPrincipal)
    {
        return GetClaimValueInt(claimsPrincipal, "company");
    }

    public static int? GetCompanyUserId(ClaimsPrincipal claimsPrincipal)
    {
        return GetClaimValueInt(claimsPrincipal, "company-user");
    }

    public static int? GetBuildingId(ClaimsPrincipal claimsPrincipal)
    {
        return GetClaimValueInt(claimsPrincipal, "building");
    }

    public static bool GetApiKeyIncludePersonalData(ClaimsPrincipal claimsPrincipal)
    {
        // Missing or unparsable claims give null, which is not 1, so the result is false; "1"
        // gives true and "2" gives false.
        return GetClaimValueInt(claimsPrincipal, "include-personal-data") == 1;
    }
}
