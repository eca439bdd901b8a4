/*
 * Repository for MaterialInventoryDetail over the module's DbContext. It keeps ABP's standard EF
 * Core repository behaviour, except that detailed reads also load the related material data.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Zalvotia.Ics.MaterialManagement.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore;
using Volo.Abp.Domain.Repositories.EntityFrameworkCore;
using Volo.Abp.EntityFrameworkCore;

namespace Zalvotia.Ics.MaterialManagement.Records;

public class MaterialInventoryDetailRepository : EfCoreRepository<IMaterialManagementDbContext, MaterialInventoryDetail, Guid>, IMaterialInventoryDetailRepository
{
    public MaterialInventoryDetailRepository(IDbContextProvider<IMaterialManagementDbContext> dbContextProvider)
        : base(dbContextProvider)
    {
    }

    /// <summary>
    /// Awaits the unit of work's queryable, then applies the includes. Reads requesting details
    /// then return each detail's material with its supplier and manufacturer.
    /// </summary>
    public async override Task<IQueryable<MaterialInventoryDetail>> WithDetailsAsync()
    {
        return (await GetQueryableAsync()).IncludeDetails();
    }
}
