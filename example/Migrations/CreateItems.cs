/*
 * Holds the EF Core migration that creates the Items table and the model snapshot that EF Core
 * compares the current model against when adding the next migration. Up sets the utf8mb4 character
 * set on the database, the table and the Name column, and makes Id an auto-incrementing primary
 * key; Down drops the table with all its rows. The snapshot must keep describing the same columns
 * as the migrations, or the next generated migration will carry the wrong changes.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;

namespace Example.Migrations;

[DbContext(typeof(ExampleContext))]
[Migration("20261213161339_CreateItems")]
public class CreateItems : Migration
{
    protected override void Up(MigrationBuilder migrationBuilder)
    {
        migrationBuilder.AlterDatabase().Annotation("MySql:CharSet", "utf8mb4");
        migrationBuilder.CreateTable(
            name: "Items",
            columns: table => new
            {
                Id = table.Column<int>(type: "int", nullable: false)
                    .Annotation("MySql:ValueGenerationStrategy", MySqlValueGenerationStrategy.IdentityColumn),
                Name = table.Column<string>(type: "longtext", nullable: true).Annotation("MySql:CharSet", "utf8mb4"),
                Status = table.Column<int>(type: "int", nullable: false)
            },
            constraints: table => table.PrimaryKey("PK_Items", x => x.Id))
            .Annotation("MySql:CharSet", "utf8mb4");
    }

    protected override void Down(MigrationBuilder migrationBuilder)
    {
        migrationBuilder.DropTable(name: "Items");
    }
}

[DbContext(typeof(ExampleContext))]
public class ExampleContextModelSnapshot : ModelSnapshot
{
    protected override void BuildModel(ModelBuilder modelBuilder)
    {
        modelBuilder.HasAnnotation("ProductVersion", "9.0.0").HasAnnotation("Relational:MaxIdentifierLength", 64);
        MySqlModelBuilderExtensions.AutoIncrementColumns(modelBuilder);
        modelBuilder.Entity("Example.Item", b =>
        {
            b.Property<int>("Id").ValueGeneratedOnAdd().HasColumnType("int");
            MySqlPropertyBuilderExtensions.UseMySqlIdentityColumn(b.Property<int>("Id"));
            b.Property<string>("Name").HasColumnType("longtext");
            b.Property<int>("Status").HasColumnType("int");
            b.HasKey("Id");
            b.ToTable("Items");
        });
    }
}
