/*
 * Renames the Question and Examination tables to QcmQuestion and QcmTest for the SQLite database
 * mapped by SqliteDb, and undoes that rename. Up first drops every foreign key that names either
 * table, as dependent or as principal, then the two primary keys. It then renames the tables and
 * their indexes, re-adds the keys under the new names and writes new values to the account row
 * with Id 1. Last, it re-creates every link against the new table names. Down replays the same
 * steps in reverse and with the old names, so running Up then Down leaves the same tables, keys,
 * indexes and links as before, apart from the stamp value Down writes. Both methods must keep this
 * drop, rename, re-create order, because a constraint whose name or target table changes cannot be
 * renamed in place.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace galneTra.Data.Sqlite.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(SqliteDb))]
    [Migration("20221219215211_QCMs2")]
    public partial class QCMs2 : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Four links leave Examination: three point to Accounts through CreatedBy, DeletedBy
            // and EditedBy, and one points to Schedules. They are dropped here and re-added later
            // under FK_QcmTest_ names with the same columns and the same NoAction rule. On SQLite,
            // EF Core carries out each foreign key and primary key change by rebuilding the
            // affected table, because SQLite's ALTER TABLE cannot add or drop constraints.
            migrationBuilder.DropForeignKey(
                name: "FK_Examination_Accounts_CreatedBy",
                table: "Examination");

            migrationBuilder.DropForeignKey(
                name: "FK_Examination_Accounts_DeletedBy",
                table: "Examination");

            migrationBuilder.DropForeignKey(
                name: "FK_Examination_Accounts_EditedBy",
                table: "Examination");

            migrationBuilder.DropForeignKey(
                name: "FK_Examination_Schedules_ScheduleId",
                table: "Examination");

            // This link, and the two on QcmQuestionQcmTest that follow, run from a table that
            // keeps its name into Question or Examination. They must go before PK_Question and
            // PK_Examination are dropped, because a foreign key depends on the principal key it
            // references.
            migrationBuilder.DropForeignKey(
                name: "FK_LessonQcmQuestion_Question_EvaluationQuestionsId",
                table: "LessonQcmQuestion");

            // QcmQuestionQcmTest already carries the new names, yet its keys still point at
            // Examination and Question. That is why both of its links are dropped here and
            // re-created at the end of Up, pointing at QcmTest and QcmQuestion.
            migrationBuilder.DropForeignKey(
                name: "FK_QcmQuestionQcmTest_Examination_QcmTestsId",
                table: "QcmQuestionQcmTest");

            migrationBuilder.DropForeignKey(
                name: "FK_QcmQuestionQcmTest_Question_QuestionsId",
                table: "QcmQuestionQcmTest");

            migrationBuilder.DropForeignKey(
                name: "FK_Question_Accounts_CreatedBy",
                table: "Question");

            migrationBuilder.DropForeignKey(
                name: "FK_Question_Accounts_DeletedBy",
                table: "Question");

            migrationBuilder.DropForeignKey(
                name: "FK_Question_Accounts_EditedBy",
                table: "Question");

            migrationBuilder.DropForeignKey(
                name: "FK_Question_Disciplines_DisciplineId",
                table: "Question");

            // QuestionSet and Response each hold a QuestionId that points at Question. These are
            // the last links into Question, so after this the Question table has no remaining
            // references into or out of it.
            migrationBuilder.DropForeignKey(
                name: "FK_QuestionSet_Question_QuestionId",
                table: "QuestionSet");

            migrationBuilder.DropForeignKey(
                name: "FK_Response_Question_QuestionId",
                table: "Response");

            // With no link left referencing them, both primary keys can go. They are re-added on
            // the Id column after the rename, so that the constraint names match the new table
            // names.
            migrationBuilder.DropPrimaryKey(
                name: "PK_Question",
                table: "Question");

            migrationBuilder.DropPrimaryKey(
                name: "PK_Examination",
                table: "Examination");

            // The rename keeps every row and column, including Id values. Any existing foreign key
            // values in other tables therefore still match once the links are re-created.
            migrationBuilder.RenameTable(
                name: "Question",
                newName: "QcmQuestion");

            migrationBuilder.RenameTable(
                name: "Examination",
                newName: "QcmTest");

            // Each index keeps its column and only takes the new table's name, following the
            // IX_<table>_<column> pattern. The table argument is the new name, because the tables
            // have already been renamed when these steps run.
            migrationBuilder.RenameIndex(
                name: "IX_Question_EditedBy",
                table: "QcmQuestion",
                newName: "IX_QcmQuestion_EditedBy");

            migrationBuilder.RenameIndex(
                name: "IX_Question_DisciplineId",
                table: "QcmQuestion",
                newName: "IX_QcmQuestion_DisciplineId");

            migrationBuilder.RenameIndex(
                name: "IX_Question_DeletedBy",
                table: "QcmQuestion",
                newName: "IX_QcmQuestion_DeletedBy");

            migrationBuilder.RenameIndex(
                name: "IX_Question_CreatedBy",
                table: "QcmQuestion",
                newName: "IX_QcmQuestion_CreatedBy");

            // These are the four QcmTest indexes, one per foreign key column: ScheduleId plus the
            // three account columns. Each is kept so that lookups and checks from the re-added
            // links stay indexed.
            migrationBuilder.RenameIndex(
                name: "IX_Examination_ScheduleId",
                table: "QcmTest",
                newName: "IX_QcmTest_ScheduleId");

            migrationBuilder.RenameIndex(
                name: "IX_Examination_EditedBy",
                table: "QcmTest",
                newName: "IX_QcmTest_EditedBy");

            migrationBuilder.RenameIndex(
                name: "IX_Examination_DeletedBy",
                table: "QcmTest",
                newName: "IX_QcmTest_DeletedBy");

            migrationBuilder.RenameIndex(
                name: "IX_Examination_CreatedBy",
                table: "QcmTest",
                newName: "IX_QcmTest_CreatedBy");

            // The keys come back on Id before any foreign key is added. Every AddForeignKey below
            // names QcmQuestion or QcmTest as principal on Id, and it needs that key to exist.
            migrationBuilder.AddPrimaryKey(
                name: "PK_QcmQuestion",
                table: "QcmQuestion",
                column: "Id");

            migrationBuilder.AddPrimaryKey(
                name: "PK_QcmTest",
                table: "QcmTest",
                column: "Id");

            // This writes the account with Id 1, matched by the long key value 1: it sets
            // ConcurrencyStamp to a new string and DateOfBirth, DeletedOn and LockoutEnd to null.
            // If no row with that Id exists, the update changes nothing. Down writes a different
            // stamp to the same row and nulls the same three columns.
            migrationBuilder.UpdateData(
                table: "Accounts",
                keyColumn: "Id",
                keyValue: 1L,
                columns: new[] { "ConcurrencyStamp", "DateOfBirth", "DeletedOn", "LockoutEnd" },
                values: new object[] { "d882b7ff-d90b-4612-a7c2-b5d6d21afb63", null, null, null });

            // This is a Cascade link: deleting a QcmQuestion also deletes the LessonQcmQuestion
            // rows whose EvaluationQuestionsId equals its Id. For example, deleting question 7
            // removes every lesson link row that holds 7.
            migrationBuilder.AddForeignKey(
                name: "FK_LessonQcmQuestion_QcmQuestion_EvaluationQuestionsId",
                table: "LessonQcmQuestion",
                column: "EvaluationQuestionsId",
                principalTable: "QcmQuestion",
                principalColumn: "Id",
                onDelete: ReferentialAction.Cascade);

            // The three account links on QcmQuestion use NoAction. Deleting an Accounts row is
            // rejected while a question still names that account in CreatedBy, DeletedBy or
            // EditedBy, unless those values are cleared first.
            migrationBuilder.AddForeignKey(
                name: "FK_QcmQuestion_Accounts_CreatedBy",
                table: "QcmQuestion",
                column: "CreatedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.NoAction);

            migrationBuilder.AddForeignKey(
                name: "FK_QcmQuestion_Accounts_DeletedBy",
                table: "QcmQuestion",
                column: "DeletedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.NoAction);

            migrationBuilder.AddForeignKey(
                name: "FK_QcmQuestion_Accounts_EditedBy",
                table: "QcmQuestion",
                column: "EditedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.NoAction);

            // This is a NoAction link to Disciplines: a discipline cannot be deleted while any
            // QcmQuestion row still holds its Id in DisciplineId.
            migrationBuilder.AddForeignKey(
                name: "FK_QcmQuestion_Disciplines_DisciplineId",
                table: "QcmQuestion",
                column: "DisciplineId",
                principalTable: "Disciplines",
                principalColumn: "Id",
                onDelete: ReferentialAction.NoAction);

            // Both sides of the question-to-test join cascade. Deleting a question or a test
            // removes only its join rows. For example, deleting QcmTest 3 removes the rows with
            // QcmTestsId 3, and the questions they pointed to stay in place.
            migrationBuilder.AddForeignKey(
                name: "FK_QcmQuestionQcmTest_QcmQuestion_QuestionsId",
                table: "QcmQuestionQcmTest",
                column: "QuestionsId",
                principalTable: "QcmQuestion",
                principalColumn: "Id",
                onDelete: ReferentialAction.Cascade);

            // QcmTestsId now points at QcmTest, in place of Examination. It uses the same Cascade
            // rule as before the rename, so deleting a test still removes its join rows.
            migrationBuilder.AddForeignKey(
                name: "FK_QcmQuestionQcmTest_QcmTest_QcmTestsId",
                table: "QcmQuestionQcmTest",
                column: "QcmTestsId",
                principalTable: "QcmTest",
                principalColumn: "Id",
                onDelete: ReferentialAction.Cascade);

            migrationBuilder.AddForeignKey(
                name: "FK_QcmTest_Accounts_CreatedBy",
                table: "QcmTest",
                column: "CreatedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.NoAction);

            migrationBuilder.AddForeignKey(
                name: "FK_QcmTest_Accounts_DeletedBy",
                table: "QcmTest",
                column: "DeletedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.NoAction);

            migrationBuilder.AddForeignKey(
                name: "FK_QcmTest_Accounts_EditedBy",
                table: "QcmTest",
                column: "EditedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.NoAction);

            // A schedule referenced by any QcmTest through ScheduleId cannot be deleted. With
            // NoAction, SQLite checks the reference when the statement ends and rejects the
            // delete.
            migrationBuilder.AddForeignKey(
                name: "FK_QcmTest_Schedules_ScheduleId",
                table: "QcmTest",
                column: "ScheduleId",
                principalTable: "Schedules",
                principalColumn: "Id",
                onDelete: ReferentialAction.NoAction);

            // QuestionSet rows keep their QuestionId values, which now point at QcmQuestion.Id.
            // With NoAction, a question that is still listed in a set cannot be deleted, unlike
            // the cascading lesson and test links.
            migrationBuilder.AddForeignKey(
                name: "FK_QuestionSet_QcmQuestion_QuestionId",
                table: "QuestionSet",
                column: "QuestionId",
                principalTable: "QcmQuestion",
                principalColumn: "Id",
                onDelete: ReferentialAction.NoAction);

            // Response rows also block deletion of their question. For example, deleting
            // QcmQuestion 7 removes its lesson and test join rows through Cascade, but the whole
            // delete fails if any Response has QuestionId 7.
            migrationBuilder.AddForeignKey(
                name: "FK_Response_QcmQuestion_QuestionId",
                table: "Response",
                column: "QuestionId",
                principalTable: "QcmQuestion",
                principalColumn: "Id",
                onDelete: ReferentialAction.NoAction);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Down first removes every link that names QcmQuestion or QcmTest: the thirteen added
            // by Up, in the same order. The primary keys under them can then be dropped and
            // re-added under the old names.
            migrationBuilder.DropForeignKey(
                name: "FK_LessonQcmQuestion_QcmQuestion_EvaluationQuestionsId",
                table: "LessonQcmQuestion");

            migrationBuilder.DropForeignKey(
                name: "FK_QcmQuestion_Accounts_CreatedBy",
                table: "QcmQuestion");

            migrationBuilder.DropForeignKey(
                name: "FK_QcmQuestion_Accounts_DeletedBy",
                table: "QcmQuestion");

            migrationBuilder.DropForeignKey(
                name: "FK_QcmQuestion_Accounts_EditedBy",
                table: "QcmQuestion");

            migrationBuilder.DropForeignKey(
                name: "FK_QcmQuestion_Disciplines_DisciplineId",
                table: "QcmQuestion");

            migrationBuilder.DropForeignKey(
                name: "FK_QcmQuestionQcmTest_QcmQuestion_QuestionsId",
                table: "QcmQuestionQcmTest");

            migrationBuilder.DropForeignKey(
                name: "FK_QcmQuestionQcmTest_QcmTest_QcmTestsId",
                table: "QcmQuestionQcmTest");

            migrationBuilder.DropForeignKey(
                name: "FK_QcmTest_Accounts_CreatedBy",
                table: "QcmTest");

            migrationBuilder.DropForeignKey(
                name: "FK_QcmTest_Accounts_DeletedBy",
                table: "QcmTest");

            migrationBuilder.DropForeignKey(
                name: "FK_QcmTest_Accounts_EditedBy",
                table: "QcmTest");

            migrationBuilder.DropForeignKey(
                name: "FK_QcmTest_Schedules_ScheduleId",
                table: "QcmTest");

            migrationBuilder.DropForeignKey(
                name: "FK_QuestionSet_QcmQuestion_QuestionId",
                table: "QuestionSet");

            migrationBuilder.DropForeignKey(
                name: "FK_Response_QcmQuestion_QuestionId",
                table: "Response");

            // Here the keys are dropped in the opposite order from Up: PK_QcmTest first, then
            // PK_QcmQuestion. The order between the two does not matter, since all their links are
            // already gone.
            migrationBuilder.DropPrimaryKey(
                name: "PK_QcmTest",
                table: "QcmTest");

            migrationBuilder.DropPrimaryKey(
                name: "PK_QcmQuestion",
                table: "QcmQuestion");

            // Down renames the tables back before their indexes, so each RenameIndex below names
            // the restored table, Examination or Question, as its table.
            migrationBuilder.RenameTable(
                name: "QcmTest",
                newName: "Examination");

            migrationBuilder.RenameTable(
                name: "QcmQuestion",
                newName: "Question");

            // The index names go back to the IX_Examination_ and IX_Question_ forms on the same
            // columns. This returns the names that Up expects to find if it runs again.
            migrationBuilder.RenameIndex(
                name: "IX_QcmTest_ScheduleId",
                table: "Examination",
                newName: "IX_Examination_ScheduleId");

            migrationBuilder.RenameIndex(
                name: "IX_QcmTest_EditedBy",
                table: "Examination",
                newName: "IX_Examination_EditedBy");

            migrationBuilder.RenameIndex(
                name: "IX_QcmTest_DeletedBy",
                table: "Examination",
                newName: "IX_Examination_DeletedBy");

            migrationBuilder.RenameIndex(
                name: "IX_QcmTest_CreatedBy",
                table: "Examination",
                newName: "IX_Examination_CreatedBy");

            migrationBuilder.RenameIndex(
                name: "IX_QcmQuestion_EditedBy",
                table: "Question",
                newName: "IX_Question_EditedBy");

            migrationBuilder.RenameIndex(
                name: "IX_QcmQuestion_DisciplineId",
                table: "Question",
                newName: "IX_Question_DisciplineId");

            migrationBuilder.RenameIndex(
                name: "IX_QcmQuestion_DeletedBy",
                table: "Question",
                newName: "IX_Question_DeletedBy");

            migrationBuilder.RenameIndex(
                name: "IX_QcmQuestion_CreatedBy",
                table: "Question",
                newName: "IX_Question_CreatedBy");

            // The primary keys on Id return under their old names before the links. The
            // AddForeignKey calls below take Examination and Question as principals, and they need
            // those keys to exist.
            migrationBuilder.AddPrimaryKey(
                name: "PK_Examination",
                table: "Examination",
                column: "Id");

            migrationBuilder.AddPrimaryKey(
                name: "PK_Question",
                table: "Question",
                column: "Id");

            // This writes the stamp this step restores for account 1, which differs from the one
            // Up writes, and nulls the same three columns again. Running Up and then Down
            // therefore ends with this stamp on that row.
            migrationBuilder.UpdateData(
                table: "Accounts",
                keyColumn: "Id",
                keyValue: 1L,
                columns: new[] { "ConcurrencyStamp", "DateOfBirth", "DeletedOn", "LockoutEnd" },
                values: new object[] { "01248e53-1280-4861-9ba8-e272fabc40bd", null, null, null });

            // The Examination links go back to Accounts and Schedules with NoAction, the same
            // rules their QcmTest counterparts had.
            migrationBuilder.AddForeignKey(
                name: "FK_Examination_Accounts_CreatedBy",
                table: "Examination",
                column: "CreatedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.NoAction);

            migrationBuilder.AddForeignKey(
                name: "FK_Examination_Accounts_DeletedBy",
                table: "Examination",
                column: "DeletedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.NoAction);

            migrationBuilder.AddForeignKey(
                name: "FK_Examination_Accounts_EditedBy",
                table: "Examination",
                column: "EditedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.NoAction);

            migrationBuilder.AddForeignKey(
                name: "FK_Examination_Schedules_ScheduleId",
                table: "Examination",
                column: "ScheduleId",
                principalTable: "Schedules",
                principalColumn: "Id",
                onDelete: ReferentialAction.NoAction);

            // The lesson link returns to Question with Cascade, as before. Deleting a question
            // again removes its LessonQcmQuestion rows.
            migrationBuilder.AddForeignKey(
                name: "FK_LessonQcmQuestion_Question_EvaluationQuestionsId",
                table: "LessonQcmQuestion",
                column: "EvaluationQuestionsId",
                principalTable: "Question",
                principalColumn: "Id",
                onDelete: ReferentialAction.Cascade);

            // The join table keeps its new-style name, but its two cascading links point back at
            // Examination and Question. This restores the state Up started from.
            migrationBuilder.AddForeignKey(
                name: "FK_QcmQuestionQcmTest_Examination_QcmTestsId",
                table: "QcmQuestionQcmTest",
                column: "QcmTestsId",
                principalTable: "Examination",
                principalColumn: "Id",
                onDelete: ReferentialAction.Cascade);

            migrationBuilder.AddForeignKey(
                name: "FK_QcmQuestionQcmTest_Question_QuestionsId",
                table: "QcmQuestionQcmTest",
                column: "QuestionsId",
                principalTable: "Question",
                principalColumn: "Id",
                onDelete: ReferentialAction.Cascade);

            migrationBuilder.AddForeignKey(
                name: "FK_Question_Accounts_CreatedBy",
                table: "Question",
                column: "CreatedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.NoAction);

            migrationBuilder.AddForeignKey(
                name: "FK_Question_Accounts_DeletedBy",
                table: "Question",
                column: "DeletedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.NoAction);

            migrationBuilder.AddForeignKey(
                name: "FK_Question_Accounts_EditedBy",
                table: "Question",
                column: "EditedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.NoAction);

            migrationBuilder.AddForeignKey(
                name: "FK_Question_Disciplines_DisciplineId",
                table: "Question",
                column: "DisciplineId",
                principalTable: "Disciplines",
                principalColumn: "Id",
                onDelete: ReferentialAction.NoAction);

            migrationBuilder.AddForeignKey(
                name: "FK_QuestionSet_Question_QuestionId",
                table: "QuestionSet",
                column: "QuestionId",
                principalTable: "Question",
                principalColumn: "Id",
                onDelete: ReferentialAction.NoAction);

            // This is the last link restored. After it, Response, like QuestionSet, again blocks
            // deletion of any Question whose Id it still holds.
            migrationBuilder.AddForeignKey(
                name: "FK_Response_Question_QuestionId",
                table: "Response",
                column: "QuestionId",
                principalTable: "Question",
                principalColumn: "Id",
                onDelete: ReferentialAction.NoAction);
        }
    }
}
