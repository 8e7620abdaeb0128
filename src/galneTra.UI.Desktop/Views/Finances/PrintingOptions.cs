/*
 * Partial-class state for the fee export screen. The five flags choose which sheets the next
 * export writes. The generated observable properties hold the chosen groups, invoice items and
 * period, which the XAML binds to and the export methods read.
 */
using System;
using System.Windows.Data;
using CommunityToolkit.Mvvm.ComponentModel;
using galneTra.Platform.Geo.Standard;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.ViewModels.Branches.Groups;
using galneTra.Platform.ViewModels.Finances.InvoiceItems;

namespace galneTra.UI.Desktop.Views.Finances
{
    public partial class PrintingOptions
    {
        /// <summary>
        /// One shared "all fees" entry with an empty id. It is re-added to the invoice-item list on
        /// every rebuild and is the fallback selection.
        /// </summary>
        static readonly InvoiceItemModel _defaultInvoiceItem = new()
        {
            Name = Lang.All_fees, Description = string.Empty, Id = Id.Empty
        };

        bool _exportPerGroupJournal = true;
        bool _exportCashJournal = true;
        bool _exportSolventStudents = true;
        bool _exportInsolventStudents = true;
        bool _exportExpenses = true;

        [ObservableProperty] CollectionViewSource _groups;
        [ObservableProperty] CollectionViewSource _invoiceItems;
        [ObservableProperty] GroupModel _group;
        [ObservableProperty] InvoiceItemModel _invoiceItem;
        [ObservableProperty] Id? _campaignId;
        [ObservableProperty] Id? _studentId;
        [ObservableProperty] Id? _trackId;
        [ObservableProperty] DateTime? _startOn;
        [ObservableProperty] DateTime? _endsOn;
    }
}
