using System;
using galneTra.Data;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;

#nullable disable

#pragma warning disable CA1814 // Prefer jagged arrays over multidimensional

namespace galneTra.App.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(Db))]
    [Migration("20250920091021_M001")]
    public partial class M001 : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Join table between schedules and staff. The composite key means a staff member can
            // supervise a given schedule at most once.
            migrationBuilder.CreateTable(
                name: "Supervisors",
                columns: table => new
                {
                    ScheduleId = table.Column<Guid>(type: "uuid", nullable: false),
                    SupervisorsId = table.Column<Guid>(type: "uuid", nullable: false)
                },
                constraints: table =>
                {
                    // ScheduleId leads the key, so lookups by schedule can use it. Lookups by
                    // supervisor alone cannot use it.
                    table.PrimaryKey("PK_Supervisors", x => new { x.ScheduleId, x.SupervisorsId });
                    // Deleting a schedule removes its supervisor rows instead of being blocked by
                    // this foreign key.
                    table.ForeignKey(
                        name: "FK_Supervisors_Schedule_ScheduleId",
                        column: x => x.ScheduleId,
                        principalTable: "Schedule",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    // Deleting a staff member likewise removes every supervision row that points
                    // to them.
                    table.ForeignKey(
                        name: "FK_Supervisors_Staff_SupervisorsId",
                        column: x => x.SupervisorsId,
                        principalTable: "Staff",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // Many-to-many link between responses and question sets. Each response and set pair
            // can appear only once.
            migrationBuilder.CreateTable(
                name: "QuestionSetResponse",
                columns: table => new
                {
                    ResponsesId = table.Column<Guid>(type: "uuid", nullable: false),
                    SelectedSetsId = table.Column<Guid>(type: "uuid", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_QuestionSetResponse", x => new { x.ResponsesId, x.SelectedSetsId });
                    table.ForeignKey(
                        name: "FK_QuestionSetResponse_QuestionSet_SelectedSetsId",
                        column: x => x.SelectedSetsId,
                        principalTable: "QuestionSet",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    // Both foreign keys cascade, so removing a response or a question set deletes
                    // only the link rows, never the other side.
                    table.ForeignKey(
                        name: "FK_QuestionSetResponse_Response_ResponsesId",
                        column: x => x.ResponsesId,
                        principalTable: "Response",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // Many-to-many link between tests and questions. A question may belong to several
            // tests, but only once per test.
            migrationBuilder.CreateTable(
                name: "QcmQuestionQcmTest",
                columns: table => new
                {
                    QcmTestsId = table.Column<Guid>(type: "uuid", nullable: false),
                    QuestionsId = table.Column<Guid>(type: "uuid", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_QcmQuestionQcmTest", x => new { x.QcmTestsId, x.QuestionsId });
                    table.ForeignKey(
                        name: "FK_QcmQuestionQcmTest_QcmQuestion_QuestionsId",
                        column: x => x.QuestionsId,
                        principalTable: "QcmQuestion",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    table.ForeignKey(
                        name: "FK_QcmQuestionQcmTest_QcmTest_QcmTestsId",
                        column: x => x.QcmTestsId,
                        principalTable: "QcmTest",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });
        }
    }
}
