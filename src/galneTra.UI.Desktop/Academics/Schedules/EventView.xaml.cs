/*
 * Shows one scheduled event in a WPF window: its title and time, the teacher, the supervisors, the
 * graders, the attached files and a message feed. The constructor builds a stub ScheduleModel that
 * holds only the event's Id and discipline name, then calls Refresh. Refresh fetches the full
 * schedule and its related lists in the background, then replaces the observable properties and
 * streams up to 100 messages into the list. The click handlers record the click, call a server
 * client through App helpers, and then call Refresh so the view shows the server's state again.
 * Most of these calls use Schedule.Id, and the message chat is created the first time a message is
 * sent.
 */
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using CommunityToolkit.Mvvm.ComponentModel;
using galneTra.Academics.ViewModels;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Academics.ViewModels.Scheduling;
using galneTra.Academics.ViewModels.Scheduling.Schedules;
using galneTra.Academics.ViewModels.Studies.Disciplines;
using galneTra.Academics.ViewModels.Studies.Disciplines.Forms;
using galneTra.App.Sdk.Communication;
using galneTra.App.Sdk.Hr;
using galneTra.App.Sdk.Scheduling;
using galneTra.App.Sdk.Security;
using galneTra.App.Sdk.Shared;
using galneTra.Communication.Standard.ViewModels.Chats.Forms;
using galneTra.Communication.Standard.ViewModels.Messages;
using galneTra.Communication.Standard.ViewModels.Messages.Forms;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Entities;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.Standard.Models.Processing;
using galneTra.Platform.Standard.Models.Shared.Enums;
using galneTra.Platform.ViewModels.Hr.Staffs;
using galneTra.Platform.ViewModels.Security.Accounts;
using galneTra.Platform.ViewModels.Security.Accounts.Forms;
using galneTra.Platform.ViewModels.Security.Memberships.Forms;
using galneTra.Platform.ViewModels.Shared.Files;
using galneTra.Academics.WPF.Shared;
using galneTra.Academics.WPF.Shared.Logging;
using galneTra.UI.Desktop.Platform.Staffs;
using galneTra.UI.Desktop.Shared.Components.Controls.Base;
using galneTra.UI.Desktop.Shared.ViewModels.Enums;
using MaterialDesignThemes.Wpf;
using galneTra.Academics.WPF;
using IRefresh = galneTra.Platform.Standard.Models.Definition.Shared.IRefresh;

namespace galneTra.UI.Desktop.Academics.Schedules;

[INotifyPropertyChanged]
public partial class EventView : FormBase<EventView, AccountClient, AccountModel, AccountCreateForm, AccountUpdateForm>, IRefresh
{
    public EventView(ScheduleEvent scheduleEvent)
    {
        // The stub is enough for Refresh, which reads only Schedule.Id, and for the pickers'
        // prompts, which use the discipline name. Refresh later swaps it for the full model.
        _schedule = new ScheduleModel { Id = scheduleEvent.Id, Discipline = new DisciplineModel { Name = scheduleEvent.Discipline } };

        InitializeComponent();
        this.TrackPageView();
        // The window binds to itself, so the XAML binds directly to the observable properties
        // generated below.
        DataContext = this;
        Title       = scheduleEvent.Activity + " - " + scheduleEvent.Discipline;

        // The colons in the time formats are escaped so the custom format treats them as literal
        // separators.
        SubTitle = $"{scheduleEvent.EventDate:dd MMM yy} - {scheduleEvent.StartAt:hh\\:mm} - {scheduleEvent.EndsAt:hh\\:mm}";

        TitleText = R.No_message_found;

        DescriptionText = string.Empty;
        // The current workspace account is stamped as Owner on each message this window posts.
        _account        = App.Settings.Workspace.Account;
        // Each send copies this form with `with`, so the form itself only carries defaults and the
        // cleared text.
        _messageForm    = new MessageCreateForm { Text = string.Empty };

        // MessageAdd_OnClick casts ItemsSource to ObservableCollection<MessageModel>, so the
        // source starts as that type.
        _message_items.ItemsSource = new ObservableCollection<MessageModel>();

        Refresh();
    }

