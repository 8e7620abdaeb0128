/*
 * A generic WPF base control for create and edit forms: it serves as its own data context, exposes
 * dependency properties for headings, button text and busy state, and saves the form's data
 * context through a client resolved from App. Save picks add or patch by whether the model's Id is
 * empty. For a new entity with a pending image, it adds first, uploads the image against the new
 * id, then patches a copy carrying the image id. UploadFile either buffers a chosen image until
 * Save can use it or uploads it at once. Validation errors are counted to enable or disable the
 * execute command.
 */
#nullable enable
using galneTra.Academics.ViewModels;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Academics.ViewModels.Schools.Forms;
using galneTra.Academics.ViewModels.Students.Forms;
using galneTra.Academics.WPF.Shared.Logging;
using galneTra.App.Sdk;
using galneTra.App.Sdk.Shared;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Http;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition;
using galneTra.Platform.Standard.Models.Entities;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.Standard.Models.Processing;
using galneTra.Platform.Standard.Models.Shared.Enums;
using galneTra.Platform.ViewModels.Organizations;
using galneTra.Platform.ViewModels.Security.Accounts;
using galneTra.Platform.ViewModels.Security.Accounts.Forms;
using galneTra.Platform.ViewModels.Shared.Definitions;
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using Humanizer;
using static galneTra.UI.Desktop.Shared.Extensions.Wpf;

namespace galneTra.UI.Desktop.Shared.Components.Controls.Base;

