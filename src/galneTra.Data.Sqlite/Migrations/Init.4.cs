/*
 * Up builds four join tables, each holding only a pair of non-null integer ids. A composite
 * primary key over the pair lets each link be stored once, and two cascading foreign keys tie the
 * row to both sides, so deleting either referenced row drops its links. The four CreateTable calls
 * share no state and each stands alone.
 */
#region

using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#endregion

#nullable disable

namespace galneTra.Data.Sqlite.Migrations;

/// <inheritdoc />
public partial class Init : Migration
{
    /// <inheritdoc />
    protected override void Up(MigrationBuilder mb)
    {
        // Both columns are non-null, so a link row cannot exist with one side missing.
        mb.CreateTable(
            "PaycheckSalaries",
            table => new
            {
                PaychecksId = table.Column<int>(nullable: false),
                SalariesId = table.Column<int>(nullable: false)
            },
            constraints: table =>
            {
                // The key is the pair (PaychecksId, SalariesId), so linking paycheck 3 to salary 7
                // a second time fails on insert.
                table.PrimaryKey(
                    "PK_PaycheckSalaries",
                    x => new { x.PaychecksId, x.SalariesId });
                table.ForeignKey(
                    "FK_PaycheckSalaries_Paychecks_PaychecksId",
                    x => x.PaychecksId,
                    "Paychecks",
                    "Id",
                    onDelete: ReferentialAction.Cascade);
                // Deleting salary 7 removes every row with SalariesId 7 and leaves the paychecks
                // themselves untouched.
                table.ForeignKey(
                    "FK_PaycheckSalaries_Salaries_SalariesId",
                    x => x.SalariesId,
                    "Salaries",
                    "Id",
                    onDelete: ReferentialAction.Cascade);
            });

        // GradersId holds a Staffs id and GradingId holds a Schedules id, as the foreign keys
        // below set out.
        mb.CreateTable(
            "Grading",
            table => new
            {
                GradersId = table.Column<int>(nullable: false),
                GradingId = table.Column<int>(nullable: false)
            },
            constraints: table =>
            {
                table.PrimaryKey(
                    "PK_Grading",
                    x => new { x.GradersId, x.GradingId });
                // GradingId is the column that points at Schedules, even though the table is also
                // called Grading.
                table.ForeignKey(
                    "FK_Grading_Schedules_GradingId",
                    x => x.GradingId,
                    "Schedules",
                    "Id",
                    onDelete: ReferentialAction.Cascade);
                table.ForeignKey(
                    "FK_Grading_Staffs_GradersId",
                    x => x.GradersId,
                    "Staffs",
                    "Id",
                    onDelete: ReferentialAction.Cascade);
            });
        
        // The referenced table names here are singular, QuestionSet and Response, and must match
        // those tables exactly.
        mb.CreateTable(
            "QuestionSetResponse",
            table => new
            {
                ResponsesId = table.Column<int>(nullable: false),
                SelectedSetsId = table.Column<int>(nullable: false)
            },
            constraints: table =>
            {
                // Because the key leads with ResponsesId, one response may select many sets, but
                // each set only once.
                table.PrimaryKey("PK_QuestionSetResponse", x => new { x.ResponsesId, x.SelectedSetsId });
                table.ForeignKey(
                    "FK_QuestionSetResponse_QuestionSet_SelectedSetsId",
                    x => x.SelectedSetsId,
                    "QuestionSet",
                    "Id",
                    onDelete: ReferentialAction.Cascade);
                table.ForeignKey(
                    "FK_QuestionSetResponse_Response_ResponsesId",
                    x => x.ResponsesId,
                    "Response",
                    "Id",
                    onDelete: ReferentialAction.Cascade);
            });

        // This has the same staff-to-schedule shape as Grading, with the key columns in the
        // opposite order: schedule id first.
        mb.CreateTable(
            "Supervising",
            table => new
            {
                SupervisingId = table.Column<int>(nullable: false),
                SupervisorsId = table.Column<int>(nullable: false)
            },
            constraints: table =>
            {
                table.PrimaryKey(
                    "PK_Supervising",
                    x => new { x.SupervisingId, x.SupervisorsId });
                table.ForeignKey(
                    "FK_Supervising_Schedules_SupervisingId",
                    x => x.SupervisingId,
                    "Schedules",
                    "Id",
                    onDelete: ReferentialAction.Cascade);
                // SupervisorsId holds the Staffs id, so deleting a staff member removes all their
                // supervising links.
                table.ForeignKey(
                    "FK_Supervising_Staffs_SupervisorsId",
                    x => x.SupervisorsId,
                    "Staffs",
                    "Id",
                    onDelete: ReferentialAction.Cascade);
            });
    }

}
