// The start: a short host that boots the module on SQLite as an ABP host application does, then records each
// argument for one material, a positive one as stock-in and a negative one as consumption, and reads all back.
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp.Data;
using Volo.Abp.EntityFrameworkCore;
using Zalvotia.Ics.MaterialManagement.EntityFrameworkCore;
using Zalvotia.Ics.MaterialManagement.Infos;
using Zalvotia.Ics.MaterialManagement.Records;

var services = new ServiceCollection();
// AddAbpDbContext looks up the context's [ConnectionStringName] and falls back to "Default"; only
// this name is set, so a context named otherwise would get a null connection string.
services.Configure<AbpDbConnectionOptions>(options => options.ConnectionStrings["MaterialManagement"] = "Data Source=MaterialManagement.db");
// The action is stored and run each time a scope builds the DbContext, with the connection string
// already resolved.
services.Configure<AbpDbContextOptions>(options => options.Configure(context => context.DbContextOptions.UseSqlite(context.ConnectionString)));
services.AddApplication<MaterialManagementEntityFrameworkCoreModule>();
using var provider = services.BuildServiceProvider();

MaterialInfo material;
var stockIns = new List<Guid>();
var consumptions = new List<Guid>();
Guid alarmId, inventoryDetailId;
// Writes happen in this scope and reads in a second one, so the reads come from the database
// through a new DbContext, not from entities this one still tracks.
using (var scope = provider.CreateScope())
{
    var serviceProvider = scope.ServiceProvider;
    // EnsureCreatedAsync only creates a missing database; an existing file keeps its schema and
    // the rows of earlier runs.
    await serviceProvider.GetRequiredService<MaterialManagementDbContext>().Database.EnsureCreatedAsync();

    var supplier = await serviceProvider.GetRequiredService<IMaterialSupplierRepository>().InsertAsync(new MaterialSupplier(), autoSave: true);
    var manufacturer = await serviceProvider.GetRequiredService<IMaterialManufacturerRepository>().InsertAsync(new MaterialManufacturer(), autoSave: true);
    material = await serviceProvider.GetRequiredService<IMaterialInfoRepository>().InsertAsync(
        new MaterialInfo { Supplier = supplier, Manufacturer = manufacturer }, autoSave: true);

    // A non-number argument throws FormatException from int.Parse, and zero matches neither
    // branch; for "5 -2 0" one stock-in of 5 and one consumption of 2 are saved.
    foreach (var count in args.Select(int.Parse))
    {
        if (count > 0)
        {
            stockIns.Add((await serviceProvider.GetRequiredService<IMaterialRecordRepository>().InsertAsync(
                new MaterialRecord { MaterialId = material.Id, Count = count }, autoSave: true)).Id);
        }
        else if (count < 0)
        {
            // Negated so the consumption is stored as a positive Count, -2 becoming 2.
            consumptions.Add((await serviceProvider.GetRequiredService<IMaterialConsumeRecordRepository>().InsertAsync(
                new MaterialConsumeRecord { MaterialId = material.Id, Count = -count }, autoSave: true)).Id);
        }
    }

    // These two records link their material through the navigation only, since they have no
    // MaterialId.
    alarmId = (await serviceProvider.GetRequiredService<IMaterialCountAlarmRecordRepository>().InsertAsync(
        new MaterialCountAlarmRecord { Material = material }, autoSave: true)).Id;
    inventoryDetailId = (await serviceProvider.GetRequiredService<IMaterialInventoryDetailRepository>().InsertAsync(
        new MaterialInventoryDetail { Material = material }, autoSave: true)).Id;
}

using (var scope = provider.CreateScope())
{
    var serviceProvider = scope.ServiceProvider;
    // Reloaded so the printed counts are what the database holds after all the saves above.
    material = await serviceProvider.GetRequiredService<IMaterialInfoRepository>().GetAsync(material.Id);
    Console.WriteLine($"MaterialInfo {material.Id}: InCount {material.InCount}, OutCount {material.OutCount}, Count {material.Count}");

    foreach (var id in stockIns)
    {
        var record = await serviceProvider.GetRequiredService<IMaterialRecordRepository>().GetAsync(id);
        Print($"MaterialRecord {id}, count {record.Count}", record.Material);
    }
    foreach (var id in consumptions)
    {
        var record = await serviceProvider.GetRequiredService<IMaterialConsumeRecordRepository>().GetAsync(id);
        Print($"MaterialConsumeRecord {id}, count {record.Count}", record.Material);
    }
    Print($"MaterialCountAlarmRecord {alarmId}", (await serviceProvider.GetRequiredService<IMaterialCountAlarmRecordRepository>().GetAsync(alarmId)).Material);
    Print($"MaterialInventoryDetail {inventoryDetailId}", (await serviceProvider.GetRequiredService<IMaterialInventoryDetailRepository>().GetAsync(inventoryDetailId)).Material);
}

// Needs Material with Supplier and Manufacturer loaded, which each GetAsync above asks for through
// its default includeDetails of true.
static void Print(string record, MaterialInfo material)
{
    Console.WriteLine($"{record}: material {material.Id}, supplier {material.Supplier.Id}, manufacturer {material.Manufacturer.Id}");
}
