/*
 * Keeps a material's received total and stock count in step with its records: on each record
 * change event it loads the record's material, sums the counts of that material's other records,
 * and adds the changed record's count unless the event is a deletion.
 */
using Zalvotia.Ics.MaterialManagement.Infos;
using Zalvotia.Ics.MaterialManagement.Records;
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
    public class CpmMaterialRecordLocalEventHandler : ILocalEventHandler<EntityChangedEventData<MaterialRecord>>, ITransientDependency
    {
        private readonly IMaterialInfoRepository _materialRepository;
        private readonly IMaterialRecordRepository _recordRepository;
        public CpmMaterialRecordLocalEventHandler(IMaterialInfoRepository materialRepository, IMaterialRecordRepository recordRepository)
        {
            _materialRepository = materialRepository;
            _recordRepository = recordRepository;
        }

        /// <summary>
        /// 收料（入库）
        /// </summary>
        public async Task HandleEventAsync(EntityChangedEventData<MaterialRecord> eventData)
        {
            var entity = eventData.Entity;

            var material = await _materialRepository.GetAsync(entity.MaterialId);

            if (material != null)
            {
                // Excluding the event's record by id means its count comes only from the event
                // entity, so a delete drops it and an update uses its new value.
                var counts = (await _recordRepository.GetQueryableAsync()).Where(x => x.MaterialId == material.Id && x.Id != entity.Id).Select(x => x.Count);

                // For example, other records of 5 and 3 with an event record of 4 give 12 on
                // create or update and 8 on delete.
                material.InCount = await _recordRepository.AsyncExecuter.SumAsync(counts) + (eventData is EntityDeletedEventData<MaterialRecord> ? 0 : entity.Count);
                // OutCount is left unchanged, so stock is received minus issued.
                material.Count = material.InCount - material.OutCount;
            }
        }
    }
}
