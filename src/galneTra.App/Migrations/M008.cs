/*
 * Creates a DocumentHeader table holding four left and four right text lines plus audit columns
 * tied to Accounts, then gives OrganizationSetting a nullable, uniquely indexed DocumentHeaderId
 * that references it. Down undoes these steps in dependency order: the foreign key, the header
 * table, the index and finally the column.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore;
using galneTra.Data;

#nullable disable

namespace galneTra.App.Migrations {
	///  <inheritdoc />
	public partial class M008 : Migration {

		/// <summary>
		/// SQLite rebuilds OrganizationSetting for the new foreign key from the target model; no later migration touches
		/// it, so the current model (the snapshot) is its own.
		/// </summary>
		public override IModel TargetModel => new DbModelSnapshot().Model;

		///  <inheritdoc />
		protected override void Up(MigrationBuilder migrationBuilder) {
			// Id autoincrements. Only DeletedBy and DeletedOn are nullable among the audit
			// columns, so every insert must supply the Created and Edited values while the
			// deletion pair may stay null.
			migrationBuilder.CreateTable(
				name: "DocumentHeader",
				columns: table => new
				{
					Id = table.Column<long>(type: "INTEGER", nullable: false)
						.Annotation("Sqlite:Autoincrement", true),
					LeftLine1 = table.Column<string>(type: "TEXT", nullable: true),
					LeftLine2 = table.Column<string>(type: "TEXT", nullable: true),
					LeftLine3 = table.Column<string>(type: "TEXT", nullable: true),
					LeftLine4 = table.Column<string>(type: "TEXT", nullable: true),
					RightLine1 = table.Column<string>(type: "TEXT", nullable: true),
					RightLine2 = table.Column<string>(type: "TEXT", nullable: true),
					RightLine3 = table.Column<string>(type: "TEXT", nullable: true),
					RightLine4 = table.Column<string>(type: "TEXT", nullable: true),
					CreatedBy = table.Column<long>(type: "INTEGER", nullable: false),
					CreatedOn = table.Column<long>(type: "BIGINT", nullable: false),
					EditedBy = table.Column<long>(type: "INTEGER", nullable: false),
					EditedOn = table.Column<long>(type: "BIGINT", nullable: false),
					DeletedBy = table.Column<long>(type: "INTEGER", nullable: true),
					DeletedOn = table.Column<long>(type: "BIGINT", nullable: true)
				},
				constraints: table =>
				{
					table.PrimaryKey("PK_DocumentHeader", x => x.Id);
					// No onDelete argument is given to these three keys, so deleting an Account is
					// not cascaded to the headers that refer to it.
					table.ForeignKey(
						name: "FK_DocumentHeader_Accounts_CreatedBy",
						column: x => x.CreatedBy,
						principalTable: "Accounts",
						principalColumn: "Id");
					table.ForeignKey(
						name: "FK_DocumentHeader_Accounts_DeletedBy",
						column: x => x.DeletedBy,
						principalTable: "Accounts",
						principalColumn: "Id");
					table.ForeignKey(
						name: "FK_DocumentHeader_Accounts_EditedBy",
						column: x => x.EditedBy,
						principalTable: "Accounts",
						principalColumn: "Id");
				});

			// Each audit foreign key gets its own non-unique index, because one account can
			// create, edit or delete many headers.
			migrationBuilder.CreateIndex(
				name: "IX_DocumentHeader_CreatedBy",
				table: "DocumentHeader",
				column: "CreatedBy");

			migrationBuilder.CreateIndex(
				name: "IX_DocumentHeader_DeletedBy",
				table: "DocumentHeader",
				column: "DeletedBy");

			migrationBuilder.CreateIndex(
				name: "IX_DocumentHeader_EditedBy",
				table: "DocumentHeader",
				column: "EditedBy");

			// The column is nullable and has no default, so existing OrganizationSetting rows stay
			// valid and start with null.
			migrationBuilder.AddColumn<long>(
				name: "DocumentHeaderId",
				table: "OrganizationSetting",
				type: "INTEGER",
				nullable: true);

			// The unique index keeps the link one-to-one: no two settings can share a header.
			// SQLite treats NULLs as distinct in unique indexes, so the existing null rows don't
			// collide.
			migrationBuilder.CreateIndex(
				name: "IX_OrganizationSetting_DocumentHeaderId",
				table: "OrganizationSetting",
				column: "DocumentHeaderId",
				unique: true);

			// This key references the table created above, so it must run after CreateTable.
			migrationBuilder.AddForeignKey(
				name: "FK_OrganizationSetting_DocumentHeader_DocumentHeaderId",
				table: "OrganizationSetting",
				column: "DocumentHeaderId",
				principalTable: "DocumentHeader",
				principalColumn: "Id");
		}

		///  <inheritdoc />
		protected override void Down(MigrationBuilder migrationBuilder) {
			// The foreign key goes first: the header table it references can't be dropped while
			// OrganizationSetting still points at it.
			migrationBuilder.DropForeignKey(
				name: "FK_OrganizationSetting_DocumentHeader_DocumentHeaderId",
				table: "OrganizationSetting");

			// Dropping the table also removes its own indexes and its foreign keys to Accounts, so
			// those need no separate steps.
			migrationBuilder.DropTable(
				name: "DocumentHeader");

			// This index belongs to OrganizationSetting, so it survives the table drop and must be
			// removed explicitly.
			migrationBuilder.DropIndex(
				name: "IX_OrganizationSetting_DocumentHeaderId",
				table: "OrganizationSetting");

			// The index is dropped before its column, since the index depends on it.
			migrationBuilder.DropColumn(
				name: "DocumentHeaderId",
				table: "OrganizationSetting");
		}

	}

}
