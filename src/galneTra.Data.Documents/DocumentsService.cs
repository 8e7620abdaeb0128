/*
 * Declares an empty service that the controller receives by injection.
 */
using galneTra.Platform.Models.FileSystems;

namespace galneTra.Data.Documents;

public class DocumentsService
{
}
