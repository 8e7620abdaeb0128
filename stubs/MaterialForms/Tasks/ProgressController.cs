// Stand-in for package MaterialForms: the handle a progress dialog gives its task, to report progress and a message;
// a view binds to it through PropertyChanged.
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace MaterialForms.Tasks;

public class ProgressController : INotifyPropertyChanged
{
    public event PropertyChangedEventHandler PropertyChanged;

    public double Progress { get; set => Set(ref field, value); }
    public double Maximum { get; set => Set(ref field, value); } = 100;
    public string Message { get; set => Set(ref field, value); }
    /// <summary>The failure the task reports, if any.</summary>
    public Exception Error { get; set => Set(ref field, value); }

    private void Set<T>(ref T field, T value, [CallerMemberName] string name = null)
    {
        field = value;
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
    }
}
