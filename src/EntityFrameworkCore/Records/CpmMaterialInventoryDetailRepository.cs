/*
 * EF Core repository for CpmMaterialInventoryDetail rows, using the ABP base methods for reads and
 * writes. WithDetailsAsync routes through IncludeDetails, which adds no joins, so detail reads
 * return the plain queryable.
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
/// 物料信息在盘信息记录 CpmMaterialInventoryDetail表仓储
/// </summary>
public class CpmMaterialInventoryDetailRepository : EfCoreRepository<IMaterialManagementDbContext, CpmMaterialInventoryDetail, Guid>, ICpmMaterialInventoryDetailRepository
{

    public CpmMaterialInventoryDetailRepository(IDbContextProvider<IMaterialManagementDbContext> dbContextProvider) : base(dbContextProvider)
    {
    }

    public override async Task<IQueryable<CpmMaterialInventoryDetail>> WithDetailsAsync()
    {
        return (await GetQueryableAsync()).IncludeDetails();
    }
}

public static class CpmMaterialInventoryDetailEfCoreQueryableExtensions
{
    public static IQueryable<CpmMaterialInventoryDetail> IncludeDetails(this IQueryable<CpmMaterialInventoryDetail> queryable, bool include = true)
    {

        // Returns the query untouched whatever include is; navigations stay unloaded unless an
        // Include is added here.
        return queryable;
    }
}
