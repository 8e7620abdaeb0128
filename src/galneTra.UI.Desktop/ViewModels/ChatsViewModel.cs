/*
 * Lists the user's open chats, loaded by a command built from one unfiltered chat query;
 * NotReadCount is only stored and notified here.
 */
using galneTra.App.Sdk.Communication;
using galneTra.Platform.Geo.Standard;
using galneTra.Platform.ViewModels.Communication.Chats;
using ReactiveUI;

namespace galneTra.UI.Desktop.ViewModels;

/// <summary>
///   User active (opened) chats
/// </summary>
public class ChatsViewModel : ReactiveListView<ChatModel>
{

    private int _notReadCount;

    /// <summary>
    ///   ctor
    /// </summary>
    public ChatsViewModel()
    {
        // The screen title reuses the Students text.
        Title = Lang.Students;

        Command = Of(() => App.GetOrDefault<ChatClient>().Query());
    }



    public int NotReadCount
    {
        get => _notReadCount;
        set => this.RaiseAndSetIfChanged(ref _notReadCount, value);
    }

}
