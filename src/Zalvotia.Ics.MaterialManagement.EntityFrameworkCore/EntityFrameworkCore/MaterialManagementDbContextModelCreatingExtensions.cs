/*
 * Maps each of the seven material management entities to its own table. Each table name is a
 * shared prefix plus a plural entity name, placed in a shared schema. ABP's conventional mappings
 * are then applied to each entity. This is an extension on ModelBuilder, and
 * MaterialManagementDbContext calls it during model creation.
 */
using Zalvotia.Ics.MaterialManagement.Infos;
using Zalvotia.Ics.MaterialManagement.Records;
using Microsoft.EntityFrameworkCore;
using Volo.Abp;
using Volo.Abp.EntityFrameworkCore.Modeling;

namespace Zalvotia.Ics.MaterialManagement.EntityFrameworkCore;

public static class MaterialManagementDbContextModelCreatingExtensions
{
    public static void ConfigureMaterialManagement(
        this ModelBuilder builder)
    {
        // A null builder throws here, before any entity is registered.
        Check.NotNull(builder, nameof(builder));

        builder.Entity<MaterialSupplier>(b =>
        {
            // The prefix and schema come from MaterialManagementDbProperties. Changing either one
            // moves every table mapped in this method, and the database must then be migrated to
            // match.
            b.ToTable(MaterialManagementDbProperties.DbTablePrefix + "MaterialSuppliers", MaterialManagementDbProperties.DbSchema);
            // Applies ABP's standard mappings for properties the entity inherits from ABP base
            // classes, such as audit fields. Every entity below repeats this same ToTable and
            // ConfigureByConvention pair.
            b.ConfigureByConvention();
        });
        builder.Entity<MaterialManufacturer>(b =>
        {
            b.ToTable(MaterialManagementDbProperties.DbTablePrefix + "MaterialManufacturers", MaterialManagementDbProperties.DbSchema);
            b.ConfigureByConvention();
        });
        builder.Entity<MaterialInfo>(b =>
        {
            b.ToTable(MaterialManagementDbProperties.DbTablePrefix + "MaterialInfos", MaterialManagementDbProperties.DbSchema);
            b.ConfigureByConvention();
        });
        builder.Entity<MaterialRecord>(b =>
        {
            b.ToTable(MaterialManagementDbProperties.DbTablePrefix + "MaterialRecords", MaterialManagementDbProperties.DbSchema);
            b.ConfigureByConvention();
        });
        builder.Entity<MaterialConsumeRecord>(b =>
        {
            b.ToTable(MaterialManagementDbProperties.DbTablePrefix + "MaterialConsumeRecords", MaterialManagementDbProperties.DbSchema);
            b.ConfigureByConvention();
        });
        builder.Entity<MaterialCountAlarmRecord>(b =>
        {
            b.ToTable(MaterialManagementDbProperties.DbTablePrefix + "MaterialCountAlarmRecords", MaterialManagementDbProperties.DbSchema);
            b.ConfigureByConvention();
        });
        builder.Entity<MaterialInventoryDetail>(b =>
        {
            b.ToTable(MaterialManagementDbProperties.DbTablePrefix + "MaterialInventoryDetails", MaterialManagementDbProperties.DbSchema);
            b.ConfigureByConvention();
        });
    }
}
