// Stand-in for the ABP Framework's core (Volo.Abp.Core, Volo.Abp.Data), which NuGet does not serve here:
// only the members that the module, its example and its tests call.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp.DependencyInjection;
using Volo.Abp.Modularity;

namespace Volo.Abp
{
    public static class Check
    {
        public static T NotNull<T>(T value, string parameterName)
        {
            return value ?? throw new ArgumentNullException(parameterName);
        }
    }
}

namespace Volo.Abp.DependencyInjection
{
    public interface ITransientDependency
    {
    }
}

namespace Volo.Abp.Data
{
    public class ConnectionStringNameAttribute(string name) : Attribute
    {
        public string Name { get; } = name;
    }

    public class AbpDbConnectionOptions
    {
        public Dictionary<string, string> ConnectionStrings { get; } = new();
    }
}

namespace Volo.Abp.Modularity
{
    public abstract class AbpModule
    {
        public virtual void ConfigureServices(ServiceConfigurationContext context)
        {
        }
    }

    public class DependsOnAttribute(params Type[] dependedTypes) : Attribute
    {
        public Type[] DependedTypes { get; } = dependedTypes;
    }

    public class ServiceConfigurationContext(IServiceCollection services)
    {
        public IServiceCollection Services { get; } = services;
    }
}

namespace Microsoft.Extensions.DependencyInjection
{
    public static class ServiceCollectionApplicationExtensions
    {
        /// <summary>
        /// Visits the modules through [DependsOn], each once and dependencies first, registers the ITransientDependency
        /// classes of their assemblies as transient under their interfaces, then calls each module's ConfigureServices.
        /// </summary>
        public static IServiceCollection AddApplication<TStartupModule>(this IServiceCollection services)
            where TStartupModule : AbpModule
        {
            var modules = new List<Type>();
            AddWithDependencies(typeof(TStartupModule), modules);

            foreach (var type in modules.Select(m => m.Assembly).Distinct().SelectMany(a => a.GetTypes())
                         .Where(t => t.IsClass && !t.IsAbstract && typeof(ITransientDependency).IsAssignableFrom(t)))
            {
                foreach (var serviceType in type.GetInterfaces())
                {
                    // Every interface of the class is registered and the class itself is not; ABP
                    // also registers the class and by default exposes only the interfaces its
                    // naming convention matches.
                    services.AddTransient(serviceType, type);
                }
            }

            var context = new ServiceConfigurationContext(services);
            foreach (var module in modules)
            {
                ((AbpModule)Activator.CreateInstance(module)).ConfigureServices(context);
            }
            // ABP's AddApplication returns the application object, which the host must initialize;
            // this stub returns the collection and runs no initialization step.
            return services;
        }

        private static void AddWithDependencies(Type module, List<Type> modules)
        {
            if (modules.Contains(module))
            {
                return;
            }
            foreach (var dependency in module.GetCustomAttributes<DependsOnAttribute>().SelectMany(a => a.DependedTypes))
            {
                AddWithDependencies(dependency, modules);
            }
            modules.Add(module);
        }
    }
}
