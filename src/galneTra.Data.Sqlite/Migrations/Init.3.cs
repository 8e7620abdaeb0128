/*
 * Up builds five two-column join tables, each pairing two 64-bit ids stored as SQLite INTEGER,
 * with neither column nullable. Every primary key spans both columns, so a given pair can be
 * stored only once, and inserting the same pair again fails. Foreign keys differ by table:
 * LessonQuestion and ExaminationQuestion reference both sides, ChatsGroups and DisciplineStaff
 * reference one side, and CourseEnrollment references neither. Every foreign key declared here
 * cascades deletes from its principal row.
 */
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace galneTra.Data.Sqlite.Migrations
{
    /// <inheritdoc />
    public partial class Init : global::Microsoft.EntityFrameworkCore.Migrations.Migration
    {
        /// <inheritdoc />
        protected override void Up(global::Microsoft.EntityFrameworkCore.Migrations.MigrationBuilder migrationBuilder)
        {
            // EvaluationQuestionsId holds a Question id and LessonsId a Lessons id, as the foreign
            // keys below bind them.
            migrationBuilder.CreateTable(
                name: "LessonQuestion",
            columns: table => new
            {
                EvaluationQuestionsId = table.Column<long>(type: "INTEGER", nullable: false),
                        LessonsId = table.Column<long>(type: "INTEGER", nullable: false)
            },
            constraints: table =>
            {
                // EvaluationQuestionsId leads the key, so the key serves lookups by question,
                // while a lookup by lesson alone cannot use its leading column.
                table.PrimaryKey("PK_LessonQuestion", x => new { x.EvaluationQuestionsId, x.LessonsId });
                    // Deleting a Lessons row removes every LessonQuestion row holding its id, and
                    // the Question rows it pointed to stay.
                    table.ForeignKey(
                        name: "FK_LessonQuestion_Lessons_LessonsId",
                        column: x => x.LessonsId,
                        principalTable: "Lessons",
                        principalColumn: "Id",
                        onDelete: global::Microsoft.EntityFrameworkCore.Migrations.ReferentialAction.Cascade);
                    // For example, deleting Question 7 removes the pairs (7, any lesson) here and
                    // also the pairs (any examination, 7) in ExaminationQuestion.
                    table.ForeignKey(
                        name: "FK_LessonQuestion_Question_EvaluationQuestionsId",
                        column: x => x.EvaluationQuestionsId,
                        principalTable: "Question",
                        principalColumn: "Id",
                        onDelete: global::Microsoft.EntityFrameworkCore.Migrations.ReferentialAction.Cascade);
                });

            migrationBuilder.CreateTable(
                name: "ChatsGroups",
            columns: table => new
            {
                ChatsId = table.Column<long>(type: "INTEGER", nullable: false),
                        GroupsId = table.Column<long>(type: "INTEGER", nullable: false)
            },
            constraints: table =>
            {
                // ChatsId leads the key, so one chat's groups sit together in the key's order.
                table.PrimaryKey("PK_ChatsGroups", x => new { x.ChatsId, x.GroupsId });
                    // Only ChatsId is bound to a principal table, so deleting a chat removes its
                    // pairs, while GroupsId values are not checked against any table here.
                    table.ForeignKey(
                        name: "FK_ChatsGroups_Chats_ChatsId",
                        column: x => x.ChatsId,
                        principalTable: "Chats",
                        principalColumn: "Id",
                        onDelete: global::Microsoft.EntityFrameworkCore.Migrations.ReferentialAction.Cascade);
                });

            migrationBuilder.CreateTable(
                name: "CourseEnrollment",
            columns: table => new
            {
                CoursesId = table.Column<long>(type: "INTEGER", nullable: false),
                        EnrollmentsId = table.Column<long>(type: "INTEGER", nullable: false)
            },
            constraints: table =>
            {
                // With a key and no foreign keys, this table only rejects duplicate course and
                // enrollment pairs, and deleting a course or an enrollment leaves its rows in
                // place.
                table.PrimaryKey("PK_CourseEnrollment", x => new { x.CoursesId, x.EnrollmentsId });
                });

            migrationBuilder.CreateTable(
                name: "DisciplineStaff",
            columns: table => new
            {
                DisciplinesId = table.Column<long>(type: "INTEGER", nullable: false),
                        StaffsId = table.Column<long>(type: "INTEGER", nullable: false)
            },
            constraints: table =>
            {
                table.PrimaryKey("PK_DisciplineStaff", x => new { x.DisciplinesId, x.StaffsId });
                    // Only DisciplinesId references a table, so deleting a Disciplines row drops
                    // its pairs, while StaffsId values go unchecked.
                    table.ForeignKey(
                        name: "FK_DisciplineStaff_Disciplines_DisciplinesId",
                        column: x => x.DisciplinesId,
                        principalTable: "Disciplines",
                        principalColumn: "Id",
                        onDelete: global::Microsoft.EntityFrameworkCore.Migrations.ReferentialAction.Cascade);
                });

            migrationBuilder.CreateTable(
                name: "ExaminationQuestion",
            columns: table => new
            {
                ExaminationsId = table.Column<long>(type: "INTEGER", nullable: false),
                        QuestionsId = table.Column<long>(type: "INTEGER", nullable: false)
            },
            constraints: table =>
            {
                // ExaminationsId leads, so the key keeps each examination's questions together.
                table.PrimaryKey("PK_ExaminationQuestion", x => new { x.ExaminationsId, x.QuestionsId });
                    table.ForeignKey(
                        name: "FK_ExaminationQuestion_Examination_ExaminationsId",
                        column: x => x.ExaminationsId,
                        principalTable: "Examination",
                        principalColumn: "Id",
                        onDelete: global::Microsoft.EntityFrameworkCore.Migrations.ReferentialAction.Cascade);
                    // Together with the cascade above, a pair is removed when either its
                    // examination or its question is deleted.
                    table.ForeignKey(
                        name: "FK_ExaminationQuestion_Question_QuestionsId",
                        column: x => x.QuestionsId,
                        principalTable: "Question",
                        principalColumn: "Id",
                        onDelete: global::Microsoft.EntityFrameworkCore.Migrations.ReferentialAction.Cascade);
                });
        }
    }
}
