/*
 * Optionally loads a count alarm record's material together with that material's supplier and
 * manufacturer.
 */
using System.Linq;
using Microsoft.EntityFrameworkCore;

namespace Zalvotia.Ics.MaterialManagement.Records;

public static class MaterialCountAlarmRecordEfCoreQueryableExtensions
{
    public static IQueryable<MaterialCountAlarmRecord> IncludeDetails(this IQueryable<MaterialCountAlarmRecord> queryable, bool include = true)
    {
        if (!include)
        {
              return queryable;
        }

        // The second Include of Material is required by EF Core to open a separate ThenInclude
        // branch for Manufacturer. The material itself is loaded only once.
        return queryable
            .Include(x => x.Material)
            .ThenInclude(x => x.Supplier)
            .Include(x => x.Material)
            .ThenInclude(x => x.Manufacturer)
            ;
    }
}
