/*
 * Moves the link from DeliveryItem to DeliveryBatch off the DeliveryBatchId column onto the
 * existing DeliveryId column, makes DeliveryBatch.CorrelationId optional and makes the ErrorId
 * index unique. Up drops the old foreign key and index before the column they cover, then builds
 * the new index and foreign key. Down undoes these steps in reverse order. Values held in
 * DeliveryBatchId are discarded by Up and are not brought back by Down.
 */
using galneTra.Data;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace galneTra.App.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(Db))]
    [Migration("20251018132738_M005")]
    public partial class M005 : Migration
    {
        /// <summary>
        /// SQLite rebuilds DeliveryItem and DeliveryBatch for these steps from the target model; no later migration
        /// touches either table, so the current model (the snapshot) is theirs.
        /// </summary>
        public override IModel TargetModel => new DbModelSnapshot().Model;

        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The foreign key and index on DeliveryBatchId go first because the column they depend
            // on is dropped below.
            migrationBuilder.DropForeignKey(
                name: "FK_DeliveryItem_DeliveryBatch_DeliveryBatchId",
                table: "DeliveryItem");

            migrationBuilder.DropIndex(
                name: "IX_DeliveryItem_DeliveryBatchId",
                table: "DeliveryItem");

            // The ErrorId index is not altered in place; it is dropped here and created again as
            // unique further down.
            migrationBuilder.DropIndex(
                name: "IX_DeliveryBatch_ErrorId",
                table: "DeliveryBatch");

            // The values in this column are lost, since nothing copies them into DeliveryId.
            migrationBuilder.DropColumn(
                name: "DeliveryBatchId",
                table: "DeliveryItem");

            // Existing rows keep their values; NULL simply becomes allowed from here on.
            migrationBuilder.AlterColumn<long>(
                name: "CorrelationId",
                table: "DeliveryBatch",
                type: "INTEGER",
                nullable: true,
                oldClrType: typeof(long),
                oldType: "INTEGER");

            migrationBuilder.CreateIndex(
                name: "IX_DeliveryItem_DeliveryId",
                table: "DeliveryItem",
                column: "DeliveryId");

            // Creating this index fails, and so stops the migration, if two DeliveryBatch rows
            // already share an ErrorId value.
            migrationBuilder.CreateIndex(
                name: "IX_DeliveryBatch_ErrorId",
                table: "DeliveryBatch",
                column: "ErrorId",
                unique: true);

            // With NoAction, deleting a DeliveryBatch that some DeliveryItem.DeliveryId still
            // points to is refused rather than cascaded, whenever SQLite enforces foreign keys.
            migrationBuilder.AddForeignKey(
                name: "FK_DeliveryItem_DeliveryBatch_DeliveryId",
                table: "DeliveryItem",
                column: "DeliveryId",
                principalTable: "DeliveryBatch",
                principalColumn: "Id",
                onDelete: ReferentialAction.NoAction);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The new key and index are removed before the old column returns, mirroring Up in
            // reverse.
            migrationBuilder.DropForeignKey(
                name: "FK_DeliveryItem_DeliveryBatch_DeliveryId",
                table: "DeliveryItem");

            migrationBuilder.DropIndex(
                name: "IX_DeliveryItem_DeliveryId",
                table: "DeliveryItem");

            migrationBuilder.DropIndex(
                name: "IX_DeliveryBatch_ErrorId",
                table: "DeliveryBatch");

            migrationBuilder.AlterColumn<long>(
                name: "Id",
                table: "EnrollmentSetting",
                type: "INTEGER",
                nullable: false,
                oldClrType: typeof(long),
                oldType: "INTEGER")
                .Annotation("Sqlite:Autoincrement", true);

            // The column returns nullable and empty, so every existing item holds NULL here rather
            // than its former batch id.
            migrationBuilder.AddColumn<long>(
                name: "DeliveryBatchId",
                table: "DeliveryItem",
                type: "INTEGER",
                nullable: true);

            // CorrelationId becomes required again, and an insert that leaves it out receives the
            // default 0.
            migrationBuilder.AlterColumn<long>(
                name: "CorrelationId",
                table: "DeliveryBatch",
                type: "INTEGER",
                nullable: false,
                defaultValue: 0L,
                oldClrType: typeof(long),
                oldType: "INTEGER",
                oldNullable: true);

            migrationBuilder.CreateIndex(
                name: "IX_DeliveryItem_DeliveryBatchId",
                table: "DeliveryItem",
                column: "DeliveryBatchId");

            // The index is recreated without the unique flag, so duplicate ErrorId values are
            // allowed again.
            migrationBuilder.CreateIndex(
                name: "IX_DeliveryBatch_ErrorId",
                table: "DeliveryBatch",
                column: "ErrorId");

            migrationBuilder.AddForeignKey(
                name: "FK_DeliveryItem_DeliveryBatch_DeliveryBatchId",
                table: "DeliveryItem",
                column: "DeliveryBatchId",
                principalTable: "DeliveryBatch",
                principalColumn: "Id",
                onDelete: ReferentialAction.NoAction);
        }
    }
}
