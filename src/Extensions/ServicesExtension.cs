/*
 * Registers UserIdentity as one instance shared by every request for the application's lifetime.
 */
using Microsoft.Extensions.DependencyInjection;

namespace Lanvolio.Utility.Extensions;

public static class ServicesExtension
{
    public static IServiceCollection AddUserIdentity(this IServiceCollection services)
    {
        services.AddSingleton<UserIdentity>();
        return services;
    }
}
