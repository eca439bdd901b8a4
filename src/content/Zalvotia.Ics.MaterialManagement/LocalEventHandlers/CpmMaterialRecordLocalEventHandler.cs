using Zalvotia.Ics.MaterialManagement.Materials;
using System.Linq;
using System.Threading.Tasks;
using Volo.Abp.DependencyInjection;
using Volo.Abp.Domain.Entities;
using Volo.Abp.Domain.Entities.Events;
using Volo.Abp.EventBus;

namespace Zalvotia.Ics.MaterialManagement.LocalEventHandlers
{
    /// <summary>
    /// 物料事件监听
    /// </summary>
    public class CpmMaterialRecordLocalEventHandler : ILocalEventHandler<EntityChangedEventData<CpmMaterialRecord>>, ITransientDependency
    {
        private readonly ICpmMaterialRepository _materialRepository;
        private readonly ICpmMaterialRecordRepository _recordRepository;
        public CpmMaterialRecordLocalEventHandler(ICpmMaterialRepository materialRepository, ICpmMaterialRecordRepository recordRepository)
        {
            _materialRepository = materialRepository;
            _recordRepository = recordRepository;
        }

        /// <summary>
        /// 收料（入库）
        /// </summary>
        public async Task HandleEventAsync(EntityChangedEventData<CpmMaterialRecord> eventData)
        {
            var entity = eventData.Entity;

            var material = await _materialRepository.GetAsync(entity.MaterialId);

            if (material != null)
            {
                var count = (await _recordRepository.GetQueryableAsync()).Where(_ => _.MaterialId == material.Id && _.Id != entity.Id).Select(_ => _.Count);

                material.InCount = await _recordRepository.AsyncExecuter.SumAsync(count) + entity.Count;
                material.Count = material.InCount - material.OutCount;
            }
        }
    }
}
