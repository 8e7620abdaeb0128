/*
 * Drives a spreadsheet import dialog whose handlers share one XlsImporter. Choosing a file creates
 * the importer, lists its sheets and selects the first one. Selecting a sheet fills the column and
 * row lists, resets the header, start and end rows, and re-guesses a column for each student
 * field. The Save command is enabled once a file is chosen and real columns exist. It configures
 * the same importer with the chosen rows and mappings, then saves each row as a student plus an
 * enrollment. A file must therefore be chosen before a sheet or the import, and Dispose releases
 * the importer.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using ClosedXML.Excel;
using galneTra.Platform.Geo.Standard;
using galneTra.Platform.Models.Shared.Enums;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.ViewModels.Admissions.Enrollments;
using galneTra.Platform.ViewModels.Students;
using galneTra.Platform.WPF.Import;
using galneTra.Platform.WPF.Shared.Telemetry;
using MaterialForms.Tasks;

namespace galneTra.UI.Desktop.Views.Data
{
   public partial class ImportStudents : IDisposable, INotifyPropertyChanged
   {
      /// <summary>
      /// Stay default when the caller gives no ids, and are copied into every enrollment saved by
      /// Executed.
      /// </summary>
      private readonly Id _campaignId;
      private readonly Id _groupId;
      private readonly ImportResult _importResult = new ImportResult();
      /// <summary>
      /// Stays null until a file is chosen and is replaced for each newly chosen file.
      /// </summary>
      private XlsImporter<StudentModel> _importer;

      /// <summary>
      /// Pairs each header text with its column number; the Lang.None entry with 0 lets a field
      /// stay unmapped, which is why CanExecute needs more than one entry.
      /// </summary>
      private ObservableCollection<KeyValuePair<string, int>> _columns = new ObservableCollection<KeyValuePair<string, int>>
      {
         new KeyValuePair<string, int>(Lang.None, 0)
      };

      private int _selectedEndRow;
      private int _selectedHeaderRow;

      private string _selectedSheet;

      private int _selectedStartRow;

      /// <summary>
      /// Starts with a Lang.None placeholder so the sheet box has an item before any file is
      /// opened.
      /// </summary>
      private ObservableCollection<string> _sheets = new ObservableCollection<string>
      {
         Lang.None
      };

      /// <summary>
      /// MapColumns must follow InitializeComponent because it sets the named combo boxes; at this
      /// point Columns holds only the None entry, so every field starts unmapped.
      /// </summary>
      public ImportStudents(Id campaignId = default, Id groupId = default)
      {
         _campaignId = campaignId;
         _groupId = groupId;
         InitializeComponent();
         Tracky.TrackPageView(this);
         MapColumns();
      }

      private void Open_File_SelectorOnChanged(object sender, string fileName)
      {
         Tracky.TrackEvent(this, nameof(Open_File_SelectorOnChanged), new ValueTuple<string, string>(nameof(fileName), fileName));
         _importer?.Dispose();
         _importer = new XlsImporter<StudentModel>(fileName);
         Sheets = _importer.GetSheets().ToObservableCollection();
         // Setting SelectedSheet updates the bound sheet box, whose SelectionChanged handler then
         // loads the columns and rows of that sheet.
         SelectedSheet = Sheets.FirstOrDefault();
      }

      private void _sheet_name_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
      {
         var selectedItem = _sheet_name.SelectedValue;
         // Skips the placeholder and an empty selection, so WithSheetName only ever receives a
         // real sheet name.
         if (selectedItem == null || (string)selectedItem == Lang.None)
         {
            return;
         }

         _importer.WithSheetName(selectedItem.ToString());
         // Union keeps the None entry first and drops pairs that are equal in both key and value.
         Columns = new List<KeyValuePair<string, int>>
            {
                  new KeyValuePair<string, int>(Lang.None, 0)
            }.Union(_importer.GetColumns())
            .ToObservableCollection();

         RowsList = new List<KeyValuePair<string, int>>
            {
                  new KeyValuePair<string, int>(Lang.None, 0)
            }.Union(_importer.GetAllRows())
            .ToObservableCollection();

         // Defaults assume headers in row 1 and data from row 2 to the last row; a sheet of 51
         // rows gives rows 2 to 51, that is 50 students.
         SelectedHeaderRow = 1;
         SelectedStartRow = 2;
         // Set after the start row, so this row count replaces whatever the start row setter left
         // in the end row.
         SelectedEndRow = _importer.GetRowsCount();

         Tracky.TrackEvent(this, nameof(Open_File_SelectorOnChanged), new ValueTuple<string, string>(nameof(Columns), string.Join(",", Columns)));
         MapColumns();
      }

      /// <summary>
      /// For each field, binds the box to Columns and preselects the first column whose lower-cased
      /// header contains a keyword. Keywords that are not lower-cased here only match if already
      /// lower case. With no match, FirstOrDefault yields a default pair whose Value 0 selects the
      /// None entry.
      /// </summary>
      private void MapColumns()
      {
         _first_name.ItemsSource = Columns;
         _first_name.SelectedValue = Columns
            .FirstOrDefault(c => c.Key.ToLower().Contains(Lang.first))
            .Value;

         _last_name.ItemsSource = Columns;
         _last_name.SelectedValue = Columns
            .FirstOrDefault(c => c.Key.ToLower().Contains(Lang.last))
            .Value;

         _title.ItemsSource = Columns;
         _title.SelectedValue = Columns
            .FirstOrDefault(c => c.Key.ToLower().Contains(Lang.Gender.ToLower()) ||
                                 c.Key.ToLower().Contains(Lang.Title.ToLower()))
            .Value;

         _identity_number.ItemsSource = Columns;
         _identity_number.SelectedValue = Columns
            .FirstOrDefault(c => c.Key.ToLower().Contains(Lang.identity))
            .Value;

         _number.ItemsSource = Columns;
         _number.SelectedValue = Columns
            .FirstOrDefault(c => c.Key.ToLower().Contains(Lang.Matricule.ToLower()) ||
                                 c.Key.ToLower().Contains(Lang.StudentNumber.ToLower()))
            .Value;

         _birth_date.ItemsSource = Columns;
         _birth_date.SelectedValue = Columns
            .FirstOrDefault(c => c.Key.ToLower().Contains(Lang.birth))
            .Value;

         _birth_place.ItemsSource = Columns;
         _birth_place.SelectedValue = Columns
            .FirstOrDefault(c => c.Key.ToLower().Contains(Lang.place))
            .Value;

         _phone.ItemsSource = Columns;
         _phone.SelectedValue = Columns
            .FirstOrDefault(c => c.Key.ToLower().Contains(Lang.Phone_Number.ToLower()))
            .Value;

         _email.ItemsSource = Columns;
         _email.SelectedValue = Columns
            .FirstOrDefault(c => c.Key.ToLower().Contains(Lang.Email.ToLower()))
            .Value;

         _line1.ItemsSource = Columns;
         _line1.SelectedValue = Columns
            .FirstOrDefault(c => c.Key.ToLower().Contains(Lang.LineU) ||
                                 c.Key.ToLower().Contains(Lang.Address.ToLower()))
            .Value;
      }

      /// <summary>
      /// As an async void handler, it catches its own exceptions because nothing awaits it.
      /// </summary>
      private async void Executed(object sender, ExecutedRoutedEventArgs a)
      {
         try
         {
            if (_open_file_selector.FileName.IsEmpty())
            {
               await App.ShowError(Lang.Please_select_an_excel_file);
               return;
            }

            // The chained With and Map calls configure the shared importer, and Get produces the
            // rows. The count passed near the end is end minus start plus one; for example, rows 2
            // to 51 give 50. A box with no selection yields a null column number.
            await App.ShowProgress<(int row, StudentModel value)>(
               _importer
                  .WithHeaderRow(_selectedHeaderRow)
                  .WithStartRow(_selectedStartRow)
                  .WithEndRow(_selectedEndRow)

                  .Map(e => e.Account.FirstName, options => { options.ColumnNumber(_first_name.SelectedValue as int?); })
                  .Map(e => e.Account.LastName, options => { options.ColumnNumber(_last_name.SelectedValue as int?); })
                  .Map(e => e.Account.Gender, options => { options.ColumnNumber(_title.SelectedValue as int?).ValueConverter(s => { return s.GetString().ToLower().Contains(Lang.Female.ToLower()) ? Gender.Female : s.GetString().ToLower().Contains(Lang.Male.ToLower()) ? Gender.Male : s.GetString().ToLower().Contains(Lang.Masculin.ToLower()) ? Gender.Male : s.GetString().ToLower().Contains(Lang.Feminine.ToLower()) ? Gender.Female : s.GetString().ToLower().Contains(Lang.Mr.ToLower()) ? Gender.Male : s.GetString().ToLower().Contains(Lang.Mme.ToLower()) ? Gender.Female : Gender.Unknown; }); })
                 .Map(e => e.Account.Email, options => { options.ColumnNumber(_email.SelectedValue as int?); })
                 .Map(e => e.Account.Number, options => { options.ColumnNumber(_identity_number.SelectedValue as int?); })
                 .Map(e => e.Number, options => { options.ColumnNumber(_number.SelectedValue as int?); })
                 .Map(e => e.Account.DateOfBirth, options => { options.ColumnNumber(_birth_date.SelectedValue as int?); })
                 .Map(e => e.Account.PlaceOfBirth, options => { options.ColumnNumber(_birth_place.SelectedValue as int?); })
                 .Map(e => e.Account.Address.Phone, options => { options.ColumnNumber(_phone.SelectedValue as int?); })
                 .Map(e => e.Account.Address.Street, options => { options.ColumnNumber(_line1.SelectedValue as int?); })
                 .Get(),

               async (importItem, controller) =>
               {
                  // The student is saved first because the enrollment below needs its Id.
                  var student = await App.Repository.Collect<StudentModel>()
                     .With(importItem.value)
                     .Save();

                  // Each enrollment is stamped with the local time at which its row is processed.
                  var enrollment = await App.Repository.Collect<EnrollmentModel>()
                     .With(new
                     {
                        Day = DateTime.Now,
                        StudentId = student.Id,
                        CampaignId = _campaignId,
                        GroupId = _groupId
                     })
                     .Save();

                  // Reports success for every row; a failing Save surfaces as an exception instead
                  // of false.
                  return true;
               },

               async (count) =>
               {
                  Tracky.TrackEvent(this, "XlsImporter", new ValueTuple<string, string>("ImportStudents", count.ToString()));
                  // The form is closed in both branches; only a positive count shows the result
                  // view with _importResult.
                  if (count > 0)
                  {
                     App.CloseForm(this);
                     // Dispatcher.InvokeAsync runs ShowForm on this control's UI thread, whatever
                     // thread the callback runs on.
                     await Dispatcher.InvokeAsync(() =>
                        App.ShowForm(new ImportResultView().With(_importResult)));
                  }
                  else
                  {
                     App.CloseForm(this);
                     await App.ShowError(Lang.No_record_found__please_ensure_that_your_sheet_does_not_contain_complex_data_type_like_tables_and_charts_);
                  }
               },

               Lang.Importing_students____, (_selectedEndRow - _selectedStartRow) + 1, GetType().Name);
         }
         catch (Exception ex)
         {
            // Reached by failures in importer configuration and in the awaited progress run,
            // including failing Saves.
            await App.ShowError(ex, true);
         }
      }

      #region props

      public ObservableCollection<string> Sheets
      {
         get { return _sheets; }
         set
         {
            // The collections are compared by Equals, so assigning a new collection always
            // notifies, even with the same contents.
            if (Equals(value, _sheets))
               return;
            _sheets = value;
            OnPropertyChanged();
         }
      }

      public ObservableCollection<KeyValuePair<string, int>> Columns
      {
         get { return _columns; }
         set
         {
            if (Equals(value, _columns))
               return;
            _columns = value;
            OnPropertyChanged();
         }
      }

      private ObservableCollection<KeyValuePair<string, int>> _rowsList = new ObservableCollection<KeyValuePair<string, int>>
      {
         new KeyValuePair<string, int>(Lang.None, 0)
      };

      public ObservableCollection<KeyValuePair<string, int>> RowsList
      {
         get { return _rowsList; }
         set
         {
            if (Equals(value, _rowsList))
               return;
            _rowsList = value;
            OnPropertyChanged();
         }
      }

      public string SelectedSheet
      {
         // Never returns null: an unset sheet reads as Lang.None, which matches the placeholder
         // item in Sheets.
         get { return _selectedSheet ?? Lang.None; }
         set
         {
            if (value == _selectedSheet)
               return;
            _selectedSheet = value;
            OnPropertyChanged();
         }
      }

      public int SelectedHeaderRow
      {
         get { return _selectedHeaderRow; }
         set
         {
            if (value == _selectedHeaderRow)
               return;
            _selectedHeaderRow = value;
            OnPropertyChanged();
         }
      }

      public int SelectedStartRow
      {
         get { return _selectedStartRow; }
         set
         {
            if (value == _selectedStartRow)
               return;
            _selectedStartRow = value;
            // Keeps the end row at or after the start row. For example, with an end row of 10,
            // setting the start to 15 moves the end to 15.
            SelectedEndRow = Math.Max(value, _selectedEndRow);
            OnPropertyChanged();
         }
      }

      public int SelectedEndRow
      {
         get { return _selectedEndRow; }
         set
         {
            if (value == _selectedEndRow)
               return;
            _selectedEndRow = value;
            OnPropertyChanged();
         }
      }

      public event PropertyChangedEventHandler PropertyChanged;

      protected void OnPropertyChanged([CallerMemberName] string name = null)
      {
         PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
      }

      private void CanExecute(object sender, CanExecuteRoutedEventArgs e)
      {
         // Columns.Count > 1 means at least one real column exists beyond the None entry, so a
         // sheet must have been loaded.
         e.CanExecute = !(_open_file_selector.FileName.IsEmpty()) && Columns.Count > 1;
         e.Handled = true;
      }

      #endregion

      public void Dispose()
      {
         // The null check covers a dialog closed before any file was chosen.
         _importer?.Dispose();
      }
   }
}
