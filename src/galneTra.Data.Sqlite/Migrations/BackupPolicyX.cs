/*
 * Extends the SQLite schema so background jobs can refer to an optional backup policy, and creates
 * the policy table with timestamps and account references for creation, editing and deletion. Up
 * adds the job column, builds the table with its keys, indexes each reference column and then
 * links jobs to policies. Down removes these in reverse order of dependency. Entity Framework runs
 * Up when migrating forward past this migration's id and Down when rolling back below it.
 */
#nullable disable

namespace galneTra.Data.Sqlite.Migrations
{
    using System;
    using Microsoft.EntityFrameworkCore.Migrations;
    using galneTra.Data.Sqlite;

    /// <summary>
    /// Binds the migration to the SqliteDb context, and the id string in the next attribute fixes
    /// its place in that context's ordered migration history.
    /// </summary>
    [Microsoft.EntityFrameworkCore.Infrastructure.DbContext(typeof(SqliteDb))]
    [Migration("20230521200304_BackupPolicyX")]
    public partial class BackupPolicyX : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Nullable, so rows already in BackgroundJobs stay valid without a value; a job whose
            // value is null is linked to no policy.
            migrationBuilder.AddColumn<long>(
                name: "BackupPolicyId",
                table: "BackgroundJobs",
                type: "INTEGER",
                nullable: true);

            // Only CreatedBy, EditedBy and DeletedBy get foreign keys to Accounts below; the
            // ...ByUser columns carry no constraint. The deletion columns are nullable, so a row
            // with both left null records no deletion.
            migrationBuilder.CreateTable(
                name: "BackupPolicy",
                columns: table => new
                {
                    Id = table.Column<long>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    CreatedAt = table.Column<TimeSpan>(type: "TEXT", nullable: false),
                    EditedAt = table.Column<TimeSpan>(type: "TEXT", nullable: false),
                    DeletedAt = table.Column<string>(type: "TEXT", nullable: true),
                    CreatedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    CreatedByUser = table.Column<long>(type: "BIGINT", nullable: false),
                    EditedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    EditedByUser = table.Column<long>(type: "BIGINT", nullable: false),
                    DeletedBy = table.Column<long>(type: "INTEGER", nullable: true),
                    DeletedByUser = table.Column<long>(type: "BIGINT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_BackupPolicy", x => x.Id);
                    table.ForeignKey(
                        name: "FK_BackupPolicy_Accounts_CreatedBy",
                        column: x => x.CreatedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_BackupPolicy_Accounts_DeletedBy",
                        column: x => x.DeletedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_BackupPolicy_Accounts_EditedBy",
                        column: x => x.EditedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                });

            // Each foreign key column gets an index, so lookups from a job to its policy, or from
            // an account to the policies it touched, avoid scanning the whole table.
            migrationBuilder.CreateIndex(
                name: "IX_BackgroundJobs_BackupPolicyId",
                table: "BackgroundJobs",
                column: "BackupPolicyId");

            migrationBuilder.CreateIndex(
                name: "IX_BackupPolicy_CreatedBy",
                table: "BackupPolicy",
                column: "CreatedBy");

            migrationBuilder.CreateIndex(
                name: "IX_BackupPolicy_DeletedBy",
                table: "BackupPolicy",
                column: "DeletedBy");

            migrationBuilder.CreateIndex(
                name: "IX_BackupPolicy_EditedBy",
                table: "BackupPolicy",
                column: "EditedBy");

            // Added last because it needs the BackupPolicy table and its primary key to exist
            // already.
            migrationBuilder.AddForeignKey(
                name: "FK_BackgroundJobs_BackupPolicy_BackupPolicyId",
                table: "BackgroundJobs",
                column: "BackupPolicyId",
                principalTable: "BackupPolicy",
                principalColumn: "Id");
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Removed first, so no link still points at the table dropped next.
            migrationBuilder.DropForeignKey(
                name: "FK_BackgroundJobs_BackupPolicy_BackupPolicyId",
                table: "BackgroundJobs");

            migrationBuilder.DropTable(
                name: "BackupPolicy");

            // The index over BackupPolicyId must be gone before that column can be dropped.
            migrationBuilder.DropIndex(
                name: "IX_BackgroundJobs_BackupPolicyId",
                table: "BackgroundJobs");

            migrationBuilder.DropColumn(
                name: "BackupPolicyId",
                table: "BackgroundJobs");
        }
    }
}
