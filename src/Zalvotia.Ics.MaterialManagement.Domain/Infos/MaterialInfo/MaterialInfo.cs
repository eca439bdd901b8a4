/*
 * Material entity with its supplier, manufacturer and three counts; the tests expect Count to
 * equal InCount less OutCount.
 */
using System;
using Volo.Abp.Domain.Entities;

namespace Zalvotia.Ics.MaterialManagement.Infos;

public class MaterialInfo : Entity<Guid>
{
    public MaterialSupplier Supplier { get; set; }

    public MaterialManufacturer Manufacturer { get; set; }

    public int InCount { get; set; }

    public int OutCount { get; set; }

    public int Count { get; set; }
}
