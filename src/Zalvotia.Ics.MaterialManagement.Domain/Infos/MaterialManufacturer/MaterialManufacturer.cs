/*
 * Manufacturer entity with no members besides the inherited Guid Id.
 */
using System;
using Volo.Abp.Domain.Entities;

namespace Zalvotia.Ics.MaterialManagement.Infos;

public class MaterialManufacturer : Entity<Guid>
{
}
