/*
 * Lets a material query optionally load each material's supplier and manufacturer along with the
 * material.
 */
using System.Linq;
using Microsoft.EntityFrameworkCore;

namespace Zalvotia.Ics.MaterialManagement.Infos;

public static class MaterialInfoEfCoreQueryableExtensions
{
    public static IQueryable<MaterialInfo> IncludeDetails(this IQueryable<MaterialInfo> queryable, bool include = true)
    {
        // With include set to false, the query is passed back untouched.
        if (!include)
        {
              return queryable;
        }

        return queryable
            .Include(x => x.Supplier)
            .Include(x => x.Manufacturer)
            ;
    }
}
