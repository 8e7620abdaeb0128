/*
 * Dialog that exports caller-prepared data either to an Excel file or to a PDF preview. The
 * constructor stores a callback that configures the shared DataExporter, and each button invokes
 * it just before exporting. The Excel path runs inside a progress dialog and reports the record
 * count. The PDF path first loads school, staff, campaign and logo data, attaches them to the
 * exporter and opens a PdfViewer.
 */
using MaterialDesignThemes.Wpf;
using MaterialForms.Tasks;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using galneTra.App.Sdk.Campaigns;
using galneTra.App.Sdk.Hr;
using galneTra.App.Sdk.Schools;
using galneTra.App.Sdk.Shared;
using galneTra.Academics.Calendar;
using galneTra.Academics.ViewModels;
using galneTra.Platform.ViewModels.Security;
using galneTra.Academics.ViewModels.Reports;
using galneTra.Academics.ViewModels.Schools;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Academics.WPF;
using galneTra.Academics.WPF.Exports;
using galneTra.Academics.WPF.Shared.Logging;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Extensions;
using galneTra.UI.Desktop.Platform.Documents;

namespace galneTra.UI.Desktop.Platform.Data;

public partial class ExportTo
{
    /// <summary>
    /// Caller-supplied setup for _exporter; it may be null, in which case the exporter is used as
    /// constructed.
    /// </summary>
    private readonly Action<DataExporter> _data;
    /// <summary>
    /// A single exporter is shared by both buttons, so _data is applied to this same object on
    /// every click.
    /// </summary>
    private readonly DataExporter _exporter = new();

    public ExportTo(Action<DataExporter> data)
    {
        InitializeComponent();
        WpfLogger.TrackPageView(this);
        _data = data;
    }

    private void Excel_OnClick(object sender, RoutedEventArgs a)
    {
        WpfLogger.TrackClick(this);
        App.ShowProgress(async controller =>
        {
            // The form closes as soon as work starts so that only the progress dialog stays
            // visible; finally closes it again.
            App.CloseForm(this);

            try
            {
                _data?.Invoke(_exporter);
                var result = await _exporter
                    .OnProgress(async context =>
                    {
                        // On error, a toast shows the error and the progress dialog shows its
                        // detail instead of the subtitle; Dispatcher marshals the controller
                        // updates.
                        if (context.Error != null)
                        {
                            App.ShowToast(context.Error.Title, context.Error.Detail, false);
                            await Dispatcher.InvokeAsync(() =>
                            {
                                controller.Message = context.Error.Detail;
                                controller.Progress = context.Value;
                            });
                            return;
                        }

                        await Dispatcher.InvokeAsync(() =>
                        {
                            controller.Message = context.SubTitle;
                            controller.Progress = context.Value;
                        });
                    })
                    .ExportToExcel();

                WpfLogger.TrackEvent(this, nameof(DataExporter), ("ExportTo", result.ToString()));

                // result is nullable: a count such as 12 reports 12 exported records, zero or a
                // negative value reports nothing to export, and null shows no message.
                switch (result)
                {
                    case > 0:
                        App.ShowSuccess(string.Format(R.Exported__0__records_to_Excel_, result));
                        break;
                    case not null:
                        await App.ShowError(R.No_records_to_export_);
                        break;
                }
            }
            catch (Error e)
            {
                // Error is caught before the general Exception so that its own details are shown
                // instead of the generic message.
                await App.ShowError(e, true);
            }
            catch (Exception e)
            {
                await App.ShowError(R.Error_exporting_data, e.Message);
            }
            finally
            {
                // The bar is filled whether the export succeeded or failed.
                controller.Progress = controller.Maximum;
                App.CloseForm(this);
            }
        }, null, R.Exporting_to_excel_file___, null, null, false, 100, "RootDialog");
    }

    private void Pdf_OnClick(object sender, RoutedEventArgs a)
    {
        WpfLogger.TrackClick(this);
        App.Run(
            () => App.Get<SchoolClient>().ByIdAsync(App.Settings.Workspace.SchoolId),
            async () => await App.Get<CampaignClient>()
                    .All(e =>
                    {
                        e.OrganizationId = App.Settings.Workspace.Id;
                        // Campaigns are filtered to the workspace organization with StartOn set to
                        // now; only the first one, or null when none match, is added to the
                        // export.
                        e.StartOn = DateTime.Now;
                    })
                .ToListAsync(),
            () => App.Get<StaffClient>().ByIdAsync(App.Settings.Workspace.StaffId),
            () => App.Get<FileClient>().Download(App.Settings.Workspace.Account.Organization.LogoId).NoThrow(),
            async result =>
            {
                App.CloseForm(this);
                var (school, campaigns, staff, logo) = result;
                _data?.Invoke(_exporter);
                var exporter = _exporter.WithData(x => x
                    .Add(school)
                    .Add(staff)
                    .Add(logo)
                    .Add(campaigns.FirstOrDefault()));
                await App.ShowForm(() => new PdfViewer(exporter, R.Export_to_PDF, _exporter.Name), isDialog: true);
            });
    }
}
