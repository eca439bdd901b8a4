/*
 * Repository contract for consumption records, keyed by Guid.
 */
using System;
using Volo.Abp.Domain.Repositories;

namespace Zalvotia.Ics.MaterialManagement.Records;

public interface IMaterialConsumeRecordRepository : IRepository<MaterialConsumeRecord, Guid>
{
}
