/*
 * Settable global table prefix and schema name; the schema is null by default.
 */
namespace Zalvotia.Ics.MaterialManagement;

public static class MaterialManagementDbProperties
{
    public static string DbTablePrefix { get; set; } = "MaterialManagement";

    public static string DbSchema { get; set; } = null;
}
