/*
 * Base for dialog forms that bind to themselves, count validation errors to enable or disable the
 * Save command, and send the edited entity through a resilient HTTP client before closing. Input
 * errors move a counter that CanExecute reads. The Save overloads read the entity from a given
 * element's data context, create or patch it, then close the dialog with its id. Uploads pick an
 * image, store it through the file client and write the returned id onto the model.
 */
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using galneTra.App.Sdk.Shared;
using galneTra.Platform.Geo.Standard;
using galneTra.Platform.Models.Security.Identity.Definition;
using galneTra.Platform.Models.Shared;
using galneTra.Platform.Models.Shared.Enums;
using galneTra.Platform.Standard.Http;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.ViewModels.Shared.Definitions;
using galneTra.Platform.WPF.Shared.Telemetry;
using galneTra.UI.Desktop.Extensions;

namespace galneTra.UI.Desktop.Components.Base;

/// <summary>
/// TCodeBehind serves only as the owner type of the dependency properties below, and each closed
/// type has its own static fields, so each TCodeBehind gets its own registration.
/// </summary>
public abstract class FormBase<TCodeBehind> : UserControl
{
    public static readonly DependencyProperty TitleProperty =
         DependencyProperty.Register(nameof(Title),
            typeof(string),
            typeof(TCodeBehind),
            new PropertyMetadata(Lang.Add));

    public static readonly DependencyProperty SubTitleProperty =
         DependencyProperty.Register(nameof(SubTitle),
            typeof(string),
            typeof(TCodeBehind),
            new PropertyMetadata(Lang.Add));

    public static readonly DependencyProperty TitleTextProperty =
         DependencyProperty.Register(nameof(TitleText),
            typeof(string),
            typeof(TCodeBehind),
            new PropertyMetadata(Lang.No_item_found));

    public static readonly DependencyProperty ExecuteTextProperty =
        DependencyProperty.Register(nameof(ExecuteText), 
            typeof(string), 
            typeof(TCodeBehind),
            new PropertyMetadata(Lang.SAVE));

    public static readonly DependencyProperty DescriptionTextProperty =
        DependencyProperty.Register(nameof(DescriptionText),
           typeof(string),
           typeof(TCodeBehind),
           new PropertyMetadata(default));

    public static readonly DependencyProperty ActionTextProperty =
        DependencyProperty.Register(nameof(ActionText), 
            typeof(string),
            typeof(TCodeBehind), 
            new PropertyMetadata(default));

    public static readonly DependencyProperty UxStateProperty =
        DependencyProperty.Register(nameof(UxState),
           typeof(UxState),
           typeof(TCodeBehind),
           new PropertyMetadata(UxState.Malformed));

    /// <summary>
    /// Counts validation errors currently reported by child inputs. Validation_Error changes it,
    /// and CanExecute allows saving only when it is zero.
    /// </summary>
    private int _errors;

    protected FormBase()
    {
        // Bindings inside the form resolve against the form's own properties. The entity to save
        // lives in the data context of the element later passed to Save.
        DataContext = this;
    }

    protected string? Title
    {
        get => (string)GetValue(TitleProperty);
        set => SetValue(TitleProperty, value);
    }

    protected string? SubTitle
    {
        get => (string)GetValue(SubTitleProperty);
        set => SetValue(SubTitleProperty, value);
    }

    public string TitleText
    {
        get => (string)GetValue(TitleTextProperty);
        set => SetValue(TitleTextProperty, value);
    }

    public string ExecuteText
    {
        get => (string)GetValue(ExecuteTextProperty);
        set => SetValue(ExecuteTextProperty, value);
    }

    public string DescriptionText
    {
        get => (string)GetValue(DescriptionTextProperty);
        set => SetValue(DescriptionTextProperty, value);
    }

    public string ActionText
    {
        get => (string)GetValue(ActionTextProperty);
        set => SetValue(ActionTextProperty, value);
    }

    public UxState UxState
    {
        get => (UxState)GetValue(UxStateProperty);
        set => SetValue(UxStateProperty, value);
    }
    
    /// <summary>
    /// This default handler closes the form without saving anything.
    /// </summary>
    protected virtual void Executed(object sender, ExecutedRoutedEventArgs e) => App.CloseForm(this);

    protected virtual async Task?Save<TClient, TEntity>(FrameworkElement form, Action<Exception>? onError = null)
        where TClient : ResilientHttpClient<TEntity>
        where TEntity : Model
    {
        try
        {
            this.TrackClick();
            // The nullable token is never set, so GetValueOrDefault yields CancellationToken.None
            // and the request cannot be cancelled from here.
            CancellationToken? cancellationToken = default;
            Id? reference = await App.Get<TClient>().SaveAsync((TEntity)form.DataContext, cancellationToken.GetValueOrDefault());
            Close(reference);
        }
        catch (Exception e)
        {
            if (Debugger.IsAttached) Debugger.Break();
            // A supplied onError replaces the default error display.
            if (onError is not null) onError(e);
            else await App.ShowError(e);
        }
    }

