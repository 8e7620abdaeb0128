/*
 * Extends the schema so exams and their report records can be stored and linked to the existing
 * schedule, discipline and activity tables. Up first adds nullable link columns to the three
 * existing tables, then creates the report table before the exam table because each exam row
 * points at a report row. Indexes and foreign keys on the existing tables come last, once both
 * principal tables exist. It also overwrites a few columns on the account row with Id 1.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace galneTra.Data.Sqlite.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(SqliteDb))]
    [Migration("20221219223321_Examination1")]
    public partial class Examination1 : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder) {
            // Nullable, so existing schedule rows take NULL here and stay valid once the foreign
            // key to Examination is added below.
            migrationBuilder.AddColumn<long>(name: "ExaminationId", table: "Schedules", type: "INTEGER", nullable: true);

            // Same pattern for disciplines and, on the next line, activities: NULL means the row
            // belongs to no report.
            migrationBuilder.AddColumn<long>(name: "ExaminationReportModelId", table: "Disciplines", type: "INTEGER", nullable: true);

            migrationBuilder.AddColumn<long>(name: "ExaminationReportModelId", table: "Activities", type: "INTEGER", nullable: true);

            // Autoincrement makes SQLite hand out ids that are never reused after a row is
            // deleted. Columns typed BIGINT and INTEGER both get integer affinity in SQLite, so
            // they are stored the same way, and the booleans are kept as 0 or 1.
            migrationBuilder.CreateTable(
                name: "ExaminationReportModel", columns: table => new {
                    Id = table.Column<long>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", value: true),
                    Version = table.Column<string>(type: "TEXT", nullable: true),
                    Requested = table.Column<bool>(type: "INTEGER", nullable: false),
                    OutOfSchedule = table.Column<bool>(type: "INTEGER", nullable: false),
                    Attended = table.Column<bool>(type: "INTEGER", nullable: false),
                    DisciplineCount = table.Column<long>(type: "INTEGER", nullable: false),
                    ActivityCount = table.Column<long>(type: "BIGINT", nullable: false),
                    OverallGrade = table.Column<long>(type: "INTEGER", nullable: false),
                    CreatedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    ModifiedOn = table.Column<long>(type: "INTEGER", nullable: true),
                    DeletedOn = table.Column<long>(type: "BIGINT", nullable: true)
                }
                , constraints: table => {
                    table.PrimaryKey(
                        name: "PK_ExaminationReportModel", x => x.Id);
                });

            // Created after ExaminationReportModel so the inline foreign key below has a table to
            // reference.
            migrationBuilder.CreateTable(
                name: "Examination", columns: table => new {
                    Id = table.Column<long>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", value: true),
                    Name = table.Column<string>(type: "TEXT", nullable: true),
                    PreparatoryMode = table.Column<string>(type: "TEXT", nullable: true),
                    Pooled = table.Column<bool>(type: "INTEGER", nullable: false),
                    Individual = table.Column<bool>(type: "INTEGER", nullable: false),
                    Order = table.Column<long>(type: "INTEGER", nullable: true),
                    TestCount = table.Column<long>(type: "INTEGER", nullable: false),
                    Period = table.Column<long>(type: "BIGINT", nullable: false),
                    ReportModelId = table.Column<long>(type: "INTEGER", nullable: false),
                    CreatedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    ModifiedOn = table.Column<long>(type: "INTEGER", nullable: true),
                    DeletedOn = table.Column<long>(type: "BIGINT", nullable: true)
                }
                , constraints: table => {
                    table.PrimaryKey(
                        name: "PK_Examination", x => x.Id);
                    // ReportModelId is not nullable, so every exam must point at an existing
                    // report, and with no delete action given, deleting a referenced report is
                    // refused rather than cascaded while SQLite enforces foreign keys.
                    table.ForeignKey(
                        name: "FK_Examination_ExaminationReportModel_ReportModelId", column: x => x.ReportModelId,
                        principalTable: "ExaminationReportModel", principalColumn: "Id");
                });

            // Writes a fixed ConcurrencyStamp to the account with Id 1 and sets DateOfBirth,
            // DeletedOn and LockoutEnd to NULL; no other account row is touched.
            migrationBuilder.UpdateData(
                table: "Accounts",
                keyColumn: "Id",
                keyValue: 1L,
                columns: new[] {
                    "ConcurrencyStamp", "DateOfBirth", "DeletedOn", "LockoutEnd"
                },
                values: new object[] {
                    "78c22c77-cf20-4bb9-9722-608b01c467d6", null,
                    null, null
                });

            // Each new foreign key column gets an index, so lookups from the parent side, such as
            // finding all schedule entries for one exam, avoid a full table scan.
            migrationBuilder.CreateIndex(
                name: "IX_Schedules_ExaminationId", table: "Schedules", column: "ExaminationId");

            migrationBuilder.CreateIndex(
                name: "IX_Disciplines_ExaminationReportModelId", table: "Disciplines", column: "ExaminationReportModelId");

            migrationBuilder.CreateIndex(
                name: "IX_Activities_ExaminationReportModelId", table: "Activities", column: "ExaminationReportModelId");

            migrationBuilder.CreateIndex(
                name: "IX_Examination_ReportModelId", table: "Examination", column: "ReportModelId");

            // SQLite cannot add a constraint to an existing table with ALTER TABLE, so EF Core
            // applies this and the next two foreign keys by rebuilding each table.
            migrationBuilder.AddForeignKey(
                name: "FK_Activities_ExaminationReportModel_ExaminationReportModelId", table: "Activities",
                column: "ExaminationReportModelId", principalTable: "ExaminationReportModel", principalColumn: "Id");

            migrationBuilder.AddForeignKey(
                name: "FK_Disciplines_ExaminationReportModel_ExaminationReportModelId", table: "Disciplines",
                column: "ExaminationReportModelId", principalTable: "ExaminationReportModel", principalColumn: "Id");

            // Links schedule entries to exams; it has to run after Examination is created, since
            // the principal table must exist.
            migrationBuilder.AddForeignKey(
                name: "FK_Schedules_Examination_ExaminationId", table: "Schedules", column: "ExaminationId",
                principalTable: "Examination", principalColumn: "Id");
        }
    }
}
