// Stand-in for package ReactiveUI.WPF: the RxSchedulers entry point of later ReactiveUI versions, which the desktop
// calls; the served ReactiveUI 20.1.1 keeps the same schedulers on RxApp.
using System.Reactive.Concurrency;

namespace ReactiveUI;

public static class RxSchedulers
{
    public static IScheduler MainThreadScheduler => RxApp.MainThreadScheduler;
    public static IScheduler TaskpoolScheduler => RxApp.TaskpoolScheduler;
}
