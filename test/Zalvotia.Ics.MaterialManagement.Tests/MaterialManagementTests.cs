/*
 * xUnit tests that start the module through ModuleHost and check two things: that a material and
 * each record type come back from a fresh scope with their material, supplier and manufacturer
 * loaded, and that saving, updating or deleting stock-in and consumption records keeps the
 * material's InCount, OutCount and Count in step. Each test gets its own host and database, and
 * every insert, read and change runs in a new scope, so what a test reads comes from the database,
 * not from entities a context still tracks.
 */
using System;
using System.Threading.Tasks;
using Volo.Abp.Domain.Entities;
using Volo.Abp.Domain.Repositories;
using Xunit;
using Zalvotia.Ics.MaterialManagement.Infos;
using Zalvotia.Ics.MaterialManagement.Records;

namespace Zalvotia.Ics.MaterialManagement.Tests;

public class MaterialManagementTests
{
    /// <summary>
    /// Reads the material back in a scope other than the one that created it, so the assertions
    /// fail if GetAsync does not load Supplier and Manufacturer.
    /// </summary>
    [Fact]
    public async Task Material_info_comes_back_with_its_supplier_and_manufacturer()
    {
        using var host = new ModuleHost();
        var created = await host.CreateMaterialAsync();

        var material = await host.GetMaterialAsync(created.Id);

        Assert.Equal(created.Supplier.Id, material.Supplier?.Id);
        Assert.Equal(created.Manufacturer.Id, material.Manufacturer?.Id);
    }

    [Fact]
    public async Task Each_record_comes_back_with_its_material_supplier_and_manufacturer()
    {
        using var host = new ModuleHost();
        var created = await host.CreateMaterialAsync();

        // One round trip per record type; MaterialRecord and MaterialConsumeRecord are linked
        // through the navigation here, not through MaterialId.
        var materials = new[]
        {
            await RoundTripAsync<IMaterialRecordRepository, MaterialRecord>(host, created.Id, m => new MaterialRecord { Material = m }, r => r.Material),
            await RoundTripAsync<IMaterialConsumeRecordRepository, MaterialConsumeRecord>(host, created.Id, m => new MaterialConsumeRecord { Material = m }, r => r.Material),
            await RoundTripAsync<IMaterialCountAlarmRecordRepository, MaterialCountAlarmRecord>(host, created.Id, m => new MaterialCountAlarmRecord { Material = m }, r => r.Material),
            await RoundTripAsync<IMaterialInventoryDetailRepository, MaterialInventoryDetail>(host, created.Id, m => new MaterialInventoryDetail { Material = m }, r => r.Material),
        };

        Assert.All(materials, material =>
        {
            Assert.Equal(created.Id, material?.Id);
            Assert.Equal(created.Supplier.Id, material?.Supplier?.Id);
            Assert.Equal(created.Manufacturer.Id, material?.Manufacturer?.Id);
        });
    }

    [Fact]
    public async Task Stock_in_sets_InCount_to_the_sum_of_the_material_records_and_Count_to_InCount_less_OutCount()
    {
        using var host = new ModuleHost();
        var material = await host.CreateMaterialAsync();
        var other = await host.CreateMaterialAsync();
        // The consumption comes first and a second material gets 100, so the expected sums are per
        // material and independent of order: InCount 10 + 5 = 15, OutCount 3, Count 15 − 3 = 12.
        await host.InsertAsync<IMaterialConsumeRecordRepository, MaterialConsumeRecord>(material.Id, m => new MaterialConsumeRecord { Material = m, Count = 3 });
        var first = await host.InsertAsync<IMaterialRecordRepository, MaterialRecord>(material.Id, m => new MaterialRecord { Material = m, Count = 10 });
        await host.InsertAsync<IMaterialRecordRepository, MaterialRecord>(material.Id, m => new MaterialRecord { Material = m, Count = 5 });
        await host.InsertAsync<IMaterialRecordRepository, MaterialRecord>(other.Id, m => new MaterialRecord { Material = m, Count = 100 });

        material = await host.GetMaterialAsync(material.Id);
        Assert.Equal((15, 3, 12), (material.InCount, material.OutCount, material.Count));

        await host.InScopeAsync<IMaterialRecordRepository, MaterialRecord>(async repository =>
        {
            var record = await repository.GetAsync(first.Id);
            // Lowering the first record from 10 to 4 is expected to give InCount 4 + 5 = 9 and
            // Count 9 − 3 = 6, so an update has to recompute rather than only add.
            record.Count = 4;
            return await repository.UpdateAsync(record, autoSave: true);
        });

        material = await host.GetMaterialAsync(material.Id);
        Assert.Equal((9, 3, 6), (material.InCount, material.OutCount, material.Count));

        // Deleting that record leaves InCount 5 and Count 5 − 3 = 2.
        await host.DeleteAsync<IMaterialRecordRepository, MaterialRecord>(first.Id);

        material = await host.GetMaterialAsync(material.Id);
        Assert.Equal((5, 3, 2), (material.InCount, material.OutCount, material.Count));
    }

    [Fact]
    public async Task Consumption_sets_OutCount_to_the_sum_of_the_consume_records_and_Count_to_InCount_less_OutCount()
    {
        using var host = new ModuleHost();
        var material = await host.CreateMaterialAsync();
        await host.InsertAsync<IMaterialRecordRepository, MaterialRecord>(material.Id, m => new MaterialRecord { Material = m, Count = 10 });
        var first = await host.InsertAsync<IMaterialConsumeRecordRepository, MaterialConsumeRecord>(material.Id, m => new MaterialConsumeRecord { Material = m, Count = 3 });
        await host.InsertAsync<IMaterialConsumeRecordRepository, MaterialConsumeRecord>(material.Id, m => new MaterialConsumeRecord { Material = m, Count = 4 });

        material = await host.GetMaterialAsync(material.Id);
        // OutCount 3 + 4 = 7 and Count 10 − 7 = 3; deleting the consumption of 3 then leaves
        // OutCount 4 and Count 6.
        Assert.Equal((10, 7, 3), (material.InCount, material.OutCount, material.Count));

        await host.DeleteAsync<IMaterialConsumeRecordRepository, MaterialConsumeRecord>(first.Id);

        material = await host.GetMaterialAsync(material.Id);
        Assert.Equal((10, 4, 6), (material.InCount, material.OutCount, material.Count));
    }

    /// <summary>
    /// Inserts the record in one scope and loads it by id in another, then hands back its Material
    /// through the selector.
    /// </summary>
    private static async Task<MaterialInfo> RoundTripAsync<TRepository, TRecord>(ModuleHost host, Guid materialId,
        Func<MaterialInfo, TRecord> factory, Func<TRecord, MaterialInfo> material)
        where TRepository : IRepository<TRecord, Guid>
        where TRecord : class, IEntity<Guid>
    {
        var id = (await host.InsertAsync<TRepository, TRecord>(materialId, factory)).Id;
        return material(await host.InScopeAsync<TRepository, TRecord>(repository => repository.GetAsync(id)));
    }
}
