/*
 * Configures and starts the web app: loads JSON configuration, registers the database context,
 * notification, messaging, user identity, file upload and MediatR services, adds the auth filter
 * to every controller, then initializes the database before serving requests.
 */
using Example;
using Lanvolio.Utility.Controllers.Filters;
using Lanvolio.Utility.Extensions;
using Lanvolio.Utility.Services.Files;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;

var builder = WebApplication.CreateBuilder(args);
builder.Configuration.AddJsonConfig<Program>(builder.Environment);
builder.Services.AddDb<IExampleContext, ExampleContext>(builder.Configuration);
builder.Services.AddNotificationService(builder.Configuration);
builder.Services.AddMessaging(builder.Configuration);
builder.Services.AddUserIdentity();
builder.Services.AddScoped<IFileUploadService, FileUploadService>();
builder.Services.AddMediatR(config => config.RegisterServicesFromAssemblyContaining<Program>());
builder.Services.AddControllers(options => options.Filters.Add<LanvolioAuthFilter>());

var app = builder.Build();
app.InitializeDb<ExampleContext>();
app.MapControllers();
app.Run();
