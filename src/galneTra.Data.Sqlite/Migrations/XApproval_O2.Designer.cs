using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;
using System.Data.Common;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;
using Microsoft.Data.Sqlite;
using galneTra.Data.Utility;

#nullable disable

namespace galneTra.Data.Sqlite.Migrations;

[DbContext(typeof(SqliteDb))]
[Migration("20231119124947_XApproval_O2")]
public partial class XApproval_O2 : Migration
{
/// <inheritdoc />
protected override void Up(MigrationBuilder migrationBuilder)
{
            migrationBuilder
                    .AddColumn<int>(
   name: "Tagged",
   table: "XApprovals",
   type: "integer",
   nullable: false,
   defaultValue: 0);

migrationBuilder
                    .AddColumn<string>(
   name: "TaggedRecipient",
   table: "XApprovals",
   type: "text",
   maxLength: 255,
   nullable: true);

migrationBuilder
                    .AddColumn<string>(
   name: "TaggedRecipientPhoto",
   table: "XApprovals",
   type: "text",
   maxLength: 255,
   nullable: true);

}

/// <inheritdoc />
protected override void Down(MigrationBuilder migrationBuilder)
{
            migrationBuilder
                .DropColumn(
   name: "Tagged",
   table: "XApprovals");

migrationBuilder
                .DropColumn(
   name: "TaggedRecipient",
   table: "XApprovals");

migrationBuilder
                .DropColumn(
   name: "TaggedRecipientPhoto",
   table: "XApprovals");

}

}
