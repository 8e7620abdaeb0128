/*
 * Collects export definitions in a blocking queue and hands them out to whatever enumerates the
 * exporter, using fluent calls to set data settings, a name and a progress callback. Every
 * definition added through Add shares this exporter's single ProgressContext and its current
 * progress callback. Cancelling through that context cancels the exporter's own token source. Done
 * closes the queue, and Wait makes enumeration block for new definitions until the handle it
 * returns is disposed. A finished enumeration rebuilds a completed queue with the same definitions
 * in the order they were taken, so the set can be enumerated again.
 */
using galneTra.Academics.Reporting.Shared.Definition;
using galneTra.Academics.ViewModels.Branches.Groups;
using galneTra.Academics.ViewModels.Reports;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Academics.ViewModels.Schools.Forms;
using galneTra.Academics.ViewModels.Students;
using galneTra.Academics.WPF.Exports.Export;
using galneTra.Platform.Standard.Constructs.Types;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.ViewModels.Hr.Staffs;
using galneTra.Platform.ViewModels.Organizations.Campaigns;
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using CampaignModel = galneTra.Platform.ViewModels.Organizations.Campaigns.CampaignModel;

namespace galneTra.Academics.WPF.Exports;

public class DataExporter : IEnumerable<IExportDefinition>, IAsyncDisposable
{
    /// <summary>
    /// Not readonly because GetEnumerator swaps in a rebuilt queue after each full pass.
    /// </summary>
    private BlockingCollection<IExportDefinition> _data = new();
    /// <summary>
    /// Records every definition taken during the current enumeration so they can be put back into
    /// the new queue afterwards.
    /// </summary>
    private readonly Queue<IExportDefinition> _exportedData = new();
    /// <summary>
    /// Assigned only by WithData, so WithData must run before Settings is read.
    /// </summary>
    private Lazy<DataSettings> _lazyDataSettings;
    private Action<ProgressContext>? _onProgress;
    private ProgressContext _progressContext;
    /// <summary>
    /// When true, TryTake waits without limit (-1) instead of returning at once (0).
    /// </summary>
    private bool _waiting;

    public DataExporter()
    {
        _progressContext = new ProgressContext(() => CancellationSource?.Cancel());
    }

    public string? Name { get; internal set; }

    /// <summary>
    /// Captured when the exporter is constructed, so it holds the creating thread's context, or
    /// null if that thread has none.
    /// </summary>
    internal readonly SynchronizationContext? SynchronizationContext = SynchronizationContext.Current;
    internal readonly CancellationTokenSource CancellationSource = new();

    internal DataSettings Settings => _lazyDataSettings.Value;

    public DataExporter WithData(Action<DataSettings>? dataSettings)
    {
        // The settings are built on the first read of Settings, and a null action gives default
        // settings. A later WithData call replaces the factory.
        _lazyDataSettings = new Lazy<DataSettings>(() =>
        {
            var settings = new DataSettings();
            dataSettings?.Invoke(settings);
            return settings;
        });

        return this;
    }


    public DataExporter Named(string fileName)
    {
        Name = fileName;

        return this;
    }

    public DataExporter OnProgress(Action<ProgressContext> onProgress)
    {
        _onProgress = onProgress;

        // Definitions already queued get the new callback as well. Enumerating a
        // BlockingCollection this way reads a snapshot and removes nothing. Definitions added
        // later pick up the callback in Add.
        foreach (var data in _data) data.ProgressAction = onProgress;

        return this;
    }

    public DataExporter Cancel()
    {
        CancellationSource?.Cancel();

        return this;
    }

    internal DataExporter OnError(Error error)
    {
        // Reports the error through the shared context, and nothing happens if no callback is set.
        _onProgress?.Invoke(_progressContext.OnError(error));

        return this;
    }

