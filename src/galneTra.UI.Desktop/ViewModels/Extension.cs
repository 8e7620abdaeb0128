/*
 * Subscribes a source on the main-thread scheduler and delivers its notifications on the task-pool
 * scheduler.
 */
using System;
using System.Reactive.Linq;
using ReactiveUI;

namespace galneTra.UI.Desktop.ViewModels;

public static class Extension {
   internal static IObservable<TSource> OnThread<TSource>(this IObservable<TSource> source) => source.SubscribeOn(RxApp.MainThreadScheduler)
                                                                                                       .ObserveOn(RxApp.TaskpoolScheduler);
}
