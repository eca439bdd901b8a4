/*
 * Repository for CpmMaterial rows that keeps Code unique on every insert and update made through
 * it, and loads the Supplier navigation when details are requested. InsertAsync and UpdateAsync
 * each run BeforeChangeAsync first, so a duplicate Code throws before the base ABP method queues
 * or saves the change.
 */
using Microsoft.EntityFrameworkCore;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Volo.Abp;
using Volo.Abp.Domain.Repositories;
using Volo.Abp.Domain.Repositories.EntityFrameworkCore;
using Volo.Abp.EntityFrameworkCore;
using Zalvotia.Ics.MaterialManagement.EntityFrameworkCore;
namespace Zalvotia.Ics.MaterialManagement.Materials;

/// <summary>
/// 备料需求详情 CpmMaterial表仓储
/// </summary>
public class CpmMaterialRepository : EfCoreRepository<IMaterialManagementDbContext, CpmMaterial, Guid>, ICpmMaterialRepository
{

    public CpmMaterialRepository(IDbContextProvider<IMaterialManagementDbContext> dbContextProvider) : base(dbContextProvider)
    {
    }

    #region 数据查询,包括关联数据查询(include)

    public override async Task<IQueryable<CpmMaterial>> WithDetailsAsync()
    {
        // Routes through IncludeDetails so the Supplier join is defined in one place for every
        // detail read.
        return (await GetQueryableAsync()).IncludeDetails();
    }

    #endregion
    #region 增删改等

    public override async Task<CpmMaterial> InsertAsync(CpmMaterial entity, bool autoSave = false, CancellationToken cancellationToken = default)
    {
        await BeforeChangeAsync(entity, cancellationToken);
        return await base.InsertAsync(entity, autoSave, cancellationToken);
    }


    public override async Task<CpmMaterial> UpdateAsync(CpmMaterial entity, bool autoSave = false, CancellationToken cancellationToken = default)
    {
        await BeforeChangeAsync(entity, cancellationToken);
        return await base.UpdateAsync(entity, autoSave, cancellationToken);
    }

    public virtual async Task BeforeChangeAsync(CpmMaterial entity, CancellationToken cancellationToken = default)
    {
        // Excluding the entity's own Id means an update that keeps its Code does not collide with
        // itself, while any other row with the same Code does.
        var query = (await GetQueryableAsync()).Where(x => x.Id != entity.Id && x.Code == entity.Code);
        var isExist = await AsyncExecuter.AnyAsync(query, cancellationToken);
        if (isExist)
        {
            // The clashing Code is attached as exception data named Code alongside the error code.
            throw new BusinessException("Ics.MaterialManagement:100001").WithData("Code", entity.Code);
        }
    }

    #endregion
}

public static class CpmMaterialEfCoreQueryableExtensions
{
    public static IQueryable<CpmMaterial> IncludeDetails(this IQueryable<CpmMaterial> queryable, bool include = true)
    {
        // Passing include as false returns the query unchanged, letting callers skip the Supplier
        // join.
        if (!include) return queryable;
        return queryable
            .Include(x => x.Supplier);
    }
}
