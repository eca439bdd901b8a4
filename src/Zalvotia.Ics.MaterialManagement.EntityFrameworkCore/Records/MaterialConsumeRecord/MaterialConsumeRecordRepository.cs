/*
 * Repository for MaterialConsumeRecord over the module's DbContext. Its detailed queries bring
 * back each record's material together with that material's supplier and manufacturer.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Zalvotia.Ics.MaterialManagement.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore;
using Volo.Abp.Domain.Repositories.EntityFrameworkCore;
using Volo.Abp.EntityFrameworkCore;

namespace Zalvotia.Ics.MaterialManagement.Records;

public class MaterialConsumeRecordRepository : EfCoreRepository<IMaterialManagementDbContext, MaterialConsumeRecord, Guid>, IMaterialConsumeRecordRepository
{
    public MaterialConsumeRecordRepository(IDbContextProvider<IMaterialManagementDbContext> dbContextProvider)
        : base(dbContextProvider)
    {
    }

    /// <summary>
    /// Gets the queryable for the current unit of work, then adds the three includes. Base-class
    /// reads that ask for details therefore return records with those navigations filled.
    /// </summary>
    public async override Task<IQueryable<MaterialConsumeRecord>> WithDetailsAsync()
    {
        return (await GetQueryableAsync()).IncludeDetails();
    }
}
