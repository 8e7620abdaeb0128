/*
 * Up and Down are run by the EF Core migrator in opposite directions, so Down undoes each Up step
 * in reverse order. Up drops the four per-action flags, makes CanRead required and adds CanWrite.
 * Down removes CanWrite, makes CanRead optional again and recreates the four flags.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace galneTra.Data.Sqlite.Migrations;

/// <inheritdoc />
[DbContext(typeof(SqliteDb))]
[Migration ("20220901201025_Priv")]
public class Priv : Migration
{
  /// <inheritdoc />
  protected override void Up (MigrationBuilder migrationBuilder)
  {
    // CanWrite is added first and given to the rows that could add, update or delete, before
    // those flags are dropped.
    migrationBuilder.AddColumn<bool>
    (
      name         : "CanWrite",
      table        : "Privilege",
      type         : "INTEGER",
      nullable     : false,
      defaultValue : false
    );

    migrationBuilder.Sql ("UPDATE Privilege SET CanWrite = 1 WHERE CanAdd = 1 OR CanUpdate = 1 OR CanDelete = 1");

    // Dropping these columns discards their stored values, and Down cannot bring those values
    // back.
    migrationBuilder.DropColumn ("CanAdd", "Privilege");

    migrationBuilder.DropColumn ("CanDelete", "Privilege");

    migrationBuilder.DropColumn ("CanList", "Privilege");

    migrationBuilder.DropColumn ("CanUpdate", "Privilege");

    // CanRead becomes a required column, with false as its default value.
    migrationBuilder.AlterColumn<bool>
    (
      name         : "CanRead",
      table        : "Privilege",
      type         : "INTEGER",
      nullable     : false,
      defaultValue :  false,
      oldClrType   : typeof (bool),
      oldType      : "INTEGER",
      oldNullable  : true
    );
  }

  /// <inheritdoc />
  protected override void Down (MigrationBuilder migrationBuilder)
  {
    migrationBuilder.DropColumn ("CanWrite", "Privilege");

    // Removes the not-null rule that Up set, and sets no default value.
    migrationBuilder.AlterColumn<bool>
    (
      name          : "CanRead",
      table         : "Privilege",
      type          : "INTEGER",
      nullable      : true,
      oldClrType    : typeof (bool),
      oldType       : "INTEGER",
      oldNullable   : false
    );

    // The four flags come back as nullable columns with no default, so existing rows hold null in
    // them rather than their former values.
    migrationBuilder.AddColumn<bool>
    (
      name         : "CanAdd",
      table        : "Privilege",
      type         : "INTEGER",
      nullable     : true
    );

    migrationBuilder.AddColumn<bool>
    (
      name         : "CanDelete",
      table        : "Privilege",
      type         : "INTEGER",
      nullable     : true
    );

    migrationBuilder.AddColumn<bool>
    (
      name         : "CanList",
      table        : "Privilege",
      type         : "INTEGER",
      nullable     : true
    );

    migrationBuilder.AddColumn<bool>
    (
      name         : "CanUpdate",
      table        : "Privilege",
      type         : "INTEGER",
      nullable     : true
    );
  }
}