    [ObservableProperty] private AccountModel _account;
    /// <summary>
    /// Refresh sets this from the user's Delete permission on schedules, and it gates
    /// Teacher_OnClick.
    /// </summary>
    [ObservableProperty] private bool _canWrite;
    [ObservableProperty] private ObservableCollection<FileEntryModel> _files;
    [ObservableProperty] private ObservableCollection<StaffModel> _graders;
    [ObservableProperty] private MessageCreateForm _messageForm;
    /// <summary>
    /// Starts as the constructor's stub until the first Refresh completes.
    /// </summary>
    [ObservableProperty] private ScheduleModel _schedule;
    [ObservableProperty] private ObservableCollection<StaffModel> _supervisors;
    [ObservableProperty] private StaffModel? _teacher;

    /// <summary>
    /// Opens a staff picker and assigns the chosen person as teacher. It does nothing unless
    /// CanWrite is true.
    /// </summary>
    private async void Teacher_OnClick(object sender, RoutedEventArgs eventArgs)
    {
        this.TrackClick();
        if (!CanWrite)
        {
            return;
        }

        await App.ShowForm(new StaffPicker(string.Format(R.Teacher_OnClick_Choose_a_teacher_for__0_, Schedule.Discipline.Name)),
                           async void (e) =>
                           {
                               // The property pattern also rejects a null result, so a picker
                               // closed without a result aborts just like a cancel.
                               if (e is not { IsCancelled: false })
                               {
                                   return;
                               }
                               // A Parameter that is not an Id becomes null here, and the IsEmpty
                               // check that follows catches that.
                               var staffId = e.Parameter as Id?;
                               if (staffId.IsEmpty())
                               {
                                   return;
                               }
                               await App.ShowAlert(() => App.Get<ScheduleClient>().Teacher(Schedule.Id, staffId),
                                                   R.SchedulesView_Assigned_Successful);
                               // The local TeacherId is updated right away, and Refresh then
                               // reloads the whole schedule from the server anyway.
                               Schedule.TeacherId = staffId;
                               Refresh();
                           });
    }

    /// <summary>
    /// Uses the same picker flow as Teacher_OnClick, but adds the chosen staff member to the
    /// supervisor list instead of replacing a single value.
    /// </summary>
    private void Add_Supervisors_OnClick(object sender, RoutedEventArgs a)
    {
        this.TrackClick();
        App.ShowForm(new StaffPicker(string.Format(R.Select_a_supervisor_for__0_, Schedule.Discipline.Name)),
                     async void (e) =>
                     {
                         if (e is not { IsCancelled: false })
                         {
                             return;
                         }
                         var staffId = e.Parameter as Id?;
                         if (staffId.IsEmpty())
                         {
                             return;
                         }
                         // GetValueOrDefault unwraps the nullable Id, which the IsEmpty check has
                         // just shown to hold a usable value.
                         await App.ShowAlert(() => App.Get<ScheduleClient>().AddSupervisor(Schedule.Id, staffId.GetValueOrDefault()), R.SchedulesView_Assigned_Successful);
                         Refresh();
                     });
    }

    private async void Supervisors_OnDeleteClick(object sender, RoutedEventArgs e)
    {
        this.TrackClick();
        // The staff member to remove comes from the DataContext of the clicked element inside the
        // list row. A click on anything without a StaffModel context is ignored.
        if (e.OriginalSource is not FrameworkElement { DataContext: StaffModel staff })
        {
            return;
        }

        await App.ShowAlert(() => App.Get<ScheduleClient>().RemoveSupervisor(Schedule.Id, staff.Id));
        Refresh();
    }

    /// <summary>
    /// Works like Add_Supervisors_OnClick, but targets the grader list.
    /// </summary>
    private void Add_Grader_OnClick(object sender, RoutedEventArgs a)
    {
        this.TrackClick();
        App.ShowForm(new StaffPicker(string.Format(R.Select_a_grader_for__0_, Schedule.Discipline.Name)),
                     async void (e) =>
                     {
                         if (e is not { IsCancelled: false })
                         {
                             return;
                         }
                         var staffId = e.Parameter as Id?;
                         if (staffId.IsEmpty())
                         {
                             return;
                         }
                         await App.ShowAlert(() => App.Get<ScheduleClient>().AddGrader(Schedule.Id, staffId.GetValueOrDefault()), R.SchedulesView_Assigned_Successful);
                         Refresh();
                     });
    }

