/*
 * Consumption entry for one material; the example stores the consumed amount as a positive Count.
 */
using System;
using Volo.Abp.Domain.Entities;
using Zalvotia.Ics.MaterialManagement.Infos;

namespace Zalvotia.Ics.MaterialManagement.Records;

public class MaterialConsumeRecord : Entity<Guid>
{
    public Guid MaterialId { get; set; }

    public MaterialInfo Material { get; set; }

    public int Count { get; set; }
}
