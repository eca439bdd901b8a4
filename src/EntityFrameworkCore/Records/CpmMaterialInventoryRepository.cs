/*
 * EF Core repository for CpmMaterialInventory rows with no custom write logic. Its only override,
 * WithDetailsAsync, passes the base queryable through IncludeDetails, which adds nothing, so
 * detail and plain queries are identical.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Volo.Abp.Domain.Repositories;
using Volo.Abp.Domain.Repositories.EntityFrameworkCore;
using Volo.Abp.EntityFrameworkCore;
using Zalvotia.Ics.MaterialManagement.EntityFrameworkCore;
namespace Zalvotia.Ics.MaterialManagement.Records;

/// <summary>
/// 盘点任务单 CpmMaterialInventory表仓储
/// </summary>
public class CpmMaterialInventoryRepository : EfCoreRepository<IMaterialManagementDbContext, CpmMaterialInventory, Guid>, ICpmMaterialInventoryRepository
{

    public CpmMaterialInventoryRepository(IDbContextProvider<IMaterialManagementDbContext> dbContextProvider) : base(dbContextProvider)
    {
    }

    public override async Task<IQueryable<CpmMaterialInventory>> WithDetailsAsync()
    {
        return (await GetQueryableAsync()).IncludeDetails();
    }
}

public static class CpmMaterialInventoryEfCoreQueryableExtensions
{
    public static IQueryable<CpmMaterialInventory> IncludeDetails(this IQueryable<CpmMaterialInventory> queryable, bool include = true)
    {

        // No navigation is included and the include flag is unused; loading related rows requires
        // adding Include calls here.
        return queryable;
    }
}
