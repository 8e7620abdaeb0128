/*
 * Lists every chat from ChatClient with no filter or gate. Nothing in the constructor runs
 * Command, so the list loads only when Command is executed elsewhere.
 */
using galneTra.Academics.ViewModels.Resources;
using galneTra.App.Sdk.Communication;
using galneTra.Communication.Standard.ViewModels.Chats;
using galneTra.UI.Desktop.Shared.Extensions.Reactive;

namespace galneTra.UI.Desktop.Shared.ViewModels;

public class ChatsViewModel : ReactiveListView<ChatModel, ChatClient>
{
    private int _notReadCount;

    public ChatsViewModel()
    {
        Title = R.Students;
        Command = Of(() => App.GetOrDefault<ChatClient>().Query());
    }

    public int NotReadCount
    {
        get => _notReadCount;
        set => this.RaiseAndSetIfChanged(ref _notReadCount, value);
    }
}
