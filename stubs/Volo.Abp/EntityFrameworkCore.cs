// Stand-in for the ABP Framework's EF Core integration (Volo.Abp.EntityFrameworkCore), which NuGet does not serve
// here: only the members that the module, its example and its tests call, with the data work handed to EF Core.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;
using Volo.Abp.Data;
using Volo.Abp.Domain.Entities;
using Volo.Abp.Domain.Entities.Events;
using Volo.Abp.EntityFrameworkCore;
using Volo.Abp.EventBus;
using Volo.Abp.Linq;
using Volo.Abp.Modularity;

namespace Volo.Abp.EntityFrameworkCore
{
    public interface IEfCoreDbContext
    {
        DbSet<TEntity> Set<TEntity>() where TEntity : class;

        Task<int> SaveChangesAsync(CancellationToken cancellationToken = default);
    }

    public interface IDbContextProvider<TDbContext>
        where TDbContext : IEfCoreDbContext
    {
        Task<TDbContext> GetDbContextAsync();
    }

    /// <summary>
    /// Gives the DbContext of the caller's scope.
    /// </summary>
    public class DbContextProvider<TDbContext>(IServiceProvider serviceProvider) : IDbContextProvider<TDbContext>
        where TDbContext : IEfCoreDbContext
    {
        public Task<TDbContext> GetDbContextAsync()
        {
            // ABP's provider takes the context from the current unit of work and throws when there
            // is none; this stub returns the scope's registered context, with no unit of work.
            return Task.FromResult(serviceProvider.GetRequiredService<TDbContext>());
        }
    }

    public abstract class AbpDbContext<TDbContext>(DbContextOptions<TDbContext> options) : DbContext(options), IEfCoreDbContext
        where TDbContext : DbContext
    {
        /// <summary>
        /// The scope that the context belongs to, whose local event handlers hear of its changes.
        /// </summary>
        public IServiceProvider ServiceProvider { get; set; }

        /// <summary>
        /// Saves, publishes an EntityChangedEventData for each entity added or changed, and an EntityDeletedEventData
        /// for each one deleted, to the scope's ILocalEventHandlers of EntityChangedEventData, then saves what those
        /// handlers changed.
        /// </summary>
        public override async Task<int> SaveChangesAsync(bool acceptAllChangesOnSuccess, CancellationToken cancellationToken = default)
        {
            var changedEntities = ChangeTracker.Entries()
                .Where(e => e.State is EntityState.Added or EntityState.Modified or EntityState.Deleted)
                .Select(e => (e.Entity, Deleted: e.State == EntityState.Deleted))
                .ToList();
            // ABP's SaveChangesAsync also fills audit, concurrency-stamp and soft-delete
            // properties before saving; this stub saves the tracked changes as they are.
            var result = await base.SaveChangesAsync(acceptAllChangesOnSuccess, cancellationToken);

            foreach (var (entity, deleted) in changedEntities)
            {
                var eventType = typeof(EntityChangedEventData<>).MakeGenericType(entity.GetType());
                // ABP raises created, updated and deleted events through its local event bus as
                // part of the unit of work; this stub raises only changed and deleted data,
                // calling the scope's handlers itself after each save.
                var eventData = Activator.CreateInstance(deleted ? typeof(EntityDeletedEventData<>).MakeGenericType(entity.GetType()) : eventType, entity);
                var handlerType = typeof(ILocalEventHandler<>).MakeGenericType(eventType);
                foreach (var handler in ServiceProvider.GetServices(handlerType))
                {
                    await (Task)handlerType.GetMethod("HandleEventAsync").Invoke(handler, [eventData]);
                }
            }

            return ChangeTracker.HasChanges() ? result + await SaveChangesAsync(acceptAllChangesOnSuccess, cancellationToken) : result;
        }
    }

    public class AbpDbContextConfigurationContext(string connectionString, DbContextOptionsBuilder dbContextOptions)
    {
        public string ConnectionString { get; } = connectionString;

        public DbContextOptionsBuilder DbContextOptions { get; } = dbContextOptions;
    }

    public class AbpDbContextOptions
    {
        internal Action<AbpDbContextConfigurationContext> Configurer { get; private set; }

        public void Configure(Action<AbpDbContextConfigurationContext> configureAction)
        {
            Configurer = configureAction;
        }
    }

    public class AbpDbContextRegistrationOptions(IServiceCollection services)
    {
        /// <summary>
        /// Registers the repository under its interfaces: IRepository&lt;TEntity, TKey&gt; and its own.
        /// </summary>
        public void AddRepository<TEntity, TRepository>()
            where TRepository : class
        {
            foreach (var serviceType in typeof(TRepository).GetInterfaces())
            {
                services.AddTransient(serviceType, typeof(TRepository));
            }
        }
    }

    public class AbpEntityFrameworkCoreModule : AbpModule
    {
        public override void ConfigureServices(ServiceConfigurationContext context)
        {
            context.Services.AddTransient(typeof(IDbContextProvider<>), typeof(DbContextProvider<>));
        }
    }
}

