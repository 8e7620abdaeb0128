/*
 * Chat list entry summarizing the latest activity: a title, the last sender's name and photo, the
 * last text and send time, and online and seen flags. These display fields are read and written
 * through the base Model's Get and Set, keyed by property name. ChatGuid, LastSenderGuid and
 * LastSenderId are plain auto-properties instead.
 */
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Indentifier;
using System;

namespace galneTra.Platform.ViewModels.Communication.Chats
{
    public record ChatModel:Model
    {
        public Guid ChatGuid { get; set; }

        public string? Title { get => Get<string?>(nameof(Title), null); set => Set(value, nameof(Title)); }
        public Guid LastSenderGuid { get; set; }
        public string? LastSenderName { get => Get<string?>(nameof(LastSenderName), null); set => Set(value, nameof(LastSenderName)); }
        public byte[]? LastSenderPhoto { get => Get<byte[]?>(nameof(LastSenderPhoto), null); set => Set(value, nameof(LastSenderPhoto)); }
        public string? LastText { get => Get<string?>(nameof(LastText), null); set => Set(value, nameof(LastText)); }
        /// <summary>
        /// The send time is held as a string, not a date type, so it is stored however the caller
        /// formats it.
        /// </summary>
        public string? LastSent { get => Get<string?>(nameof(LastSent), null); set => Set(value, nameof(LastSent)); }
        public bool IsOnline { get => Get<bool>(nameof(IsOnline), false); set => Set(value, nameof(IsOnline)); }
        public bool IsSeen { get => Get<bool>(nameof(IsSeen), false); set => Set(value, nameof(IsSeen)); }

        /// <summary>
        /// The sender is identified separately by LastSenderGuid, LastSenderId and LastSenderName,
        /// and nothing here keeps the three consistent.
        /// </summary>
        public Id LastSenderId { get; set; }
    }
}
