/*
 * Gives each screen model a display state, default localized texts, read and write rights, and a
 * load command whose runs drive that state. The non-generic base grants both rights by default and
 * only moves Standby to Empty when its command stops. The generic subclass works out the rights
 * for its entity type, hides Command with a typed command, raises OnResult for each item and turns
 * errors into state and ErrorText. Of builds such commands from an async sequence. Command must be
 * assigned before Refresh is called, and Dispose releases whatever _cleanup holds at that time.
 */
using CommunityToolkit.Mvvm.Messaging;
using galneTra.Platform.Geo.Standard;
using galneTra.Platform.Models.Controls;
using galneTra.Platform.Models.Shared.Enums;
using galneTra.Platform.Models.Shared.Events;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Definition.Entities;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.Standard.Models.Processing;
using galneTra.Platform.Standard.Models.Serialization.Entities;
using galneTra.Platform.Standard.Models.Serialization.Entities.Filter;
using galneTra.Platform.Standard.Models.Serialization.Entities.Shared;
using galneTra.Platform.WPF.Shared.Logging;
using MaterialForms;
using Microsoft.AspNetCore.JsonPatch;
using ReactiveUI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;

namespace galneTra.UI.Desktop.ViewModels
{
    public abstract class ReactiveModelView : ReactiveObject, IViewModel, IRefresh
    {
        /// <summary>
        /// Only the generic Command setter assigns this, so on the non-generic base Dispose does
        /// nothing.
        /// </summary>
        protected IDisposable _cleanup;
        UxState _uxState;
        string _title;
        string _subTitle;
        string _errorText;
        string _noConnectionText;
        string _unauthorizedText;
        string _titleText;
        string _descriptionText;
        string _actionText;
        object _icon;
        /// <summary>
        /// Backs the base Command only; the generic subclass keeps its typed command in
        /// _itemCommand and never sets this field.
        /// </summary>
        private protected ReactiveCommand<Unit, Unit> _command;

        protected ReactiveModelView()
        {
            // Both rights default to true for screens without an entity type; the generic
            // constructor runs after this one and replaces both.
            _lazyCanWrite = new(true);
            _lazyCanRead = new(true);
            TitleText = Lang.It_s_a_bit_empty_here___;
            DescriptionText = string.Empty;
            ErrorText = Lang.ErrorSmile;
            NoConnectionText = Lang.ReactiveModel_There_is_no_connection_to_the_server;
            UnauthorizedText = Lang.ReactiveModel_You_are_not_authorized_to_access_this_resource;
        }

        private protected Lazy<bool> _lazyCanWrite;
        private protected Lazy<bool> _lazyCanRead;

        protected internal virtual ReactiveCommand<Unit, Unit> Command
        {
            get => _command;
            set
            {
                _command = value;
                // When execution stops while the state is Standby, the state becomes Empty; in any
                // other case the same value is assigned again, and RaiseAndSetIfChanged ignores
                // it. Example: Exception with false stays Exception. Each assignment adds another
                // subscription.
                _command.IsExecuting.SubscribeOn(RxApp.TaskpoolScheduler).ObserveOn(RxApp.MainThreadScheduler).Subscribe(e => UxState = UxState == UxState.Standby && !e ? UxState.Empty : UxState);
            }
        }

        public bool Has<T>(EntityAction operation) => App.Has<T>(operation);

        /// <summary>
        /// Copies this screen's own rights onto the item.
        /// </summary>
        protected TModel MapPrivileges<TModel>(TModel item) where TModel : class, IPermission
        {
            item.CanWrite = CanWrite;
            item.CanRead = CanRead;
            return item;
        }

        /// <summary>
        /// Takes the item's rights from TEntity instead: write needs SuperAll and read needs Get.
        /// </summary>
        protected TModel MapPrivileges<TEntity, TModel>(TModel item) where TModel : class, IPermission
        {
            item.CanWrite = Has<TEntity>(EntityAction.SuperAll);
            item.CanRead = Has<TEntity>(EntityAction.Get);
            return item;
        }

        public virtual void Refresh()
        {
            Command.Execute().SubscribeOn(RxApp.TaskpoolScheduler).ObserveOn(RxApp.MainThreadScheduler).Subscribe(_ => { }, _ => { });
        }

