/*
 * Inventory detail entity with only a material navigation and no foreign-key property.
 */
using System;
using Volo.Abp.Domain.Entities;
using Zalvotia.Ics.MaterialManagement.Infos;

namespace Zalvotia.Ics.MaterialManagement.Records;

public class MaterialInventoryDetail : Entity<Guid>
{
    public MaterialInfo Material { get; set; }
}
