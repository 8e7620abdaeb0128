/*
 * Contract for a cancellable export that returns a nullable integer and exposes its file format.
 */
using System.Threading;
using System.Threading.Tasks;

namespace galneTra.Academics.WPF.Excel
{
    public interface IDataExporter
    {
        internal Task<int?> Export(CancellationToken token);

        protected internal Platform.Standard.Models.Shared.Enums.FileFormat _format { get; }
    }
}
