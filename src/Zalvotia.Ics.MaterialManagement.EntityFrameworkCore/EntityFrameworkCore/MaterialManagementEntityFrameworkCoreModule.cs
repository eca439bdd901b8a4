/*
 * Registers the module's DbContext with dependency injection and binds each entity to its own
 * repository class. Services that ask for an entity's repository then receive the class holding
 * that entity's detail-loading rules.
 */
using Zalvotia.Ics.MaterialManagement.Infos;
using Zalvotia.Ics.MaterialManagement.Records;
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp.Modularity;
using Volo.Abp.EntityFrameworkCore;

namespace Zalvotia.Ics.MaterialManagement.EntityFrameworkCore;

/// <summary>
/// ABP configures the domain module and ABP's EF Core module before this one.
/// </summary>
[DependsOn(
    typeof(MaterialManagementDomainModule),
    typeof(AbpEntityFrameworkCoreModule)
    )]
public class MaterialManagementEntityFrameworkCoreModule : AbpModule
{
    public override void ConfigureServices(ServiceConfigurationContext context)
    {
        context.Services.AddAbpDbContext<MaterialManagementDbContext>(options =>
        {
             // One line per entity, seven in all, matching the seven sets on the context.
             options.AddRepository<MaterialSupplier, MaterialSupplierRepository>();
             options.AddRepository<MaterialManufacturer, MaterialManufacturerRepository>();
             options.AddRepository<MaterialInfo, MaterialInfoRepository>();
             options.AddRepository<MaterialRecord, MaterialRecordRepository>();
             options.AddRepository<MaterialConsumeRecord, MaterialConsumeRecordRepository>();
             options.AddRepository<MaterialCountAlarmRecord, MaterialCountAlarmRecordRepository>();
             options.AddRepository<MaterialInventoryDetail, MaterialInventoryDetailRepository>();
        });
    }
}
