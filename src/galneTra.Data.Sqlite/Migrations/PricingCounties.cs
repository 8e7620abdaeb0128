/*
 * Renames the background job table from Jobs to BackgroundJobs on the SQLite database bound to
 * SqliteDb, and Down puts the old name back. Up first drops every foreign key that touches the
 * table and then its primary key. It then renames the table and its six indexes, adds the key back
 * under the new name, and re-creates each link under a name built from the new table name. Both
 * directions also write a fixed ConcurrencyStamp onto the seeded account with Id 1.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace galneTra.Data.Sqlite.Migrations;

/// <summary>
/// The Migration attribute's id string is what Entity Framework Core records in its history table
/// and sorts by to decide apply order, so it must stay unique and unchanged once applied.
/// </summary>
[DbContext(typeof(SqliteDb))]
[Migration("20221203084625_PricingCounties")]
public partial class PricingCounties : Migration
{
	/// <summary>
	/// The order of steps matters: constraints that depend on the primary key are removed before
	/// the key, and the key is restored before any constraint that points at it.
	/// </summary>
	protected override void Up(MigrationBuilder migrationBuilder)
	{
		// Nine links are dropped, covering both directions: CultureSetting, Operation and
		// ParamItem point into Jobs, while Jobs points out to Accounts, Emails and to itself.
		migrationBuilder.DropForeignKey(
				name: "FK_CultureSetting_Jobs_BackgroundJobId",
				table: "CultureSetting");

		migrationBuilder.DropForeignKey(
				name: "FK_Jobs_Accounts_CreatedBy",
				table: "Jobs");

		migrationBuilder.DropForeignKey(
				name: "FK_Jobs_Accounts_DeletedBy",
				table: "Jobs");

		migrationBuilder.DropForeignKey(
				name: "FK_Jobs_Accounts_EditedBy",
				table: "Jobs");

		migrationBuilder.DropForeignKey(
				name: "FK_Jobs_Emails_EmailDeliveryId",
				table: "Jobs");

		// This link lets a job row reference another job row through PreviousBackgroundJobId, so
		// it is both outgoing and incoming for the same table.
		migrationBuilder.DropForeignKey(
				name: "FK_Jobs_Jobs_PreviousBackgroundJobId",
				table: "Jobs");

		migrationBuilder.DropForeignKey(
				name: "FK_Operation_Jobs_BackgroundJobId",
				table: "Operation");

		migrationBuilder.DropForeignKey(
				name: "FK_ParamItem_Jobs_MethodGenericArgumentsId",
				table: "ParamItem");

		migrationBuilder.DropForeignKey(
				name: "FK_ParamItem_Jobs_MethodParametersId",
				table: "ParamItem");

		// Only safe to drop here because every foreign key naming PK_Jobs as its principal is
		// already gone.
		migrationBuilder.DropPrimaryKey(
				name: "PK_Jobs",
				table: "Jobs");

		// Every later call in Up addresses the table as BackgroundJobs; using Jobs after this
		// point would target a table that no longer exists.
		migrationBuilder.RenameTable(
				name: "Jobs",
				newName: "BackgroundJobs");

		// The six index renames only change names, keeping the IX_<table>_<column> pattern so
		// later migrations can find these indexes by name.
		migrationBuilder.RenameIndex(
				name: "IX_Jobs_PreviousBackgroundJobId",
				table: "BackgroundJobs",
				newName: "IX_BackgroundJobs_PreviousBackgroundJobId");

		migrationBuilder.RenameIndex(
				name: "IX_Jobs_Number",
				table: "BackgroundJobs",
				newName: "IX_BackgroundJobs_Number");

		migrationBuilder.RenameIndex(
				name: "IX_Jobs_EmailDeliveryId",
				table: "BackgroundJobs",
				newName: "IX_BackgroundJobs_EmailDeliveryId");

		migrationBuilder.RenameIndex(
				name: "IX_Jobs_EditedBy",
				table: "BackgroundJobs",
				newName: "IX_BackgroundJobs_EditedBy");

		migrationBuilder.RenameIndex(
				name: "IX_Jobs_DeletedBy",
				table: "BackgroundJobs",
				newName: "IX_BackgroundJobs_DeletedBy");

		migrationBuilder.RenameIndex(
				name: "IX_Jobs_CreatedBy",
				table: "BackgroundJobs",
				newName: "IX_BackgroundJobs_CreatedBy");

		// Re-created on the same Id column, so existing row ids are untouched and the foreign keys
		// below can reference it.
		migrationBuilder.AddPrimaryKey(
				name: "PK_BackgroundJobs",
				table: "BackgroundJobs",
				column: "Id");

		// Rewrites seeded account 1 so the stored row matches the model's seed data; DateOfBirth,
		// DeletedOn and LockoutEnd are set to null alongside the new stamp.
		migrationBuilder.UpdateData(
				table: "Accounts",
				keyColumn: "Id",
				keyValue: 1L,
				columns: new[] { "ConcurrencyStamp", "DateOfBirth", "DeletedOn", "LockoutEnd" },
				values: new object[] { "d129b145-e9eb-4580-808e-cb775764351a", null, null, null });

		// No onDelete is given, so the MigrationBuilder default of NoAction applies and an account
		// still referenced as creator, editor or deleter cannot simply be removed.
		migrationBuilder.AddForeignKey(
				name: "FK_BackgroundJobs_Accounts_CreatedBy",
				table: "BackgroundJobs",
				column: "CreatedBy",
				principalTable: "Accounts",
				principalColumn: "Id");

		migrationBuilder.AddForeignKey(
				name: "FK_BackgroundJobs_Accounts_DeletedBy",
				table: "BackgroundJobs",
				column: "DeletedBy",
				principalTable: "Accounts",
				principalColumn: "Id");

		migrationBuilder.AddForeignKey(
				name: "FK_BackgroundJobs_Accounts_EditedBy",
				table: "BackgroundJobs",
				column: "EditedBy",
				principalTable: "Accounts",
				principalColumn: "Id");

		// Self-reference is restored only after PK_BackgroundJobs exists, because the table is its
		// own principal here.
		migrationBuilder.AddForeignKey(
				name: "FK_BackgroundJobs_BackgroundJobs_PreviousBackgroundJobId",
				table: "BackgroundJobs",
				column: "PreviousBackgroundJobId",
				principalTable: "BackgroundJobs",
				principalColumn: "Id");

		migrationBuilder.AddForeignKey(
				name: "FK_BackgroundJobs_Emails_EmailDeliveryId",
				table: "BackgroundJobs",
				column: "EmailDeliveryId",
				principalTable: "Emails",
				principalColumn: "Id");

		// Like the account and email links, this uses the NoAction default, so a job with
		// CultureSetting rows attached blocks its own deletion.
		migrationBuilder.AddForeignKey(
				name: "FK_CultureSetting_BackgroundJobs_BackgroundJobId",
				table: "CultureSetting",
				column: "BackgroundJobId",
				principalTable: "BackgroundJobs",
				principalColumn: "Id");

		// Cascade means deleting a background job also deletes its Operation rows; the two
		// ParamItem links below behave the same way for parameters and generic arguments.
		migrationBuilder.AddForeignKey(
				name: "FK_Operation_BackgroundJobs_BackgroundJobId",
				table: "Operation",
				column: "BackgroundJobId",
				principalTable: "BackgroundJobs",
				principalColumn: "Id",
				onDelete: ReferentialAction.Cascade);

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

	/// <summary>
	/// Mirrors Up exactly in reverse, so running Up then Down leaves the same constraint names,
	/// index names, delete behaviour and seeded stamp as before Up.
	/// </summary>
	protected override void Down(MigrationBuilder migrationBuilder)
	{
		migrationBuilder.DropForeignKey(
				name: "FK_BackgroundJobs_Accounts_CreatedBy",
				table: "BackgroundJobs");

		migrationBuilder.DropForeignKey(
				name: "FK_BackgroundJobs_Accounts_DeletedBy",
				table: "BackgroundJobs");

		migrationBuilder.DropForeignKey(
				name: "FK_BackgroundJobs_Accounts_EditedBy",
				table: "BackgroundJobs");

		migrationBuilder.DropForeignKey(
				name: "FK_BackgroundJobs_BackgroundJobs_PreviousBackgroundJobId",
				table: "BackgroundJobs");

		migrationBuilder.DropForeignKey(
				name: "FK_BackgroundJobs_Emails_EmailDeliveryId",
				table: "BackgroundJobs");

		migrationBuilder.DropForeignKey(
				name: "FK_CultureSetting_BackgroundJobs_BackgroundJobId",
				table: "CultureSetting");

		migrationBuilder.DropForeignKey(
				name: "FK_Operation_BackgroundJobs_BackgroundJobId",
				table: "Operation");

		migrationBuilder.DropForeignKey(
				name: "FK_ParamItem_BackgroundJobs_MethodGenericArgumentsId",
				table: "ParamItem");

		migrationBuilder.DropForeignKey(
				name: "FK_ParamItem_BackgroundJobs_MethodParametersId",
				table: "ParamItem");

		// As in Up, the key can only be dropped once every link that references BackgroundJobs has
		// been removed above.
		migrationBuilder.DropPrimaryKey(
				name: "PK_BackgroundJobs",
				table: "BackgroundJobs");

		// From this point every call in Down addresses the table as Jobs again.
		migrationBuilder.RenameTable(
				name: "BackgroundJobs",
				newName: "Jobs");

		migrationBuilder.RenameIndex(
				name: "IX_BackgroundJobs_PreviousBackgroundJobId",
				table: "Jobs",
				newName: "IX_Jobs_PreviousBackgroundJobId");

		migrationBuilder.RenameIndex(
				name: "IX_BackgroundJobs_Number",
				table: "Jobs",
				newName: "IX_Jobs_Number");

		migrationBuilder.RenameIndex(
				name: "IX_BackgroundJobs_EmailDeliveryId",
				table: "Jobs",
				newName: "IX_Jobs_EmailDeliveryId");

		migrationBuilder.RenameIndex(
				name: "IX_BackgroundJobs_EditedBy",
				table: "Jobs",
				newName: "IX_Jobs_EditedBy");

		migrationBuilder.RenameIndex(
				name: "IX_BackgroundJobs_DeletedBy",
				table: "Jobs",
				newName: "IX_Jobs_DeletedBy");

		migrationBuilder.RenameIndex(
				name: "IX_BackgroundJobs_CreatedBy",
				table: "Jobs",
				newName: "IX_Jobs_CreatedBy");

		migrationBuilder.AddPrimaryKey(
				name: "PK_Jobs",
				table: "Jobs",
				column: "Id");

		// Puts back the stamp that account 1 held before Up ran, keeping the row in step with the
		// earlier model's seed data.
		migrationBuilder.UpdateData(
				table: "Accounts",
				keyColumn: "Id",
				keyValue: 1L,
				columns: new[] { "ConcurrencyStamp", "DateOfBirth", "DeletedOn", "LockoutEnd" },
				values: new object[] { "52074353-0c39-436a-bafc-5f14e85a1828", null, null, null });

		// The incoming CultureSetting link is restored first; its position among the other re-adds
		// does not matter because the primary key already exists.
		migrationBuilder.AddForeignKey(
				name: "FK_CultureSetting_Jobs_BackgroundJobId",
				table: "CultureSetting",
				column: "BackgroundJobId",
				principalTable: "Jobs",
				principalColumn: "Id");

		migrationBuilder.AddForeignKey(
				name: "FK_Jobs_Accounts_CreatedBy",
				table: "Jobs",
				column: "CreatedBy",
				principalTable: "Accounts",
				principalColumn: "Id");

		migrationBuilder.AddForeignKey(
				name: "FK_Jobs_Accounts_DeletedBy",
				table: "Jobs",
				column: "DeletedBy",
				principalTable: "Accounts",
				principalColumn: "Id");

		migrationBuilder.AddForeignKey(
				name: "FK_Jobs_Accounts_EditedBy",
				table: "Jobs",
				column: "EditedBy",
				principalTable: "Accounts",
				principalColumn: "Id");

		migrationBuilder.AddForeignKey(
				name: "FK_Jobs_Emails_EmailDeliveryId",
				table: "Jobs",
				column: "EmailDeliveryId",
				principalTable: "Emails",
				principalColumn: "Id");

		migrationBuilder.AddForeignKey(
				name: "FK_Jobs_Jobs_PreviousBackgroundJobId",
				table: "Jobs",
				column: "PreviousBackgroundJobId",
				principalTable: "Jobs",
				principalColumn: "Id");

		// Cascade deletes are restored for Operation and both ParamItem links, matching the
		// behaviour Up gave them under the new name.
		migrationBuilder.AddForeignKey(
				name: "FK_Operation_Jobs_BackgroundJobId",
				table: "Operation",
				column: "BackgroundJobId",
				principalTable: "Jobs",
				principalColumn: "Id",
				onDelete: ReferentialAction.Cascade);

		migrationBuilder.AddForeignKey(
				name: "FK_ParamItem_Jobs_MethodGenericArgumentsId",
				table: "ParamItem",
				column: "MethodGenericArgumentsId",
				principalTable: "Jobs",
				principalColumn: "Id",
				onDelete: ReferentialAction.Cascade);

		migrationBuilder.AddForeignKey(
				name: "FK_ParamItem_Jobs_MethodParametersId",
				table: "ParamItem",
				column: "MethodParametersId",
				principalTable: "Jobs",
				principalColumn: "Id",
				onDelete: ReferentialAction.Cascade);
	}
}
