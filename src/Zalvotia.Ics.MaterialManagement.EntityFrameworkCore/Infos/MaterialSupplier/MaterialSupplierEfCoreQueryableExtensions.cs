/*
 * Supplier counterpart of IncludeDetails; it returns the query as given, so suppliers load no
 * related data.
 */
using System.Linq;
using Microsoft.EntityFrameworkCore;

namespace Zalvotia.Ics.MaterialManagement.Infos;

public static class MaterialSupplierEfCoreQueryableExtensions
{
    public static IQueryable<MaterialSupplier> IncludeDetails(this IQueryable<MaterialSupplier> queryable, bool include = true)
    {
        return queryable;
    }
}
