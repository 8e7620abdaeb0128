/*
 * Extends an existing schema, in which Lessons, Students, Cotes, Pools, PoolSections,
 * PoolSeedLinks, QContests, QRules and StudentExamStatuses must already exist, the referencing
 * tables already having their ReferenceKey or RulesReferenceKey columns. Up first creates four new
 * tables, then indexes their foreign-key columns and the existing reference columns. Last, it
 * links those existing columns to the new reference tables and QRules. Down undoes this in reverse
 * dependency order, removing those links before the tables they point to. All Guid and DateTime
 * values are stored as SQLite TEXT and doubles as REAL.
 */
using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace galneTra.Data.Sqlite.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(SqliteDb))]
    [Migration("20221219214857_QCMs")]
    public partial class QCMs : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Holds one row per lesson and student pairing with an optional main and supplementary
            // mark; nothing here makes the LessonKey and StudentKey pair unique, so duplicate
            // pairs are accepted.
            migrationBuilder.CreateTable(
                name: "CoteLessonStudents",
                columns: table => new
                {
                    Key = table.Column<Guid>(type: "TEXT", nullable: false),
                    Code = table.Column<string>(type: "TEXT", nullable: true),
                    Name = table.Column<string>(type: "TEXT", nullable: true),
                    Description = table.Column<string>(type: "TEXT", nullable: true),
                    UpdatedOn = table.Column<DateTime>(type: "TEXT", nullable: false),
                    RepositoryKey = table.Column<Guid>(type: "TEXT", nullable: true),
                    ServerKey = table.Column<Guid>(type: "TEXT", nullable: false),
                    LessonKey = table.Column<Guid>(type: "TEXT", nullable: false),
                    StudentKey = table.Column<Guid>(type: "TEXT", nullable: false),
                    MainNote = table.Column<double>(type: "REAL", nullable: true),
                    SupplementaryNote = table.Column<double>(type: "REAL", nullable: true),
                    Remark = table.Column<string>(type: "TEXT", maxLength: 250, nullable: true),
                    Data = table.Column<string>(type: "TEXT", nullable: true),
                    Snaps = table.Column<string>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    // Key is a client-supplied Guid, not an auto-increment value, so inserts must
                    // set it.
                    table.PrimaryKey("PK_CoteLessonStudents", x => x.Key);
                    // No onDelete is given, so no cascade is set up: while SQLite enforces foreign
                    // keys, deleting a lesson that still has rows here is refused.
                    table.ForeignKey(
                        name: "FK_CoteLessonStudents_Lessons_LessonKey",
                        column: x => x.LessonKey,
                        principalTable: "Lessons",
                        principalColumn: "Key");
                    // Same restrictive rule for students: their rows here must be removed first.
                    table.ForeignKey(
                        name: "FK_CoteLessonStudents_Students_StudentKey",
                        column: x => x.StudentKey,
                        principalTable: "Students",
                        principalColumn: "Key");
                });

            // The four count columns are non-nullable INTEGER with no default, so every insert
            // must supply a value for each.
            migrationBuilder.CreateTable(
                name: "CoteReferences",
                columns: table => new
                {
                    Key = table.Column<Guid>(type: "TEXT", nullable: false),
                    UpdatedOn = table.Column<DateTime>(type: "TEXT", nullable: false),
                    RepositoryKey = table.Column<Guid>(type: "TEXT", nullable: true),
                    ServerKey = table.Column<Guid>(type: "TEXT", nullable: false),
                    CoteKey = table.Column<Guid>(type: "TEXT", nullable: false),
                    LessonKey = table.Column<Guid>(type: "TEXT", nullable: false),
                    SeedCount = table.Column<int>(type: "INTEGER", nullable: false),
                    QuestionCount = table.Column<int>(type: "INTEGER", nullable: false),
                    ChoiceCount = table.Column<int>(type: "INTEGER", nullable: false),
                    PadCount = table.Column<int>(type: "INTEGER", nullable: false),
                    UPadCount = table.Column<int>(type: "INTEGER", nullable: false)
                },
                constraints: table =>
                {
                    // CoteKey is the only enforced link here; LessonKey is a plain column with no
                    // foreign key or index.
                    table.PrimaryKey("PK_CoteReferences", x => x.Key);
                    // This makes CoteReferences point at Cotes, while the link added at the end of
                    // Up makes Cotes point back here through ReferenceKey, so the two tables
                    // reference each other.
                    table.ForeignKey(
                        name: "FK_CoteReferences_Cotes_CoteKey",
                        column: x => x.CoteKey,
                        principalTable: "Cotes",
                        principalColumn: "Key");
                });

            // Join table between pools and lessons; each row carries its own Guid Key in addition
            // to the pair.
            migrationBuilder.CreateTable(
                name: "PoolLessonReferences",
                columns: table => new
                {
                    Key = table.Column<Guid>(type: "TEXT", nullable: false),
                    UpdatedOn = table.Column<DateTime>(type: "TEXT", nullable: false),
                    RepositoryKey = table.Column<Guid>(type: "TEXT", nullable: true),
                    ServerKey = table.Column<Guid>(type: "TEXT", nullable: false),
                    PoolKey = table.Column<Guid>(type: "TEXT", nullable: false),
                    LessonKey = table.Column<Guid>(type: "TEXT", nullable: false)
                },
                constraints: table =>
                {
                    // The primary key is the Guid Key rather than the pair, so pair uniqueness
                    // comes only from the composite index created later.
                    table.PrimaryKey("PK_PoolLessonReferences", x => x.Key);
                    // Deleting a lesson still linked to a pool is refused while foreign keys are
                    // enforced, since no cascade is set.
                    table.ForeignKey(
                        name: "FK_PoolLessonReferences_Lessons_LessonKey",
                        column: x => x.LessonKey,
                        principalTable: "Lessons",
                        principalColumn: "Key");
                    // Same restrictive rule on the pool side.
                    table.ForeignKey(
                        name: "FK_PoolLessonReferences_Pools_PoolKey",
                        column: x => x.PoolKey,
                        principalTable: "Pools",
                        principalColumn: "Key");
                });

            // Flat statistics record: OwnerKey, OfferingKey, DisciplineKey and SubDisciplineKey
            // are required Guids but are not declared as foreign keys, so SQLite does not check
            // them against any table.
            migrationBuilder.CreateTable(
                name: "PoolReferences",
                columns: table => new
                {
                    Key = table.Column<Guid>(type: "TEXT", nullable: false),
                    UpdatedOn = table.Column<DateTime>(type: "TEXT", nullable: false),
                    RepositoryKey = table.Column<Guid>(type: "TEXT", nullable: true),
                    ServerKey = table.Column<Guid>(type: "TEXT", nullable: false),
                    OwnerKey = table.Column<Guid>(type: "TEXT", nullable: false),
                    OfferingKey = table.Column<Guid>(type: "TEXT", nullable: false),
                    DisciplineKey = table.Column<Guid>(type: "TEXT", nullable: false),
                    SubDisciplineKey = table.Column<Guid>(type: "TEXT", nullable: false),
                    ResourceFileEncoding = table.Column<int>(type: "INTEGER", nullable: false),
                    SeedCount = table.Column<long>(type: "INTEGER", nullable: false),
                    SeedsNewCount = table.Column<long>(type: "INTEGER", nullable: false),
                    SeedsNewLength = table.Column<double>(type: "REAL", nullable: false),
                    SeedsArchivedCount = table.Column<long>(type: "INTEGER", nullable: false),
                    SeedsArchivedLength = table.Column<double>(type: "REAL", nullable: false),
                    SeedsValidCount = table.Column<long>(type: "INTEGER", nullable: false),
                    SeedsValidLength = table.Column<double>(type: "REAL", nullable: false),
                    SeedsWrongCount = table.Column<long>(type: "INTEGER", nullable: false),
                    SeedsWrongLength = table.Column<double>(type: "REAL", nullable: false),
                    SeedsUnmarkedCount = table.Column<long>(type: "INTEGER", nullable: false),
                    SeedsUnmarkedLength = table.Column<double>(type: "REAL", nullable: false),
                    SeedsTotalCount = table.Column<long>(type: "INTEGER", nullable: false),
                    SeedsTotalLength = table.Column<double>(type: "REAL", nullable: false)
                },
                constraints: table =>
                {
                    // Only the primary key is declared; the links from Pools, PoolSections and
                    // PoolSeedLinks to this table are added further down.
                    table.PrimaryKey("PK_PoolReferences", x => x.Key);
                });

            // Index on LessonKey so lookups and foreign-key checks from Lessons do not scan this
            // table.
            migrationBuilder.CreateIndex(
                name: "IX_CoteLessonStudents_LessonKey",
                table: "CoteLessonStudents",
                column: "LessonKey");

            migrationBuilder.CreateIndex(
                name: "IX_CoteLessonStudents_StudentKey",
                table: "CoteLessonStudents",
                column: "StudentKey");

            // CoteKey is indexed as the foreign key; LessonKey in CoteReferences gets no index.
            migrationBuilder.CreateIndex(
                name: "IX_CoteReferences_CoteKey",
                table: "CoteReferences",
                column: "CoteKey");

            // Indexes the existing Cotes.ReferenceKey column ahead of the foreign key that is
            // added later in Up.
            migrationBuilder.CreateIndex(
                name: "IX_Cotes_ReferenceKey",
                table: "Cotes",
                column: "ReferenceKey");

            // A separate LessonKey index is needed because the composite index below leads with
            // PoolKey and so cannot serve lookups by LessonKey alone.
            migrationBuilder.CreateIndex(
                name: "IX_PoolLessonReferences_LessonKey",
                table: "PoolLessonReferences",
                column: "LessonKey");

            // Unique pair index: a pool can be linked to a lesson at most once, and its leading
            // PoolKey column also serves lookups by pool, so PoolKey gets no index of its own.
            migrationBuilder.CreateIndex(
                name: "IX_PoolLessonReferences_PoolKey_LessonKey",
                table: "PoolLessonReferences",
                columns: new[] { "PoolKey", "LessonKey" },
                unique: true);

            migrationBuilder.CreateIndex(
                name: "IX_Pools_ReferenceKey",
                table: "Pools",
                column: "ReferenceKey");

            migrationBuilder.CreateIndex(
                name: "IX_PoolSections_ReferenceKey",
                table: "PoolSections",
                column: "ReferenceKey");

            migrationBuilder.CreateIndex(
                name: "IX_PoolSeedLinks_ReferenceKey",
                table: "PoolSeedLinks",
                column: "ReferenceKey");

            migrationBuilder.CreateIndex(
                name: "IX_QContests_RulesReferenceKey",
                table: "QContests",
                column: "RulesReferenceKey");

            // A unique index on an existing table: Up fails if StudentExamStatuses already holds
            // two rows with the same ExamKey and StudentKey.
            migrationBuilder.CreateIndex(
                name: "IX_StudentExamStatuses_ExamKey_StudentKey",
                table: "StudentExamStatuses",
                columns: new[] { "ExamKey", "StudentKey" },
                unique: true);

            // Must run after CoteReferences is created. The SQLite provider applies an added
            // foreign key by rebuilding the Cotes table.
            migrationBuilder.AddForeignKey(
                name: "FK_Cotes_CoteReferences_ReferenceKey",
                table: "Cotes",
                column: "ReferenceKey",
                principalTable: "CoteReferences",
                principalColumn: "Key");

            // Pools, PoolSections and PoolSeedLinks all point at the one PoolReferences table, so
            // several rows may share one reference record.
            migrationBuilder.AddForeignKey(
                name: "FK_Pools_PoolReferences_ReferenceKey",
                table: "Pools",
                column: "ReferenceKey",
                principalTable: "PoolReferences",
                principalColumn: "Key");

            migrationBuilder.AddForeignKey(
                name: "FK_PoolSections_PoolReferences_ReferenceKey",
                table: "PoolSections",
                column: "ReferenceKey",
                principalTable: "PoolReferences",
                principalColumn: "Key");

            migrationBuilder.AddForeignKey(
                name: "FK_PoolSeedLinks_PoolReferences_ReferenceKey",
                table: "PoolSeedLinks",
                column: "ReferenceKey",
                principalTable: "PoolReferences",
                principalColumn: "Key");

            // QRules is not created here, so it must already exist before this migration runs.
            migrationBuilder.AddForeignKey(
                name: "FK_QContests_QRules_RulesReferenceKey",
                table: "QContests",
                column: "RulesReferenceKey",
                principalTable: "QRules",
                principalColumn: "Key");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The foreign keys into CoteReferences and PoolReferences are dropped first, since
            // those tables cannot be dropped while Cotes, Pools, PoolSections and PoolSeedLinks
            // still refer to them.
            migrationBuilder.DropForeignKey(
                name: "FK_Cotes_CoteReferences_ReferenceKey",
                table: "Cotes");

            migrationBuilder.DropForeignKey(
                name: "FK_Pools_PoolReferences_ReferenceKey",
                table: "Pools");

            migrationBuilder.DropForeignKey(
                name: "FK_PoolSections_PoolReferences_ReferenceKey",
                table: "PoolSections");

            migrationBuilder.DropForeignKey(
                name: "FK_PoolSeedLinks_PoolReferences_ReferenceKey",
                table: "PoolSeedLinks");

            // The QContests link to QRules is also removed even though QRules itself stays.
            migrationBuilder.DropForeignKey(
                name: "FK_QContests_QRules_RulesReferenceKey",
                table: "QContests");

            // Dropping a table also removes its own indexes, so the indexes created on the four
            // new tables are not dropped one by one.
            migrationBuilder.DropTable(
                name: "CoteLessonStudents");

            migrationBuilder.DropTable(
                name: "CoteReferences");

            migrationBuilder.DropTable(
                name: "PoolLessonReferences");

            migrationBuilder.DropTable(
                name: "PoolReferences");

            // Indexes on the older tables remain after their tables are kept, so each is dropped
            // by name.
            migrationBuilder.DropIndex(
                name: "IX_Cotes_ReferenceKey",
                table: "Cotes");

            migrationBuilder.DropIndex(
                name: "IX_Pools_ReferenceKey",
                table: "Pools");

            migrationBuilder.DropIndex(
                name: "IX_PoolSections_ReferenceKey",
                table: "PoolSections");

            migrationBuilder.DropIndex(
                name: "IX_PoolSeedLinks_ReferenceKey",
                table: "PoolSeedLinks");

            migrationBuilder.DropIndex(
                name: "IX_QContests_RulesReferenceKey",
                table: "QContests");

            // Removing this index also lifts the uniqueness rule on ExamKey and StudentKey pairs.
            migrationBuilder.DropIndex(
                name: "IX_StudentExamStatuses_ExamKey_StudentKey",
                table: "StudentExamStatuses");
        }
    }
}
