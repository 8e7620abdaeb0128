/*
 * Stores the web presence that Address links to through SocialLinksId: an IP string, a logo and
 * website, and one optional link per social network, each null when absent.
 */
using galneTra.Platform.Standard.Models;
namespace galneTra.Platform.Models.Geo;

public class SocialLinks: RootEntity<SocialLinks>
{
    public string?  Ip        { get; set; }
    public Uri?     Logo      { get; set; }
    public Uri?     WebSite   { get; set; }
    public Uri?     Facebook  { get; set; }
    public Uri?     Twitter   { get; set; }
    public Uri?     LinkedIn  { get; set; }
    public Uri?     Instagram { get; set; }
    public Uri?     Youtube   { get; set; }
    public Uri?     Pinterest { get; set; }
    public Uri?     Tumblr    { get; set; }
    public Uri?     Flickr    { get; set; }
    public Uri?     Vimeo     { get; set; }
    public Uri?     Skype     { get; set; }
    /// <summary>
    /// These messenger handles are plain strings rather than Uri, so phone numbers or user names
    /// fit without URI parsing.
    /// </summary>
    public string?  Whatsapp  { get; set; }
    public string?  Viber     { get; set; }
    public string?  Telegram  { get; set; }
    public string?  Wechat    { get; set; }
}
