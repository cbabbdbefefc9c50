/*
 * Adds the base appsettings.json and then the environment-specific file, both optional and
 * reloaded on change; keys in the later file override those in the earlier one.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Hosting;

namespace Lanvolio.Utility.Extensions;

public static class ConfigurationManagerExtension
{
    public static IConfigurationManager AddJsonConfig<T>(this IConfigurationManager manager, IHostEnvironment env)
    {
        manager.AddJsonFile("appsettings.json", true, true);
        manager.AddJsonFile($"appsettings.{env.EnvironmentName}.json", true, true);
        return manager;
    }
}
