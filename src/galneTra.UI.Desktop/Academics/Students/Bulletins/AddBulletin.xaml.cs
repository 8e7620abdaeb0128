/*
 * Builds a report-card preview for one or more student enrollments. The constructor loads the
 * campaign's terms. Once they have all arrived, it fills the term, activity, subject, model and
 * option pickers from separate server queries. Each picker handler stores the user's choice and
 * calls Render. Render turns the current choices into query filters through BuildQueryFilters and
 * requests JPEG pages of the "Student.ReportCard" report. Executed passes the same filters to a
 * download.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Media.Imaging;
using galneTra.Academics.ViewModels;
using galneTra.Academics.ViewModels.Admissions.Enrollments;
using galneTra.Academics.ViewModels.Admissions.Enrollments.Forms;
using galneTra.Academics.ViewModels.Reports;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Academics.ViewModels.Studies.Activities;
using galneTra.Academics.ViewModels.Studies.Courses;
using galneTra.Academics.WPF.Shared.Logging;
using galneTra.App.Sdk.Campaigns;
using galneTra.App.Sdk.Finances;
using galneTra.App.Sdk.Security;
using galneTra.App.Sdk.Studies;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.Standard.Models.Security;
using galneTra.Platform.Standard.Models.Shared.Enums;
using galneTra.Platform.ViewModels.Organizations.Campaigns;
using galneTra.Platform.ViewModels.Organizations.Campaigns.Terms;
using galneTra.Platform.ViewModels.Security.Accounts;
using galneTra.Platform.ViewModels.Security.Accounts.Forms;
using galneTra.UI.Desktop.Shared.Components.Controls;
using galneTra.UI.Desktop.Shared.Components.Controls.Base;
using galneTra.UI.Desktop.Shared.Extensions;
using Humanizer;
using CheckBox = System.Windows.Controls.CheckBox;

namespace galneTra.UI.Desktop.Academics.Students.Bulletins;

public partial class AddBulletin : FormBase<AddBulletin, AccountClient, AccountModel, AccountCreateForm, AccountUpdateForm>
{
	private readonly ObservableCollection<SelectableListItem<CourseModel>> _subjectItems = [];
	private readonly ObservableCollection<SelectableListItem<ActivityModel>> _activityItems = [];
	/// <summary>
	/// Keyed by each report option's Value. Every option starts as true when the report descriptor
	/// loads, and the option checkboxes change the values after that.
	/// </summary>
	private readonly Dictionary<string, bool> _optionStates = new Dictionary<string, bool>();
	/// <summary>
	/// The first enrollment in the list. Its campaign, group and full name stand for the whole
	/// selection.
	/// </summary>
	private readonly EnrollmentModel _enrollment;
	private readonly List<EnrollmentModel> _enrollments;
	private List<TermModel> _allTerms = [];
	private CampaignModel? _campaign;
	private List<string> _supportedModels = [];
	private TermModel? _term;
	private string? _selectedModel;
	/// <summary>
	/// Generation counter for Render. Only the most recent request may change the image or the
	/// state.
	/// </summary>
	private int _renderVersion;

	public AddBulletin(List<EnrollmentModel>? enrollments)
	{
		InitializeComponent();
		WpfLogger.TrackPageView(this);

		// With nothing to report on, the form closes at once, and the readonly enrollment fields
		// are left unset.
		if (enrollments == null || enrollments.Count == 0)
		{
			App.ShowAlert(R.No_student_found);
			App.CloseForm(this);
			return;
		}

		_enrollment = enrollments.First();
		_enrollments = enrollments;
		Title = R.Student_Report_Card;
		_state.UxState = UxState.None;

		App.Run<TermModel>(() => App.Get<CampaignClient>().Terms(_enrollment.CampaignId), term =>
			{
				_allTerms.Add(term);
			},
			() =>
			{
				// Runs after all terms have streamed in. Without a term that has already started
				// there is nothing to grade, so the form explains why and closes.
				if (!_allTerms.Any(e => e.StartOn <= DateTime.Now))
				{
					// Here no term has started yet, so the earliest StartOn is the term that
					// starts next. Without any terms, the message asks for terms to be added
					// instead.
					var nextStarted = _allTerms.OrderBy(e => e.StartOn).FirstOrDefault();
					var baseMessage = string.Format(R.There_isn_t_any__0__term_that_is_started_, _campaign?.Name);
					var detail = nextStarted is null
						? string.Format(R.Please_add_terms_to__0__first_, _campaign?.Name)
						: $"{Environment.NewLine}{string.Format(R.The_term__0__starts__1__, nextStarted.Name, nextStarted.StartOn.GetValueOrDefault().Humanize())}";

					App.ShowError(baseMessage + detail);
					App.CloseForm(this);
					return;
				}

				// From here on only started terms are kept, ordered by EndsOn, so the picker lists
				// them from the earliest end to the latest.
				_allTerms = _allTerms.Where(e => e.StartOn <= DateTime.Now).OrderBy(e => e.EndsOn).ToList();
				_terms.ItemsSource = _allTerms.ToObservableDictionary(e => (object?)e.Id, e => e.Name);
				_activities.ItemsSource = _activityItems;

				App.Run<ActivityModel>(
					() => App.Get<ActivityClient>().All(e => { e.SchoolId = App.Settings.Workspace.SchoolId; }), activity =>
					{
						// Each activity, and each course below, is added already selected, so the
						// first preview covers everything.
						var item = new SelectableListItem<ActivityModel>(activity, true);
						_activityItems.Add(item);
					});

				_subjects.ItemsSource = _subjectItems;

				App.Run<CourseModel>(() => App.Get<CourseClient>().Query(e => { e.GroupId = _enrollment.GroupId; }), course =>
				{
					var item = new SelectableListItem<CourseModel>(course, true);
					_subjectItems.Add(item);
				});

				App.Run<ReportDescriptor>(
					async () => await App.Get<ReportingClient>().Get("Student.ReportCard"),
					descriptor =>
					{
						// The first supported model becomes the default, which
						// Models_OnSelectionChanged also falls back to.
						_supportedModels = descriptor.SupportedModels?.ToList() ?? [];
						_selectedModel = _supportedModels.FirstOrDefault();
						_models.ItemsSource = _supportedModels.ToObservableDictionary(e => (object?)e, e => e);

						var options = descriptor.SupportedOptions ?? [];
						foreach (var option in options)
							_optionStates[option.Value] = true;

						_options.ItemsSource = options;
					});

				App.Run<CampaignModel>(
					async () => await App.Get<CampaignClient>().ByIdAsync(_enrollment.CampaignId),
					campaign =>
					{
						_campaign = campaign;
						// The default term is the started term with the latest EndsOn. Until _term
						// is set, BuildQueryFilters returns nothing and Render does nothing.
						_term = _allTerms.OrderByDescending(e => e.EndsOn).FirstOrDefault();
						SubTitle = _enrollment.FullName;
						_state.UxState = UxState.Loading;
					});
			});
	}

	private void Render()
	{
		var queryFilters = BuildQueryFilters();

		// An empty filter set means a term, subject, activity or enrollment is missing, so the
		// current preview stays as it is.
		if (queryFilters.IsEmpty())
			return;

		_state.UxState = UxState.None;
		_bulletin_image.Source = null;
		// Incrementing here makes every callback from an earlier request stale.
		var version = ++_renderVersion;

		App.Run<byte[]>(
			() => App.Get<ReportingClient>().GeneratePages("Student.ReportCard", queryFilters, query => { query.Format = FileFormat.Jpeg; }),
			pageBytes =>
			{
				// Pages from an older request and empty payloads are ignored.
				if (version != _renderVersion || pageBytes is not { Length: > 0 })
					return;

				// Only the first page received is shown. Later pages of the same request are
				// dropped.
				if (_bulletin_image.Source != null)
					return;

				var bitmap = new BitmapImage();
				bitmap.BeginInit();
				bitmap.StreamSource = new MemoryStream(pageBytes);
				bitmap.EndInit();
				_bulletin_image.Source = bitmap;
				_state.TitleText = string.Empty;
				_state.UxState = UxState.Success;
			},
			() =>
			{
				// Runs when the stream ends. If the current request produced no page, the form
				// shows "no data" instead of leaving an empty image.
				if (version == _renderVersion && _state.UxState != UxState.Success)
				{
					_bulletin_image.Source = null;
					_state.TitleText = R.No_data;
					_state.UxState = UxState.Loading;
				}
			});
	}

	private Action<QueryFilter>[] BuildQueryFilters()
	{
		// A single enrollment reuses _enrollment, so the IDs match the first list entry either
		// way.
		var enrollmentIds = _enrollments.Count == 1
			? [_enrollment.Id]
			: _enrollments.Select(e => e.Id).ToArray();

		if (enrollmentIds.IsEmpty()
		    || _subjectItems.Where(e => e.Selected).IsEmpty()
		    || _activityItems.Where(e => e.Selected).IsEmpty()
		    || _term is null)
			return [];

		// These lambdas read _term, _selectedModel and the selected items when they are applied,
		// not when the list is built. Five fixed filters come first, followed by one per report
		// option.
		var filters = new List<Action<QueryFilter>>(5)
		{
			e => e.TeamId = _term.Id,
			e => e.Search = _selectedModel!,
			e => e.Set(enrollmentIds.ToArray(), "EnrollmentIds"),
			e => e.Set(_subjectItems.Where(v => v.Selected).Select(v => v.Item.Id).ToArray(), "DisciplineIds"),
			e => e.Set(_activityItems.Where(v => v.Selected).Select(v => v.Item.Id).ToArray(), "ActivityIds")
		};

		foreach (var (optionKey, optionValue) in _optionStates)
		{
			var key = optionKey;
			var value = optionValue;
			// Each option is sent under its own key with its true or false state.
			filters.Add(e => e.Set(value, key));
		}

		return filters.ToArray();
	}

	protected override void Executed(object sender, System.Windows.Input.ExecutedRoutedEventArgs a)
	{
		WpfLogger.TrackClick(this);
		// Downloads with the same filters as the preview and uses the subtitle, the student's full
		// name, as the label.
		this.DownloadReport(SubTitle, "Student.ReportCard", _selectedModel!, BuildQueryFilters());
	}

	private void Terms_OnSelectionChanged(object? sender, EventArgs arg)
	{
		WpfLogger.TrackClick(this);

		// Before the default term is set, any selection change falls back to the latest-ending
		// term. After that, the picker's selected value is converted to an Id and looked up.
		_term = _term is null
			? _allTerms.OrderByDescending(e => e.EndsOn).FirstOrDefault()
			: _allTerms.FirstOrDefault(v => v.Id == (Id)_terms.SelectedValue.ToString());

		Render();
	}

	private void Option_OnChecked(object? sender, System.Windows.RoutedEventArgs a)
	{
		WpfLogger.TrackClick(this);

		// Each option checkbox carries its option key in Tag. Other senders are ignored.
		if (sender is not CheckBox { Tag: string optionKey } checkBox)
			return;

		_optionStates[optionKey] = checkBox.IsChecked ?? false;
		Render();
	}

	private void Models_OnSelectionChanged(object? sender, EventArgs arg)
	{
		WpfLogger.TrackClick(this);
		// If the picker has no selection, the first supported model is used.
		_selectedModel = _models.SelectedValue?.ToString() ?? _supportedModels.FirstOrDefault();
		Render();
	}

	private void Subject_OnChecked(object? sender, System.Windows.RoutedEventArgs a)
	{
		WpfLogger.TrackClick(this);
		Render();
	}

	private void Subject_OnMoved(object? sender, OrderChangedEventArgs e)
	{
		WpfLogger.TrackClick(this);
		// Re-renders after the subject list reports a change in order.
		Render();
	}

	private void Activities_OnChecked(object? sender, System.Windows.RoutedEventArgs a)
	{
		WpfLogger.TrackClick(this);
		Render();
	}

	private void Activities_OnMoved(object? sender, OrderChangedEventArgs e)
	{
		WpfLogger.TrackClick(this);
		// Re-renders after the activity list reports a change in order.
		Render();
	}
}
