/*
 * Lets a database context expose its ConfigItem table as the Configs set.
 */
using Microsoft.EntityFrameworkCore;


namespace galneTra.Platform.Models.Settings.Definition;
public interface IDbConfigurationContext
{
    DbSet<ConfigItem> Configs { get; }
}