/// <summary>
/// The constraint chain Model ← TUpdateForm ← TCreateForm ← TEntity lets one form data context be
/// cast to Model, the create form or the update form as each step needs.
/// </summary>
public abstract class FormBase<TCodeBehind, TClient, TEntity, TCreateForm, TUpdateForm> : UserControl
	where TClient : ResilientHttpClient<TEntity, TCreateForm, TUpdateForm>
	where TEntity : TCreateForm
	where TCreateForm : TUpdateForm
	where TUpdateForm : Model
{
	/// <summary>
	/// Each property is registered with TCodeBehind as owner, and static fields exist per closed
	/// generic type, so each concrete form registers its own set.
	/// </summary>
	public static readonly DependencyProperty TitleProperty = DependencyProperty.Register(
		nameof(Title), typeof(string), typeof(TCodeBehind), new PropertyMetadata(default(string))
	);

	public static readonly DependencyProperty SubTitleProperty = DependencyProperty.Register(
		nameof(SubTitle), typeof(string), typeof(TCodeBehind), new PropertyMetadata(default(string))
	);

	public static readonly DependencyProperty DescriptionProperty = DependencyProperty.Register(
		nameof(Description), typeof(string), typeof(TCodeBehind), new PropertyMetadata(default(string))
	);

	public static readonly DependencyProperty TitleTextProperty = DependencyProperty.Register(
		nameof(TitleText), typeof(string), typeof(TCodeBehind), new PropertyMetadata(R.No_item_found)
	);

	/// <summary>
	/// Save swaps this to R.Saving___ while it runs and restores the previous value afterwards.
	/// </summary>
	public static readonly DependencyProperty ExecuteTextProperty = DependencyProperty.Register(
		nameof(ExecuteText), typeof(string), typeof(TCodeBehind), new PropertyMetadata(R.SAVE)
	);

	public static readonly DependencyProperty DescriptionTextProperty = DependencyProperty.Register(
		nameof(DescriptionText), typeof(string), typeof(TCodeBehind), new PropertyMetadata(default(string))
	);

	public static readonly DependencyProperty ActionTextProperty = DependencyProperty.Register(
		nameof(ActionText), typeof(string), typeof(TCodeBehind), new PropertyMetadata(default(string))
	);

	/// <summary>
	/// Save sets Loading while it runs and Ready when it ends, whether or not it succeeded.
	/// </summary>
	public static readonly DependencyProperty UxStateProperty = DependencyProperty.Register(
		nameof(UxState), typeof(UxState), typeof(TCodeBehind), new PropertyMetadata(UxState.Ready)
	);

	/// <summary>
	/// Count of validation errors currently reported; CanExecute allows the command only while it
	/// is zero.
	/// </summary>
	int _errors;
	/// <summary>
	/// File name chosen together with _imageStream in UploadFile; Save passes it to Upload for a
	/// new entity.
	/// </summary>
	string? _imageFileName;

	// ReSharper disable once InconsistentNaming
	private protected Stream? _imageStream;

	/// <summary>
	/// Setting DataContext to the control itself makes XAML bindings resolve against these
	/// properties; the tooltip follows Description one way.
	/// </summary>
	protected FormBase()
	{
		DataContext = this;
		SetBinding(ToolTipProperty,
			new Binding(nameof(Description))
			{
				Source = this,
				Mode   = BindingMode.OneWay
			});
	}

	protected string Title
	{
		get => (string)GetValue(TitleProperty);
		set => SetValue(TitleProperty, value);
	}

	protected string SubTitle
	{
		get => (string)GetValue(SubTitleProperty);
		set => SetValue(SubTitleProperty, value);
	}

	protected string Description
	{
		get => (string)GetValue(DescriptionProperty);
		set => SetValue(DescriptionProperty, value);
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
	/// Any exception in the add, upload or patch steps goes to onError, or App.ShowError if none is
	/// given; the finally block always restores UxState and ExecuteText.
	/// </summary>
	protected virtual async Task Save(FrameworkElement form, Action<Id>? onSuccess = null, Action<Exception>? onError = null)
	{
		// Captured before the change so the finally block can restore the caller's text, not the
		// default.
		var existingExecuteText = ExecuteText;
		try
		{
			WpfLogger.TrackClick(this);

			UxState     = UxState.Loading;
			ExecuteText = R.Saving___;

			// A data context that is not a Model raises an InvalidCastException, which the catch
			// below reports.
			var model    = (Model)form.DataContext;
			var entityId = model.Id;
			if (model.Id.IsEmpty)
			{
				var createFrom    = (TCreateForm)form.DataContext;
				var entity        = await App.Get<TClient>().AddAsync(createFrom);
				// If AddAsync returns null the id stays empty, so the image step is skipped and
				// onSuccess or Close receives the empty id.
				entityId = entity?.Id ?? entityId;

				if (_imageStream is not null && !entityId.IsEmpty)
				{
					var fileId = await Upload(_imageStream, _imageFileName!, createFrom.Kind(), entityId, EntityAction.Add);
					// A record copy of the create form; its runtime type is unchanged, so the cast
					// back to TCreateForm holds, and the original data context is not modified.
					var edit   = (TCreateForm)((Model)createFrom with { });
					edit.Id = entityId;
					edit.Reset();

					// Upload returns null on failure and SetImageId ignores null, so the patch
					// then goes out without an image id.
					SetImageId(edit, fileId);

					await App.Get<TClient>().PatchAsync(edit).NoThrow();

					// The buffered stream is released and cleared only on this path, after the
					// image was sent.
					await _imageStream.DisposeAsync();
					_imageStream = null;
				}
			}
			else
				await App.Get<TClient>().PatchAsync((TUpdateForm)form.DataContext);

			if (onSuccess is not null) onSuccess(entityId!);
			else
				Close(entityId);
		}
		catch (Exception ex)
		{
			if (onError is not null) onError(ex);
			else
				await App.ShowError(ex);
		}
		finally
		{
			UxState     = UxState.Ready;
			ExecuteText = existingExecuteText;
		}
	}

	protected virtual async void Upload_File_OnClick(object sender, RoutedEventArgs e)
	{
		await UploadFile
		(
			uploadedFileId =>
			{
				var model = ((FrameworkElement)sender).DataContext as Model;
				SetImageId(model, uploadedFileId);
			},
			queryFilterFunc: queryFilter =>
			{
				var model = (((FrameworkElement)sender).DataContext);

				// Schools attach the file to their organization; any other model with a non-empty
				// Id attaches it to itself, and a new model adds no entity, sending UploadFile to
				// local buffering.
				var organizationId =
					model is SchoolModel schoolModel
						? schoolModel.Organization.Id
						: model is SchoolCreateForm schoolCreate
							? schoolCreate.Organization.Id
							: model is SchoolUpdateForm schoolUpdate
								? schoolUpdate.Organization.Id
								: (Id?)null;

				if (organizationId is not null)
					queryFilter.With(organizationId, EntityKind.Of<OrganizationModel>());
				else if (model is IHaveId<Id> iHaveId && iHaveId.Id.IsNotEmpty)
					queryFilter.With(iHaveId.Id, model.GetType().Kind());
			}
		);
	}

	/// <summary>
	/// The first matching case wins, so a model implementing several of these interfaces gets only
	/// the earliest one set; a type matching none throws ArgumentOutOfRangeException.
	/// </summary>
	protected static void SetImageId(Model? model, Id? fileId)
	{
		if (model is null || !fileId.HasValue || fileId.IsEmpty()) return;

		switch (model)
		{
			// PhotoId here is not nullable, which is why the checked Value is taken.
			case IHavePhoto photo: photo.PhotoId                        = fileId.Value; break;
			case IHaveOptionalPhoto optionalPhoto: optionalPhoto.PhotoId = fileId; break;
			case IHaveLogo logo: logo.LogoId                            = fileId; break;
			case StudentCreateForm f: f.Account.Biometric.FaceId        = fileId; break;
			case IHaveAccountModel haveAccount: haveAccount.Account.Biometric.FaceId = fileId; break;
			case IHaveCreateAccount haveCreate: haveCreate.Account.Biometric.FaceId  = fileId; break;
			// Only this case tolerates a missing Account, leaving the model unchanged.
			case IHaveUpdateAccount haveUpdate:
				var biometric = haveUpdate.Account?.Biometric;
				if (biometric is not null) biometric.FaceId = fileId;
				break;
			case IHaveBiometric haveBiometric: haveBiometric.Biometric.FaceId = fileId; break;
			case SchoolModel schoolModel: schoolModel.Organization.LogoId    = fileId; break;
			case SchoolCreateForm schoolCreate: schoolCreate.Organization.LogoId = fileId; break;
			case SchoolUpdateForm schoolUpdate: schoolUpdate.Organization.LogoId = fileId; break;
			default: throw new ArgumentOutOfRangeException(R.Can_not_upload_file_for_model_of_type__0__.FormatWith(model.GetType()));
		}
	}

	protected async Task UploadFile(Action<Id> onUploaded, Action<QueryFilter>? queryFilterFunc)
	{
		WpfLogger.TrackClick(this);
		var queryFilter = new QueryFilter();
		// The filter starts with the workspace account's organization; queryFilterFunc may then
		// add an entity id.
		queryFilter.WithOrganization(App.Settings.Workspace.Account?.OrganizationId);

		queryFilterFunc?.Invoke(queryFilter);
		// Without an entity id there is nothing to attach the file to yet, so the image is only
		// held until Save creates the entity.
		if (queryFilter.EntityId.IsEmpty())
		{
			// A previously buffered image is released before a new selection replaces it.
			if (_imageStream is not null) await _imageStream.DisposeAsync();
			(_imageStream, _imageFileName) = OpenImageFileDialogStream();

			// Without an element named "_image", or when no file was picked, no preview is shown;
			// a picked stream is still kept for Save.
			if (FindName("_image") is not Image wpfImage || _imageStream is null)
				return;

			var bitmapImage = new BitmapImage();
			bitmapImage.BeginInit();
			// The preview reads from its own copy so _imageStream can be rewound for the later
			// upload; OnLoad makes EndInit read the copy fully.
			var imageStreamCopy = new MemoryStream();
			await _imageStream.CopyToAsync(imageStreamCopy);
			imageStreamCopy.Position = 0;
			_imageStream.Position    = 0;

			bitmapImage.StreamSource = imageStreamCopy;
			bitmapImage.CacheOption  = BitmapCacheOption.OnLoad;
			bitmapImage.EndInit();
			wpfImage.Source = bitmapImage;
			return;
		}

		// With an entity id known, the file is uploaded at once with the filter's organization,
		// entity id and entity kind.
		var fileInfo = OpenImageFileDialog();

		if (fileInfo is null) return;

		var fileId = await App.Get<FileClient>().Upload(new Uri(fileInfo.FullName),
				                    fileMedia: e =>
				                    {
					                    e.OrganizationId = queryFilter.OrganizationId;
					                    e.EntityId       = queryFilter.EntityId;
					                    e.Entity         = queryFilter.Entity;
				                    })
		     .NoThrow();

		onUploaded(fileId);
	}

	/// <summary>
	/// Returns the uploaded file's id, or null after showing the error, so Save continues without
	/// an image.
	/// </summary>
	protected async Task<Id?> Upload(Stream stream, string fileName, EntityKind entityKind, Id? entityId, EntityAction action)
	{
		try
		{
			var result = await App.Get<FileClient>().Upload(stream, fileName,
			                                                media: e =>
			                                                {
				                                                e.WithOrganization(App.Settings.Workspace.Account!.OrganizationId);
				                                                e.With(entityId, entityKind, action);
			                                                });
			return result;
		}
		catch (Exception ex)
		{
			await App.ShowError(ex);
		}

		return null;
	}

	protected virtual void Executed(object sender, ExecutedRoutedEventArgs e)
	{
		App.CloseForm(this);
	}

	/// <summary>
	/// Marked handled so the command state comes only from this error count.
	/// </summary>
	protected virtual void CanExecute(object sender, CanExecuteRoutedEventArgs e)
	{
		e.CanExecute = _errors == 0;
		e.Handled    = true;
	}

	/// <summary>
	/// Every removal is counted as a decrement, so the count stays correct only if each removal
	/// follows a matching Added.
	/// </summary>
	protected virtual void Validation_Error(object sender, ValidationErrorEventArgs e)
	{
		if (e.Action == ValidationErrorEventAction.Added) _errors++;
		else
			_errors--;
	}

	/// <summary>
	/// Save calls this with the saved entity id when no onSuccess callback is given, passing it on
	/// to App.CloseForm.
	/// </summary>
	protected virtual void Close(object? parameter)
	{
		App.CloseForm(this, parameter);
	}

	protected virtual void Close() => App.CloseForm(this);

	protected virtual void Close(object sender, RoutedEventArgs e) => App.CloseForm(this);
}
