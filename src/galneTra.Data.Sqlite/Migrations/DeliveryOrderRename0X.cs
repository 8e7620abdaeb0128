/*
 * Renames the DeliveryOrderId link column to DeliveryId in the Deliveries and Notification tables,
 * along with its index and its foreign key to DeliveryOrder.Id, and Down reverses it. Both
 * directions use the same order: drop the foreign keys tied to the old column name, rename the
 * columns and indexes, then add foreign keys named after the new column. The attributes bind the
 * migration to SqliteDb and give it the identifier that the migrations history records.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace galneTra.Data.Sqlite.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(SqliteDb))]
    [Migration("20230512181715_DeliveryOrderRename0X")]
    public partial class DeliveryOrderRename0X : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The foreign keys are dropped first because their names and columns refer to
            // DeliveryOrderId, so they cannot outlive the rename unchanged.
            migrationBuilder.DropForeignKey(
                name: "FK_Deliveries_DeliveryOrder_DeliveryOrderId",
                table: "Deliveries");

            migrationBuilder.DropForeignKey(
                name: "FK_Notification_DeliveryOrder_DeliveryOrderId",
                table: "Notification");

            // Only the column name changes and the stored values stay, so existing links to
            // DeliveryOrder rows still hold.
            migrationBuilder.RenameColumn(
                name: "DeliveryOrderId",
                table: "Notification",
                newName: "DeliveryId");

            // The index is renamed so its name keeps the IX_table_column pattern that EF Core
            // derives from the model.
            migrationBuilder.RenameIndex(
                name: "IX_Notification_DeliveryOrderId",
                table: "Notification",
                newName: "IX_Notification_DeliveryId");

            migrationBuilder.RenameColumn(
                name: "DeliveryOrderId",
                table: "Deliveries",
                newName: "DeliveryId");

            migrationBuilder.RenameIndex(
                name: "IX_Deliveries_DeliveryOrderId",
                table: "Deliveries",
                newName: "IX_Deliveries_DeliveryId");

            // This is added only after both renames, so the constraint targets the new DeliveryId
            // column while still pointing at DeliveryOrder.Id.
            migrationBuilder.AddForeignKey(
                name: "FK_Deliveries_DeliveryOrder_DeliveryId",
                table: "Deliveries",
                column: "DeliveryId",
                principalTable: "DeliveryOrder",
                principalColumn: "Id");

            migrationBuilder.AddForeignKey(
                name: "FK_Notification_DeliveryOrder_DeliveryId",
                table: "Notification",
                column: "DeliveryId",
                principalTable: "DeliveryOrder",
                principalColumn: "Id");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Down drops the constraint names that Up created, so it expects a schema on which Up
            // has run.
            migrationBuilder.DropForeignKey(
                name: "FK_Deliveries_DeliveryOrder_DeliveryId",
                table: "Deliveries");

            migrationBuilder.DropForeignKey(
                name: "FK_Notification_DeliveryOrder_DeliveryId",
                table: "Notification");

            migrationBuilder.RenameColumn(
                name: "DeliveryId",
                table: "Notification",
                newName: "DeliveryOrderId");

            migrationBuilder.RenameIndex(
                name: "IX_Notification_DeliveryId",
                table: "Notification",
                newName: "IX_Notification_DeliveryOrderId");

            migrationBuilder.RenameColumn(
                name: "DeliveryId",
                table: "Deliveries",
                newName: "DeliveryOrderId");

            migrationBuilder.RenameIndex(
                name: "IX_Deliveries_DeliveryId",
                table: "Deliveries",
                newName: "IX_Deliveries_DeliveryOrderId");

            // Recreates the original constraint names so the schema matches its state before this
            // migration.
            migrationBuilder.AddForeignKey(
                name: "FK_Deliveries_DeliveryOrder_DeliveryOrderId",
                table: "Deliveries",
                column: "DeliveryOrderId",
                principalTable: "DeliveryOrder",
                principalColumn: "Id");

            migrationBuilder.AddForeignKey(
                name: "FK_Notification_DeliveryOrder_DeliveryOrderId",
                table: "Notification",
                column: "DeliveryOrderId",
                principalTable: "DeliveryOrder",
                principalColumn: "Id");
        }
    }
}
