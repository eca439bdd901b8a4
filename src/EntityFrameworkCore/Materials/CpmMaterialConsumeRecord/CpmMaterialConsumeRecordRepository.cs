/*
 * EF Core repository for CpmMaterialConsumeRecord rows that uses the base ABP behaviour for all
 * writes. Its detail query goes through IncludeDetails, which adds no joins, so WithDetailsAsync
 * returns the same query as GetQueryableAsync.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Volo.Abp.Domain.Repositories;
using Volo.Abp.Domain.Repositories.EntityFrameworkCore;
using Volo.Abp.EntityFrameworkCore;
using Zalvotia.Ics.MaterialManagement.EntityFrameworkCore;
namespace Zalvotia.Ics.MaterialManagement.Materials;

/// <summary>
/// 物料消耗记录 CpmMaterialConsumeRecord表仓储
/// </summary>
public class CpmMaterialConsumeRecordRepository : EfCoreRepository<IMaterialManagementDbContext, CpmMaterialConsumeRecord, Guid>, ICpmMaterialConsumeRecordRepository
{

    public CpmMaterialConsumeRecordRepository(IDbContextProvider<IMaterialManagementDbContext> dbContextProvider) : base(dbContextProvider)
    {
    }

    public override async Task<IQueryable<CpmMaterialConsumeRecord>> WithDetailsAsync()
    {
        return (await GetQueryableAsync()).IncludeDetails();
    }
}

public static class CpmMaterialConsumeRecordEfCoreQueryableExtensions
{
    public static IQueryable<CpmMaterialConsumeRecord> IncludeDetails(this IQueryable<CpmMaterialConsumeRecord> queryable, bool include = true)
    {

        // The include flag has no effect here; any Include chain added to this return is what
        // every WithDetailsAsync call would pick up.
        return queryable;
    }
}