namespace Volo.Abp.EntityFrameworkCore.Modeling
{
    public static class AbpEntityTypeBuilderExtensions
    {
        /// <summary>
        /// ABP maps its conventional members here (auditing, soft delete, concurrency stamp, extra properties);
        /// the plain Entity&lt;TKey&gt; of this stand-in has none of them.
        /// </summary>
        public static void ConfigureByConvention(this EntityTypeBuilder b)
        {
        }
    }
}

namespace Volo.Abp.Domain.Repositories.EntityFrameworkCore
{
    public class EfCoreRepository<TDbContext, TEntity, TKey>(IDbContextProvider<TDbContext> dbContextProvider) : IRepository<TEntity, TKey>
        where TDbContext : IEfCoreDbContext
        where TEntity : class, IEntity<TKey>
    {
        public AsyncQueryableExecuter AsyncExecuter { get; } = new();

        protected Task<TDbContext> GetDbContextAsync()
        {
            return dbContextProvider.GetDbContextAsync();
        }

        public virtual async Task<IQueryable<TEntity>> GetQueryableAsync()
        {
            return (await GetDbContextAsync()).Set<TEntity>();
        }

        public virtual Task<IQueryable<TEntity>> WithDetailsAsync()
        {
            // Includes nothing here; ABP applies the entity's DefaultWithDetailsFunc when one is
            // configured, and derived repositories may override this method.
            return GetQueryableAsync();
        }

        public virtual async Task<TEntity> GetAsync(TKey id, bool includeDetails = true, CancellationToken cancellationToken = default)
        {
            var queryable = includeDetails ? await WithDetailsAsync() : await GetQueryableAsync();
            // Throws KeyNotFoundException in this stub; ABP throws its EntityNotFoundException for
            // a missing id.
            return await queryable.FirstOrDefaultAsync(e => e.Id.Equals(id), cancellationToken)
                ?? throw new KeyNotFoundException($"There is no {typeof(TEntity).Name} with id {id}.");
        }

        public virtual async Task<TEntity> InsertAsync(TEntity entity, bool autoSave = false, CancellationToken cancellationToken = default)
        {
            (await GetDbContextAsync()).Set<TEntity>().Add(entity);
            return await SaveIfAsync(autoSave, entity, cancellationToken);
        }

        public virtual async Task<TEntity> UpdateAsync(TEntity entity, bool autoSave = false, CancellationToken cancellationToken = default)
        {
            (await GetDbContextAsync()).Set<TEntity>().Update(entity);
            return await SaveIfAsync(autoSave, entity, cancellationToken);
        }

        public virtual async Task DeleteAsync(TEntity entity, bool autoSave = false, CancellationToken cancellationToken = default)
        {
            (await GetDbContextAsync()).Set<TEntity>().Remove(entity);
            await SaveIfAsync(autoSave, entity, cancellationToken);
        }

        private async Task<TEntity> SaveIfAsync(bool autoSave, TEntity entity, CancellationToken cancellationToken)
        {
            if (autoSave)
            {
                await (await GetDbContextAsync()).SaveChangesAsync(cancellationToken);
            }
            return entity;
        }
    }
}

namespace Microsoft.Extensions.DependencyInjection
{
    public static class AbpEfCoreServiceCollectionExtensions
    {
        /// <summary>
        /// Registers the DbContext per scope, with its IEfCoreDbContext interfaces giving the same instance, on the
        /// connection string named by its [ConnectionStringName] (else "Default") and the database provider that the
        /// host sets through AbpDbContextOptions; then its repositories.
        /// </summary>
        public static IServiceCollection AddAbpDbContext<TDbContext>(this IServiceCollection services,
            Action<AbpDbContextRegistrationOptions> optionsBuilder)
            where TDbContext : AbpDbContext<TDbContext>
        {
            services.AddScoped(serviceProvider =>
            {
                var connectionStrings = serviceProvider.GetRequiredService<IOptions<AbpDbConnectionOptions>>().Value.ConnectionStrings;
                var name = typeof(TDbContext).GetCustomAttribute<ConnectionStringNameAttribute>()?.Name ?? "Default";
                var builder = new DbContextOptionsBuilder<TDbContext>();
                serviceProvider.GetRequiredService<IOptions<AbpDbContextOptions>>().Value.Configurer?.Invoke(
                    new AbpDbContextConfigurationContext(connectionStrings.GetValueOrDefault(name) ?? connectionStrings.GetValueOrDefault("Default"), builder));

                var dbContext = ActivatorUtilities.CreateInstance<TDbContext>(serviceProvider, builder.Options);
                dbContext.ServiceProvider = serviceProvider;
                return dbContext;
            });
            foreach (var serviceType in typeof(TDbContext).GetInterfaces().Where(t => typeof(IEfCoreDbContext).IsAssignableFrom(t)))
            {
                services.AddScoped(serviceType, serviceProvider => serviceProvider.GetRequiredService<TDbContext>());
            }

            optionsBuilder(new AbpDbContextRegistrationOptions(services));
            return services;
        }
    }
}
