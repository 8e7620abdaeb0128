/*
 * Declares an empty public parameterless constructor, which EF Core uses to create this migration.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Migrations;

namespace galneTra.Data.Sqlite.Migrations;

public partial class Payment0X : Migration
{
   public Payment0X() { }
}
