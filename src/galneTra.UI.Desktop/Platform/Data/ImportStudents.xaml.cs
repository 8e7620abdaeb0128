/*
 * Lets the user pick an Excel workbook, choose a sheet and header row, match sheet columns to
 * student fields, and import each row as a student, optionally enrolling it in a group for a
 * campaign. Picking a file creates an XlsImporter and lists its sheets. Changes to the selected
 * sheet or header row feed throttled reactive subscriptions that reload the row range, header
 * columns and row list. Slow importer calls run through Task.Run and write back to bound
 * properties through Dispatcher.InvokeAsync. Executed configures the importer and hands it, with
 * ImportStudentAsync and a completion callback, to App.ShowProgress. Errors from the importer and
 * from the server gather in one shared ImportResult.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Reactive.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CommunityToolkit.Mvvm.ComponentModel;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Academics.ViewModels.Students;
using galneTra.Academics.WPF.Import;
using galneTra.Academics.WPF.Shared.Logging;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.Standard.Models.Shared.Enums;
using galneTra.Platform.ViewModels.Security.Accounts.Forms;
using galneTra.Platform.ViewModels.Shared.Addresses;
using galneTra.UI.Desktop.Shared.Extensions.Reactive;
using QuestPDF.Fluent;

namespace galneTra.UI.Desktop.Platform.Data;

[INotifyPropertyChanged]
public partial class ImportStudents : UserControl, IDisposable
{
    /// <summary>
    /// Collects errors from two sources: the importer's error callback (row, column, message) and
    /// ImportStudentAsync (row only). ImportResultView shows them after the import.
    /// </summary>
    private readonly ImportResult _importResult = new ImportResult();
    private readonly Id            _campaignId;
    /// <summary>
    /// With the default value, IsEmpty makes ImportStudentAsync only save students and not enroll
    /// them.
    /// </summary>
    private readonly Id            _groupId;

    /// <summary>
    /// Stays null until a file is chosen, and UpdateRowsList and UpdateHeaderRow return early while
    /// it is null. Each file selection creates a new one.
    /// </summary>
    private XlsImporter<StudentModel> _importer;
    private int                       _selectedEndRow;
    private int                       _selectedHeaderRow;
    private int                       _selectedStartRow;
    private string                    _selectedSheet;

    /// <summary>
    /// Starts with the Lang.None placeholder, and OnSheet_SelectionChanged ignores that value.
    /// </summary>
    private ObservableCollection<string> _sheets = new ObservableCollection<string> { Lang.None };

    /// <summary>
    /// Pairs header text with its column number; the placeholder's number is 0. CanExecute needs
    /// more than this one entry, so import stays disabled until real headers load.
    /// </summary>
    private ObservableCollection<KeyValuePair<string, int>> _headerColumns = new ObservableCollection<KeyValuePair<string, int>>
    {
        new KeyValuePair<string, int>(Lang.None, 0)
    };

    private ObservableCollection<KeyValuePair<string, int>> _rowsList = new ObservableCollection<KeyValuePair<string, int>>
    {
        new KeyValuePair<string, int>(Lang.None, 0)
    };

    public ImportStudents(Id campaignId = default, Id groupId = default)
    {
        _campaignId = campaignId;
        _groupId    = groupId;

        InitializeComponent();

        WpfLogger.TrackPageView(this);

        // DistinctUntilChanged drops repeated values and Throttle waits for 100 ms of quiet on the
        // task pool. A burst of sheet changes therefore causes only one reload.
        this.OnChanged(e => e.SelectedSheet)
           .DistinctUntilChanged()
           .Throttle(TimeSpan.FromMilliseconds(100), ReactiveUI.RxSchedulers.TaskpoolScheduler)
           .Subscribe(OnSheet_SelectionChanged);

        // OnSheet_SelectionChanged sets SelectedHeaderRow twice in quick succession, so after its
        // explicit UpdateHeaderRow call this subscription may run one more reload for the final
        // value.
        this.OnChanged(e => e.SelectedHeaderRow)
           .DistinctUntilChanged()
           .Throttle(TimeSpan.FromMilliseconds(100), ReactiveUI.RxSchedulers.TaskpoolScheduler)
           .Subscribe(UpdateHeaderRow);
    }

    private async void Open_File_SelectorOnChanged(object sender, string fileName)
    {
        // Errors the importer reports while reading cells go straight into _importResult, keeping
        // their row and column.
        _importer = new XlsImporter<StudentModel>(fileName, error => _importResult.AddError(error.rowNumber, error.columnNumber, error.error));

        await Task.Run(async () =>
        {
            var sheet = await _importer.GetSheets();

            await Dispatcher.InvokeAsync(() =>
            {
                Sheets = sheet.ToObservableCollection();

                // Selecting the first sheet raises SelectedSheet, which starts the sheet
                // subscription.
                SelectedSheet = Sheets.FirstOrDefault();
            });
        });
    }

    private async void OnSheet_SelectionChanged()
    {
        // Reads the combo box itself rather than SelectedSheet, and skips the placeholder so the
        // importer is never pointed at a sheet named Lang.None.
        if (_sheet_name.SelectedValue is not string sheet || sheet == Lang.None)
        {
            return;
        }

        _importer.WithSheetName(sheet.ToString());

        // Resets the rows to 1 so numbers from the previous sheet are not kept while the new range
        // loads.
        SelectedStartRow  = 1;
        SelectedHeaderRow = 1;
        SelectedEndRow    = 1;

        await Task.Run(async () =>
        {
            var (startRow, endRow) = await _importer.GetRowsRange();

            await Dispatcher.InvokeAsync(() =>
            {
                // The header row starts at the first used row, and UpdateHeaderRow then moves the
                // start row below it. Example: a range of (3, 40) gives header 3, start 4 and end
                // 40.
                SelectedStartRow  = startRow;
                SelectedHeaderRow = startRow;
                SelectedEndRow    = endRow;

                UpdateHeaderRow();
                UpdateRowsList();
            });
        });
    }

    private async void UpdateRowsList()
    {
        if (_importer is null)
        {
            return;
        }

        await Task.Run(async () =>
        {
            // The new list gets the placeholder first, and Union drops any pair equal to an
            // earlier one in both text and number.
            var rows = await _importer.GetAllRows();

            var rowsList = new List<KeyValuePair<string, int>>
            {
                new KeyValuePair<string, int>(Lang.None, 0)
            };

            await Dispatcher.InvokeAsync(() => 
            {
                RowsList = rowsList.Union(rows)
                                   .ToObservableCollection();
            });
        });
    }
    
    private async void UpdateHeaderRow()
    {
        if (_importer is null)
        {
            return;
        }

        await Task.Run(async () =>
        {
            var headerColumns = new List<KeyValuePair<string, int>>
            {
                new KeyValuePair<string, int>(Lang.None, 0)
            };

            // Reads SelectedHeaderRow on the background thread, so the headers come from whatever
            // row is set when the task runs.
            var headers = await _importer.GetHeaders(SelectedHeaderRow);

            await Dispatcher.InvokeAsync(() =>
            {
                // The data begins right after the header: header 5 gives start 6, and header 0
                // gives start 1.
                SelectedStartRow = Math.Max(SelectedHeaderRow + 1, 1);
                
                HeaderColumns = headerColumns.Union(headers)
                                             .ToObservableCollection();

                // Must run after HeaderColumns is replaced, because it reads the new list.
                MapColumns();
            });
            
            // Runs after the awaited dispatcher call, so it logs the list just assigned.
            WpfLogger.TrackEvent(this, nameof(Open_File_SelectorOnChanged), ("HeaderColumns", string.Join(",", HeaderColumns)));
        });
    }

    /// <summary>
    /// Each field's combo box gets the header list and preselects the first header whose lowercased
    /// text contains that field's keyword. With no match, FirstOrDefault yields a default pair
    /// whose Value is 0, which selects the placeholder. Keywords used without ToLower, such as
    /// R.first, only match if the resource is already lowercase.
    /// </summary>
    private void MapColumns()
    {
        _first_name.ItemsSource    = HeaderColumns;
        _first_name.SelectedValue  = HeaderColumns.FirstOrDefault(c => c.Key.ToLower().Contains(R.first)).Value;

        _last_name.ItemsSource   = HeaderColumns;
        _last_name.SelectedValue = HeaderColumns.FirstOrDefault(c => c.Key.ToLower().Contains(R.last)).Value;

        _title.ItemsSource                                  = HeaderColumns;
        // The title column can match either a gender keyword or a title keyword.
        _title.SelectedValue                                = HeaderColumns.FirstOrDefault(c => c.Key.ToLower().Contains(Lang.Gender.ToLower()) || c.Key.ToLower().Contains(R.Title.ToLower())).Value;

        _identity_number.ItemsSource   = HeaderColumns;
        _identity_number.SelectedValue = HeaderColumns.FirstOrDefault(c => c.Key.ToLower().Contains(R.identity)).Value;

        _number.ItemsSource   = HeaderColumns;
        _number.SelectedValue = HeaderColumns.FirstOrDefault(c => c.Key.ToLower().Contains(R.Matricule.ToLower()) || c.Key.ToLower().Contains(R.StudentNumber.ToLower())).Value;

        _birth_date.ItemsSource   = HeaderColumns;
        _birth_date.SelectedValue = HeaderColumns.FirstOrDefault(c => c.Key.ToLower().Contains(R.birth)).Value;
        
        _birth_place.ItemsSource   = HeaderColumns;
        _birth_place.SelectedValue = HeaderColumns.FirstOrDefault(c => c.Key.ToLower().Contains(R.place)).Value;

        _phone.ItemsSource    = HeaderColumns;
        _phone.SelectedValue  = HeaderColumns.FirstOrDefault(c => c.Key.ToLower().Contains(Lang.Phone_Number.ToLower())).Value;

        _email.ItemsSource    = HeaderColumns;
        _email.SelectedValue  = HeaderColumns.FirstOrDefault(c => c.Key.ToLower().Contains(Lang.Email.ToLower())).Value;

        _line1.ItemsSource    = HeaderColumns;
        _line1.SelectedValue  = HeaderColumns.FirstOrDefault(c => c.Key.ToLower().Contains(R.LineU) || c.Key.ToLower().Contains(Lang.Address.ToLower())).Value;
    }

    private async void Executed(object sender, ExecutedRoutedEventArgs a)
    {
        try
        {
            if (_open_file_selector.FileName.IsEmpty())
            {
                await App.ShowError(R.Please_select_an_excel_file);

                return;
            }

            // Each mapping takes the column number from its combo box; a selection that is not an
            // int becomes null.
            await App.ShowProgress(_importer!.WithHeaderRow(_selectedHeaderRow)
                                            .WithStartRow(_selectedStartRow)
                                            .WithEndRow(_selectedEndRow)
                                            .Map(e => e.Account.FirstName,   options => options.ColumnNumber(_first_name.SelectedValue as int?))
                                            .Map(e => e.Account.LastName,    options => options.ColumnNumber(_last_name.SelectedValue as int?))
                                            .Map(e => e.Account.Gender,   options => options.ColumnNumber(_title.SelectedValue as int?)
                                                                                            .ValueConverter(s => s.GetString().ToLower().Contains(Lang.Female.ToLower())   ? Gender.Female
                                                                                                               : s.GetString().ToLower().Contains(Lang.Male.ToLower())     ? Gender.Male
                                                                                                               : s.GetString().ToLower().Contains(R.Masculin.ToLower())    ? Gender.Male
                                                                                                               : s.GetString().ToLower().Contains(R.Feminine.ToLower())    ? Gender.Female
                                                                                                               : s.GetString().ToLower().Contains(R.Mr.ToLower())          ? Gender.Male
                                                                                                               : s.GetString().ToLower().Contains(R.Mme.ToLower())         ? Gender.Female
                                                                                                               : Gender.Default))
                                            .Map(e => e.Account.Email,       options => options.ColumnNumber(_email.SelectedValue as int?))
                                            .Map(e => e.Account.Number,      options => options.ColumnNumber(_identity_number.SelectedValue as int?))
                                            .Map(e => e.Number,              options => options.ColumnNumber(_number.SelectedValue as int?))
                                            .Map(e => e.Account.DateOfBirth, options => options.ColumnNumber(_birth_date.SelectedValue as int?))
                                            .Map(e => e.Account.PlaceOfBirth, options => options.ColumnNumber(_birth_place.SelectedValue as int?))
                                            .Map(e => e.Account.Address.Phone, options => options.ColumnNumber(_phone.SelectedValue as int?))
                                            .Map(e => e.Account.Address.Street, options => options.ColumnNumber(_line1.SelectedValue as int?))

                                            .Build(() => new StudentModel()
                                            {
                                                Account = new()
                                                {
                                                    Biometric = new(),
                                                    Address   = new AddressModel()
                                                }
                                            }),

                                     ImportStudentAsync, ImportStudents, R.Importing_students____, _selectedEndRow - _selectedStartRow + 1, GetType().Name);

            // Closes this form whatever the count. A positive count opens the collected results;
            // zero shows a hint that the sheet may hold tables or charts.
            async void ImportStudents(int count)
            {
                WpfLogger.TrackEvent(this, nameof(XlsImporter<StudentModel>), (nameof(ImportStudents), count.ToString()));

                if (count > 0)
                {
                    App.CloseForm(this);

                    await Dispatcher.InvokeAsync(() => App.ShowForm(new ImportResultView().With(_importResult)));
                }
                else
                {
                    App.CloseForm(this);

                    await App.ShowError(R.No_record_found__please_ensure_that_your_sheet_does_not_contain_complex_data_type_like_tables_and_charts_);
                }
            }
        }
        catch (Exception e)
        {
            // Any failure while setting up or running the import is shown as an error instead of
            // escaping this async void handler.
            await App.ShowError(e, true);
        }
    }

    /// <summary>
    /// Saves one row's student and, when the screen was opened for a group, enrolls it there for the campaign; a row the server
    /// refuses goes to the import result with the server's error.
    /// </summary>
    private async Task<bool> ImportStudentAsync((int rowNumber, StudentModel model) row, MaterialForms.Tasks.ProgressController controller)
    {
        try
        {
            // The student is saved first because the enrollment needs the Id the server returns.
            var studentId = (await App.Get<galneTra.App.Sdk.Schools.StudentClient>().AddAsync(row.model)).Id;
            if (!_groupId.IsEmpty)
                await App.Get<galneTra.App.Sdk.Admissions.EnrollmentClient>().AddAsync(new galneTra.Academics.ViewModels.Admissions.Enrollments.Forms.EnrollmentCreateForm
                {
                    StudentId = studentId, GroupId = _groupId, CampaignId = _campaignId
                });
            return true;
        }
        catch (Exception e)
        {
            // The column is null because the failure concerns the whole row. This catch also
            // covers a failed enrollment, after the student may already be saved.
            _importResult.AddError(row.rowNumber, null, Shared.Extensions.Middlewares.MessagingHandler.ToError(e));
            return false;
        }
    }

    public ObservableCollection<string> Sheets
    {
        get => _sheets;
        // SetProperty raises change notifications, which drive both the XAML bindings and the
        // OnChanged subscriptions in the constructor.
        set => SetProperty(ref _sheets, value);
    }

    public ObservableCollection<KeyValuePair<string, int>> HeaderColumns
    {
        get => _headerColumns;
        set => SetProperty(ref _headerColumns, value);
    }

    public ObservableCollection<KeyValuePair<string, int>> RowsList
    {
        get => _rowsList;
        set => SetProperty(ref _rowsList, value);
    }
    
    public string SelectedSheet
    {
        // Reports the placeholder until a sheet has been set.
        get => _selectedSheet ?? Lang.None;
        set => SetProperty(ref _selectedSheet, value);
    }

    public int SelectedHeaderRow
    {
        get => _selectedHeaderRow;
        set => SetProperty(ref _selectedHeaderRow, value);
    }
    
    public int SelectedStartRow
    {
        get => _selectedStartRow;
        set => SetProperty(ref _selectedStartRow, value);
    }
    
    public int SelectedEndRow
    {
        get => _selectedEndRow;
        set => SetProperty(ref _selectedEndRow, value);
    }
    
    
    private void CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
        // Needs a chosen file and at least one header besides the placeholder. Handled stops the
        // query from routing further.
        e.CanExecute = !_open_file_selector.FileName.IsEmpty() && HeaderColumns.Count > 1;

        e.Handled = true;
    }

    public object ViewModel
    {
        // The control is its own view model, and replacing it is not supported.
        get => this;
        set => throw new NotSupportedException();
    }

    public void Dispose()
    {
        // Only an importer that was created is released.
        _importer?.Dispose();
    }
}
