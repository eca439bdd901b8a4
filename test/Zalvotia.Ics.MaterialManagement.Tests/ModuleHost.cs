/*
 * Test host that builds the module's services on a SQLite file unique to each instance, creates
 * the schema on construction, and runs each operation in a new DI scope so each gets its own
 * DbContext. InsertAsync loads the material in the scope of the insert, DeleteAsync loads the
 * record before deleting it, and Dispose drops the provider and then the file.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp.Data;
using Volo.Abp.Domain.Entities;
using Volo.Abp.Domain.Repositories;
using Volo.Abp.EntityFrameworkCore;
using Zalvotia.Ics.MaterialManagement.EntityFrameworkCore;
using Zalvotia.Ics.MaterialManagement.Infos;

namespace Zalvotia.Ics.MaterialManagement.Tests;

/// <summary>
/// Starts the module as its host does, on a SQLite database of its own.
/// </summary>
public sealed class ModuleHost : IDisposable
{
    /// <summary>
    /// A fresh Guid name per host keeps each test's rows apart from any other test's.
    /// </summary>
    private readonly string _databasePath = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".db");
    private readonly ServiceProvider _provider;

    public ModuleHost()
    {
        var services = new ServiceCollection();
        services.Configure<AbpDbConnectionOptions>(options => options.ConnectionStrings["MaterialManagement"] = "Data Source=" + _databasePath);
        services.Configure<AbpDbContextOptions>(options => options.Configure(context => context.DbContextOptions.UseSqlite(context.ConnectionString)));
        services.AddApplication<MaterialManagementEntityFrameworkCoreModule>();
        _provider = services.BuildServiceProvider();
        using var scope = _provider.CreateScope();
        // The schema is created once, in a scope that is disposed before any test call, so later
        // scopes find the tables in place.
        scope.ServiceProvider.GetRequiredService<MaterialManagementDbContext>().Database.EnsureCreated();
    }

    /// <summary>
    /// Runs the action with a repository of a new scope.
    /// </summary>
    public async Task<TResult> InScopeAsync<TRepository, TResult>(Func<TRepository, Task<TResult>> action)
    {
        using var scope = _provider.CreateScope();
        // The action is awaited inside the using, so the scope and its DbContext stay alive until
        // the returned task completes.
        return await action(scope.ServiceProvider.GetRequiredService<TRepository>());
    }

    /// <summary>
    /// Stores, in a new scope, the record that the factory makes for the material.
    /// </summary>
    public async Task<TRecord> InsertAsync<TRepository, TRecord>(Guid materialId, Func<MaterialInfo, TRecord> factory)
        where TRepository : IRepository<TRecord, Guid>
        where TRecord : class, IEntity<Guid>
    {
        using var scope = _provider.CreateScope();
        // Loading the material in the insert's scope keeps it tracked as unchanged; a material
        // from another scope would be untracked, and Add marks untracked entities it reaches as
        // Added too.
        var material = await scope.ServiceProvider.GetRequiredService<IMaterialInfoRepository>().GetAsync(materialId, includeDetails: false);
        return await scope.ServiceProvider.GetRequiredService<TRepository>().InsertAsync(factory(material), autoSave: true);
    }

    /// <summary>
    /// Deletes, in a new scope, the record with the id.
    /// </summary>
    public Task<TRecord> DeleteAsync<TRepository, TRecord>(Guid id)
        where TRepository : IRepository<TRecord, Guid>
        where TRecord : class, IEntity<Guid>
    {
        return InScopeAsync<TRepository, TRecord>(async repository =>
        {
            var record = await repository.GetAsync(id);
            await repository.DeleteAsync(record, autoSave: true);
            return record;
        });
    }

    public Task<MaterialInfo> CreateMaterialAsync()
    {
        // The new supplier and manufacturer are inserted along with the material in one save
        // through the graph.
        return InScopeAsync<IMaterialInfoRepository, MaterialInfo>(repository => repository.InsertAsync(
            new MaterialInfo { Supplier = new MaterialSupplier(), Manufacturer = new MaterialManufacturer() }, autoSave: true));
    }

    public Task<MaterialInfo> GetMaterialAsync(Guid id)
    {
        return InScopeAsync<IMaterialInfoRepository, MaterialInfo>(repository => repository.GetAsync(id));
    }

    public void Dispose()
    {
        _provider.Dispose();
        // File.Delete does not throw when the file is already gone.
        File.Delete(_databasePath);
    }
}
