using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore;
using galneTra.Data;

#nullable disable

namespace galneTra.App.Migrations {
	///  <inheritdoc />
	public partial class M008 : Migration {

		///  <inheritdoc />
		protected override void Down(MigrationBuilder migrationBuilder) {
			// The foreign key goes first: the header table it references can't be dropped while
			// OrganizationSetting still points at it.
			migrationBuilder.DropForeignKey(
				name: "FK_OrganizationSetting_DocumentHeader_DocumentHeaderId",
				table: "OrganizationSetting");

			migrationBuilder.DropTable(
				name: "DocumentHeader");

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
