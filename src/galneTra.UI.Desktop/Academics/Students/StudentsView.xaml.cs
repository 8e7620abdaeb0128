/*
 * Shows the school's students in a list whose search text, items and title are bound to a
 * StudentsViewModel with ReactiveUI once it becomes the DataContext. Toolbar handlers open forms
 * to add, import or export students. Double-clicking a row opens that student's page. Refresh
 * hands off to the view model, which the import form's close callback also uses.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Academics.ViewModels.Schools.Forms;
using galneTra.Academics.ViewModels.Students;
using galneTra.Academics.WPF.Exports.Export;
using galneTra.App.Sdk.Schools;
using galneTra.UI.Desktop.Platform.Data;
using galneTra.UI.Desktop.Shared.ViewModels;
using ReactiveUI;
using galneTra.Academics.WPF.Shared.Logging;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Culture;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Identifier;

namespace galneTra.UI.Desktop.Academics.Students;

public partial class StudentsView : IViewFor<StudentsViewModel>, IRefresh
{
	/// <summary>
	/// Backs the ViewModel property so the ReactiveUI bindings in the constructor resolve against a
	/// dependency property.
	/// </summary>
	public static readonly DependencyProperty ViewModelProperty =
		DependencyProperty.Register(nameof(ViewModel), typeof(StudentsViewModel), typeof(StudentsView), new PropertyMetadata(default(StudentsViewModel)));

	public StudentsView(StudentsViewModel studentsViewModel)
	{
		InitializeComponent();
		WpfLogger.TrackPageView(this);
		// Disposes the view model that was passed in, not whatever DataContext holds when the view
		// unloads.
		Unloaded += (_, _) => { studentsViewModel?.Dispose(); };
		// Subscribed before DataContext is assigned below, so the first assignment already runs
		// this handler and creates the bindings.
		DataContextChanged += (_, _) =>
		{
			ViewModel = DataContext as StudentsViewModel;
			this.Bind(ViewModel, e => e.SearchText, v => v._search_box.Text);
			this.OneWayBind(ViewModel, e => e.Items, v => v._students.ItemsSource);
			this.OneWayBind(ViewModel, e => e.Title, v => v._page_header.Title);
		};
		DataContext = studentsViewModel;
	}

	private async void Export_OnClick(object sender, RoutedEventArgs a)
	{
		WpfLogger.TrackClick(this);
		// Sorts the list's current items by full name before the form opens, so the export uses
		// that order. A filtered search exports only the students still shown.
		List<StudentModel> students = _students.ItemsSource.Cast<StudentModel>().OrderBy(e => e.Account.FullName).ToList();
		await App.ShowForm(new ExportTo(s =>
			{
				s.Named(R.Students)
					.WithData(async x =>
					{
						// Adds the record of the current workspace's school to the export's extra
						// data.
						x.Add(await App.Get<SchoolClient>().ByIdAsync(App.Settings.Workspace.SchoolId));
					})
					.Add<StudentModel>(v =>
					{
						v.Titled(R.Students)
							.WithMax(students?.Count)
							.From(() => students?.ToAsyncEnumerable())
							.Map(m =>
							{
								// Each Property call maps a localized column header to one value
								// read from a student.
								m.Property<string>(Lang.FirstName, e => e.Account.FirstName);
								m.Property<string>(Lang.LastName, e => e.Account.LastName);
								m.Property<string>(R.Identity_Number, e => e.Account.Number);
								m.Property<string>(R.StudentNumber, e => e.Number);
								m.Property<Country>(Lang.Nationality, e => e.Account.Nationality);
								m.Property<DateTime?>(Lang.Birth_Date, e => e.Account.DateOfBirth);
								m.Property<string>(Lang.Birth_Place, e => e.Account.PlaceOfBirth);
								m.Property<string>(R.Phone, e => e.Account.Address.Phone);
								m.Property<string>(Lang.Email, e => e.Account.Email);
								m.Property<string>(Lang.Address, e => e.Account.Address.Street);
								m.Property<string>(R.Track, e => e.Academics.CurrentTrack);
								m.Property<string>(R.Groups, e => e.Academics.Groups);
							});
					});
			}), _ => { }, false
		);
	}

	private async void AddButton_OnClick(object a, RoutedEventArgs __)
	{
		WpfLogger.TrackClick(this);
		await App.ShowForm(new AddStudent());
	}

	private async void AddByEmail_OnClick(object a, RoutedEventArgs e)
	{
		WpfLogger.TrackClick(this);
		await App.ShowForm(new AddStudentByEmail());
	}

    private async void On_Import_OnClick(object sender, RoutedEventArgs routedEventArgs)
    {
        WpfLogger.TrackClick(this);
        // The importer is disposed after the form returns, and closing the form reloads the list.
        using (ImportStudents importer = new ImportStudents())
            await App.ShowForm(importer, _ => { Refresh(); }, false);
    }

    private async void OnAdd_OnClick()
    {
        WpfLogger.TrackClick(this);
        await App.ShowForm(new AddStudent());
    }

    private async void On_Import_Xls_OnClick()
    {
        WpfLogger.TrackClick(this);

        // Picks the action by comparing the localized button text. If neither text matches,
        // nothing happens.
        if (ViewModel?.LeftActionText == R.New_Student)
        {
            AddButton_OnClick(null, null);
        } else if (ViewModel?.LeftActionText == R.Import_From_Excel)
        {
            On_Import_OnClick(null, null);
        }
    }

    private async void Students_MouseDoubleClick(object sender, MouseButtonEventArgs e)
    {
        // Ignores double-clicks when the selected item is not a StudentModel.
        if (_students.SelectedItem is not StudentModel student)
        {
            return;
        }

        await Dispatcher.InvokeAsync(() => { App.Navigate(new StudentView(student)); });
    }

    public void Refresh()
	{
		ViewModel?.Refresh();
	}

	object IViewFor.ViewModel
	{
		get => ViewModel;
		// Casting any other type throws InvalidCastException.
		set => ViewModel = (StudentsViewModel)value;
	}

	public StudentsViewModel ViewModel
	{
		get => (StudentsViewModel)GetValue(ViewModelProperty);
		set => SetValue(ViewModelProperty, value);
	}
}
