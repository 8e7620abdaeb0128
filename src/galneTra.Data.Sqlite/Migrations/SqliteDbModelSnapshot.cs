/*
 * Describes the model EF Core compares against when it builds the next migration: one entity,
 * mapped to table Test, with a database-generated integer key and a bounded text column.
 */
using System.Text.Json;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;
using System.Data.Common;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;
using Microsoft.Data.Sqlite;
using galneTra.Data.Utility;

#nullable disable

namespace galneTra.Data.Sqlite.Migrations;

[DbContext(typeof(SqliteDb))]
partial class SqliteDbModelSnapshot : ModelSnapshot
{
    protected override void BuildModel(ModelBuilder modelBuilder)
    {
#pragma warning disable 612, 618
        modelBuilder
            .HasAnnotation("ProductVersion", "8.0.0");

        modelBuilder.Entity("galneTra.Sqlite.Models.Test", b =>
            {
                // ValueGeneratedOnAdd means the database assigns Key on insert, so new rows need
                // no key set.
                b.Property<long>("Key")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("INTEGER");

                // The 65535 limit is stored as model metadata, while the column itself stays plain
                // TEXT.
                b.Property<string>("Data")
                    .HasMaxLength(65535)
                    .HasColumnType("TEXT");

                b.HasKey("Key");

                b.ToTable("Test");
            });
#pragma warning restore 612, 618
    }
}
