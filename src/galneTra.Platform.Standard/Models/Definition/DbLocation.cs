/*
 * Names where or how data is stored; LocalData is the zero value.
 */
namespace galneTra.Platform.Standard.Models.Definition;

public enum DbLocation
{
    LocalData,
    AppData,
    Server,
    InMemory,
    Temp,
    SqlServer,
    Sqlite,
    FileSystem,
    Cloud
}
