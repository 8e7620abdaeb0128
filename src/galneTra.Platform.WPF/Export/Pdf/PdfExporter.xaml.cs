/*
 * Exports the sections of a DataExporter model as a PDF, as page images or as XPS, with PdfBuilder
 * driving the layout while this class supplies the header, intro and body. Each public entry point
 * links the model's own cancellation source with the caller's token. It then copies campaign,
 * student, staff, school, group and logo from the model's settings into builder properties, and
 * only then delegates to the base. ComposeBody counts the non-empty sections into _totalRows,
 * which the entry points return once rendering has finished.
 */
using galneTra.Platform.Models.Shared.Enums;
using galneTra.Platform.ViewModels.Branches.Groups;
using galneTra.Platform.ViewModels.Campaigns.Campaigns;
using galneTra.Platform.ViewModels.Campaigns.Campaigns.Forms;
using galneTra.Platform.ViewModels.Staff.Profile;
using galneTra.Platform.ViewModels.Students;
using galneTra.Platform.WPF.Export.Excel;
using galneTra.Platform.WPF.Export.Pdf.Shared;
using galneTra.Platform.WPF.Shared.Logging;
using galneTra.Platform.WPF.Shared.Server;
using QuestPDF.Fluent;
using QuestPDF.Helpers;
using QuestPDF.Infrastructure;
using System.IO;
using System.Runtime.CompilerServices;
using static galneTra.Platform.WPF.AppConfig;

