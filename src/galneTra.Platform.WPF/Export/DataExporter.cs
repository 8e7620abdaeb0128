/*
 * Gathers export definitions, shared context and progress reporting for one export run, then hands
 * the definitions out one by one when enumerated. Callers chain WithData, Named, OnProgress and
 * Add, then call Done, or hold the handle from Wait while definitions are still being added.
 * Enumeration drains a blocking collection and afterwards refills it with what was taken, so the
 * exporter can be enumerated again. OpenFileStream asks for the target file on the thread that
 * created the exporter, and errors and cancellation flow through one shared ProgressContext.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using galneTra.Platform.Geo.Standard;
using galneTra.Platform.Models.Shared.Enums;
using galneTra.Platform.Standard.Constructs;
using galneTra.Platform.Standard.Helpers;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.ViewModels.Campaigns.Campaigns;
using galneTra.Platform.ViewModels.Schools;
using galneTra.Platform.ViewModels.Students;

namespace galneTra.Platform.WPF.Export
{
    public class DataExporter : IEnumerable<IExportDefinition>, IAsyncDisposable
    {
        /// <summary>
        /// Captured at construction, so the exporter must be created on a thread with a
        /// synchronization context, normally the UI thread, for OpenFileStream to show its dialog
        /// there.
        /// </summary>
        private readonly SynchronizationContext _synchronizationContext = SynchronizationContext.Current;
        internal readonly CancellationTokenSource CancellationSource = new();
        /// <summary>
        /// Records every definition handed out during enumeration so it can be put back once the
        /// pass ends.
        /// </summary>
        private readonly Queue<IExportDefinition> _exportedData = new();

        private string? _fileName;
        /// <summary>
        /// Holds the definitions waiting to be enumerated; after each full enumeration it is
        /// replaced by a new, already completed collection.
        /// </summary>
        private BlockingCollection<IExportDefinition> _data = new();
        private Lazy<DataSettings>? _lazyDataSettings;
        private Action<ProgressContext>? _onProgress;
        private ProgressContext _progressContext;
        /// <summary>
        /// Set by Wait: enumeration then blocks for the next definition instead of stopping the
        /// first time the collection is empty.
        /// </summary>
        private bool _waiting;

        public string? Name => _fileName;

        public DataExporter()
        {
            // The shared progress context cancels this exporter's token through this callback,
            // which also ends any enumeration that is waiting.
            _progressContext = new ProgressContext(() => CancellationSource?.Cancel());
        }

        /// <summary>
        /// Only valid after WithData has been called; the delegate passed there runs on the first
        /// read, not when WithData is called.
        /// </summary>
        internal DataSettings Settings => _lazyDataSettings!.Value;

        public DataExporter WithData(Action<DataSettings>? dataSettings)
        {
            _lazyDataSettings = new Lazy<DataSettings>(() =>
            {
                var settings = new DataSettings();
                dataSettings?.Invoke(settings);
                return settings;
            });
            return this;
        }

        public DataExporter Named(string? fileName)
        {
            _fileName = fileName;
            return this;
        }

        public DataExporter OnProgress(Action<ProgressContext>? onProgress)
        {
            _onProgress = onProgress;
            // Also updates definitions added before this call, since Add copies whatever action is
            // set at that time.
            foreach (var data in _data)
            {
                data.ProgressAction = onProgress;
            }

            return this;
        }

        public DataExporter Cancel()
        {
            CancellationSource?.Cancel();
            return this;
        }

        internal DataExporter OnError(Error error)
        {
            _onProgress?.Invoke(_progressContext.OnError(error));
            return this;
        }

        public ExportDefinition<TEntity> Add<TEntity>()
        {
            var definition = new ExportDefinition<TEntity>
            {
                ProgressContext = _progressContext,
                ProgressAction = _onProgress!

            };
            // A definition the collection does not accept is reported as an Error instead of being
            // silently dropped.
            var isAdded = _data.TryAdd(definition, -1, CancellationSource.Token);
            if (!isAdded)
            {
                throw new Error(Lang.Failed_to_add_data_to_exporter_);
            }

            return definition;
        }

        public DataExporter Add<TEntity>(Action<ExportDefinition<TEntity>>? configure)
        {
            var definition = new ExportDefinition<TEntity>();
            // The configure delegate runs first, so any ProgressContext or ProgressAction it sets
            // is overwritten by the exporter's own.
            configure?.Invoke(definition);
            
            definition.ProgressContext = _progressContext;
            definition.ProgressAction = _onProgress!;
              
            var isAdded = _data.TryAdd(definition, -1, CancellationSource.Token);
            if (!isAdded)
            {
                throw new Error(Lang.Failed_to_add_data_to_exporter_);
            }

            return this;
        }

        public DataExporter Add(Action<DataExporter>? configure)
        {
            configure?.Invoke(this);

            return this;
        }


        public DataExporter Done()
        {
            // Marks the end of additions; a waiting enumeration then ends once the remaining
            // definitions have been taken.
            _data.CompleteAdding();
            return this;
        }

        public IDisposable Wait()
        {
            // An enumeration started while this handle is held blocks for more definitions;
            // disposing the handle calls Done, which lets the enumeration finish.
            _waiting = true;
            return new Disposable(() => Done());
        }

        internal Stream OpenFileStream(FileFormat fileFormat)
        {
            try
            {
                // Set file name
                if (System.Diagnostics.Debugger.IsAttached)
                {
                    // With a debugger attached, the dialog is skipped and the file is always
                    // written to Model.<extension> in the Downloads folder, whatever name was set.
                    _fileName = KnownFolders.Downloads.AbsolutePath + "/Model." + fileFormat.GetExtension();
                }
                else
                {
                    // Send runs the dialog synchronously on the captured context, so this method
                    // waits until the user closes it.
                    _synchronizationContext.Send(_ =>
                    {
                        var dialog = new SaveFileDialog
                        {
                            Title = Lang.Choose_a_name,
                            Filter = string.Format(Lang.SaveAs__0__files_____1______2__All_files__________, fileFormat.GetExtension(), fileFormat.GetExtension(), fileFormat.GetExtension()),
                            DefaultExt = fileFormat.GetExtension(),
                            FileName = _fileName + "." + fileFormat.GetExtension()
                        };
                        // A cancelled dialog clears the name, which makes the method return
                        // Stream.Null below.
                        _fileName = dialog.ShowDialog() == DialogResult.OK ? dialog.FileName : null;
                    }, null);
                }

                // Check file name
                if (string.IsNullOrEmpty(_fileName))
                {
                    return Stream.Null;
                }
                // Open stream
                return File.Open(_fileName, FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite);
            }
            catch (System.Exception exception)
            {
                // Open failures are reported through the progress callback rather than thrown, and
                // the caller receives Stream.Null, which discards anything written to it.
                OnError(new Error(string.Format(Lang.Failed_to_open_file_for__0__export__1__2_, _fileName?.ToLower(), Environment.NewLine, exception.Message), exception));
                return Stream.Null;
            }
        }

        /// <summary>
        /// Exposes as <see cref="IEnumerator{T}"/>
        /// </summary>
        public IEnumerator<IExportDefinition> GetEnumerator()
        {
            IExportDefinition? item;
            do
            {
                // Without Wait the timeout is 0, so the loop stops the first time the collection
                // is empty. A false TryTake leaves item null, and cancellation throws, which the
                // catch also turns into null, so both cases end the loop.
                try
                {
                    // Get next result
                    if (_data.TryTake(out item, _waiting ? -1 : 0, CancellationSource.Token))
                    {
                        _exportedData.Enqueue(item);
                    }
                }
                catch
                {
                    item = null;
                }
                // Return
                if (item != null)
                {
                    yield return item;
                }

            } while (item != null);

            // Clear collection
            _data = new BlockingCollection<IExportDefinition>();
            // Refills a fresh collection in the order the definitions were handed out, then
            // completes it, so a later enumeration returns the same definitions without blocking.
            while (_exportedData.TryDequeue(out item))
            {
                _data.Add(item);
            }
            _data.CompleteAdding();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public async ValueTask DisposeAsync()
        {
            // Disposes only the cancellation source; the method does no asynchronous work.
            CancellationSource?.Dispose();
        }

        /// <summary>
        /// Context shared by all definitions of one export. Each Add overload stores one kind of
        /// model, chosen by its type, and a later call of the same kind replaces the earlier value.
        /// </summary>
        public class DataSettings
        {
            public DataSettings Add(SchoolModel school)
            {
                School = school;
                return this;
            }

            public DataSettings Add(byte[] logo)
            {
                Logo = logo;
                return this;
            }

            public DataSettings Add(CampaignModel campaign)
            {
                Campaign = campaign;
                return this;
            }

            public DataSettings Add(ViewModels.Branches.Groups.GroupModel group)
            {
                Group = group;
                return this;
            }

            public DataSettings Add(StudentModel student)
            {
                Student = student;
                return this;
            }

            public DataSettings Add(ViewModels.Hr.Staffs.StaffModel staff)
            {
                Staff = staff;
                return this;
            }

            public DataSettings WithTotalCount(int? totalExpected)
            {
                TotalExpected = totalExpected;
                return this;
            }

            /// <summary>
            /// Any value that was never provided stays null, despite the non-null declarations.
            /// </summary>
            internal byte[] Logo { get; set; } = null!;
            internal SchoolModel School { get; set; } = null!;
            internal CampaignModel Campaign { get; set; } = null!;
            internal ViewModels.Branches.Groups.GroupModel Group { get; set; } = null!;
            internal StudentModel Student { get; set; } = null!;
            internal ViewModels.Hr.Staffs.StaffModel Staff { get; set; } = null!;
            internal int? TotalExpected { get; set; }
        }
    }

}
