/*
 * Loads the messages of one chat from ChatClient whenever ChatId changes, after a 500 ms pause.
 * The gate passed to Of opens only for a non-default ChatId and otherwise marks the view
 * Unavailable. NotReadCount is a plain bindable value that nothing here reads or sets.
 */
using galneTra.Academics.ViewModels.Resources;
using galneTra.App.Sdk.Communication;
using galneTra.Communication.Standard.ViewModels.Messages;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.Standard.Models.Shared.Enums;
using galneTra.UI.Desktop.Shared.Extensions.Reactive;

namespace galneTra.UI.Desktop.Shared.ViewModels;

public class ChatViewModel : ReactiveListView<MessageModel, MessageClient>
{
    private Id _chatId;
    private int _notReadCount;

    public ChatViewModel()
    {
        Title = string.Empty;
        ErrorText = R.ErrorSmile;
        Command = Of(() => App.GetOrDefault<ChatClient>().Messages(_chatId),
            this.WhenAnyValue(e => e.ChatId)
            .Select(e =>
            {
                // WhenAnyValue also emits the starting value, so the gate starts closed and the
                // view starts Unavailable until a chat is chosen.
                if (e != default)
                    return true;
                UxState = UxState.Unavailable;
                return false;
            }));

        // Throttle is given no scheduler here, so it times on Rx's default scheduler rather than
        // the main thread scheduler used in the other views.
        this.WhenAnyValue(v => v.ChatId)
            .ObserveOn(RxSchedulers.MainThreadScheduler)
            .SubscribeOn(RxSchedulers.TaskpoolScheduler)
            .Throttle(TimeSpan.FromMilliseconds(500))
            .Select(_ => Unit.Default)
            .InvokeCommand(Command);
    }

    public Id ChatId
    {
        get => _chatId;
        set => this.RaiseAndSetIfChanged(ref _chatId, value);
    }
    public int NotReadCount
    {
        get => _notReadCount;
        set => this.RaiseAndSetIfChanged(ref _notReadCount, value);
    }
}
