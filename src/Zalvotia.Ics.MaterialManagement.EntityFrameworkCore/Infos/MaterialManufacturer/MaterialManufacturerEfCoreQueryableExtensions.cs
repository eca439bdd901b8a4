/*
 * Manufacturer counterpart of IncludeDetails; it adds no related data and returns the query as
 * given.
 */
using System.Linq;
using Microsoft.EntityFrameworkCore;

namespace Zalvotia.Ics.MaterialManagement.Infos;

public static class MaterialManufacturerEfCoreQueryableExtensions
{
    public static IQueryable<MaterialManufacturer> IncludeDetails(this IQueryable<MaterialManufacturer> queryable, bool include = true)
    {
        return queryable;
    }
}
