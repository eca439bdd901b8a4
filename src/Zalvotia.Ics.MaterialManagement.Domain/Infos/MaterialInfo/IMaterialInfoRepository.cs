/*
 * Repository contract for material info entities, keyed by Guid.
 */
using System;
using Volo.Abp.Domain.Repositories;

namespace Zalvotia.Ics.MaterialManagement.Infos;

public interface IMaterialInfoRepository : IRepository<MaterialInfo, Guid>
{
}
