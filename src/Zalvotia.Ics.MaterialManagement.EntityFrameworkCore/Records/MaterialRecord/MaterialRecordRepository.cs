/*
 * Repository for MaterialRecord over the module's DbContext. Its detailed queries bring back each
 * record's material together with that material's supplier and manufacturer.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Zalvotia.Ics.MaterialManagement.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore;
using Volo.Abp.Domain.Repositories.EntityFrameworkCore;
using Volo.Abp.EntityFrameworkCore;

namespace Zalvotia.Ics.MaterialManagement.Records;

public class MaterialRecordRepository : EfCoreRepository<IMaterialManagementDbContext, MaterialRecord, Guid>, IMaterialRecordRepository
{
    public MaterialRecordRepository(IDbContextProvider<IMaterialManagementDbContext> dbContextProvider)
        : base(dbContextProvider)
    {
    }

    /// <summary>
    /// Base-class reads with includeDetails set build their query here. They get the current unit
    /// of work's queryable with the three includes added.
    /// </summary>
    public async override Task<IQueryable<MaterialRecord>> WithDetailsAsync()
    {
        return (await GetQueryableAsync()).IncludeDetails();
    }
}
