/*
 * Repository contract for stock-in records, keyed by Guid.
 */
using System;
using Volo.Abp.Domain.Repositories;

namespace Zalvotia.Ics.MaterialManagement.Records;

public interface IMaterialRecordRepository : IRepository<MaterialRecord, Guid>
{
}