    private async void Graders_OnDeleteClick(object sender, RoutedEventArgs e)
    {
        this.TrackClick();
        // Finds the row's StaffModel the same way Supervisors_OnDeleteClick does.
        if (e.OriginalSource is not FrameworkElement { DataContext: StaffModel staff })
        {
            return;
        }

        await App.ShowAlert(() => App.Get<ScheduleClient>().RemoveGrader(Schedule.Id, staff.Id));
        Refresh();
    }

    /// <summary>
    /// Lets the user pick documents, then shows each one in Files before uploading it and linking
    /// it to this schedule. Any exception stops the loop and leaves the remaining files unuploaded,
    /// and Refresh runs in every case.
    /// </summary>
    private async void Files_Add_OnClick(object sender, RoutedEventArgs a)
    {
        this.TrackClick();
        try
        {
            var selected = FileHelper.BrowseDocuments(R.Please_select_files);
            if (selected.IsEmpty())
            {
                return;
            }

            foreach (var file in selected)
            {
                // The FileFormat name comes from the extension: ".PDF" gives "P" plus "df", which
                // is "Pdf", and ToEnum parses that. A file with no extension makes Substring
                // throw, and the catch below handles it.
                var fileModel = new FileEntryModel
                                {
                                    Name = System.IO.Path.GetFileName(file.LocalPath),
                                    Type = (System.IO.Path.GetExtension(file.LocalPath).Substring(1, 1) +
                                            System.IO.Path.GetExtension(file.LocalPath).Substring(2).ToLower()).ToEnum<FileFormat>()
                                };

                // Union puts the new entry first and drops entries equal to ones already listed.
                Files = new List<FileEntryModel> { fileModel }.Union(Files)
                                                              .ToObservableCollection();

                // The two configurators set EntityId and Entity, which ties the upload to this
                // schedule. Refresh uses the same two values to list the files.
                await App.Get<FileClient>()
                         .Upload(file, null,
                                 e => e.EntityId = Schedule.Id,
                                 e => e.Entity   = EntityKind.Of<ScheduleModel>());
                App.ShowSuccess(string.Format(R.Uploaded_successfully, fileModel.Name));
            }
        }
        catch (Exception ex)
        {
            ex.Log();
            await App.ShowError(ex);
        }

        // Replaces the list shown before upload with the server's list, including after a failure.
        Refresh();
    }

