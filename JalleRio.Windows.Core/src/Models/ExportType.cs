/*
 * Export formats: Pez, Portable, or Pbizw, in declaration order.
 */
namespace JalleRio.Windows.Core.Models
{
    public enum ExportType
    {
        Pez,
        Portable,
        Pbizw
    }
}
