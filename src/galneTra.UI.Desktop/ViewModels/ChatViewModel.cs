/*
 * Loads the messages of the chat whose id is held in ChatId. Each change of ChatId, including the
 * initial default, passes through a 500 ms throttle to the command, whose can-execute check needs
 * a non-default id.
 */
using System;
using System.Reactive;
using System.Reactive.Linq;
using galneTra.App.Sdk.Communication;
using galneTra.Platform.Geo.Standard;
using galneTra.Platform.Models.Shared.Enums;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.ViewModels.Communication.Chats;
using ReactiveUI;

namespace galneTra.UI.Desktop.ViewModels;

/// <summary>
/// Selected chat messages
/// </summary>
public class ChatViewModel : ReactiveListView<MessageModel>
{

    private Id _chatId;
    private int _notReadCount;

    /// <summary>
    ///   ctor
    /// </summary>
    public ChatViewModel()
    {
        Title     = string.Empty;
        ErrorText = Lang.ErrorSmile;

        // With no chat selected, the check returns false and sets the NoData state, so the initial
        // default id shows the empty view instead of loading.
        Command = Of(() => App.GetOrDefault<ChatClient>().Messages(_chatId),
                     this.WhenAnyValue(e => e.ChatId)
                         .Select(e =>
                                 {
                                     if(e != default) return true;

                                     UxState = UxState.NoData;

                                     return false;
                                 }));

        // Start loading data when the chat is changed
        this.WhenAnyValue(e => e.ChatId)
            .ObserveOn(RxApp.MainThreadScheduler)
            .SubscribeOn(RxApp.TaskpoolScheduler)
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
