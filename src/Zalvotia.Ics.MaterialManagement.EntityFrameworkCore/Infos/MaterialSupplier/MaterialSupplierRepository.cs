/*
 * Supplier repository over the module's DbContext. It uses ABP's standard EF Core repository
 * behaviour for every operation.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Zalvotia.Ics.MaterialManagement.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore;
using Volo.Abp.Domain.Repositories.EntityFrameworkCore;
using Volo.Abp.EntityFrameworkCore;

namespace Zalvotia.Ics.MaterialManagement.Infos;

public class MaterialSupplierRepository : EfCoreRepository<IMaterialManagementDbContext, MaterialSupplier, Guid>, IMaterialSupplierRepository
{
    public MaterialSupplierRepository(IDbContextProvider<IMaterialManagementDbContext> dbContextProvider)
        : base(dbContextProvider)
    {
    }

    /// <summary>
    /// Detailed reads match plain reads, because the supplier IncludeDetails adds no includes to
    /// the query it receives.
    /// </summary>
    public async override Task<IQueryable<MaterialSupplier>> WithDetailsAsync()
    {
        return (await GetQueryableAsync()).IncludeDetails();
    }
}
