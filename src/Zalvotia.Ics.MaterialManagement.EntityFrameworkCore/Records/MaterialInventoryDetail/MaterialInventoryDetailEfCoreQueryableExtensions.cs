/*
 * Optionally loads an inventory detail's material together with that material's supplier and
 * manufacturer.
 */
using System.Linq;
using Microsoft.EntityFrameworkCore;

namespace Zalvotia.Ics.MaterialManagement.Records;

public static class MaterialInventoryDetailEfCoreQueryableExtensions
{
    public static IQueryable<MaterialInventoryDetail> IncludeDetails(this IQueryable<MaterialInventoryDetail> queryable, bool include = true)
    {
        if (!include)
        {
              return queryable;
        }

        // Include(x => x.Material) appears twice because each ThenInclude branch must start from
        // its own Include. EF Core merges the two paths into one material load.
        return queryable
            .Include(x => x.Material)
            .ThenInclude(x => x.Supplier)
            .Include(x => x.Material)
            .ThenInclude(x => x.Manufacturer)
            ;
    }
}