namespace galneTra.Platform.WPF.Export.Pdf
{
	public class PdfExporter
		: PdfBuilder<DataExporter, PdfExporter>, IDataExporter
	{
		public FileFormat _format { get; } = FileFormat.PDF;
		public PdfExporter(DataExporter data, WpfSettings settings)
			: base(settings)
		{
			Model = data;
		}

		/// <summary>
		/// Holds the number of sections written; it stays null when no section has data, so callers
		/// get null rather than zero.
		/// </summary>
		private int? _totalRows = null;

		#region GeneratePDF
		public async Task<int?> Export(CancellationToken cancellation = default)
		{
			try
			{
				// When the model hands back Stream.Null, nothing is rendered and the method
				// returns null; any other failure is logged and rethrown.
				using (var stream = Model.OpenFileStream(_format))
				{
					if (stream == Stream.Null) return default;

					var result = await Export(stream, cancellation);
					return result;
				}
			}
			catch (Exception ex)
			{
				Loggy.Log(ex);
				throw;
			}
		}

		public async Task<int?> Export(Stream stream, CancellationToken cancellation)
		{
			try
			{
				// The linked token cancels when either the model's own source or the caller's
				// token is cancelled.
				using (var cancellationSource = CancellationTokenSource.CreateLinkedTokenSource(Model.CancellationSource.Token, cancellation))
				{
					var token = cancellationSource.Token;

					// The compose overrides read these properties, so they have to be assigned
					// before the base export starts.
					Campaign = Model.Settings.Campaign;
					Student = Model.Settings.Student;
					Staff = Model.Settings.Staff;
					School = Model.Settings.School;
					Group = Model.Settings.Group;
					SchoolLogo = Model.Settings.Logo;

					await base.Export(stream, token);

					return _totalRows;
				}
			}
			catch (Exception ex)
			{
				Loggy.Log(ex);
				throw;
			}
		}

		public async Task<(int?, List<byte[]>)> GetImages(CancellationToken cancellation)
		{
			try
			{
				using (var cancellationSource = CancellationTokenSource.CreateLinkedTokenSource(Model.CancellationSource.Token, cancellation))
				{
					var token = cancellationSource.Token;

					Campaign = Model.Settings.Campaign;
					Student = Model.Settings.Student;
					Staff = Model.Settings.Staff;
					School = Model.Settings.School;
					Group = Model.Settings.Group;
					SchoolLogo = Model.Settings.Logo;

					// ToListAsync renders every page before returning, so _totalRows has its final
					// value when the tuple is built.
					var result = await base.GetImages(token).ToListAsync(token);
					return (_totalRows, result);
				}

			}
			catch (Exception ex)
			{
				Loggy.Log(ex);
				throw;
			}
		}

		public async Task<int?> GetXps(Stream stream, CancellationToken cancellation)
		{
			try
			{
				using (var cancellationSource = CancellationTokenSource.CreateLinkedTokenSource(Model.CancellationSource.Token, cancellation))
				{
					var token = cancellationSource.Token;

					Campaign = Model.Settings.Campaign;
					Student = Model.Settings.Student;
					Staff = Model.Settings.Staff;
					School = Model.Settings.School;
					Group = Model.Settings.Group;
					SchoolLogo = Model.Settings.Logo;

					await base.GetXps(stream, token);
					return _totalRows;
				}
			}
			catch (Exception ex)
			{
				Loggy.Log(ex);
				throw;
			}
		}
		#endregion

		#region GeneratePDF Components
		private protected override void ComposeHeader(IContainer container)
		{
			// ShowOnce keeps the school header to its first appearance instead of repeating it on
			// every page.
			container.ShowOnce().Column(column =>
			{
				column.Spacing(10);

				column.Item().BorderBottom(1).BorderColor(BorderColor)
					.Background(BackgroundColor)
						.Row(row =>
						{
							row.AutoItem()
								.PaddingTop(15)
								.PaddingLeft(15)
								.Component(new SchoolComponent(School));

							// This flexible spacer pushes the logo to the right edge while the
							// school details stay on the left.
							row.RelativeItem(1);

							// A null logo is left out, while an empty byte array is replaced by a
							// 50 by 50 placeholder image.
							if (_showSchoolLogo && SchoolLogo != null)
							{
								row.AutoItem()
									.PaddingTop(25)
									.PaddingRight(5)
									.AlignCenter()
									.Width(50)
									.Image(SchoolLogo.Length > 0 ? SchoolLogo : Placeholders.Image(50, 50));
							}

							row.ConstantItem(5);
						});
			});
		}

		private protected override void ComposeIntro(IContainer container, StudentModel student = null, GroupModel group = null,
												string title = null, string subtitle = null, string footer = null)
		{
			container.Row(row =>
			{
				// Matching relative items on both sides centre the auto-width intro column.
				row.RelativeItem(1);

				row.AutoItem()
					.Background(BackgroundColor)
					.PaddingVertical(10)
					.Column(column =>
					{
						column.Item()
							.AlignCenter().BorderBottom(0.5f).BorderColor(BorderColor)
							.PaddingBottom(5)
							.Text(title)
							.FontColor(ColorForeground)
							.FontSize(14)
							.SemiBold();

						if (subtitle.NotEmpty())
						{
							column.Item()
								.AlignCenter()
								.Text(subtitle)
								.FontSize(8f)
								.Medium();
						}

						if (Group != null)
						{
							column.Item()
								.AlignCenter()
								.Text(Group.FullName)
								.FontSize(13f)
								.Medium();
						}

						if (Campaign != null)
						{
							column.Item()
								.AlignCenter()
								.Text(((UpdateCampaignForm)Campaign).Name)
								.FontSize(8f);
						}
					});

				row.RelativeItem(1);
			});
		}

		private protected override void ComposeBody(IContainer container)
		{
			_totalRows = null;
			container.PaddingVertical(20).Column(column =>
			{
				column.Spacing(5);


				foreach (var data in Model)
				{
					// Empty sections are skipped completely, with no intro, table, page break or
					// count.
					if (!data.IsEmpty().Result)
					{
						// Only the section title and subtitle are passed; the group line comes
						// from the Group property, because the group argument is null.
						column.Item().Element(e => ComposeIntro(e, Student, null, data.Title, data.SubTitle));

						column.Item().Component(new DataExportComponent(data));
						// Every written section ends with a page break, so the signing area after
						// the loop starts on a fresh page.
						column.Item().PageBreak();

						// For example, three sections with one empty move _totalRows from null to
						// 1 and then to 2.
						if (!_totalRows.HasValue) _totalRows = 1;
						else _totalRows += 1;
					}
				}

				column.Item().PaddingTop(25).AlignCenter()
					.Element(e => ComposeSigning(e));
			});
		}

		/// <summary>
		/// Yields pages one at a time for preview; EnumeratorCancellation lets a token given
		/// through WithCancellation reach the linked source, which lives until enumeration ends.
		/// </summary>
		public async IAsyncEnumerable<byte[]> Preview([EnumeratorCancellation] CancellationToken cancellation)
		{
			using (var cancellationSource = CancellationTokenSource.CreateLinkedTokenSource(Model.CancellationSource.Token, cancellation))
			{
				var token = cancellationSource.Token;

				Campaign = Model.Settings.Campaign;
				Student = Model.Settings.Student;
				Staff = Model.Settings.Staff;
				School = Model.Settings.School;
				Group = Model.Settings.Group;
				SchoolLogo = Model.Settings.Logo;

				await foreach (var image in base.GetImages(token))
				{
					yield return image;
				}
			}
		}
		#endregion
	}
}
