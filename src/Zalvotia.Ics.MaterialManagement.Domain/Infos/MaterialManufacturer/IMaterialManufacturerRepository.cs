/*
 * Repository contract for manufacturer entities, keyed by Guid.
 */
using System;
using Volo.Abp.Domain.Repositories;

namespace Zalvotia.Ics.MaterialManagement.Infos;

public interface IMaterialManufacturerRepository : IRepository<MaterialManufacturer, Guid>
{
}
