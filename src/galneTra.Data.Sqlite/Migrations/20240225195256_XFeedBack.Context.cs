/*
 * Declares the XFeedBack migration type with an empty public constructor.
 */
using Microsoft.EntityFrameworkCore.Migrations;

namespace galneTra.Data.Sqlite.Migrations {
  public partial class XFeedBack : Migration {
    /// <summary>
    /// Adds no work beyond the base Migration constructor.
    /// </summary>
    public XFeedBack() {
    }
  }
}
