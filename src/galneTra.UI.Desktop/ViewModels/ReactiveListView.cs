/*
 * Loads records from an async stream into the observable Items list through a ReactiveCommand, and
 * turns each run into the UxState and ErrorText the view binds to. A subclass builds the command
 * with one of the Of overloads and assigns it to Command. The setter then subscribes the error
 * handler and prepares cleanup, and Refresh executes the command. Each run clears Items,
 * enumerates the source on the thread pool, and hands every item to App.Run, where it is emitted
 * to the command's observer and merged into Items by Id. Create and read permissions are looked up
 * lazily, for T or, in the two-parameter variant, for TPrivilege.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading.Tasks;
using galneTra.Platform.Models.Shared.Enums;
using galneTra.Platform.Standard.Constructs;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Entities;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.Standard.Models.Processing;
using galneTra.Platform.WPF.Shared.Logging;
using ReactiveUI;

namespace galneTra.UI.Desktop.ViewModels;

/// <summary>
/// T needs an Id so that a record loaded again replaces its earlier copy in Items instead of being
/// listed twice.
/// </summary>
public abstract class ReactiveListView<T> : ReactiveModelView<T> where T : class, IPermission, IHaveId<Id> {
   /// <summary>
   /// Refresh executes whatever command was last assigned here, so Command must be set before
   /// Refresh is first called.
   /// </summary>
   protected internal ReactiveCommand<Unit, T> Command {
      get => _command;

      set {
         _command = value;

         // This subscription to the results does nothing with them, because the items reach Items
         // inside the Of pipelines rather than through this subscriber.
         _command
           .SubscribeOn(RxApp.TaskpoolScheduler)
           .ObserveOn(RxApp.MainThreadScheduler)
           .Subscribe(_ => { });

         // A run that calls observer.OnError arrives here on the main-thread scheduler, after the
         // Of pipeline has already set Error and ErrorText on its own.
         _command
           .ThrownExceptions
           .SubscribeOn(RxApp.TaskpoolScheduler)
           .ObserveOn(RxApp.MainThreadScheduler)
           .Subscribe(exception => {
                         switch (exception) {
                            // A timeout counts as a finished load, so items already received stay
                            // listed and the state becomes Success instead of Error.
                            case TimeoutException:
                               UxState = UxState.Success;

                               break;

                            default:
                               // Any other failure empties the list, shows the exception message
                               // and logs the exception, so a failed run never leaves partial
                               // results on screen.
                               Items.Clear();
                               UxState   = UxState.Error;
                               ErrorText = exception.Message;
                               Loggy.Log(exception);

                               break;
                         }
                      });

         // dispose command when view is disposed
         _cleanup = Disposable.Create(() => {
                                         _command.Dispose();

                                         // Items are disposed at cleanup together with the
                                         // command, so an item placed in Items must not be
                                         // disposed or reused elsewhere afterwards.
                                         foreach (var item in Items) {
                                            if (item is IDisposable disposable) {
                                               disposable.Dispose();
                                            }
                                         }
                                      });
      }
   }

   protected ReactiveListView() {
      // Wrapping each check in Lazy means App.Has runs once, on first use, rather than during
      // construction.
      _lazyCanWrite = new(() => App.Has<T>(EntityAction.Create));
      _lazyCanRead  = new(() => App.Has<T>(EntityAction.Select));

      // Any change that leaves at least one item marks the view Success, even while a load is
      // still running. A change that empties the list, such as the Clear at the start of a run,
      // leaves the state as it was.
      Items.CollectionChanged += (_, _) => {
                                    if (Items.Count > 0) {
                                       UxState = UxState.Success;
                                    }
                                 };
   }


   /// <summary>
   /// Backing field for Command. It stays null until Command is assigned, and until then Refresh
   /// throws a NullReferenceException.
   /// </summary>
   private protected ReactiveCommand<Unit, T> _command;

   public ObservableCollection<T> Items { get; set; } = new();

   /// <summary>
   /// Builds a command that, on every execution, clears Items and reloads it from a fresh call to
   /// asyncEnumerable. When onItem is given, each item is passed to it and emitted but never added
   /// to Items. canExecute gates the command in the usual ReactiveCommand way.
   /// </summary>
   protected ReactiveCommand<Unit, T> Of(Func<IAsyncEnumerable<T>>         asyncEnumerable,
                                         IObservable<bool>?                canExecute = null,
                                         Action<T>?                        onItem     = null,
                                         Action?                           onCompleted  = null)
      => ReactiveCommand.CreateFromObservable(() => Observable.Create<T>(async observer => {
                                                                            // Clearing before the background work starts means
                                                                            // records missing from the new result do not linger
                                                                            // from the previous run.
                                                                            Items.Clear();

                                                                            await Task.Run(async () => {
                                                                                           // Counts the item callbacks handed to App.Run that
                                                                                           // have not finished yet. Each Increment before
                                                                                           // App.Run is paired with the Decrement in that
                                                                                           // callback's finally block, and the Decrement runs
                                                                                           // even when the callback throws.
                                                                                           using var waiter = new CountWaiter(0);

                                                                                           try {
                                                                                              await Task.Yield();

                                                                                              // asyncEnumerable is invoked anew on each execution,
                                                                                              // so every run gets its own enumeration instead of
                                                                                              // resuming an old one.
                                                                                              var source = asyncEnumerable();

                                                                                              // DistinctBy is keyed on the item itself, so it
                                                                                              // drops an item equal, by T's own equality, to one
                                                                                              // already yielded in this run. Items that differ but
                                                                                              // share an Id are handled below by replacement.
                                                                                              await foreach (var item in source.DistinctBy(e => e)) {
                                                                                                 // The count is raised on this thread before
                                                                                                 // dispatch, so the callback's Decrement always
                                                                                                 // follows its matching Increment.
                                                                                                 waiter.Increment();

                                                                                                 App.Run(() => {
                                                                                                            try {
                                                                                                               // The raw item is emitted before any mapping; only
                                                                                                               // the copy stored in Items passes through
                                                                                                               // MapPrivileges.
                                                                                                               observer.OnNext(item);

                                                                                                               // With onItem set, the item stops here and Items is
                                                                                                               // left untouched. Such runs keep the list empty, so
                                                                                                               // the caller decides what to display.
                                                                                                               if (onItem != null) {
                                                                                                                  onItem(item);

                                                                                                                  return;
                                                                                                               }

                                                                                                               // An item with an empty Id is never matched and is
                                                                                                               // always appended, so several such items can exist
                                                                                                               // in the list at once.
                                                                                                               if (!item.Id.IsEmpty) {
                                                                                                                  // A matching Id replaces the entry in place. For
                                                                                                                  // example, with Items holding Ids [A, B] and a new B
                                                                                                                  // arriving, index 1 is overwritten and Count stays
                                                                                                                  // 2, which raises a Replace change rather than an
                                                                                                                  // Add.
                                                                                                                  if (Items.Any(e => e.Id == item.Id)) {
                                                                                                                     Items[Items.IndexOf(Items.First(e => e.Id == item.Id))] =
                                                                                                                     this.MapPrivileges<T>(item);

                                                                                                                     return;
                                                                                                                  }
                                                                                                               }

                                                                                                               Items.Add(this.MapPrivileges<T>(item));
                                                                                                            }
                                                                                                            finally {
                                                                                                               waiter.Decrement();
                                                                                                            }
                                                                                                         });
                                                                              }

                                                                              // Success is dispatched only after this await on the
                                                                              // waiter, which is fed by the paired Increment and
                                                                              // Decrement calls above.
                                                                              await waiter;

                                                                              App.Run(() => { UxState = UxState.Success; });
                                                                           }
                                                                            catch (Exception exception) {
                                                                               // A failure while enumerating empties the list and
                                                                               // sets Error with its message. It then forwards the
                                                                               // exception through OnError, which reaches the
                                                                               // ThrownExceptions handler in the Command setter,
                                                                               // where it is logged.
                                                                               App.Run(() => {
                                                                                          Items.Clear();
                                                                                          UxState = UxState.Error;

                                                                                          ErrorText = exception.Message;

                                                                                          observer.OnError(exception);
                                                                                       });
                                                                            }
                                                                            finally {
                                                                               App.Run(() => {
                                                                                          // This runs after both success and failure. If
                                                                                          // nothing was added, the state ends at Loading,
                                                                                          // replacing the Success or Error set earlier; every
                                                                                          // run with onItem set therefore ends here.
                                                                                          if (Items.Count == 0) {
                                                                                             UxState = UxState.Loading;
                                                                                          }

                                                                                          // After OnError, this OnCompleted is ignored by the
                                                                                          // observer that Observable.Create supplies, but
                                                                                          // onCompleted is still invoked in either case.
                                                                                          observer.OnCompleted();

                                                                                          onCompleted?.Invoke();
                                                                                       });
                                                                            }
                                                                         });
                                                                         }),
                               canExecute);


   /// <summary>
   /// Works like the overload above, except that onItem is required and converts each record into
   /// the TModel the command emits. The record itself is still merged into Items by Id.
   /// </summary>
   protected ReactiveCommand<Unit, TModel> Of<TModel>(Func<IAsyncEnumerable<T>> asyncEnumerable,
                                                      Func<T, TModel>           onItem,
                                                      IObservable<bool>?        canExecute = null,
                                                      Action?                   onCompleted  = null)
      => ReactiveCommand.CreateFromObservable(() => Observable.Create<TModel>(async observer => {
                                                                                 Items.Clear();

                                                                                 await Task.Run(async () => {
                                                                                                try {
                                                                                                   await Task.Yield();

                                                                                                   var source = asyncEnumerable();

                                                                                                   await foreach (var value in source.DistinctBy(e => e)) {
                                                                                                      App.Run(() => {
                                                                                                                 // onItem runs inside the dispatched callback, and
                                                                                                                 // its result goes only to the observer; Items
                                                                                                                 // receives the original record.
                                                                                                                 var current = onItem(value);

                                                                                                                 observer.OnNext(current);

                                                                                                                 // Same merge rule as the first overload: an empty Id
                                                                                                                 // appends, and a known Id replaces the matching
                                                                                                                 // entry at its index.
                                                                                                                 if (!value.Id.IsEmpty) {
                                                                                                                    if (Items.Any(e => e.Id == value.Id)) {
                                                                                                                       Items[Items.IndexOf(Items.First(e => e.Id == value.Id))] = this.MapPrivileges<T>(value);
                                                                                                                       return;
                                                                                                                    }
                                                                                                                 }

                                                                                                                 Items.Add(this.MapPrivileges<T>(value));
                                                                                                              });
                                                                                   }

                                                                                   // This overload has no waiter, so Success is
                                                                                   // dispatched straight after the loop without
                                                                                   // awaiting the item callbacks.
                                                                                   App.Run(() => {
                                                                                              UxState = UxState.Success;
                                                                                           });
                                                                                 }
                                                                                 catch (Exception exception) {
                                                                                    App.Run(() => {
                                                                                               Items.Clear();
                                                                                               UxState = UxState.Error;

                                                                                               ErrorText = exception.Message;

                                                                                               observer.OnError(exception);
                                                                                            });
                                                                                 }
                                                                                 finally {
                                                                                    App.Run(() => {
                                                                                               if (Items.Count == 0) {
                                                                                                  UxState = UxState.Loading;
                                                                                               }

                                                                                               observer.OnCompleted();

                                                                                               onCompleted?.Invoke();
                                                                                            });
                                                                                 }
                                                                              });
                                                                              }),
                               canExecute);


   /// <summary>
   /// Execute returns an observable that does nothing until subscribed, so subscribing here is what
   /// starts the run; the subscription is not kept.
   /// </summary>
   public override void Refresh() => _command.Execute(Unit.Default).Subscribe(_ => { }, _ => { });
}

/// <summary>
/// Lists T records while create and read permissions are checked against TPrivilege, the type the
/// source actually yields.
/// </summary>
public abstract class ReactiveListView<T, TPrivilege> : ReactiveListView<T> where T : Model where TPrivilege : Model, IPermission {
   /// <summary>
   /// The base constructor runs first and sets the lazies for T. These assignments replace them
   /// before either is evaluated, so no check against T ever runs.
   /// </summary>
   public ReactiveListView() {
      _lazyCanWrite = new(() => App.Has<TPrivilege>(EntityAction.Create));
      _lazyCanRead  = new(() => App.Has<TPrivilege>(EntityAction.Select));
   }

   /// <summary>
   /// Each TPrivilege from the source is converted by onItem, mapped with
   /// MapPrivileges&lt;TPrivilege, T&gt; before being emitted, and mapped again with
   /// MapPrivileges&lt;T&gt; when stored in Items. There is no Task.Yield and no waiter here, so
   /// asyncEnumerable is called directly on the thread-pool task.
   /// </summary>
   protected ReactiveCommand<Unit, T> Of(Func<IAsyncEnumerable<TPrivilege>> asyncEnumerable,
                                         Func<TPrivilege, T>                onItem,
                                         IObservable<bool>?                 canExecute = null,
                                         Action?                            onCompleted  = null)
      => ReactiveCommand.CreateFromObservable(() => Observable.Create<T>(async observer => {
                                                                            Items.Clear();

                                                                            await Task.Run(async () => {
                                                                                              try {
                                                                                                 var source = asyncEnumerable();

                                                                                                 // Duplicates are dropped by TPrivilege's own
                                                                                                 // equality, before onItem ever sees them.
                                                                                                 await foreach (var value in source.DistinctBy(e => e)) {
                                                                                                    App.Run(() => {
                                                                                                               var current = this.MapPrivileges<TPrivilege, T>(onItem(value));

                                                                                                               observer.OnNext(current);

                                                                                                               // Empty Ids always append; otherwise an existing
                                                                                                               // entry with the same Id is replaced in place rather
                                                                                                               // than added.
                                                                                                               if (!current.Id.IsEmpty) {
                                                                                                                  if (Items.Any(e => e.Id == current.Id)) {
                                                                                                                     Items[Items.IndexOf(Items.First(e => e.Id == current.Id))] = this.MapPrivileges<T>(current);
                                                                                                                     return;
                                                                                                                  }
                                                                                                               }

                                                                                                               Items.Add(this.MapPrivileges<T>(current));
                                                                                                            });
                                                                                    }

                                                                                    App.Run(() => { UxState = UxState.Success; });
                                                                                 }
                                                                                 catch (Exception exception) {
                                                                                    App.Run(() => {
                                                                                               Items.Clear();
                                                                                               UxState = UxState.Error;

                                                                                               ErrorText = exception.Message;

                                                                                               observer.OnError(exception);
                                                                                            });
                                                                                 }
                                                                                 finally {
                                                                                    App.Run(() => {
                                                                                               if (Items.Count == 0) {
                                                                                                  UxState = UxState.Loading;
                                                                                               }

                                                                                               observer.OnCompleted();

                                                                                               onCompleted?.Invoke();
                                                                                            });
                                                                                 }
                                                                              });
                                                                              }),
                               canExecute, null);
}
