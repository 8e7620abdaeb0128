/*
 * Shows the outcome of a server call: a success toast, or the error.
 */
using galneTra.Academics.ViewModels.Resources;
using galneTra.Platform.Standard.Models;

namespace galneTra.UI.Desktop.Shared.Extensions.Middlewares;

public static class MessagingHandler
{
    /// <summary>Awaits the call; shows <paramref name="message"/> (or a generic one) when it succeeds and the error
    /// when it fails. With <paramref name="silentSuccess"/> nothing is shown on success.</summary>
    public static async Task<bool> ShowResult(this Task task, string message = null, bool silentSuccess = false)
    {
        try
        {
            await task;
            if (!silentSuccess || message is not null)
                await App.ShowSuccess(message);
            return true;
        }
        catch (Exception e)
        {
            await App.ShowError(e);
            return false;
        }
    }

    public static Error ToError(Exception exception) => exception as Error ?? new Error(exception);
}
