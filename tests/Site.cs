// The database stand-in's login, as the start script gives it.
public static class Site
{
    public static readonly string DbPort = Environment.GetEnvironmentVariable("DB_PORT") ?? "1433";
    public static readonly string DbUser = Environment.GetEnvironmentVariable("DB_USER") ?? "sa";
    public static readonly string DbPassword = Environment.GetEnvironmentVariable("DB_PASSWORD") ?? "PelmeLor#1";
}
