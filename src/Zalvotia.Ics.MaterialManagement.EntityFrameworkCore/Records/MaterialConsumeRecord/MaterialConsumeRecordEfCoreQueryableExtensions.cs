/*
 * Optionally loads a consume record's material and, through the material, its supplier and
 * manufacturer.
 */
using System.Linq;
using Microsoft.EntityFrameworkCore;

namespace Zalvotia.Ics.MaterialManagement.Records;

public static class MaterialConsumeRecordEfCoreQueryableExtensions
{
    public static IQueryable<MaterialConsumeRecord> IncludeDetails(this IQueryable<MaterialConsumeRecord> queryable, bool include = true)
    {
        if (!include)
        {
              return queryable;
        }

        // EF Core needs Include(x => x.Material) repeated to start a second ThenInclude branch.
        // The repeat does not load the material twice; supplier and manufacturer both attach to
        // it.
        return queryable
            .Include(x => x.Material)
            .ThenInclude(x => x.Supplier)
            .Include(x => x.Material)
            .ThenInclude(x => x.Manufacturer)
            ;
    }
}