    /// <summary>
    /// Save entity. Preferred if no special case required
    /// </summary>
    /// <typeparam name="TClient">Http Resilient client of the service where to perform the service</typeparam>
    /// <typeparam name="TModel">Complete model. Type of the result</typeparam>
    /// <typeparam name="TCreateForm">Create form for the model</typeparam>
    /// <typeparam name="TUpdateForm">Update form for the model</typeparam>
    /// <param name="form">UserControl data context. Contains the datacontext to save.</param>
    /// <param name="onSuccess">The default closes the Dialog (Close()).</param>
    /// <param name="onError">The default shows the error.</param>
    protected virtual async Task? Save<TClient, TModel, TCreateForm, TUpdateForm>(
        FrameworkElement form,
        Action<Id>? onSuccess = null,
        Action<Exception>? onError = null)

        where TClient : ResilientHttpClient<TModel, TCreateForm, TUpdateForm>

        where TModel : TCreateForm
        where TCreateForm : TUpdateForm
        where TUpdateForm : Model
    {
        try
        {
            this.TrackClick();
            // The data context must derive from Model. Any wrong type throws InvalidCastException,
            // which the catch block reports like any other failure.
            var model = (Model) form.DataContext;
            var entityId = model.Id;
            CancellationToken? cancellationToken = default;
            
            // An empty id marks an entity not yet stored, so it is added. Any other id is patched.
            // Adding needs the data context to be a TCreateForm, while patching needs only a
            // TUpdateForm.
            if (model.Id.IsEmpty)
            {
                var savedEntity = await App.Get<TClient>().AddAsync((TCreateForm)form.DataContext, cancellationToken.GetValueOrDefault());
                // If AddAsync returns null, entityId stays empty. If it returns an entity with a
                // fresh id, the dialog closes with that fresh id.
                entityId = savedEntity?.Id ?? entityId;
            }
            else await App.Get<TClient>().PatchAsync((TUpdateForm)form.DataContext, cancellationToken.GetValueOrDefault());

            // A supplied onSuccess runs instead of closing, so the dialog stays open unless that
            // callback closes it.
            if (onSuccess is not null)
                onSuccess(entityId);

            else Close(entityId);
        }
        catch (Exception e)
        {
            if (Debugger.IsAttached) Debugger.Break();
            if (onError is not null) onError(e);
            else await App.ShowError(e);
        }
    }

    protected virtual void CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
        // Marking the event handled stops it from routing further, so the Save button is enabled
        // exactly when no error is outstanding.
        e.CanExecute = _errors == 0;
        e.Handled = true;
    }

    protected virtual void Validation_Error(object sender, ValidationErrorEventArgs e)
    {
        // Every action other than Added counts as a removal. For example, two invalid fields give
        // 2, fixing one gives 1, and Save stays disabled until both are fixed.
        if (e.Action == ValidationErrorEventAction.Added)
            ++_errors;
        else --_errors;
    }

    protected virtual async void Upload_File_OnClick(object sender, RoutedEventArgs a)
    {
        await UploadFile(fileId =>
        {
            // The first matching case wins, so a model implementing both IHavePhoto and IHaveLogo
            // gets only its PhotoId set.
            switch (((FrameworkElement)sender).DataContext)
            {
                case IHavePhoto model:
                    model.PhotoId = fileId;
                    break;
                case IHaveOptionalPhoto haveOptionalPhoto:
                    haveOptionalPhoto.PhotoId = fileId;
                    break;
                case IHaveLogo haveLogo:
                    haveLogo.LogoId = fileId;
                    break;
                case IHaveAccountModel haveAccountModel:
                    haveAccountModel.Account.PhotoId = fileId;
                    break;
                // This runs after the upload has completed. In this async void handler the
                // exception reaches the dispatcher rather than a caller.
                default: throw new ArgumentOutOfRangeException(string.Format(Lang.Can_not_upload_file_for_model_of_type__0__,
                    ((FrameworkElement)sender).DataContext.GetType()));
            }
        });
    }

    protected async Task UploadFile(Action<Id> onUploaded)
    {
        this.TrackClick();
        var file  = Extensions.Wpf.OpenImageFileDialog();
        // A cancelled dialog yields null, so nothing is uploaded and onUploaded is never called.
        if(file == null) return;
        onUploaded((Id)await App.Get<FileClient>().Upload(file));
    }

    protected virtual void Close(object? parameter) => App.CloseForm(this, parameter);
    protected virtual void Close() => App.CloseForm(this);
    /// <summary>
    /// This overload matches the RoutedEventHandler signature, so it can be attached directly to a
    /// Click event. It closes without a result.
    /// </summary>
    protected virtual void Close(object? a, RoutedEventArgs? __) => App.CloseForm(this);
}
