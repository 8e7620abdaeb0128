/*
 * Lists students filtered by status, enrolment and search text, and checks once whether e-mail is
 * set up. Changes to the search box or to any of the three toggles are throttled to half a second
 * and then run the query. The query reads the toggles through Status and _showEnrolled at run
 * time. After each query, the empty-state texts depend on whether a search was active.
 */
using galneTra.App.Sdk.Communication;
using galneTra.App.Sdk.Schools;
using galneTra.Platform;
using galneTra.Platform.Models.Groups.Enums;
using galneTra.Platform.Models.Shared.Enums;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.ViewModels.Students;
using ReactiveUI;
using System.Reactive.Linq;

namespace galneTra.UI.Desktop.ViewModels;

public sealed class StudentsViewModel : ReactiveListView<StudentModel>
{
    private string? _searchText;
    private bool _showAdmitted = true;
    private bool _showCandidates = true;
    private bool _showEnrolled = true;
    private bool _isEmailConfigured;

    public StudentsViewModel()
    {
        #region Variables

        Title = Lang.Students;
        ActionText = Lang.New_Student;
        UxState = UxState.Loading;

        // With the defaults (all toggles on), this asks for Admitted and Candidate students with
        // Current enrolment. With ShowEnrolled off, it asks for Pending instead.
        Command = Of(() => App.GetOrDefault<StudentClient>().Query(Status.ToArray(),
                _showEnrolled ? EnrollmentStatus.Current : EnrollmentStatus.Pending,
                App.Settings.Account.SchoolId,
                args => args.Search = SearchText)
            , onCompleted: () =>
            {
                // Only a Check state with a non-empty search shows the no-match message and clears
                // the action. Every other outcome shows the general empty state with the Excel
                // import action.
                if (UxState ==UxState.Check && !_searchText.IsEmpty())
                {
                    TitleText = Lang.No_students_found;
                    DescriptionText = Lang.Try_to_search_with_a_different_keyword_;
                    ActionText = string.Empty;
                }
                else
                {
                    TitleText = Lang.No_Students_Yet__;
                    DescriptionText = string.Format(Lang.Once_you_register_students__0_you_ll_see_them_here_,
                        Environment.NewLine);
                    ActionText = Lang.Import_From_Excel;
                }
            });

        #endregion

        var clientIsconfigured = App.Get<EmailClient>().IsConfigured().ToCommand();

        // The handler is attached before Execute runs at the end of the constructor, so the single
        // result lands in IsEmailConfigured.
        clientIsconfigured.OnExecute(async e => IsEmailConfigured = e);

        this.WhenAnyValue(e => e.SearchText, e => e.ShowCandidates, e => e.ShowAdmitted, e => e.ShowEnrolled)
            .Throttle(TimeSpan.FromMilliseconds(500), RxApp.MainThreadScheduler)
            .Select(_ => Unit.Default)
            .InvokeCommand(Command);

        clientIsconfigured.Execute().Subscribe();
    }

    List<StudentStatus> Status
    {
        get
        {
            // With admitted off and candidates on, this gives [Candidate]; with both off, it gives
            // an empty list.
            var status = new List<StudentStatus>();
            if (_showAdmitted) status.Add(StudentStatus.Admitted);
            if (_showCandidates) status.Add(StudentStatus.Candidate);
            return status;
        }
    }

    public string? SearchText
    {
        get => _searchText;
        set => this.RaiseAndSetIfChanged(ref _searchText, value);
    }

    public bool ShowAdmitted
    {
        get => _showAdmitted;
        set => this.RaiseAndSetIfChanged(ref _showAdmitted, value);
    }

    public bool IsEmailConfigured
    {
        get => _isEmailConfigured;
        set => this.RaiseAndSetIfChanged(ref _isEmailConfigured, value);
    }

    public bool ShowCandidates
    {
        get => _showCandidates;
        set
        {
            _showEnrolled = false;
            this.RaisePropertyChanged(nameof(ShowEnrolled));
            this.RaiseAndSetIfChanged(ref _showCandidates, value);
        }
    }

    public bool ShowEnrolled
    {
        get => _showEnrolled;
        // Any assignment also forces admitted on and candidates off by writing their fields
        // directly, without a change notification for them.
        set
        {
            _showAdmitted = true;
            _showCandidates = false;
            this.RaiseAndSetIfChanged(ref _showEnrolled, value);
        }
    }

    public async void OnNotify(EventArgs args)
    {
    }
}
