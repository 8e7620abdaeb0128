/*
 * Exports a caller-chosen data set either to an Excel file under a progress dialog or to a PDF
 * preview. Both buttons share one exporter, which the caller's callback fills before each export.
 * The Excel path streams progress into the dialog and reports the record count it gets back. The
 * PDF path first loads the school, staff member, logo and campaigns, then attaches them to the
 * exporter before opening the viewer.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using galneTra.App.Sdk.Campaigns;
using galneTra.App.Sdk.Hr;
using galneTra.App.Sdk.Schools;
using galneTra.App.Sdk.Shared;
using galneTra.Platform.Geo.Standard;
using galneTra.Platform.Models.Shared;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.WPF.Export;
using galneTra.Platform.WPF.Export.Excel;
using galneTra.Platform.WPF.Shared.Telemetry;
using galneTra.UI.Desktop.Views.Documents;
using MaterialForms.Tasks;

namespace galneTra.UI.Desktop.Views.Data
{
    /// <summary>
    /// Interaction logic for ExportTo.xaml
    /// </summary>
    public partial class ExportTo : UserControl
    {
        /// <summary>
        /// The same instance serves both buttons, so whatever the callback adds is applied to it
        /// again on every click.
        /// </summary>
        private readonly DataExporter _exporter = new();
        /// <summary>
        /// Fills the exporter with the data to export; when null, the exporter is used as it
        /// stands.
        /// </summary>
        private readonly Action<DataExporter> _data;

        public ExportTo(Action<DataExporter> data)
        {
            InitializeComponent();
            
            this.TrackPageView();
            
            _data = data;
        }

        private void Excel_OnClick(object sender, RoutedEventArgs a)
        {
            this.TrackClick();
            
            App.ShowProgress(async controller =>
            {
                App.CloseForm(this);

                try
                {
                    _data?.Invoke(_exporter);

                    var count = await _exporter.OnProgress(async context =>
                    {
                        // A reported error is shown, and that callback makes no progress change.
                        if (context.Error is { } error)
                        {
                            await App.ShowError(error);
                            return;
                        }

                        // Message and progress are set through the control's dispatcher, so they
                        // reach the UI thread whichever thread runs the callback.
                        await Dispatcher.InvokeAsync(() =>
                        {
                            controller.Message = context.SubTitle;
                            controller.Progress = context.Value;
                        });
                    }).ExportToExcel(default);

                    this.TrackEvent("DataExporter", ("ExportTo", count.ToString()));

                    // A positive count means success; any other non-null count, such as 0, is
                    // shown as an error because nothing was exported.
                    switch (count)
                    {
                        case > 0:
                            App.ShowSuccess(string.Format(Lang.Exported__0__records_to_Excel_, count));
                            break;
                        case { }:
                            await App.ShowError(Lang.No_records_to_export_);
                            break;
                    }
                }
                catch (Error error)
                {
                    // The app's own Error type must be caught before the general Exception
                    // handler, which shows other failures with a generic title.
                    await App.ShowError(error);
                }
                catch (Exception exp)
                {
                    await App.ShowError(Lang.Error_exporting_data, exp.Message);
                }
                finally
                {
                    // This runs on success and failure alike, so the progress bar always ends full
                    // before the form closes.
                    controller.Progress = controller.Maximum;

                    App.CloseForm(this);
                }
            }, message: Lang.Exporting_to_excel_file___, max: 100);
        }

        private void Pdf_OnClick(object sender, RoutedEventArgs a)
        {
            this.TrackClick();
            
            // App.Run gets four loaders and returns their results as one tuple in the same order,
            // which the deconstruction below relies on. The logo lookup uses First, which throws
            // InvalidOperationException if the account's school list lacks the current SchoolId.
            App.Run(() => App.Get<SchoolClient>().ByIdAsync(App.Settings.Account.SchoolId), async () =>
            {
                return await App.Get<CampaignClient>().All(f =>
                {
                    f.SchoolId = App.Settings.Account.SchoolId;
                    f.StartOn = DateTime.Now;
                }).ToListAsync();
            }, () => App.Get<StaffClient>().ByIdAsync(App.Settings.Account.StaffId), () => App.Get<FileClient>()
                .Download(App.Settings.Account.Schools.First(v => v.Id == App.Settings.Account.SchoolId).LogoId)
                .NoThrow(), async result =>
            {
                App.CloseForm(this);

                var (school, campaigns, staff, logo) = result;
                
                _data?.Invoke(_exporter);
                
                // Only the first campaign is attached, or null when none came back.
                var exporter = _exporter
                    .WithData(x => x.Add(school).Add(staff).Add(logo).Add(campaigns.FirstOrDefault()));
                    
                await App.ShowForm(() => new PdfViewer(exporter, Lang.Export_to_PDF, _exporter.Name), closeOnClickAway: true);
            });
        }
    }
}
