/*
 * Loads payments for one account book within a date range and adds them to the inherited Items
 * list in batches. Changing AccountBookId, StartOn or EndsOn triggers the fetch command after a
 * one-second throttle. The command can only run when an account book id is set and non-empty. Each
 * fetched item passes through MapPrivileges into a buffer that flushes every 25 items and once
 * more when the command stops executing. Execution state and errors drive UxState.
 */
using ReactiveUI;
using System.Reactive;
using System.Reactive.Linq;
using galneTra.App.Sdk.Finances;
using galneTra.Platform.Standard.Models.Shared.Enums;
using galneTra.Academics.WPF.Shared.Logging;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Academics.Calendar;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Academics.ViewModels;
using galneTra.Platform.ViewModels.Finance;
using galneTra.UI.Desktop.Shared.Extensions.Reactive;
using galneTra.Academics.Scheduling;

namespace galneTra.UI.Desktop.Platform.Finances;

public class TransactionsViewModel : ReactiveListView<PaymentModel, PaymentClient>
{
    private Id? _accountBookId;
    private DateTime _endsOn = DateTime.Today.EndOfDay();
    /// <summary>
    /// The default window covers the last seven days, from the start of the day seven days ago
    /// through the end of today.
    /// </summary>
    private DateTime _startOn = DateTime.Today.AddDays(-7).StartOfDay();

    /// <summary>
    /// With 60 results, two flushes of 25 happen while loading, and the remaining 10 are added when
    /// IsExecuting turns false.
    /// </summary>
    private const int _batchFlushSize = 25;
    private readonly List<PaymentModel> _buffer = new(_batchFlushSize);

    public TransactionsViewModel()
    {
        Title = R.Transactions;
        TitleText = R.No_Transaction_Found_;
        
        Command = Of(() => Get<PaymentClient>().All(queryFilterFuncs: [x => x.AccountBookId = _accountBookId!, _ => _.StartOn = _startOn!, _ => _.EndsOn = _endsOn!, d => d.Take = 100]),
            this.WhenAnyValue(x => x.AccountBookId, x => x.StartOn, x => x.EndsOn).Select(_ =>
            {
                var accountBookId = _.Item1;
                // A missing or empty id disables the command and shows NoData.
                if (!accountBookId.HasValue || accountBookId.GetValueOrDefault().IsEmpty)
                {
                    UxState = UxState.NoData;
                    return false;
                }

                return true;
            }), item =>
            {
                _buffer.Add(this.MapPrivileges(item));

                if (_buffer.Count >= _batchFlushSize)
                {
                    FlushBuffer();
                }

            });

        Command.IsExecuting.Subscribe(e =>
        {
            if (!e)
            {
                FlushBuffer(); // flush remaining items when done
            }

            // The state is IsLoading only while executing with nothing shown yet; once any item
            // has been added, it stays IsPopulated.
            UxState = e && !Items.Any() ? UxState.IsLoading : Items.Any() ? UxState.IsPopulated : UxState.NoData;
        });
        
        Command.ThrownExceptions.Subscribe(e =>
        {
            // Discards any items still buffered when the fetch fails, and any error is reported as
            // Unauthorized.
            _buffer.Clear();
            WpfLogger.Log(e);
            UxState = UxState.Unauthorized;

            ErrorText = e.Message;
        });

        //Data to be loaded when parameters change.
	    this.WhenAnyValue(e => e.AccountBookId, e => e.StartOn, e => e.EndsOn).Where(_ => _.Item1.HasValue && !_.Item1.GetValueOrDefault().IsEmpty)
	        .Throttle(TimeSpan.FromMilliseconds(1000), RxSchedulers.MainThreadScheduler)
	        .DistinctUntilChanged() // ← avoids repeated identical values
	        .Select(_ => Unit.Default)  // ← projects FIRST
	        .InvokeCommand(Command);    // ← then invokes
    }
    
    private void FlushBuffer()
    {
        if (_buffer.Count == 0)
        {
            return;
        }

        foreach (var item in _buffer)
        {
            Items.Add(item);
        }

        _buffer.Clear();
    }
    
    public Id? AccountBookId
    {
        get => _accountBookId;
        set => this.RaiseAndSetIfChanged(ref _accountBookId, value);
    }

    public DateTime StartOn
    {
	    get => _startOn;
	    // The value is normalized before the comparison, so a new time on the same day raises no
	    // change and triggers no reload.
	    set => this.RaiseAndSetIfChanged(ref _startOn, value.StartOfDay());
    }

    public DateTime EndsOn
    {
	    get => _endsOn;
	    set => this.RaiseAndSetIfChanged(ref _endsOn, value.EndOfDay());
    }
}
