// Stand-in for the ABP Framework's domain layer (Volo.Abp.Ddd.Domain, Volo.Abp.EventBus), which NuGet does not serve
// here: only the members that the module, its example and its tests call.
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using Volo.Abp.Domain.Entities;
using Volo.Abp.Linq;

namespace Volo.Abp.Domain.Entities
{
    public interface IEntity<TKey>
    {
        TKey Id { get; }
    }

    public abstract class Entity<TKey> : IEntity<TKey>
    {
        public virtual TKey Id { get; protected set; }
    }
}

namespace Volo.Abp.Domain.Entities.Events
{
    public class EntityChangedEventData<TEntity>(TEntity entity)
    {
        public TEntity Entity { get; } = entity;
    }

    public class EntityDeletedEventData<TEntity>(TEntity entity) : EntityChangedEventData<TEntity>(entity);
}

namespace Volo.Abp.EventBus
{
    public interface ILocalEventHandler<in TEvent>
    {
        Task HandleEventAsync(TEvent eventData);
    }
}

namespace Volo.Abp.Linq
{
    public class AsyncQueryableExecuter
    {
        public Task<int> SumAsync(IQueryable<int> queryable, CancellationToken cancellationToken = default)
        {
            // EF Core's SumAsync is called directly, so a queryable that EF Core does not provide
            // throws; ABP's executer falls back to running such a query synchronously.
            return queryable.SumAsync(cancellationToken);
        }
    }
}

namespace Volo.Abp.Domain.Repositories
{
    public interface IRepository<TEntity, TKey>
        where TEntity : class, IEntity<TKey>
    {
        AsyncQueryableExecuter AsyncExecuter { get; }

        Task<IQueryable<TEntity>> GetQueryableAsync();

        Task<IQueryable<TEntity>> WithDetailsAsync();

        Task<TEntity> GetAsync(TKey id, bool includeDetails = true, CancellationToken cancellationToken = default);

        Task<TEntity> InsertAsync(TEntity entity, bool autoSave = false, CancellationToken cancellationToken = default);

        Task<TEntity> UpdateAsync(TEntity entity, bool autoSave = false, CancellationToken cancellationToken = default);

        Task DeleteAsync(TEntity entity, bool autoSave = false, CancellationToken cancellationToken = default);
    }
}
