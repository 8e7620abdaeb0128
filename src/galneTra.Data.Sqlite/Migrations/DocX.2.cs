/*
 * Sets the keys of the join table linking approval rows to staff rows: a composite primary key
 * plus two foreign keys whose rows vanish with either parent.
 */
using System;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Migrations.Operations;
using Microsoft.EntityFrameworkCore.Migrations.Operations.Builders;

#nullable disable

namespace galneTra.Data.Sqlite.Migrations;

/// <inheritdoc />
public partial class DocX : Migration
{
    [Serializable]
    private sealed partial class gi
    {
        internal void aerp(CreateTableBuilder<dp<OperationBuilder<AddColumnOperation>, OperationBuilder<AddColumnOperation>>> table)
        {
            // The composite key allows each approval–staff pair at most once.
            table.PrimaryKey("PK_ApprovalStaff", x => new { x.ApprovalsId, x.ApproversId });
            // Arguments are principal column Id, no schema, no action on update and cascade on
            // delete.
            table.ForeignKey("FK_ApprovalStaff_Approvations_ApprovalsId", x => x.ApprovalsId, "Approvations", "Id", null, ReferentialAction.NoAction, ReferentialAction.Cascade);
            // Deleting a staff row likewise deletes its links.
            table.ForeignKey("FK_ApprovalStaff_Staffs_ApproversId", x => x.ApproversId, "Staffs", "Id", null, ReferentialAction.NoAction, ReferentialAction.Cascade);
        }
    }
}
