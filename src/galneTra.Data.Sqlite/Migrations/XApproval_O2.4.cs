/*
 * Creates the ApprovalStaff join table, which links rows of Approvations to rows of Staffs. Each
 * row records one staff member as an approver of one approval.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace galneTra.Data.Sqlite.Migrations;

/// <inheritdoc />
[DbContext(typeof(SqliteDb))]
[Migration("20231119124947_XApproval_O2")]
public partial class XApproval_O2 : Migration
{
    /// <inheritdoc />
    protected override void Up( MigrationBuilder migrationBuilder )
    {
        migrationBuilder
            .CreateTable( "ApprovalStaff", table => new
            {
                ApprovalsId = table.Column<long>( "INTEGER", nullable: false ),
                ApproversId = table.Column<long>( "INTEGER", nullable: false ),
            }, constraints: table =>
            {
                // The composite key allows each staff member to be linked to a given approval only
                // once, and neither column can be null.
                table.PrimaryKey( "PK_ApprovalStaff", x => new { x.ApprovalsId, x.ApproversId } );
                // Deleting an approval removes its link rows, but the staff members stay.
                table.ForeignKey( "FK_ApprovalStaff_Approvations_ApprovalsId", x => x.ApprovalsId, "Approvations", "Id", onDelete: ReferentialAction.Cascade );
                // Deleting a staff member likewise drops only their links, so no link can point to
                // a missing row.
                table.ForeignKey( "FK_ApprovalStaff_Staffs_ApproversId", x => x.ApproversId, "Staffs", "Id", onDelete: ReferentialAction.Cascade );
            } );
    }
}