    /// <summary>
    /// Saves a file's content under a name the user picks. The file's stored type sets the
    /// extension, not whatever extension the user typed.
    /// </summary>
    private async void File_Download_OnClick(object sender, RoutedEventArgs e)
    {
        this.TrackClick();
        if (e.OriginalSource is not FrameworkElement { DataContext: FileEntryModel item })
        {
            return;
        }

        try
        {
            var fileDialog = new Microsoft.Win32.SaveFileDialog { FileName = item.Name, RestoreDirectory = true };
            // Only an explicit false from the dialog cancels the save.
            if (fileDialog.ShowDialog() is false)
            {
                return;
            }

            // The chosen path loses its extension and gets the type's short name. For example,
            // "C:\docs\report.txt" with a short name of "pdf" becomes "C:\docs\report.pdf".
            var filePath    = System.IO.Path.ChangeExtension(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(fileDialog.FileName) ?? string.Empty,
                                                                                    System.IO.Path.GetFileNameWithoutExtension(fileDialog.FileName)),
                                                             item.Type.GetDisplay().ShortName);
            var fileContent = await App.Get<FileClient>().Download(item.Id);
            // Empty content writes nothing and shows no message, but the finally block still
            // refreshes.
            if (fileContent.IsEmpty())
            {
                return;
            }

            // FileMode.Create overwrites an existing file at that path.
            await using var fileStream = new FileStream(filePath, FileMode.Create, FileAccess.Write);
            fileStream.Write(fileContent, 0, fileContent.Length);
            fileStream.Flush();
            App.ShowSuccess(string.Format(R.Downloaded_successfully, item.Name));
        }
        catch (Exception ex)
        {
            ex.Log();
            await App.ShowError();
        }
        finally
        {
            Refresh();
        }
    }

    private async void Files_OnDeleteClick(object sender, RoutedEventArgs e)
    {
        this.TrackClick();
        // Finds the file to delete from the clicked row's DataContext, the same way the download
        // handler does.
        if (e.OriginalSource is not FrameworkElement { DataContext: FileEntryModel item })
        {
            return;
        }

        await App.ShowAlert(() => App.Get<FileClient>().DeleteByIdAsync(item.Id));
        Refresh();
    }

    /// <summary>
    /// Posts the textbox text to the schedule's chat and shows the new message at the top of the
    /// list. Any failure is reported through App.ShowError.
    /// </summary>
    private async void MessageAdd_OnClick(object sender, RoutedEventArgs e)
    {
        try
        {
            // A schedule with no chat gets one here. The chat's membership points at this
            // schedule, and its new Id is stored on Schedule so later sends reuse it.
            if (Schedule.ChatId.IsEmpty())
            {
                Schedule.ChatId = await App.Get<ChatClient>().AddAsync<Id>(new ChatCreateForm
                                       {
                                           Membership = new MembershipCreateForm
                                                        {
                                                            EntityId = Schedule.Id, Entity = EntityKind.Of<ScheduleModel>(), Action = EntityAction.Add
                                                        }
                                       });
            }

            var message = await App.Get<MessageClient>()
                                   .AddAsync(MessageForm with { ChatId = Schedule.ChatId.GetValueOrDefault(), Text = _message_textbox.Text });
            ((ObservableCollection<MessageModel>)_message_items.ItemsSource).Insert(0, message with { Owner = Account });
            MessageForm.Text  = _message_textbox.Text = string.Empty;
            // Display replaces any Empty state that the last message load left behind.
            UxState = UxState.Display;
        }
        catch (Exception ex)
        {
            await App.ShowError(ex);
        }
    }

    /// <summary>
    /// Reloads every section of the window. App.Run runs the first delegate to gather data and
    /// passes its tuple to the second delegate, which assigns the properties.
    /// </summary>
    public void Refresh()
    {
        App.Run(async () =>
                                   {
                                       var schedule    = await App.Get<ScheduleClient>().ByIdAsync(Schedule.Id).NoThrow();
                                       // The teacher is fetched only when the loaded schedule has
                                       // a TeacherId. Otherwise Teacher becomes null.
                                       var teacher     = schedule?.TeacherId.HasValue == true ? await App.Get<StaffClient>().ByIdAsync(schedule.TeacherId).NoThrow() : null;
                                       // Supervisors are looked up by the fetched schedule's Id,
                                       // while graders and files use the current Schedule.Id.
                                       var supervisors = await App.Get<ScheduleClient>().Supervisors(schedule?.Id).ToListAsync();
                                       var graders     = await App.Get<ScheduleClient>().Graders(Schedule.Id).ToListAsync();
                                       var files = await App.Get<FileClient>()
                                                            .All(e => e.EntityId = Schedule.Id, e => e.Entity = EntityKind.Of<ScheduleModel>())
                                                            .ToListAsync();
                                       return (schedule, teacher, supervisors, graders, files);
                                   },
                             result =>
                             {
                                 var (schedule, teacher, supervisors, graders, files) = result;
                                 // Write access follows the Delete permission on schedules, not a
                                 // separate edit right.
                                 CanWrite    = App.Has<ScheduleModel>(EntityAction.Delete);
                                 Schedule    = schedule;
                                 Teacher     = teacher;
                                 Supervisors = new ObservableCollection<StaffModel>(supervisors);
                                 Graders     = new ObservableCollection<StaffModel>(graders);
                                 Files       = new ObservableCollection<FileEntryModel>(files);
                                 // Messages are queried by the refreshed schedule's ChatId and
                                 // capped at 100 by Take.
                                 App.Run(_message_items, () => App.Get<MessageClient>().Query(e => e.ChatId    = schedule.ChatId, e => e.Take = 100),
                                         onBefore: _ => UxState          = UxState.Progress,
                                         onItem: _ =>
                                                 {
                                                     // Only the first streamed item changes the state
                                                     // from Progress to Display, since every later item
                                                     // finds Display already set.
                                                     if (UxState == UxState.Progress)
                                                     {
                                                         UxState = UxState.Display;
                                                     }

                                                     return true;
                                                 },
                                         onAfter: _ => UxState = _message_items.HasItems ? UxState.Display : UxState.Empty);
                             });
    }
}