        /// <summary>
        /// Each run calls the factory for a fresh sequence. Items go to the observer first and then
        /// to onItem through App.Run. An exception becomes OnError, which ReactiveCommand reports
        /// through ThrownExceptions.
        /// </summary>
        protected ReactiveCommand<Unit, T> Of<T>(Func<IAsyncEnumerable<T>> asyncEnumerable, IObservable<bool>? canExecute = null, Action<T>? onItem = null, Action? onCompleted = null) => ReactiveCommand.CreateFromObservable(() => Observable.Create<T>(async observer =>
        {
            try
            {
                var items = asyncEnumerable();
                // Keeps only the first of equal items under default equality, so A, B, A yields A,
                // B.
                await foreach (var item in items.DistinctBy(e => e))
                {
                    observer.OnNext(item);
                    App.Run(() => onItem?.Invoke(item));
                }
            }
            catch (Exception exception)
            {
                observer.OnError(exception);
            }
            finally
            {
                // After OnError, the Observable.Create observer ignores this call. onCompleted
                // below still runs after both success and failure.
                observer.OnCompleted();
                App.Run((Action)(() => onCompleted?.Invoke()));
            }
        }), canExecute);

        protected TClient Get<TClient>() where TClient : class => App.Get<TClient>();

        protected internal void Dispose() => _cleanup?.Dispose();

        public virtual bool CanWrite => _lazyCanWrite.Value;
        public virtual bool CanRead => _lazyCanRead.Value;

        public UxState UxState
        {
            get => _uxState;
            set => this.RaiseAndSetIfChanged(ref _uxState, value);
        }

        public string ErrorText
        {
            get => _errorText;
            set => this.RaiseAndSetIfChanged(ref _errorText, value);
        }

        protected string NoConnectionText
        {
            get => _noConnectionText;
            set => this.RaiseAndSetIfChanged(ref _noConnectionText, value);
        }

        protected string UnauthorizedText
        {
            get => _unauthorizedText;
            set => this.RaiseAndSetIfChanged(ref _unauthorizedText, value);
        }

        public string Title
        {
            get => _title;
            set => this.RaiseAndSetIfChanged(ref _title, value);
        }

        public string SubTitle
        {
            get => _subTitle;
            set => this.RaiseAndSetIfChanged(ref _subTitle, value);
        }

        public string TitleText
        {
            get => _titleText;
            set => this.RaiseAndSetIfChanged(ref _titleText, value);
        }

        public string DescriptionText
        {
            get => _descriptionText;
            set => this.RaiseAndSetIfChanged(ref _descriptionText, value);
        }

        public string ActionText
        {
            get => _actionText;
            set => this.RaiseAndSetIfChanged(ref _actionText, value);
        }

        public object Icon
        {
            get => _icon;
            set => this.RaiseAndSetIfChanged(ref _icon, value);
        }
    }

    public abstract class ReactiveModelView<T> : ReactiveModelView where T : class, IPermission, IHaveId<Id>
    {
        private protected ReactiveCommand<Unit, T> _itemCommand;

        protected ReactiveModelView()
        {
            // Evaluated on the first read of CanWrite or CanRead, so App.Has is called at most
            // once per right for each instance.
            _lazyCanWrite = new(() => App.Has<T>(EntityAction.SuperAll));
            _lazyCanRead = new(() => App.Has<T>(EntityAction.Get));
        }

        protected internal new ReactiveCommand<Unit, T> Command
        {
            get => _itemCommand;
            set
            {
                _itemCommand = value;

                // Runs for every emitted item, so a command that yields several items raises
                // OnResult and sets Empty once for each.
                _itemCommand.SubscribeOn(RxApp.TaskpoolScheduler).ObserveOn(RxApp.MainThreadScheduler).Subscribe(item =>
                {
                    OnResult?.Invoke(this, item);
                    UxState = UxState.Empty;
                });

                _itemCommand.ThrownExceptions.SubscribeOn(RxApp.TaskpoolScheduler).ObserveOn(RxApp.MainThreadScheduler).Subscribe(exception =>
                {
                    // A timeout is shown as an empty result, with no message and no log entry;
                    // every other error switches to the error view and shows its message.
                    if (exception is TimeoutException)
                    {
                        UxState = UxState.Empty;
                    }
                    else
                    {
                        UxState = UxState.Exception;
                        ErrorText = exception.Message;
                        exception.Log();
                    }
                });

                // Replaces any earlier cleanup, so Dispose releases only the most recently
                // assigned command.
                _cleanup = Disposable.Create(() => _itemCommand.Dispose());
            }
        }

        public T? Item { get; set; }

        /// <summary>
        /// Runs the typed command; the base _command is not involved here.
        /// </summary>
        public override void Refresh()
        {
            _itemCommand.Execute().SubscribeOn(RxApp.TaskpoolScheduler).ObserveOn(RxApp.MainThreadScheduler).Subscribe(_ => { }, _ => { });
        }

        /// <summary>
        /// Raised with each loaded item before the state is set to Empty.
        /// </summary>
        private protected event EventHandler<T> OnResult;
    }
}
