/*
 * Domain-layer ABP module type; it overrides nothing and adds no services.
 */
using Volo.Abp.Modularity;

namespace Zalvotia.Ics.MaterialManagement;

public class MaterialManagementDomainModule : AbpModule
{
}
