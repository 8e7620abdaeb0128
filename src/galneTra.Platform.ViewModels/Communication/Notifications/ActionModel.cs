using galneTra.Platform.Standard.Models;
using galneTra.Platform.ViewModels.Security.Accounts;
using galneTra.Platform.ViewModels.Shared.Operations;

using Swashbuckle.AspNetCore.Annotations;

namespace galneTra.Platform.ViewModels.Communication.Notifications;

/// <summary>
/// Represents a certain activity emitted by a bot.
/// </summary>
public record ActionModel : Model
{
    /// <summary>
    /// Gets or sets a nullable value that represents the <see cref="DateTime"/> called when a notification has been sent to emailed.
    /// </summary>
    public DateTime? EmailedOn
    {
        // The type argument repeats the declared type DateTime?; change both together if the
        // property type changes. Null means no email has been sent.
        get => Get<DateTime?>();
        set => Set(value);
    }

    /// <summary>
    /// Gets or sets a nullable value that represents the <see cref="DateTime"/> called when a notification has been sent to a phone number.
    /// </summary>
    public DateTime? SmsSentOn
    {
        // Keep the type argument equal to the property type. Null means no text message has been
        // sent.
        get => Get<DateTime?>();
        set => Set(value);
    }

    /// <summary>
    /// Gets or sets a nullable value that represents the <see cref="DateTime"/> called when a notification has been sent as an in app.
    /// </summary>
    public DateTime? PushedOn
    {
        // Null means the notification has not yet been pushed in app.
        get => Get<DateTime?>();
        set => Set(value);
    }

    /// <summary>
    /// Gets or sets a nullable value that represents the <see cref="DateTime"/> called when a recipient has open their notification.
    /// </summary>
    /// <remarks>
    /// <ul>
    /// <li>
    ///    <b>Push notification</b> uses the phone's user interface.
    /// </li>
    /// <li>
    ///    <b>In-app notification</b> uses web/mobile user interface.
    /// </li>
    /// </ul>
    /// </remarks>
    public DateTime? ReadOn
    {
        // Null means the recipient has not opened the notification, whichever channel delivered
        // it.
        get => Get<DateTime?>();
        set => Set(value);
    }

    /// <summary>
    /// Gets or sets the operation associated with the notification.
    /// </summary>
    public OperationModel? Operation
    {
        // The type argument matches the declared OperationModel?, so a missing operation reads as
        // null.
        get => Get<OperationModel?>();
        set => Set(value);
    }

    /// <summary>
    /// Gets or sets the account associated with the notification.
    /// </summary>
    public AccountModel? Account
    {
        // The type argument matches the declared AccountModel?, so a missing account reads as
        // null.
        get => Get<AccountModel?>();
        set => Set(value);
    }
}
