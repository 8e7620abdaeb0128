/*
 * Wraps an optional picture Url inside a Data record.
 */
using System;
using System.Text.Json.Serialization;

using galneTra.Platform.Standard.Models;

namespace galneTra.Platform.ViewModels.Security.Accounts.Socials;

public record UserInfoPicture(UserInfoPictureData Data);
public record UserInfoPictureData(Uri? Url);
