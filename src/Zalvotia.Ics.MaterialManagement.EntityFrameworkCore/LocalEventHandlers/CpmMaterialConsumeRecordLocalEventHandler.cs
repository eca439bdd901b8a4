/*
 * Reacts to ABP local events raised when a MaterialConsumeRecord is created, updated or deleted.
 * It recomputes the referenced material's OutCount from all of that material's consumption
 * records, then sets Count to InCount minus OutCount on the loaded entity.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Volo.Abp.DependencyInjection;
using Volo.Abp.Domain.Entities.Events;     // EntityChangedEventData
using Volo.Abp.Domain.Repositories;            // IReadOnlyRepository
using Volo.Abp.EventBus;                   // ILocalEventHandler
using Zalvotia.Ics.MaterialManagement.Infos;
using Zalvotia.Ics.MaterialManagement.Records;
namespace Zalvotia.Ics.MaterialManagement.LocalEventHandlers;

/// <summary>
/// 物料消耗记录 的本地事件<see cref="CpmMaterialConsumeRecordLocalEventHandler"/>
/// </summary>
public class CpmMaterialConsumeRecordLocalEventHandler : ILocalEventHandler<EntityChangedEventData<MaterialConsumeRecord>>, ITransientDependency
{
    private readonly IMaterialInfoRepository _materialRepository;
    private readonly IMaterialConsumeRecordRepository _consumeRecordRepository;

    public CpmMaterialConsumeRecordLocalEventHandler(IMaterialInfoRepository materialRepository,
        IMaterialConsumeRecordRepository consumeRecordRepository)
    {
        _materialRepository = materialRepository;
        _consumeRecordRepository = consumeRecordRepository;
    }

    public async Task HandleEventAsync(EntityChangedEventData<MaterialConsumeRecord> eventData)
    {
        var entity = eventData.Entity;

        var material = await _materialRepository.GetAsync(entity.MaterialId);
        if (material != null)
        {
            // Other records for the material are summed from the database, while the event's own
            // record is excluded and added back with its Count from the event, or with zero when
            // it was deleted, so it is counted exactly once. Example: others sum to 30 and this
            // record has 5, so OutCount is 35, or 30 on delete.
            material.OutCount = await _consumeRecordRepository.AsyncExecuter.SumAsync((await _consumeRecordRepository.GetQueryableAsync()).Where(x => x.MaterialId == material.Id && x.Id != entity.Id).Select(x => x.Count)) + (eventData is EntityDeletedEventData<MaterialConsumeRecord> ? 0 : entity.Count);
            // With InCount 100 and OutCount 35, Count becomes 65.
            material.Count = material.InCount - material.OutCount;
        }
    }
}