    public ExportDefinition<TEntity> Add<TEntity>()
    {
        // This definition is queued before the caller configures it, so a consumer waiting through
        // Wait can take it first.
        var added = new ExportDefinition<TEntity>();
        ((IExportDefinition)added).ProgressContext = _progressContext;
        ((IExportDefinition)added).ProgressAction = _onProgress;

        // A timeout of -1 waits without limit. A cancelled token, or an add after Done, throws
        // instead of returning false.
        var result = _data.TryAdd(added, -1, CancellationSource.Token);

        if (!result) throw new Error(R.Failed_to_add_data_to_exporter_);

        return added;
    }

    public DataExporter Add<TEntity>(Action<ExportDefinition<TEntity>>? configure)
    {
        var added = new ExportDefinition<TEntity>();

        // Configuration runs before queueing, so consumers only see this definition fully
        // configured.
        configure?.Invoke(added);

        ((IExportDefinition)added).ProgressContext = _progressContext;
        ((IExportDefinition)added).ProgressAction = _onProgress;

        var result = _data.TryAdd(added, -1, CancellationSource.Token);

        if (!result) throw new Error(R.Failed_to_add_data_to_exporter_);

        return this;
    }

    public DataExporter Add(Action<DataExporter>? configure)
    {
        // Only groups several Add calls in one lambda; this overload queues nothing itself.
        configure?.Invoke(this);

        return this;
    }

    public DataExporter Done()
    {
        // Once the queue is empty, enumeration ends instead of waiting, and every later Add
        // throws.
        _data.CompleteAdding();

        return this;
    }

    public IDisposable Wait()
    {
        _waiting = true;

        return new Disposable(() => Done());
    }

    public IEnumerator<IExportDefinition> GetEnumerator()
    {
        IExportDefinition? data;
        do
        {
            try
            {
                // With a timeout of 0, the loop stops at the first empty moment even if adding is
                // not complete. With -1, it blocks until a definition arrives or the queue is
                // completed and empty.
                if (_data.TryTake(out data, _waiting ? -1 : 0, CancellationSource.Token)) _exportedData.Enqueue(data);
            }
            catch
            {
                // Any exception here, including cancellation, ends the enumeration as though the
                // queue were empty.
                data = null;
            }

            if (data is not null)
            {
                yield return data;
            }
        } while (data is not null);

        // The rebuilt queue is completed at once, so a second enumeration yields the same
        // definitions without waiting. Any Add after this throws.
        _data = new BlockingCollection<IExportDefinition>();

        while (_exportedData.TryDequeue(out data))
        {
            _data.Add(data);
        }

        _data.CompleteAdding();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }


    public async ValueTask DisposeAsync()
    {
        // Only the token source is released, and the queued definitions are left as they are.
        CancellationSource?.Dispose();
    }

    /// <summary>
    /// Context for an export: school, campaign, group, student, staff, logo and an expected total.
    /// Each Add overload fills the field matching its argument type and returns the same instance
    /// for chaining.
    /// </summary>
    public class DataSettings
    {
        internal byte[]? Logo { get; set; }

        internal SchoolModel? School { get; set; }

        internal CampaignModel? Campaign { get; set; }

        internal GroupModel? Group { get; set; }

        internal StudentModel? Student { get; set; }

        internal StaffModel? Staff { get; set; }

        /// <summary>
        /// Stays null unless WithTotalCount sets it.
        /// </summary>
        internal int? TotalExpected { get; set; }

        public DataSettings Add(SchoolModel school)
        {
            School = school;
            return this;
        }

        public DataSettings Add(byte[]? logo)
        {
            Logo = logo;
            return this;
        }

        public DataSettings Add(CampaignModel? campaign)
        {
            Campaign = campaign;

            return this;
        }

        public DataSettings Add(GroupModel? group)
        {
            Group = group;

            return this;
        }

        public DataSettings Add(StudentModel? student)
        {
            Student = student;

            return this;
        }

        public DataSettings Add(StaffModel? staff)
        {
            Staff = staff;

            return this;
        }

        public DataSettings WithTotalCount(int? totalExpected)
        {
            TotalExpected = totalExpected;

            return this;
        }
    }
}
