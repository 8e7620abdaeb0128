/*
 * Carries one chat message as plain settable properties: sender details, title and text, an
 * optional attachment or image, the recipient accounts and groups, and a flag for each delivery
 * channel.
 */
using System.Collections.ObjectModel;
using galneTra.Platform.Models.FileSystems;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.Standard.Models.FileSystems;

namespace galneTra.Platform.ViewModels.Communication.Chats;

public record MessageModel : Model
{
    public Id          ChatId           { get; set; }
    public Id?         SchoolId         { get; set; }
    public Id          AccountId        { get; set; }
    public Id          AttachmentId     { get; set; }
    public string?     SenderName       { get; set; }
    public string?     Title            { get; set; }
    public string      Text             { get; set; }
    public string      Date             { get; set; }
    public bool        IsIncoming       { get; set; }
    public string?     AttachmentLabel  { get; set; }
    public byte[]?     SenderPhoto      { get; set; }
    public byte[]?     Image            { get; set; }
    public FileEntry? Attachment       { get; set; }

    /// <summary>
    /// Recipients may be given as single accounts, as groups or as both, and either collection may
    /// be null.
    /// </summary>
    public ObservableCollection<Id>? Accounts { get; set; }
    public ObservableCollection<Id>? Groups   { get; set; }

    /// <summary>
    /// Every channel flag starts false, so a new message selects no channel until one is set.
    /// </summary>
    public bool OnNotifyChannel { get; set; } = false;
    public bool OnSmsChannel    { get; set; } = false;
    public bool OnEmailChannel  { get; set; } = false;
    public bool OnSmartChannel  { get; set; } = false;
}
