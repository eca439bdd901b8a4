/*
 * Declares the material tables an EF Core context must expose, so code can work through this
 * contract instead of a concrete context.
 */
using Zalvotia.Ics.MaterialManagement.Infos;
using Zalvotia.Ics.MaterialManagement.Records;
using Microsoft.EntityFrameworkCore;
using Volo.Abp.Data;
using Volo.Abp.EntityFrameworkCore;

namespace Zalvotia.Ics.MaterialManagement.EntityFrameworkCore
{

    /// <summary>
    /// ABP picks the connection string by this name and falls back to the default one when none is
    /// configured.
    /// </summary>
    [ConnectionStringName("MaterialManagement")]
    public interface IMaterialManagementDbContext :  IEfCoreDbContext
    {
        DbSet<MaterialSupplier> MaterialSuppliers { get; set; }
        DbSet<MaterialManufacturer> MaterialManufacturers { get; set; }
        DbSet<MaterialInfo> MaterialInfos { get; set; }
        DbSet<MaterialRecord> MaterialRecords { get; set; }
        DbSet<MaterialConsumeRecord> MaterialConsumeRecords { get; set; }
        DbSet<MaterialCountAlarmRecord> MaterialCountAlarmRecords { get; set; }
        DbSet<MaterialInventoryDetail> MaterialInventoryDetails { get; set; }
    }
}
