/*
 * EF Core repository for CpmMaterialRecord rows whose detail query loads the related Material and,
 * through it, that material's Supplier. Writes use the unchanged ABP base methods; only
 * WithDetailsAsync is customised, and it delegates to IncludeDetails.
 */
using Microsoft.EntityFrameworkCore;
using System;
using System.Linq;
using System.Threading.Tasks;
using Volo.Abp.Domain.Repositories;
using Volo.Abp.Domain.Repositories.EntityFrameworkCore;
using Volo.Abp.EntityFrameworkCore;
using Zalvotia.Ics.MaterialManagement.EntityFrameworkCore;
namespace Zalvotia.Ics.MaterialManagement.Materials;

/// <summary>
/// 备料需求单 CpmMaterialRecord表仓储
/// </summary>
public class CpmMaterialRecordRepository : EfCoreRepository<IMaterialManagementDbContext, CpmMaterialRecord, Guid>, ICpmMaterialRecordRepository
{

    public CpmMaterialRecordRepository(IDbContextProvider<IMaterialManagementDbContext> dbContextProvider) : base(dbContextProvider)
    {
    }

    public override async Task<IQueryable<CpmMaterialRecord>> WithDetailsAsync()
    {
        return (await GetQueryableAsync()).IncludeDetails();
    }
}

public static class CpmMaterialRecordEfCoreQueryableExtensions
{
    public static IQueryable<CpmMaterialRecord> IncludeDetails(this IQueryable<CpmMaterialRecord> queryable, bool include = true)
    {
        // With include set to false the query comes back without any joins.
        if (!include) return queryable;
        // Including the nested path Material.Supplier loads both levels, so no separate Include of
        // Material is needed.
        return queryable
            .Include(x => x.Material.Supplier);
    }
}
