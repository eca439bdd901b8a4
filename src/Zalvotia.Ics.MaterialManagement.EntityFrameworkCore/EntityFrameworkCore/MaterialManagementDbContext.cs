/*
 * Entity Framework Core context for the material management module. It exposes one set for each of
 * the seven entity types. When EF Core builds the model, ABP's base setup runs first, and then the
 * module's own table mappings from ConfigureMaterialManagement are applied.
 */
using Microsoft.EntityFrameworkCore;
using Zalvotia.Ics.MaterialManagement.Infos;
using Zalvotia.Ics.MaterialManagement.Records;
using Volo.Abp.Data;
using Volo.Abp.EntityFrameworkCore;

namespace Zalvotia.Ics.MaterialManagement.EntityFrameworkCore;

/// <summary>
/// ABP looks up this context's connection string under the name MaterialManagement. If that name is
/// not configured, it falls back to the default connection string.
/// </summary>
[ConnectionStringName("MaterialManagement")]
public class MaterialManagementDbContext : AbpDbContext<MaterialManagementDbContext>, IMaterialManagementDbContext
{
    public DbSet<MaterialSupplier> MaterialSuppliers { get; set; }
    public DbSet<MaterialManufacturer> MaterialManufacturers { get; set; }
    public DbSet<MaterialInfo> MaterialInfos { get; set; }
    public DbSet<MaterialRecord> MaterialRecords { get; set; }
    public DbSet<MaterialConsumeRecord> MaterialConsumeRecords { get; set; }
    public DbSet<MaterialCountAlarmRecord> MaterialCountAlarmRecords { get; set; }
    public DbSet<MaterialInventoryDetail> MaterialInventoryDetails { get; set; }

    public MaterialManagementDbContext(DbContextOptions<MaterialManagementDbContext> options)
        : base(options)
    {

    }

    protected override void OnModelCreating(ModelBuilder builder)
    {
        base.OnModelCreating(builder);

        // Runs after the base call so the entity mappings are added on top of ABP's own model
        // setup.
        builder.ConfigureMaterialManagement();
    }
}
