/*
 * Renames a table and its constraints in the SQLite store. Up drops the three foreign keys and the
 * primary key, renames the table from ParamItem to DbObject, renames its three indexes, then
 * re-adds the key and links under names built from the new table name. Down mirrors each step to
 * restore every ParamItem name, so the two methods must stay exact inverses for a rollback to
 * leave the schema as it was.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace galneTra.Data.Sqlite.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(SqliteDb))]
    [Migration("20230508194303_Param02")]
    public partial class Param02 : Microsoft.EntityFrameworkCore.Migrations.Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The foreign keys are dropped before the rename because their names embed the old
            // table name; keeping them would leave FK_ParamItem names on the DbObject table.
            migrationBuilder.DropForeignKey(
                name: "FK_ParamItem_Audits_AuditTrailId",
                table: "ParamItem");

            migrationBuilder.DropForeignKey(
                name: "FK_ParamItem_BackgroundJobs_MethodGenericArgumentsId",
                table: "ParamItem");

            migrationBuilder.DropForeignKey(
                name: "FK_ParamItem_BackgroundJobs_MethodParametersId",
                table: "ParamItem");

            // The primary key is dropped for the same reason. It is recreated as PK_DbObject on
            // the same Id column once the table has its new name.
            migrationBuilder.DropPrimaryKey(
                name: "PK_ParamItem",
                table: "ParamItem");

            // Only the table name changes. The columns Id, AuditTrailId, MethodGenericArgumentsId
            // and MethodParametersId keep their names, so the index and key calls below can name
            // them unchanged.
            migrationBuilder.RenameTable(
                name: "ParamItem",
                newName: "DbObject");

            // The indexes are renamed rather than dropped and rebuilt. They are addressed under
            // table DbObject because the rename above has already run.
            migrationBuilder.RenameIndex(
                name: "IX_ParamItem_MethodParametersId",
                table: "DbObject",
                newName: "IX_DbObject_MethodParametersId");

            migrationBuilder.RenameIndex(
                name: "IX_ParamItem_MethodGenericArgumentsId",
                table: "DbObject",
                newName: "IX_DbObject_MethodGenericArgumentsId");

            migrationBuilder.RenameIndex(
                name: "IX_ParamItem_AuditTrailId",
                table: "DbObject",
                newName: "IX_DbObject_AuditTrailId");

            migrationBuilder.AddPrimaryKey(
                name: "PK_DbObject",
                table: "DbObject",
                column: "Id");

            // No onDelete is passed, so this link uses the default action. Deleting an audit row
            // does not cascade to its rows here, unlike the two job links below.
            migrationBuilder.AddForeignKey(
                name: "FK_DbObject_Audits_AuditTrailId",
                table: "DbObject",
                column: "AuditTrailId",
                principalTable: "Audits",
                principalColumn: "Id");

            // With Cascade, deleting a BackgroundJobs row removes every DbObject row that points
            // at it through either this column or MethodParametersId.
            migrationBuilder.AddForeignKey(
                name: "FK_DbObject_BackgroundJobs_MethodGenericArgumentsId",
                table: "DbObject",
                column: "MethodGenericArgumentsId",
                principalTable: "BackgroundJobs",
                principalColumn: "Id",
                onDelete: ReferentialAction.Cascade);

            migrationBuilder.AddForeignKey(
                name: "FK_DbObject_BackgroundJobs_MethodParametersId",
                table: "DbObject",
                column: "MethodParametersId",
                principalTable: "BackgroundJobs",
                principalColumn: "Id",
                onDelete: ReferentialAction.Cascade);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Down follows the same order as Up. The DbObject constraints go first so that the
            // recreated ones can carry ParamItem names.
            migrationBuilder.DropForeignKey(
                name: "FK_DbObject_Audits_AuditTrailId",
                table: "DbObject");

            migrationBuilder.DropForeignKey(
                name: "FK_DbObject_BackgroundJobs_MethodGenericArgumentsId",
                table: "DbObject");

            migrationBuilder.DropForeignKey(
                name: "FK_DbObject_BackgroundJobs_MethodParametersId",
                table: "DbObject");

            migrationBuilder.DropPrimaryKey(
                name: "PK_DbObject",
                table: "DbObject");

            // After this rename, the index and key calls must name table ParamItem, because
            // DbObject no longer exists.
            migrationBuilder.RenameTable(
                name: "DbObject",
                newName: "ParamItem");

            migrationBuilder.RenameIndex(
                name: "IX_DbObject_MethodParametersId",
                table: "ParamItem",
                newName: "IX_ParamItem_MethodParametersId");

            migrationBuilder.RenameIndex(
                name: "IX_DbObject_MethodGenericArgumentsId",
                table: "ParamItem",
                newName: "IX_ParamItem_MethodGenericArgumentsId");

            migrationBuilder.RenameIndex(
                name: "IX_DbObject_AuditTrailId",
                table: "ParamItem",
                newName: "IX_ParamItem_AuditTrailId");

            migrationBuilder.AddPrimaryKey(
                name: "PK_ParamItem",
                table: "ParamItem",
                column: "Id");

            // The delete rules match those in Up: the audit link keeps the default and the two job
            // links cascade, so a round trip leaves the behavior unchanged.
            migrationBuilder.AddForeignKey(
                name: "FK_ParamItem_Audits_AuditTrailId",
                table: "ParamItem",
                column: "AuditTrailId",
                principalTable: "Audits",
                principalColumn: "Id");

            migrationBuilder.AddForeignKey(
                name: "FK_ParamItem_BackgroundJobs_MethodGenericArgumentsId",
                table: "ParamItem",
                column: "MethodGenericArgumentsId",
                principalTable: "BackgroundJobs",
                principalColumn: "Id",
                onDelete: ReferentialAction.Cascade);

            migrationBuilder.AddForeignKey(
                name: "FK_ParamItem_BackgroundJobs_MethodParametersId",
                table: "ParamItem",
                column: "MethodParametersId",
                principalTable: "BackgroundJobs",
                principalColumn: "Id",
                onDelete: ReferentialAction.Cascade);
        }
    }
}
